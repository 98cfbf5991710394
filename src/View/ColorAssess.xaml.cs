/*
 * A colour assessment window over a ColorAssess_VM; OK hands the selected gamut, which may be
 * null, to the view model's Action if one is set, and closes either way.
 */
using System.Windows;
using ImageQualityEngine.MVVM;

namespace ImageQualityEngine
{
    /// <summary>
    /// 色彩评估
    /// </summary>
    public partial class ColorAssess : Window
    {
        public ColorAssess()
        {
            InitializeComponent();
            DataContext = new ColorAssess_VM();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            var vm = (ColorAssess_VM)DataContext;
            vm.Action?.Invoke(vm.SelectColourGamut);
            Close();
        }
    }
}
