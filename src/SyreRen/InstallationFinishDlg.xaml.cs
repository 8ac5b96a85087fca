/*
 * Final window of the install flow. It can show a note for users without admin rights, an update
 * status line and reboot choices. When Finish is clicked it launches the follow-up actions the
 * user chose and then ends the process. The constructor decides what is visible from Utilities
 * admin checks and the GlobalVariables flags bIsISRIntsallation and bRebootMsgRequired.
 * FinishButton_Click acts on the choices in a fixed order: download manager, documentation index
 * generator, then reboot. It exits with code 0 whether or not these steps succeed.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Diagnostics;
using System.IO;
namespace SyreRen
{
    /// <summary>
    /// Interaction logic for InstallationFinishDlg.xaml
    /// </summary>
    public partial class InstallationFinishDlg : Window
    {

        public InstallationFinishDlg()
        {
            InitializeComponent();
            TitleText.Text = Constants.INSTALLATION_FINISH_DLG_TITLE;
            ReleaseText.Text = Constants.RELEASE_TITLE;
            Title = Constants.WINDOW_TITLE;

            // Left-button presses anywhere on the window drag it; see Window_MouseDown.
            MouseDown += Window_MouseDown;
            // If user does not have admin privelleges display the message
            if (!(Utilities.IsUserAdministratorOnMachine()) &&
                !(Utilities.CheckIfUserIsAdministrator()))
            {
                // Reached only when both admin checks fail; the note gives the path of
                // InstallConfig.exe under the target directory.
                string strFilePath = GlobalVariables.TARGET_DIR_PATH +"\\tools\\installutils\\InstallConfig.exe";
                NonAdminUserPrivText.Text = string.Format(Constants.NON_ADMIN_USER, strFilePath);
            }
            else
            {
                // For admins the message row gets zero height and its text is hidden, so the note
                // takes no space.
                AdminMsgRow.Height = new GridLength(0, GridUnitType.Star);
                NonAdminUserPrivText.Visibility = Visibility.Hidden;
            }

            if (GlobalVariables.bIsISRIntsallation)
            {
                // In this mode the status line is shown and the download manager check box is
                // hidden.
                InstallationStatustext.Visibility = Visibility.Visible;
                LaunchDownloadManager.Visibility = Visibility.Hidden;
                SetInstallationStatustext();
            }

            if (GlobalVariables.bRebootMsgRequired)
            {
                string strProductVersion = Utilities.GetInstalledProductVersion(Constants.GUID_174);
                // Both radio buttons are shown, with reboot now preselected; FinishButton_Click
                // reads them only while RebootRadioBtn is visible.
                RebootSystemText.Text = string.Format("The installation of {0} requires a reboot.  Verify the restart options and then click Finish.", "Minelix OrCAD and Allegro 17.4-2019");
                RebootRadioBtn.Visibility = Visibility.Visible;
                RebootLaterRadioBtn.Visibility = Visibility.Visible;
                RebootRadioBtn.IsChecked = true;
                Logger.WriteToLog("The installation requires a reboot.");
            }
        }

        private void SetInstallationStatustext()
        {
            string strInstalledVersion = Utilities.GetInstalledProductVersion(Constants.GUID_174);
            Utilities.SetInstalledVersionValue();
            // The status text is set only when the installed version number equals the build
            // version; otherwise the line keeps the text it already had.
            if (GlobalVariables.nInstalledVersion == GlobalVariables.nBuildVersion)
            {
                InstallationStatustext.Text = string.Format("This setup has updated {0} to version {1}.", "Minelix OrCAD and Allegro 17.4-2019", strInstalledVersion);
            }
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                DragMove();
            }
        }

        private void FinishButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // IsChecked is a nullable bool, so comparing with true treats the indeterminate
                // null state as unchecked.
                if (LaunchDownloadManager.IsChecked == true)
                {
                    string strDownloadmanagerCMDPath = string.Empty;
                    // An empty install directory means the product was not found, and the user
                    // gets an error message instead of a launch.
                    strDownloadmanagerCMDPath = Utilities.GetInstallDirForProduct(Constants.DWM_GUID);
                    if (strDownloadmanagerCMDPath != "")
                    {
                        try
                        {
                            // The executable is looked for in the bin folder under the product's
                            // install directory; a launch failure shows an error and is logged.
                            Process.Start(Path.Combine(strDownloadmanagerCMDPath + @"\bin", "Downloadmanager.exe"));                            
                        }
                        catch (Exception ex)
                        {
                            DMMessageBox.Show("SyreRen can not be launched.", Constants.WINDOW_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, false);
                            Logger.WriteToLog("Exception in launching Download Manager: " + ex.Message);
                        }
                    }
                    else
                    {
                        DMMessageBox.Show("SyreRen can not be launched as it is not found on this Machine.", Constants.WINDOW_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, false);
                    }
                }
                if (GenerateDocIndexChkBox.IsChecked == true)
                {
                    string topicgenpath = Path.Combine(GlobalVariables.TARGET_DIR_PATH + @"\tools\cdnshelp\bin", "topicgen.exe");
                    // The target directory is wrapped in quotes so a path with spaces stays one
                    // argument after -docset. Only Win32Exception is caught here; any other
                    // exception goes to the outer handler.
                    string topicgenOption = "-docset \"" + GlobalVariables.TARGET_DIR_PATH + "\"";
                    try
                    {
                        Process.Start(topicgenpath, topicgenOption);
                    }
                    catch (Win32Exception ex)
                    {
                        Logger.WriteToLog("Error Launching file or file not found");
                        Logger.WriteToLog(ex.Message);
                    }
                }

                // The reboot choice is read only while the radio button is visible, which is the
                // case when bRebootMsgRequired was set. shutdown -r -t 0 restarts the machine at
                // once.
                if (RebootRadioBtn.IsVisible)
                {
                    if (RebootRadioBtn.IsChecked == true)
                        Process.Start("shutdown.exe", "-r -t 0"); //reboots the machine now
                }

            }
            catch (Win32Exception ex)
            {
                Logger.WriteToLog("Error Launching file or file not found");
                Logger.WriteToLog(ex.Message);
            }
            catch (Exception exception)
            {
                Logger.WriteToLog(exception.Message);
            }
            // Finish always ends the process with exit code 0, even after a failed launch that was
            // logged.
            Environment.Exit(0);
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Minimize button click event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Minimize_MouseLeftButtonClick(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Close button click event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Close_MouseLeftButtonClick(object sender, RoutedEventArgs e)
        {
            // Closing here skips every Finish action, including the reboot, and ends the process.
            Environment.Exit(0);
            Application.Current.Shutdown();
        }
        /// <summary>
        /// Hyperlink_RequestNavigate call back
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Hyperlink_RequestNavigateInstHelp(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // The URL is handed to the shell to open; errors are logged and the event is
                // always marked handled.
                Process.Start(GlobalVariables.INSTALLATION_HELP_URL);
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

        /// <summary>
        /// Hyperlink_RequestNavigate call back
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Hyperlink_RequestNavigateSysReq(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // Same pattern as the help link: errors are logged and the event is always marked
                // handled.
                Process.Start(GlobalVariables.SYSTEM_REQUIREMENT_URL);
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

    }
}
