using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace Nova.Base.SplashToWPF
{
    /// <summary>
    /// Shows a splash window on its own STA thread and dispatcher, so that it paints while the
    /// caller's thread works.
    /// </summary>
    public static class Splasher
    {
        private static string status;
        private static Window window;
        private static Thread thread;

        /// <summary>
        /// Tells bindings to Status that it changed.
        /// </summary>
        public static event EventHandler<PropertyChangedEventArgs> StaticPropertyChanged;

        /// <summary>
        /// The text that the shown window displays.
        /// </summary>
        public static string Status
        {
            get { return status; }
            set
            {
                status = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs("Status"));
            }
        }

        /// <summary>
        /// Shows a new window of windowType.
        /// </summary>
        /// <param name="windowType">a Window type with a constructor without arguments</param>
        /// <param name="topmost">keep the window above all others</param>
        public static void Show(Type windowType, bool topmost)
        {
            Close();
            using (var shown = new ManualResetEventSlim())
            {
                thread = new Thread(() =>
                {
                    window = (Window)Activator.CreateInstance(windowType);
                    window.Topmost = topmost;
                    window.Closed += (sender, e) => Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Background);
                    window.Show();
                    shown.Set();
                    Dispatcher.Run();
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
                shown.Wait();
            }
        }

        /// <summary>
        /// Closes the shown window and ends its thread; nothing happens when none is shown.
        /// </summary>
        public static void Close()
        {
            Window shown = window;
            if (shown == null)
            {
                return;
            }
            window = null;
            shown.Dispatcher.Invoke(new Action(shown.Close));
            thread.Join();
        }
    }
}
