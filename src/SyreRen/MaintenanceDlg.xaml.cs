/*
 * Offers the maintenance choice for an installed product, modify or remove, as one wizard window.
 * The constructor shows the installed version and target folder, preselects the option from the
 * global maintenance mode, and creates the silent response file if it does not exist yet. Next
 * records the choice in the global flags and in that file before opening the next window.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace SyreRen
{
    /// <summary>
    /// Maintenance of an installed product: modify it, or remove it.
    /// </summary>
    public partial class MaintenanceDlg : Window
    {
        public MaintenanceDlg()
        {
            InitializeComponent();

            TitleText.Text = Constants.MAINTENANCE_DLG_TITLE;
            ReleaseText.Text = Constants.RELEASE_TITLE;
            this.Title = Constants.WINDOW_TITLE;
            this.MouseDown += new MouseButtonEventHandler(Window_MouseDown);

            InstalledVersionText.Text = "Version " + Utilities.GetInstalledVersionForProduct(Constants.GUID_174) + " of " +
                                        Constants.PRODUCT_NAME + " is installed in " + GlobalVariables.TARGET_DIR_PATH + ".";
            // Remove is preselected only when the global mode already says UNINSTALL; otherwise
            // UninstallRadioBtn is cleared.
            UninstallRadioBtn.IsChecked = GlobalVariables.objInstallMaintMode == SPB174MaintenanceMode.UNINSTALL;

            // The response file of the maintenance; it is kept when the wizard comes back here.
            if (!GlobalVariables.bIsSilentIniCreated)
            {
                Utilities.CreateSilentINIFile();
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

        private void Close_MouseLeftButtonClick(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
            // Closing here exits the whole process with code 0 right after asking the application
            // to shut down.
            Environment.Exit(0);
        }

        /// <summary>
        /// Modify goes on with the installation settings of the installed product; Remove with the
        /// license step that hands the removal to the product's setup.
        /// </summary>
        private void MaintenanceNextBtnClickCB(object sender, RoutedEventArgs e)
        {
            Window nextDlg;
            // IsChecked is a nullable bool, so only an explicit true selects removal; false or
            // null means modify.
            if (UninstallRadioBtn.IsChecked == true)
            {
                Logger.WriteToLog("Maintenance option: remove");
                GlobalVariables.objInstallMaintMode = SPB174MaintenanceMode.UNINSTALL;
                // Both flags are cleared for removal and set for modify.
                GlobalVariables.BasicSettingsLaunchedThroughMaintenance = false;
                GlobalVariables.LicenseInputLaunchedThroughbasic = false;
                // The INI value, REMOVEALL here or MODIFY below, records the choice under
                // State/OnMaintenance for the silent run; removal then continues with the license
                // input window.
                Utilities.UpdateSilentINIFile("State", "OnMaintenance", "REMOVEALL");
                nextDlg = new LicenseInputDlg();
            }
            else
            {
                Logger.WriteToLog("Maintenance option: modify");
                GlobalVariables.objInstallMaintMode = SPB174MaintenanceMode.Modify;
                GlobalVariables.BasicSettingsLaunchedThroughMaintenance = true;
                GlobalVariables.LicenseInputLaunchedThroughbasic = true;
                Utilities.UpdateSilentINIFile("State", "OnMaintenance", "MODIFY");
                // Modify follows the same client-or-basic choice as LicenseAgreementDlg's accept
                // step, without the ISR branch.
                if (GlobalVariables.bIsClientInstall)
                {
                    nextDlg = new ClientInstallationDlg();
                }
                else
                {
                    nextDlg = new BasicSettings();
                }
            }

            // If the next window fails to show, the error is only logged and this window closes
            // regardless.
            try
            {
                nextDlg.Show();
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("MaintenanceNextBtnClickCB: " + ex.Message);
            }
            this.Close();
        }
    }
}
