namespace Controls.MessageBox
{
    public enum NovaMessageBoxImage
    {
        Warning = System.Windows.MessageBoxImage.Warning,
        Error = System.Windows.MessageBoxImage.Error,
    }

    public static class NovaMessageBox
    {
        /// <summary>
        /// Shows a message with OK and the matching icon.
        /// </summary>
        public static void Show(string message, NovaMessageBoxImage image)
        {
            System.Windows.MessageBox.Show(message, string.Empty, System.Windows.MessageBoxButton.OK, (System.Windows.MessageBoxImage)image);
        }
    }
}
