/*
 * Shows the license text, embedded in the assembly, as one step of the installation wizard.
 * Declining or closing ends the whole process. Accepting opens the next wizard window, chosen from
 * the global installation flags, and closes this one.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;

namespace SyreRen
{
    /// <summary>
    /// Interaction logic for LicenseAgreementDlg.xaml
    /// </summary>
    public partial class LicenseAgreementDlg : Window
    {
        public LicenseAgreementDlg()
        {
            InitializeComponent();

            TitleText.Text = Constants.LICENSE_DLG_TITLE;
            ReleaseText.Text = Constants.RELEASE_TITLE;
            this.Title = Constants.WINDOW_TITLE;
            this.MouseDown += new MouseButtonEventHandler(Window_MouseDown);

            // The text must be embedded under exactly this resource name; otherwise no stream
            // comes back, the reader cannot be built and the constructor throws.
            using (Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("downloadManager.LicenseAgreement.txt"))
            using (StreamReader reader = new StreamReader(stream))
            {
                LicenseAgreementText.Text = reader.ReadToEnd();
            }
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                this.DragMove();
            }
        }

        private void Minimize_MouseLeftButtonClick(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Close or Decline: the installation does not go on without the agreement.
        /// </summary>
        private void Close_MouseLeftButtonClick(object sender, RoutedEventArgs e)
        {
            Logger.WriteToLog("License agreement declined. Exiting installation.");
            // Environment.Exit ends the process right after the shutdown request, with exit code
            // 0, so no later wizard window opens.
            Application.Current.Shutdown();
            Environment.Exit(0);
        }

        /// <summary>
        /// Accept: the next step of the installation that was launched.
        /// </summary>
        private void LicenseAgreementAcceptBtnClickCB(object sender, RoutedEventArgs e)
        {
            Logger.WriteToLog("License agreement accepted.");
            Window nextDlg;
            // The ISR flag is checked before the client flag, so when both are set the ISR summary
            // comes next; with neither set, the basic settings follow.
            if (GlobalVariables.bIsISRIntsallation)
            {
                nextDlg = new ISRInstallationSummaryDlg();
            }
            else if (GlobalVariables.bIsClientInstall)
            {
                nextDlg = new ClientInstallationDlg();
            }
            else
            {
                nextDlg = new BasicSettings();
            }

            // If the next window fails to show, the error is only logged and this dialog closes
            // either way.
            try
            {
                nextDlg.Show();
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("LicenseAgreementAcceptBtnClickCB: " + ex.Message);
            }
            this.Close();
        }
    }
}
