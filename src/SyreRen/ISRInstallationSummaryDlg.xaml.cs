/*
 * Shows the summary step of an update install over an existing installation, and lets the user go
 * forward to the update, back to the license step, or exit. The constructor fills the title,
 * release and version texts and the old installation directory, then lists the installed products
 * read from the components file. The Update handler stores the rollback choice in GlobalVariables,
 * creates the silent INI file and checks disk space before it opens the next dialog. Both
 * navigation buttons open the next window before closing this one. All cross-dialog state passes
 * through GlobalVariables.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;

namespace SyreRen
{
    /// <summary>
    /// Interaction logic for ISRInstallationSummaryDlg.xaml
    /// </summary>
    public partial class ISRInstallationSummaryDlg : Window
    {
        public ISRInstallationSummaryDlg()
        {
            InitializeComponent();

            TitleText.Text = Constants.ISR_SUMMARY_DLG_TITLE;
            ReleaseText.Text = Constants.RELEASE_TITLE;
            this.Title = Constants.WINDOW_TITLE;
            this.MouseDown += new MouseButtonEventHandler(Window_MouseDown);

            // Rollback is offered only when the installed version differs from the one being
            // installed.
            if (GlobalVariables.bIsSameVersionISRInstallation)
            {
                RollBackCB.IsEnabled = false;
            }

            string oldInstallDir = Utilities.GetInstallationDirectory(Constants.GUID_174);
            // When no directory is found, the text box keeps whatever its XAML gives it.
            if (oldInstallDir != null)
            {
                IntallationDirectoryTxt.Text = oldInstallDir;
            }
            string verString = string.Format("This setup will update the installed version({0}) of {1} to version {2}.",
                                             GlobalVariables.strInstalledFullVersion,
                                             "Minelix OrCAD and Allegro 17.4-2019",
                                             GlobalVariables.strBuildFullVersion);
            VersionToUpdate.Text = verString;

            ShowInstalledProductsSummary();
        }

        private void ShowInstalledProductsSummary()
        {
            // The flag is set before the read and is not cleared in this method.
            GlobalVariables.bReadingCompDatFile = true;

            string[] strContents = Utilities.ReadSilentIniFile(GlobalVariables.COMPONENTS_FILE_PATH);

            if (strContents == null)
            {
                // Application.Shutdown does not stop the current code, so Environment.Exit follows
                // it; without the exit, execution would reach the split below with null contents.
                DMMessageBox.Show("The installed products could not be determined in the installation directory: " +
                                   GlobalVariables.TARGET_DIR_PATH,
                                   Constants.WINDOW_TITLE,
                                   DMMessageBoxButton.OK, DMMessageBoxImage.Error);
                Application.Current.Shutdown();
                Environment.Exit(0);
            }

            // The file contents are split on '=' and the result is kept globally, then split again
            // on backslash to give one list entry per product.
            GlobalVariables.strProductsInCmpntsDat = Utilities.SplitString(strContents, '=');
            List<string> strProducts = new List<string>();
            string[] strProductsSplit = Utilities.SplitString(GlobalVariables.strProductsInCmpntsDat, '\\');
            // A null split result leaves the list empty rather than throwing.
            for (int i = 0; strProductsSplit != null && i < strProductsSplit.Length; i++)
            {
                strProducts.Add(strProductsSplit[i]);
            }

            ProductList.ItemsSource = strProducts;
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so other buttons are ignored.
            if (e.ChangedButton == MouseButton.Left)
            {
                this.DragMove();
            }
        }

        /// <summary>
        /// Minimize button action
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Minimize_MouseLeftButtonClick(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// On Close Button click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Close_MouseLeftButtonClick(object sender, RoutedEventArgs e)
        {
            // Closing ends the whole process, not just this window.
            Application.Current.Shutdown();
            Environment.Exit(0);
        }

        /// <summary>
        /// Open Installation Help web page using the default browser
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Hyperlink_RequestNavigateInstHelp(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // A failure to start the browser is only logged, and the dialog stays usable.
                Process.Start(GlobalVariables.INSTALLATION_HELP_URL);
            }
            catch (Exception ex)
            {
                Logger.WriteToLog(
                        "Error in launching Instalalltion Help: " +
                        ex.Message);
            }
            finally
            {
                // The event is marked handled whether or not the launch succeeded.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Open System Requirement web page using the default browser
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Hyperlink_RequestNavigateSysReq(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                Process.Start(GlobalVariables.SYSTEM_REQUIREMENT_URL);

            }
            catch (Exception ex)
            {
                Logger.WriteToLog(
                        "Error in launching System Requirement: " +
                        ex.Message);
            }
            finally
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// When the user clicks the "Update" button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ISRInstallationSummaryDlgInstallBtnClickCB(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so an unset check box counts as no backup.
            if (this.RollBackCB.IsChecked == true)
            {
                GlobalVariables.bIsISRBackup = true;
            }
            else
            {
                GlobalVariables.bIsISRBackup = false;
            }

            // The INI file must exist before the space check, because the override branch below
            // updates it.
            Utilities.CreateSilentINIFile();
            if (!Utilities.CheckIfDriveHasEnoughSpace())
            {
                // Treating MediaSize as bytes, 2,147,483,648 becomes 2.0 GB, times 2.5 is 5.0,
                // which is rounded to two decimals for display.
                double dSpaceNeeded = GlobalVariables.MediaSize / (1024.0 * 1024.0 * 1024.0) * 2.5;
                dSpaceNeeded = Math.Round(dSpaceNeeded, 2);
                if (DMMessageBox.Show(
                    string.Format(
                          Constants.NOT_ENOUGH_SPACE_AVAILABLE_INSTALLATION_DIR,
                          "Minelix OrCAD and Allegro 17.4-2019",
                          dSpaceNeeded.ToString(),
                          GlobalVariables.strInstallationMedia),
                    Constants.WINDOW_TITLE,
                    DMMessageBoxButton.YesNo,
                    DMMessageBoxImage.Question) !=
                    MessageBoxResult.Yes)
                {
                    // Declining leaves this dialog open with the INI file already written, and the
                    // next dialog is not launched.
                    return;
                }

                // Accepting records in the INI file that the user chose to go on despite the space
                // warning.
                Utilities.UpdateSilentINIFile(
                     "State",
                     "IKNOWBEST",
                     "YES");
            }

            // The next dialog opens before this one closes.
            Utilities.launchISRInstallationDlg();
            this.Close();
        }

        /// <summary>
        /// When the user clicks the "Back" button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ISRInstallationSummaryDlgBackBtnClickCB(object sender, RoutedEventArgs e)
        {
            // Back reopens the license dialog, and the rollback choice is not saved.
            Utilities.LaunchLicenseAgreementDlg();
            this.Close();
        }
    }
}
