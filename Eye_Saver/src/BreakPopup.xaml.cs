using System;
using System.Windows;

namespace Eye_Saver
{
    /// <summary>
    /// The break notification. MainWindow waits on flag_isBreakPopupWindowShown to end the break,
    /// so it is true while this window is open.
    /// </summary>
    public partial class BreakPopup : Window
    {
        public BreakPopup()
        {
            InitializeComponent();
            Common.MainWindow.flag_isBreakPopupWindowShown = true;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            Common.MainWindow.flag_isBreakPopupWindowShown = false;
        }

        private void btnDelayBreak_Click(object sender, RoutedEventArgs e)
        {
            Common.MainWindow.DelayBreak(300);
            Close();
        }
    }
}
