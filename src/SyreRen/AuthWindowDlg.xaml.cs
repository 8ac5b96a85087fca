/*
 * Runs a login window: it fills the user name and password fields from shared global values, keeps
 * the sign-in button enabled only while a user name and a password are present, and on sign-in
 * writes the entered values back into those globals before calling the authentication service. The
 * password lives in two controls, a masked box and a plain text box, and the show/hide buttons and
 * key handlers copy text between them so the visible one holds the current value. A successful
 * reply can store the credentials, then opens the license agreement window and closes this one; a
 * third unauthorized reply ends the process. Other handlers open help pages and show a Caps Lock
 * tooltip.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;
using System.Windows.Navigation;
using System.Windows.Threading;

namespace SyreRen
{
    /// <summary>
    /// Interaction logic for AuthWindowDlg.xaml
    /// </summary>
    public partial class AuthWindowDlg : Window
    {
        /// <summary>
        /// Counts unauthorized replies for the life of this window and is never reset, so the third
        /// one ends the process even if the user changed the name between tries.
        /// </summary>
        private int invalidCredentialsCount;
        public string PlaceholderText { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public AuthWindowDlg()
        {
            InitializeComponent();
            Title = Constants.WINDOW_TITLE;
            // The button starts disabled and is re-checked at the end of the constructor, so
            // prefilled non-empty globals leave it enabled.
            DisableOkBtn();
            UserNameEntryBox.Text = GlobalVariables.Username;
            PasswordEntryBox.Password = GlobalVariables.Password;
            // Both password controls get the same value so switching between masked and plain view
            // loses nothing.
            PasswordEntryTextBox.Text = GlobalVariables.Password;
            CredSave.IsChecked = true;
            this.UserNameEntryBox.Focus();
            // A left-button press anywhere on the window lets the user drag it.
            this.MouseDown += Window_MouseDown;
            EnableDisableOkBtn();
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

        /// <summary>
        /// SignUp Hyper link callback
        /// </summary>
        private void Hyperlink_RequestNavigateSignUp(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                string navigateUri = "https://registration.example/ApplicationLoginScreen?appcode=cos&langcode=en";
                System.Diagnostics.Process.Start(navigateUri);
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("Error in launching Sign Up Page: " + ex.Message);
            }
            finally
            {
                // Marking the event handled in finally, even after a failed launch, keeps the
                // hyperlink from attempting its own navigation.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Forget password Hyper link callback
        /// </summary>
        private void Hyperlink_RequestNavigateForgetPwd(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                string navigateUri = "https://registration.example/ApplicationFGPWDScreen?appcode=cos&langcode=en";
                System.Diagnostics.Process.Start(navigateUri);
            }
            catch (Exception ex)
            {
                // A failed browser launch is only logged; the dialog stays usable.
                Logger.WriteToLog("Error in launching forgot password page: " + ex.Message);
            }
            finally
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Sign in button click callback
        /// </summary>
        private void AuthSignInBtn_Click(object sender, RoutedEventArgs e)
        {
            string uname = string.Empty;
            string upassword = string.Empty;
            uname = UserNameEntryBox.Text;
            // The password is taken from whichever control is visible; if neither is, it stays
            // empty.
            if (PasswordEntryBox.Visibility == System.Windows.Visibility.Visible)
            {
                upassword = PasswordEntryBox.Password;
            }
            else if (PasswordEntryTextBox.Visibility == System.Windows.Visibility.Visible)
            {
                upassword = PasswordEntryTextBox.Text;
            }
            // AuthenticateUser takes no arguments, so the entered values reach it only through
            // these globals.
            GlobalVariables.Username = uname;
            GlobalVariables.Password = upassword;
            AuthenticateUser();
        }

        /// <summary>
        /// Authenticate the User
        /// </summary>
        private void AuthenticateUser()
        {
            string strDownloadServer = Constants.DOWNLOAD_SERVER_PATH;
            if (!strDownloadServer.EndsWith("/"))
            {
                strDownloadServer += "/";
            }

            GlobalVariables.downloadserver = strDownloadServer;

            authStatusStripLbl.Content = "Contacting Primary authentication server .....";
            // Invoking an empty delegate synchronously at Render priority lets pending rendering
            // run, so the status text is drawn before the blocking service call below.
            this.authStatusStripLbl.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);

            // The reply is dynamic, so success and errCode are resolved at run time; the status
            // label is handed to the helper along with the call.
            dynamic rval = ESDConsumerHelper.GetInstance().GetResponseFromServiceWthStatus(authStatusStripLbl);

            authStatusStripLbl.Content = " ";
            this.authStatusStripLbl.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);

            // A null reply skips this branch and also fails the unauthorized check below, so it
            // ends up at the connection error message.
            if (rval != null && rval.success)
            {
                authStatusStripLbl.Content = "Authentication successful.";
                this.authStatusStripLbl.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);

                // Credentials are stored under the fixed key only when the save box is ticked,
                // which the constructor does by default.
                if (CredSave.IsChecked == true && CredSave.IsChecked != null)  // user cached the credential in credential store
                {
                    CredentialManager.AddDomainUserCredential(Constants.CREDENTIAL_MANAGER_KEY, GlobalVariables.Username, GlobalVariables.Password);
                }
            }
            else
            {
                if (rval != null && rval.errCode == Constants.UNAUTHORIZED_ERR_CODE)
                {
                    invalidCredentialsCount++;
                    // Replies one and two show "Attempt 1/3" and "Attempt 2/3" and return with the
                    // window open for another try; the third shows an error box and exits.
                    if (invalidCredentialsCount < 3)
                    {
                        authStatusStripLbl.Content = "Attempt " + invalidCredentialsCount + "/3 -  Invalid credentials supplied. Re-enter the credentials.";
                        UserNameEntryBox.Focus();
                        return;
                    }
                    else 
                    {
                        DMMessageBox.Show(Constants.INVALID_CREDENTIAL, Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, false);
                        // Before exiting, the globals are reloaded from whatever is stored under
                        // the credential key.
                        CredentialManager.ReadCredentials(Constants.CREDENTIAL_MANAGER_KEY, ref GlobalVariables.Username, ref GlobalVariables.Password);

                        Environment.Exit(0);
                        System.Windows.Application.Current.Shutdown();
                    }
                }
                else
                {
                    // Any other failure shows a connection error and leaves the window open
                    // without counting toward the three attempts.
                    DMMessageBox.Show(Constants.UNABLE_TO_CONNECT_SERVER, Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, false);
                    return;
                }
            }
            // Reached only after a successful reply; if showing the next window throws, the error
            // is logged and this window is still closed.
            LicenseAgreementDlg obj = new LicenseAgreementDlg();
            try
            {
                obj.Show();
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("Autwindow failed: " + ex.Message);
            }
            this.Close();
        }

        /// <summary>
        /// Close button callback
        /// </summary>
        private void AuthCancelBtnClickCB(object sender, RoutedEventArgs e)
        {
            // Cancel ends the whole process with exit code 0, not just this window.
            Environment.Exit(0);
            System.Windows.Application.Current.Shutdown();
        }

        /// <summary>
        /// Key up callback of user name text box
        /// </summary>
        private void UserNameEntryBox_KeyUp(object sender, KeyEventArgs e)
        {
            EnableDisableOkBtn();
        }

        /// <summary>
        /// Key up callback of password text box
        /// </summary>
        private void PasswordEntryBox_KeyUp(object sender, KeyEventArgs e)
        {
            if ((Keyboard.GetKeyStates(Key.CapsLock) & KeyStates.Toggled) == KeyStates.Toggled)
            {
                // The tooltip is created only when none exists, so repeated key presses with Caps
                // Lock on don't stack new tooltips.
                if (PasswordEntryBox.ToolTip == null)
                {
                    ToolTip tp = new ToolTip();
                    tp.Content = "Caps Lock is on";
                    tp.PlacementTarget = sender as UIElement;
                    tp.Placement = System.Windows.Controls.Primitives.PlacementMode.Top;
                    PasswordEntryBox.ToolTip = tp;
                    tp.IsOpen = true;
                }
            }
            else
            {
                // With Caps Lock off, any open tooltip is closed and detached so the next toggle
                // can create a fresh one.
                ToolTip tp = PasswordEntryBox.ToolTip as ToolTip;
                if (tp != null)
                {
                    tp.IsOpen = false;
                }
                PasswordEntryBox.ToolTip = null;
            }
            // Mirrors the edited value into the hidden control so the two stay equal whichever is
            // shown.
            if (PasswordEntryBox.IsVisible == true)
            {
                PasswordEntryTextBox.Text = PasswordEntryBox.Password;
            }
            else
            {
                PasswordEntryBox.Password = PasswordEntryTextBox.Text;
            }

            EnableDisableOkBtn();
        }
        private void PasswordEntryBox_FocusOut(object sender, RoutedEventArgs e)
        {
            ToolTip tp = PasswordEntryBox.ToolTip as ToolTip;
            if (tp != null)
            {
                tp.IsOpen = false;
            }
            PasswordEntryBox.ToolTip = null;
        }

        private void EnableDisableOkBtn()
        {
            // The button is enabled when the user name is non-empty and at least one password
            // control is non-empty, e.g. name "a" with only the plain text box holding "x" enables
            // it.
            if ((UserNameEntryBox.Text.Length == 0) ||
                ((PasswordEntryBox.Password.Length == 0) && PasswordEntryTextBox.Text.Length == 0))
            {
                DisableOkBtn();
                return;
            }
            AuthSignInBtn.IsEnabled = true;
            EnableOkBtn();
        }

        private void EnableOkBtn()
        {
            AuthSignInBtn.IsEnabled = true;
        }

        private void DisableOkBtn()
        {
            AuthSignInBtn.IsEnabled = false;
        }

        /// <summary>
        /// Minimize the dialogue
        /// </summary>
        private void Minimize_MouseLeftButtonClick(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Close the dialogue
        /// </summary>
        private void Close_MouseLeftButtonClick(object sender, RoutedEventArgs e)
        {
            Environment.Exit(0);
            System.Windows.Application.Current.Shutdown();
        }

        private void HidePwdButton_Click(object sender, RoutedEventArgs e)
        {
            // The masked value is copied into the plain box before the switch, and the caret is
            // moved to the end of the text.
            PasswordEntryTextBox.Text = PasswordEntryBox.Password;
            PasswordEntryBox.Visibility = System.Windows.Visibility.Collapsed;
            PasswordEntryTextBox.Visibility = System.Windows.Visibility.Visible;
            ShowPwdBtn.Visibility = System.Windows.Visibility.Visible;
            HidePwdBtn.Visibility = System.Windows.Visibility.Collapsed;
            PasswordEntryTextBox.Focus();
            PasswordEntryTextBox.CaretIndex = PasswordEntryTextBox.Text.Length;
        }

        private void ShowPwdButton_Click(object sender, RoutedEventArgs e)
        {
            PasswordEntryBox.Password = PasswordEntryTextBox.Text;
            PasswordEntryBox.Visibility = System.Windows.Visibility.Visible;
            PasswordEntryTextBox.Visibility = System.Windows.Visibility.Collapsed;
            HidePwdBtn.Visibility = System.Windows.Visibility.Visible;
            ShowPwdBtn.Visibility = System.Windows.Visibility.Collapsed;
            // PasswordBox exposes no public caret position, so its non-public Select(start,
            // length) is called by reflection to place the caret after the last character with
            // nothing selected.
            PasswordEntryBox.GetType().GetMethod("Select", System.Reflection.BindingFlags.Instance | 
                System.Reflection.BindingFlags.NonPublic).Invoke(PasswordEntryBox, new object[] { PasswordEntryBox.Password.Length, 0 });
            PasswordEntryBox.Focus();

        }

        /// <summary>
        /// Only adds the Caps Lock tooltip on focus; the key-up and focus-out handlers are what
        /// remove it.
        /// </summary>
        private void PasswordEntryBox_FocusIn(object sender, RoutedEventArgs e)
        {
            if ((Keyboard.GetKeyStates(Key.CapsLock) & KeyStates.Toggled) == KeyStates.Toggled)
            {
                if (PasswordEntryBox.ToolTip == null)
                {
                    ToolTip tp = new ToolTip();
                    tp.Content = "Caps Lock is on";
                    tp.PlacementTarget = sender as UIElement;
                    tp.Placement = System.Windows.Controls.Primitives.PlacementMode.Top;
                    PasswordEntryBox.ToolTip = tp;
                    tp.IsOpen = true;
                }
            }
        }

        private void Hyperlink_RequestNavigateInstHelp(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // The help and requirements links come from globals rather than the hyperlink's
                // own target.
                System.Diagnostics.Process.Start(GlobalVariables.INSTALLATION_HELP_URL);
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("Error in launching Instalalltion Help: " + ex.Message);
            }
            finally
            {
                e.Handled = true;
            }
        }

        private void Hyperlink_RequestNavigateSysReq(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(GlobalVariables.SYSTEM_REQUIREMENT_URL);
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("Error in launching System Requirement: " + ex.Message);
            }
            finally
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Shared no-op delegate used only to flush rendering through the Dispatcher.Invoke calls
        /// above.
        /// </summary>
        private static Action EmptyDelegate = delegate() { };
    }
}
