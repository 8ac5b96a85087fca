using System;

namespace SyreRen
{
    /// <summary>
    /// Window launchers of the installer wrapper.
    /// </summary>
    static partial class Utilities
    {
        public static void LaunchLicenseAgreementDlg()
        {
            LicenseAgreementDlg objLicenseAgreementDlg = new LicenseAgreementDlg();
            try
            {
                objLicenseAgreementDlg.Show();
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("LaunchLicenseAgreementDlg: " + ex.Message);
            }
        }

        /// <summary>
        /// Opens the installing window of a hotfix (ISR) installation.
        /// </summary>
        public static void launchISRInstallationDlg()
        {
            GlobalVariables.bIsISRIntsallation = true;
            InstallingWindow objInstallingWindow = new InstallingWindow();
            try
            {
                objInstallingWindow.Show();
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("launchISRInstallationDlg: " + ex.Message);
            }
        }
    }
}
