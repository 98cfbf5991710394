/*
 * A dialog window whose logic lives in AddCustomColourGamut_VM, which the constructor sets as
 * DataContext. It forwards the gamut to edit to that view model and closes only when the view
 * model's Save reports success.
 */
using System.Windows;
using Common.Public.Models;
using ImageQualityEngine.MVVM;

namespace ImageQualityEngine
{
    /// <summary>
    /// 新增/编辑自定义色域
    /// </summary>
    public partial class AddCustomColourGamut : Window
    {
        public AddCustomColourGamut()
        {
            InitializeComponent();
            DataContext = new AddCustomColourGamut_VM();
        }

        /// <summary>
        /// Keeps the measured gamut as the reference; see AddCustomColourGamut_VM.SetOriginalColorGamut.
        /// </summary>
        public void SetOriginalColorGamut(KeyAndValue original, bool isEdit)
        {
            ((AddCustomColourGamut_VM)DataContext).SetOriginalColorGamut(original, isEdit);
        }

        /// <summary>
        /// A failed Save keeps the window open with its entries intact.
        /// </summary>
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            if (((AddCustomColourGamut_VM)DataContext).Save())
            {
                Close();
            }
        }
    }
}
