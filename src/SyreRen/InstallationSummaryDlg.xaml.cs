/*
 * Lists the products to be installed as client entries and moves the user forward or back in the
 * wizard. The list is built once in the constructor from GlobalVariables.strProductsInCmpntsDat.
 * The value is split on backslash and "_client" is added to each part. Next opens the footprint
 * folder window when ShowFootPrintDlg is set, or the license input window otherwise, and Back
 * reopens the client installation window. Each time, this window closes after the next one is
 * shown, and a failure to show it is only logged.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Diagnostics;
namespace SyreRen
{
    /// <summary>
    /// Interaction logic for InstallationSummaryDlg.xaml
    /// </summary>
    public partial class InstallationSummaryDlg : Window
    {
        public InstallationSummaryDlg()
        {
            InitializeComponent();
            TitleText.Text = Constants.INSTALLATION_SUMMARY_DLG_TITLE;
            ReleaseText.Text = Constants.RELEASE_TITLE;
            Title = Constants.WINDOW_TITLE;
            MouseDown += Window_MouseDown;
            AddProductsToList();
        }

        /// <summary>
        /// AddProductsToList
        /// </summary>
        private void AddProductsToList()
        {
            List<string> productList = new List<string>();
            // If SplitString returns null, the loop condition stops it at once and the list is
            // bound empty.
            string[] productSplit = Utilities.SplitString(GlobalVariables.strProductsInCmpntsDat, '\\');
            for (int i = 0; productSplit != null && i < productSplit.Length; i++)
            {
                // Example: if the split yields A and B, the list shows A_client and B_client.
                string strProduct = productSplit[i] + "_client";
                productList.Add(strProduct);
            }
            // Bound once at construction, so later changes to the global do not refresh the list.
            this.ProductList.ItemsSource = productList;
        }

        /// <summary>
        /// Window_MouseDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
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
        private void InstSummaryDlgNextBtnClickCB(object sender, RoutedEventArgs e)
        {
            // Launch footprint viewer or license input page
            if (GlobalVariables.ShowFootPrintDlg)
            {
                // ShowFootPrintDlg decides whether the footprint step comes between this summary
                // and the license step.
                FootPrintViewer footPrintViewer = new FootPrintViewer();
                try
                {
                    footPrintViewer.Show();
                }
                catch (Exception ex)
                {
                    Logger.WriteToLog("FootPrintViewer " + ex.Message);
                }
            }
            else
            {
                LicenseInputDlg licenseInputDlg = new LicenseInputDlg();
                try
                {
                    // A failure to show is only logged, and this window still closes.
                    licenseInputDlg.Show();
                }
                catch (Exception ex)
                {
                    Logger.WriteToLog("LicenseInputDlg" + ex.Message);
                }
            }

            // Close this window
            this.Close();
        }

        /// <summary>
        /// Back button click call back function
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InstSummaryDlgBackBtnClickCB(object sender, RoutedEventArgs e)
        {
            // Launch client installation page
            ClientInstallationDlg clientInstallationDlg = new ClientInstallationDlg();
            try
            {
                // This always goes to the client installation window, with no check of
                // bIsClientInstall.
                clientInstallationDlg.Show();
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("ClientInstallationDlg: " + ex.Message);
            }

            // Close this window
            this.Close();
        }

        /// <summary>
        /// Close button click event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Close_MouseLeftButtonClick(object sender, RoutedEventArgs e)
        {
            // Closing here ends the whole installer process with exit code 0.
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
