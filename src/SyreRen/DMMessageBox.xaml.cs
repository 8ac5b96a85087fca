/*
 * Shows a modal message box with a chosen set of buttons and icon, and returns the button the user
 * pressed. The static Show builds a new window on the application dispatcher, sets the text, runs
 * the button, icon and optional style helpers, then blocks in ShowDialog. The click handler stores
 * the pressed button in a shared static result field and closes the window, and Show then returns
 * that field. The helpers all act on the static window reference rather than on an instance, so
 * they only work after Show has assigned it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace SyreRen
{
    public partial class DMMessageBox : Window
    {
        /// <summary>
        /// The window currently being set up or shown; the static helpers below read it, and the
        /// click handler clears it to null after closing.
        /// </summary>
        private static DMMessageBox DMMsgBox;
        /// <summary>
        /// Result shared between the click handler and Show; Show resets it before each display, so
        /// this initial No is only seen if it is read before any box has been shown.
        /// </summary>
        private static MessageBoxResult DMMsgBoxResult = MessageBoxResult.No;
        public DMMessageBox()
        {
            InitializeComponent();
            MouseDown += Window_MouseDown;
        }

        void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Runs through the application dispatcher so the drag happens on the UI thread that
            // owns the window.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // DragMove needs the primary button held down, so only a left press starts the
                // drag; other buttons are ignored.
                if (e.ChangedButton == MouseButton.Left)
                    DragMove();
            }));
        }

        public static MessageBoxResult Show(string StrMsg, string strTitle, DMMessageBoxButton MsgBoxBtns = DMMessageBoxButton.OK, DMMessageBoxImage MsgBoxIcon = DMMessageBoxImage.Error
            , bool bDMMessageBox = true)
        {
            Logger.WriteToLog("Message: " + StrMsg);
            // Invoke is synchronous, so a caller on a worker thread waits here until the dialog
            // closes; that is why the result can be returned straight after.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                DMMsgBox = new DMMessageBox()
                {
                    DMMessageBoxMsg = { Text = StrMsg },
                    DMMessageTitle = { Text = strTitle },
                };

                // Button and icon setup read the static DMMsgBox, so they must run after the
                // assignment above.
                SetMsgBoxBtnsVisibility(MsgBoxBtns);
                SetMsgBoxIcon(MsgBoxIcon);
                // A false flag swaps the four buttons to the application's Wrapper styles; true
                // keeps the styles from the window markup.
                if (!bDMMessageBox)
                {
                    SetWrapperButtonsStyle();
                }
                // Reset before showing, so closing the window without pressing one of the four
                // buttons returns None instead of an earlier box's answer.
                DMMsgBoxResult = MessageBoxResult.None;
                DMMsgBox.ShowDialog();
            }));
            return DMMsgBoxResult;
        }

        private static void SetWrapperButtonsStyle()
        {
            // Each lookup is applied only when it yields a Style; a resource of another type
            // becomes null through the cast and leaves that button unchanged.
            Style style = Application.Current.FindResource("WrapperDlgOKBtn") as Style;
            if (style != null)
            { DMMsgBox.DMMsgBoxOkBtn.Style = style; }

            style = Application.Current.FindResource("WrapperDlgYesBtn") as Style;
            if (style != null)
            { DMMsgBox.DMMsgBoxYesBtn.Style = style; }

            style = Application.Current.FindResource("WrapperDlgNoBtn") as Style;
            if (style != null)
            { DMMsgBox.DMMsgBoxNoBtn.Style = style; }

            style = Application.Current.FindResource("WrapperDlgCancelBtn") as Style;
            if (style != null)
            { DMMsgBox.DMMsgBoxCancelBtn.Style = style; }
        }

        private static void SetMsgBoxBtnsVisibility(DMMessageBoxButton button)
        {
            // The code only collapses buttons, so each case hides those not in the set and any
            // other value leaves all four as the markup shows them; e.g. YesNoCancel collapses
            // only OK and focuses Cancel.
            switch (button)
            {
                case DMMessageBoxButton.OK:
                    DMMsgBox.DMMsgBoxCancelBtn.Visibility = Visibility.Collapsed;
                    DMMsgBox.DMMsgBoxNoBtn.Visibility = Visibility.Collapsed;
                    DMMsgBox.DMMsgBoxYesBtn.Visibility = Visibility.Collapsed;
                    DMMsgBox.DMMsgBoxOkBtn.Focus();
                    break;
                case DMMessageBoxButton.OKCancel:
                    DMMsgBox.DMMsgBoxNoBtn.Visibility = Visibility.Collapsed;
                    DMMsgBox.DMMsgBoxYesBtn.Visibility = Visibility.Collapsed;
                    DMMsgBox.DMMsgBoxCancelBtn.Focus();
                    break;
                case DMMessageBoxButton.YesNo:
                    DMMsgBox.DMMsgBoxOkBtn.Visibility = Visibility.Collapsed;
                    DMMsgBox.DMMsgBoxCancelBtn.Visibility = Visibility.Collapsed;
                    DMMsgBox.DMMsgBoxNoBtn.Focus();
                    break;
                case DMMessageBoxButton.YesNoCancel:
                    DMMsgBox.DMMsgBoxOkBtn.Visibility = Visibility.Collapsed;
                    DMMsgBox.DMMsgBoxCancelBtn.Focus();
                    break;
            }
        }

        private static void SetMsgBoxIcon(DMMessageBoxImage image)
        {
            // Error is the default icon in Show; any value outside the four listed cases hides the
            // icon instead of loading an image.
            switch (image)
            {
                case DMMessageBoxImage.Warning:
                    DMMsgBox.SetImage("WarningIcon.png");
                    break;
                case DMMessageBoxImage.Question:
                    DMMsgBox.SetImage("QuestionIcon.png");
                    break;
                case DMMessageBoxImage.Information:
                    DMMsgBox.SetImage("InformationIcon.png");
                    break;
                case DMMessageBoxImage.Error:
                    DMMsgBox.SetImage("ErrorIcon.png");
                    break;
                default:
                    DMMsgBox.DMMsgBoxIcon.Visibility = Visibility.Collapsed;
                    break;

            }
        }

        private void SetImage(string imageName)
        {
            // The file name is appended to a fixed folder, e.g. "ErrorIcon.png" becomes
            // "/Resources/ErrorIcon.png", and the URI is left relative.
            string ImagePath = string.Format("/Resources/{0}", imageName);
            var uri = new Uri(ImagePath, UriKind.RelativeOrAbsolute);
            this.DMMsgBoxIcon.Source = new BitmapImage(uri);
        }

        //Method to set the value of external buttons such as OK, yes, no, cancel 
        private void MsgBoxBtn_Click(object sender, RoutedEventArgs e)
        {
            // The pressed button is matched by reference against the four named buttons; any other
            // sender yields None.
            if (sender == DMMsgBoxOkBtn)
            {
                DMMsgBoxResult = MessageBoxResult.OK;
            }
            else if (sender == DMMsgBoxYesBtn)
            {
                DMMsgBoxResult = MessageBoxResult.Yes;
            }
            else if (sender == DMMsgBoxNoBtn)
            {
                DMMsgBoxResult = MessageBoxResult.No;
            }
            else if (sender == DMMsgBoxCancelBtn)
            {
                DMMsgBoxResult = MessageBoxResult.Cancel;
            }
            else
            {
                DMMsgBoxResult = MessageBoxResult.None;
            }
            // Closing ends ShowDialog inside Show, which then returns the result stored above.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Close();
            }));
            // Clearing the static reference means the helpers have no window until the next Show
            // creates one.
            DMMsgBox = null;
        }
    }
}
