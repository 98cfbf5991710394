using System.Windows;

namespace Common.Controls
{
    /// <summary>
    /// 等待窗口: shows Splasher.Status.
    /// </summary>
    public partial class WaitWindow : Window
    {
        public WaitWindow()
        {
            InitializeComponent();
        }
    }
}
