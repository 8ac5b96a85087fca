/*
 * Collects a user name and password, checks that neither is blank and sends them to the download
 * server, keeping the window open only when the server answers with the unauthorized error code.
 * The OK button and the Enter key in the password box both lead to HandleOKBtnClickOnAuthWindow.
 * That method copies the credentials into GlobalVariables before the server is contacted, and the
 * Loaded handler reads them back from there. Any other outcome closes the window, and Cancel
 * closes it at once.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Net.Security;
using System.Diagnostics;


namespace SyreRen
{
    /// <summary>
    /// Interaction logic for AuthWindow.xaml
    /// </summary>
    public partial class AuthWindow : Window
    {
        string Username = string.Empty;
        string Password = string.Empty;
        string serverpath = string.Empty;
        private int invalidCredentialsCount;

        /// <summary>
        /// Invoking this no-op at Render priority makes the dispatcher finish pending rendering
        /// first, so new status label text is drawn before the next call runs.
        /// </summary>
        private static Action EmptyDelegate = delegate() { };

        public int INVALIDCREDCOUNT
        {
            set { invalidCredentialsCount = value; }
        }

        public string USERNAME { set { this.Username = value; } get { return Username; } }
        public string PASSWORD { set { this.Password = value; } get { return Password; } }
        public string SERVERPATH { set { this.serverpath = value; } get { return serverpath; } }
        
        public AuthWindow()
        {
            InitializeComponent();
            // Pressing the left mouse button anywhere on the window's body starts dragging the
            // window.
            MouseLeftButtonDown += delegate { DragMove(); };
            tAuthWindowMsg.Text = "Enter Fabrikam login details and click OK to download or install from the Internet. Click Cancel to install from  the local cache.";
        }

        private void Button_ok_click(object sender, RoutedEventArgs e)
        {
            HandleOKBtnClickOnAuthWindow();
        }

        /// <summary>
        /// The blank checks stop at the first failure, so only one error message shows at a time.
        /// </summary>
        private void HandleOKBtnClickOnAuthWindow()
        {
            if (string.IsNullOrEmpty(this.usertext.Text))
            {
                this.tAuthWindowErr.Text = "User Name cannot be blank";
                return;
            }

            if (string.IsNullOrEmpty(this.passtext.Password))
            {
                this.tAuthWindowErr.Text = "Password cannot be blank";
                return;
            }

            GlobalVariables.Username = this.usertext.Text;
            GlobalVariables.Password = this.passtext.Password;

            // Reset from the constant on every attempt, so a value set through SERVERPATH is
            // replaced here.
            this.serverpath = Constants.DOWNLOAD_SERVER_PATH;

            //For validaing the username & password we are sending Request to root URL

            if (!this.serverpath.EndsWith("/"))
            {
                // Adds a trailing slash if there is none, so a path ending in "files" becomes
                // "files/"; one that already ends in a slash is left as it is.
                this.serverpath = this.serverpath + "/";
            }

            GlobalVariables.downloadserver = this.serverpath;

            this.authStatusStripLbl.Content = "Contacting Primary authentication server .....";
            this.authStatusStripLbl.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Render, EmptyDelegate);

            // The result is dynamic, so its success, errCode and message members are resolved at
            // run time.
            dynamic data = ESDConsumerHelper.GetInstance().GetResponseFromServiceWthStatus(this.authStatusStripLbl);
            //Reset status bar content.
            this.authStatusStripLbl.Content = " ";
            this.authStatusStripLbl.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Render, EmptyDelegate);

            // The null check runs first and short-circuits, so success is never read on a null
            // result.
            if (data != null && data.success)
            {
                this.authStatusStripLbl.Content = "Authentication successful.";
                this.authStatusStripLbl.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Render, EmptyDelegate);
                //Save the username and password only if authentication succeeded.
                if (this.CredSave.IsChecked == true)
                {
                    CredentialManager.AddDomainUserCredential(Constants.CREDENTIAL_MANAGER_KEY,
                        GlobalVariables.Username,
                        GlobalVariables.Password);
                }
            }
            else if (data != null && data.errCode == Constants.UNAUTHORIZED_ERR_CODE)
            {
                this.tAuthWindowErr.Text = data.message;
                this.usertext.Focus();
                // Returning here skips the Close at the end, so the user can correct the details
                // and try again.
                return;//Return from here since we don't neeed to close the auth page.
            }
            else
            {
                //There can be several reasons for this case, for e.g., Download server is not Reachable (down)
                DMMessageBox.Show("Unable to establish connection with the " +
                    "server. Switching to cache mode.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
            }
            Close();
        }

        private void Button_Cancel_click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void AuthWindow_loaded(object sender, RoutedEventArgs e)
        {
            // Pre-fills both boxes with the credentials last stored in GlobalVariables, for
            // example the ones from an earlier attempt.
            this.usertext.Text = GlobalVariables.Username;
            this.passtext.Password = GlobalVariables.Password;
            Keyboard.Focus(this.usertext);
        }

        //Doing this to be able to press Enter Key on Password textBox 
        //to call OKbtnClick event handler.

        private void passtext_KeyUp(object sender, KeyEventArgs e)
        {
            // Key.Return is the Enter key, so pressing it runs the same checks and server request
            // as the OK button.
            if (e.Key == Key.Return)
            {
                HandleOKBtnClickOnAuthWindow();

            }
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // The address is fixed, so the hyperlink's own target in e.Uri is ignored.
            string myBrowser = "https://registration.fabrikam.example/FabrikamApplicationLoginScreen?appcode=cos&langcode=en";
            try
            {
                Process.Start(new ProcessStartInfo(myBrowser));
            }
            catch (System.Exception ex)
            {
                // A failure to start the browser is only logged and the window stays usable.
                Logger.WriteToLog("Hyperlink_RequestNavigate: " + ex.Message);
            }
            finally
            {
                // Set in finally, so the navigation is marked handled whether or not the browser
                // started.
                e.Handled = true;
            }
        }

    }
}
