/*
 * Shows a modal message box with a chosen set of buttons and icon, and returns the button the user
 * pressed, running on the calling thread. Show builds a fresh window, stores it in a static field,
 * configures buttons, icon and optional styles on that stored window, then blocks in ShowDialog.
 * The click handler records the pressed button in a static result field and closes its window, and
 * Show returns the field once ShowDialog ends. The instance Show is called on only serves as the
 * entry point; the dialog displayed is always the new one held in the static field.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace SyreRen
{
    public partial class DMMessageBoxNS : Window
    {
        /// <summary>
        /// Static window reference that the helper methods configure; it points at the dialog Show
        /// created, not at the instance Show was called on.
        /// </summary>
        private static DMMessageBoxNS DMMsgBox;
        /// <summary>
        /// Shared between the click handler and Show; Show resets it before each display, so this
        /// initial No is only read if nothing was shown yet.
        /// </summary>
        private static MessageBoxResult DMMsgBoxResult = MessageBoxResult.No;
        public DMMessageBoxNS()
        {
            InitializeComponent();
            MouseDown += Window_MouseDown;
        }

        void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the primary button held down, so only a left press starts dragging
            // the window.
            if (e.ChangedButton == MouseButton.Left)
                DragMove();
        }

        public MessageBoxResult Show(string StrMsg, string strTitle, DMMessageBoxButtonNS MsgBoxBtns = DMMessageBoxButtonNS.OK, DMMessageBoxImageNS MsgBoxIcon = DMMessageBoxImageNS.Error
            , bool bDMMessageBox = true)
        {
            Logger.WriteToLog("Message: " + StrMsg);
            // A new window is built on each call; unlike the dispatcher-based box, no marshalling
            // happens, so the caller's thread owns it.
            DMMsgBox = new DMMessageBoxNS()
            {
                DMMessageBoxMsg = { Text = StrMsg },
                DMMessageTitle = { Text = strTitle },
            };

            // These helpers are instance methods but act on the static DMMsgBox, so they must run
            // after the assignment above.
            SetMsgBoxBtnsVisibility(MsgBoxBtns);
            SetMsgBoxIcon(MsgBoxIcon);
            // A false flag applies the application's Wrapper button styles; true keeps the
            // window's own styles.
            if (!bDMMessageBox)
            {
                SetWrapperButtonsStyle();
            }
            // Reset so that closing the dialog without one of the four buttons returns None rather
            // than a stale answer.
            DMMsgBoxResult = MessageBoxResult.None;
            // Blocks until the click handler or the user closes the dialog.
            DMMsgBox.ShowDialog();
            return DMMsgBoxResult;
        }

        private void SetWrapperButtonsStyle()
        {
            // A style is applied only when the lookup yields a Style; otherwise the button keeps
            // its current style.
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

        private void SetMsgBoxBtnsVisibility(DMMessageBoxButtonNS button)
        {
            // Buttons are only ever collapsed, never made visible, so each case hides the buttons
            // outside the set and an unlisted value leaves all four unchanged; e.g. YesNo hides OK
            // and Cancel and focuses No.
            switch (button)
            {
                case DMMessageBoxButtonNS.OK:
                    DMMsgBox.DMMsgBoxCancelBtn.Visibility = Visibility.Collapsed;
                    DMMsgBox.DMMsgBoxNoBtn.Visibility = Visibility.Collapsed;
                    DMMsgBox.DMMsgBoxYesBtn.Visibility = Visibility.Collapsed;
                    DMMsgBox.DMMsgBoxOkBtn.Focus();
                    break;
                case DMMessageBoxButtonNS.OKCancel:
                    DMMsgBox.DMMsgBoxNoBtn.Visibility = Visibility.Collapsed;
                    DMMsgBox.DMMsgBoxYesBtn.Visibility = Visibility.Collapsed;
                    DMMsgBox.DMMsgBoxCancelBtn.Focus();
                    break;
                case DMMessageBoxButtonNS.YesNo:
                    DMMsgBox.DMMsgBoxOkBtn.Visibility = Visibility.Collapsed;
                    DMMsgBox.DMMsgBoxCancelBtn.Visibility = Visibility.Collapsed;
                    DMMsgBox.DMMsgBoxNoBtn.Focus();
                    break;
                case DMMessageBoxButtonNS.YesNoCancel:
                    DMMsgBox.DMMsgBoxOkBtn.Visibility = Visibility.Collapsed;
                    DMMsgBox.DMMsgBoxCancelBtn.Focus();
                    break;
            }
        }

        private void SetMsgBoxIcon(DMMessageBoxImageNS image)
        {
            // Any value other than the four listed, including the default-less cases, collapses
            // the icon instead of loading a picture.
            switch (image)
            {
                case DMMessageBoxImageNS.Warning:
                    DMMsgBox.SetImage("WarningIcon.png");
                    break;
                case DMMessageBoxImageNS.Question:
                    DMMsgBox.SetImage("QuestionIcon.png");
                    break;
                case DMMessageBoxImageNS.Information:
                    DMMsgBox.SetImage("InformationIcon.png");
                    break;
                case DMMessageBoxImageNS.Error:
                    DMMsgBox.SetImage("ErrorIcon.png");
                    break;
                default:
                    DMMsgBox.DMMsgBoxIcon.Visibility = Visibility.Collapsed;
                    break;

            }
        }

        private void SetImage(string imageName)
        {
            // The name goes into a fixed folder path, e.g. "WarningIcon.png" becomes
            // "/Resources/WarningIcon.png", built as a relative URI.
            string ImagePath = string.Format("/Resources/{0}", imageName);
            var uri = new Uri(ImagePath, UriKind.RelativeOrAbsolute);
            this.DMMsgBoxIcon.Source = new BitmapImage(uri);
        }

        //Method to set the value of external buttons such as OK, yes, no, cancel 
        private void MsgBoxBtn_Click(object sender, RoutedEventArgs e)
        {
            // Buttons are compared by reference; an unknown sender stores None.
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
            // Closing ends ShowDialog in Show, which then returns the stored result.
            Close();
            // Only clear the static reference when it still points at this window, so a newer
            // dialog created meanwhile keeps its reference.
            if(DMMsgBox == this)
            {
                DMMsgBox = null;
            }            
        }
    }
}
