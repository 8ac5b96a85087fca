/*
 * Shows a window where the user picks a footprint folder, checks it, and then moves on to the
 * license input window or back to an earlier window. The folder box starts as the target directory
 * joined to a default footprint sub-path. The browse, Next and Back handlers each copy the box
 * text into GlobalVariables.strFootprintViewerpath, which the other windows read. Next rejects a
 * folder that does not exist unless its path contains the target directory, and requires at least
 * one .DRA file in folders outside it. It then opens the license window, saves the path to the
 * silent INI file and closes. Back reopens the client installation or custom settings window,
 * depending on bIsClientInstall.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Shapes;
using System.Diagnostics;
using System.Windows.Forms;

namespace SyreRen
{
    /// <summary>
    /// Interaction logic for FootPrintViewer.xaml
    /// </summary>
    public partial class FootPrintViewer : Window
    {
        #region VARIABLES
        /// <summary>
        /// Copy of the default folder text as first placed in the box by
        /// SetDefaultFootPrintDirText.
        /// </summary>
        string strDefaultFootPrintPath = string.Empty;
        #endregion

        #region CONSTRUCTOR

        public FootPrintViewer()
        {
            InitializeComponent();
            TitleText.Text = Constants.FOOTPRINT_DLG_TITLE;
            ReleaseText.Text = Constants.RELEASE_TITLE;
            Title = Constants.WINDOW_TITLE;
            // Fills the folder box with the default path before focus is given to it.
            SetDefaultFootPrintDirText();
            // Lets the user move the window by pressing the left button anywhere on it.
            MouseDown += Window_MouseDown;
            FootPrintViewerDirPath.Focus();
        }

        #endregion

        #region METHODS
        private void SetDefaultFootPrintDirText()
        {
            // This is a plain string join with no separator added, so the path has a backslash
            // between the two parts only if one of them supplies it.
            FootPrintViewerDirPath.Text = GlobalVariables.TARGET_DIR_PATH + Constants.DEFAULT_FOOTPRINT_PATH;
            strDefaultFootPrintPath = FootPrintViewerDirPath.Text;
        }

        /// <summary>
        /// Window_MouseDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so other buttons are ignored here.
            if (e.ChangedButton == MouseButton.Left)
            {
                DragMove();
            }
        }

        /// <summary>
        /// Call to Next screen 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FootPrintViewerNextBtnClickCB(object sender, RoutedEventArgs e)
        {
            // An empty box skips this check, still gets stored in the global, passes
            // CheckForDRAFileInFolder, and skips the INI update below.
            if (FootPrintViewerDirPath.Text != "")
            {              
                // The error shows only when both tests hold. For example, a folder that does not
                // exist but whose path contains TARGET_DIR_PATH passes here and also skips the
                // .DRA search.
                if (!(System.IO.Directory.Exists(FootPrintViewerDirPath.Text)) &&
                !(FootPrintViewerDirPath.Text.Contains(GlobalVariables.TARGET_DIR_PATH)))
                {
                    DMMessageBox.Show(Constants.INVALID_FOOTPRINT_DIR, Constants.WINDOW_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, false);
                    Logger.WriteToLog("Invalid FootPrint Viewer directory Path: " + FootPrintViewerDirPath.Text);
                    FootPrintViewerDirPath.Focus();
                    return;
                }                
            }

            // Stored before the .DRA check, so the shared value matches the box even when the user
            // is kept here to edit it.
            GlobalVariables.strFootprintViewerpath = FootPrintViewerDirPath.Text;

            // On failure CheckForDRAFileInFolder has already shown its warning, so this only
            // returns focus and keeps the window open.
            if (!CheckForDRAFileInFolder())
            {
                FootPrintViewerDirPath.Focus();
                return;
            }

            LicenseInputDlg lic = new LicenseInputDlg();
            // Set to false on every entry into the license window from this step.
            GlobalVariables.LicenseInputLaunchedThroughbasic = false;
            try
            {
                // A failure to show the license window is only logged; the path is still saved and
                // this window still closes.
                lic.Show();
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("FootPrintViewerNextBtnClickCB" + ex.Message);
            }

            if (FootPrintViewerDirPath.Text != string.Empty)
            {
                // Saved under section Data, key FootprintPath, and only when the box is not empty.
                Utilities.UpdateSilentINIFile("Data", "FootprintPath", FootPrintViewerDirPath.Text);                 
            }

            // Close this window
            this.Close();
        }

        private bool CheckForDRAFileInFolder()
        {
            // Empty paths and paths containing TARGET_DIR_PATH skip the search and count as valid.
            // Any other path reaching here has passed the existence test in the Next handler.
            // GetFiles looks only in the top folder, so .DRA files in subfolders do not count.
            if (FootPrintViewerDirPath.Text != "" && !FootPrintViewerDirPath.Text.Contains(GlobalVariables.TARGET_DIR_PATH))
            {
                string[] draFiles = System.IO.Directory.GetFiles(FootPrintViewerDirPath.Text, "*.DRA");
                // No match shows a warning naming the folder and returns false.
                if (draFiles.Length <= 0)
                {
                    DMMessageBox.Show(string.Format(Constants.DRA_FILE_NOT_FOUND, FootPrintViewerDirPath.Text), Constants.WINDOW_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Warning, false);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Back button click call back function
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FootPrintViewerBackBtnClickCB(object sender, RoutedEventArgs e)
        {
            // Stores the box text in the shared global without checking it before leaving.
            GlobalVariables.strFootprintViewerpath = FootPrintViewerDirPath.Text;

            // Client installs go back to ClientInstallationDlg and all others to CustomSettings.
            // In both cases a failure to show is only logged and this window still closes.
            if (GlobalVariables.bIsClientInstall)
            {
                ClientInstallationDlg clientInstallationDlg = new ClientInstallationDlg();
                try
                {
                    clientInstallationDlg.Show();
                }
                catch (Exception ex)
                {
                    Logger.WriteToLog("FootPrintViewerBackBtnClickCB" + ex.Message);
                }
            }
            else
            {
                CustomSettings customSettings = new CustomSettings();
                try
                {
                    customSettings.Show();
                }
                catch (Exception ex)
                {
                    Logger.WriteToLog("FootPrintViewerBackBtnClickCB" + ex.Message);
                }
            }


            // Close this window
            this.Close();
        }
        #endregion

        #region EVENT_HANDLERS
        /// <summary>
        /// Close button click event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Close_MouseLeftButtonClick(object sender, RoutedEventArgs e)
        {
            // Closing at this step ends the whole installer process with exit code 0, not just
            // this window.
            Environment.Exit(0);
            System.Windows.Application.Current.Shutdown();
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

        private void BrowseFootPrintLibraryFolderClick(object sender, RoutedEventArgs e)
        {
            Logger.WriteToLog("opening BrowseFootPrintLibraryFolderClick");
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            // The dialog opens at the current box text, so browsing starts from the present
            // choice.
            dlg.SelectedPath = FootPrintViewerDirPath.Text;

            System.Windows.Forms.DialogResult result = dlg.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                string strSourceLocation = dlg.SelectedPath;
                // Only an OK result changes the box, its tooltip and the shared path; cancelling
                // leaves all three as they were.
                FootPrintViewerDirPath.Text = strSourceLocation;
                FootPrintViewerDirPath.ToolTip = strSourceLocation;
                GlobalVariables.strFootprintViewerpath = strSourceLocation;
                Logger.WriteToLog("Foot Print folder changed to " + FootPrintViewerDirPath.Text);
            }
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
                // The URL is handed to the shell to open. Any failure is logged, and the finally
                // block marks the event handled in every case.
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
        #endregion
    }
}
