/*
 * Shows a message window that sets the application-wide wait cursor once it has loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SyreRen
{
    public partial class DMUpdateDialog : Window
    {
        private static DMUpdateDialog objDmUpdateDialog;
        private string strDlgTitle;
        private string strMsg;

        public DMUpdateDialog(string argMsg)
        {
            strMsg = argMsg;
            InitializeComponent();
        }

        private void DMUpdateDialogLoaded(object sender, RoutedEventArgs e)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                // The message is taken from the constructor argument and written into the text
                // block only when the window has loaded; the wait cursor set here applies to the
                // whole application.
                DMUpdateDialogMsg.Text = strMsg;
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            }));
        }
    }
}
