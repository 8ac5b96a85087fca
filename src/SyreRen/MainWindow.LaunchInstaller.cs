using System;
using System.Collections.Generic;
using System.Xml;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.DirectoryServices;
using System.IO;
using System.Net;
using System.Collections;
using System.Linq;
using Microsoft.Win32;

namespace SyreRen
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    /// 
    public partial class MainWindow : Window
    {
        #region Private Methods

        /// <summary>
        /// Handler for the Open Install Location button. If the current installation source 
        /// is local it determines the local installation location and opens it. If the current
        /// installation source is server it gets the local download location from the xml and
        /// opens it.
        /// </summary>
        /// <param name="objSelectedDataItem"></param>
        void HandleOpenInstallLocation(ReleaseDataItem objSelectedDataItem)
        {
            try
            {
                string strSelectedRelease = objSelectedDataItem.PackageName;
                string downloadLocation = string.Empty;
                string selectedReleaseVersion = objSelectedDataItem.Version;
                string selectedMediaType = objSelectedDataItem.MediaReleaseType.ToString();


                if (currentSource == InstallationSource.local)
                {
                    // Matches the MEDIA entry by repository url, TYPE, PRODUCT and
                    // RELEASE_VERSION. If nothing matches, productNode is null, the next line
                    // throws, and the catch block reports it.
                    XmlNode productNode = mainXmlDocument.SelectSingleNode("//repository[@url='" + localRepositoryPath + "']/MEDIA[@TYPE = '" + selectedMediaType + "'][PRODUCT='" + strSelectedRelease + "' and RELEASE_VERSION='" + selectedReleaseVersion + "']/PRODUCT");
                    string mediaPath = productNode.ParentNode.SelectSingleNode("descendant::MEDIAPATH").InnerText;
                    string strInstallLocation = Utilities.NormalizePath(localRepositoryPath + "\\" + mediaPath);
                    if (Directory.Exists(strInstallLocation))
                    {
                        Utilities.StartProcessWithWindow("Explorer.exe", strInstallLocation, false);
                    }
                    else
                    {
                        DMMessageBox.Show("The download location for this media is inaccessible", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, true);
                    }
                }
                else
                {
                    // Same lookup as the local branch but under the server repository's entry,
                    // whose MEDIA node also carries the download location.
                    XmlNode productNode = mainXmlDocument.SelectSingleNode("//repository[@url='" + downloadServerPath + "']/MEDIA[@TYPE = '" + selectedMediaType + "'][PRODUCT='" + strSelectedRelease + "' and RELEASE_VERSION='" + selectedReleaseVersion + "']/PRODUCT");
                    string mediaPath = productNode.ParentNode.SelectSingleNode("descendant::MEDIAPATH").InnerText;
                    string status = productNode.ParentNode.SelectSingleNode("descendant::DOWNLOADSTATUS").InnerText;

                    downloadLocation = productNode.ParentNode.SelectSingleNode("descendant::DOWNLOADLOCATION").InnerText;
                    // Remote paths only have forward slashes turned into backslashes. Doubled
                    // separators are never collapsed here, so a leading "\\" survives.
                    if (Utilities.IsFileRemote(downloadLocation))
                    {
                        downloadLocation = downloadLocation.Replace(@"\/", @"\");
                        downloadLocation = downloadLocation.Replace(@"/", @"\");
                    }
                    else
                    {
                        // Local paths have every separator unified to '/', doubled slashes
                        // collapsed, then converted to '\'. For example, "C:\\dir//sub" becomes
                        // "C:/dir/sub" and then "C:\dir\sub".
                        downloadLocation = downloadLocation.Replace(@"\", @"/");
                        downloadLocation = downloadLocation.Replace(@"//", @"/");
                        downloadLocation = downloadLocation.Replace(@"/", @"\");
                    }

                    // An empty DOWNLOADLOCATION element ends up here and gets the same message as
                    // a missing folder.
                    if (!string.IsNullOrEmpty(downloadLocation))
                    {
                        if (Directory.Exists(downloadLocation))
                        {

                            Utilities.StartProcessWithWindow("Explorer.exe", downloadLocation, false);
                        }
                        else
                        {
                            DMMessageBox.Show("Folder does not exist. This media may not have been downloaded", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, true);
                        }
                    }
                    else
                    {
                        DMMessageBox.Show("Folder does not exist. This media may not have been downloaded", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, true);
                    }
                }
            }
            catch (Exception ex)
            {
                DMMessageBox.Show("Unable to open download location", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
                Logger.WriteToLog("Unable to open installation location");
                Logger.WriteToLog("Exception : " + ex.Message);
                Logger.WriteToLog("Stack Trace for the exception is : " + ex.StackTrace);
            }
        }

        /// <summary>
        /// This method ensures that release is selected for installation and only
        /// one release is selected for installation else throws appropriate error message.
        /// </summary>
        /// <param name="selectedPackageName"></param>
        /// <param name="selectedPackageVersion"></param>
        /// <param name="selectedMediaType"></param>
        private bool ValidateReleaseSelectionForInstallation(ref string selectedPackageName, ref string selectedPackageVersion, ref string selectedMediaType)
        {
            int iCheckedItemsCount = 0;

            // The ref arguments take the values of the last checked item. They are meaningful only
            // when exactly one item is checked and the method returns true. With none checked they
            // are left as passed in.
            foreach (ReleaseDataItem objInstallDataItem in DisplayReleaseList)
            {
                bool isSelected = objInstallDataItem.Select;

                if (isSelected)
                {
                    selectedPackageName = objInstallDataItem.PackageName;
                    selectedPackageVersion = objInstallDataItem.Version;
                    selectedMediaType = objInstallDataItem.MediaReleaseType.ToString();
                    iCheckedItemsCount++;
                }
            }

            if (iCheckedItemsCount == 0)
            {
                DMMessageBox.Show("Installation cannot start because a release is not selected. Select a release and click Install to start installation.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, true);
                return false;
            }

            // Check if the user has checked more than one entry            
            if (iCheckedItemsCount > 1)
            {
                DMMessageBox.Show("This operation can not be completed because more than one release is selected. Select only one release and retry.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, true);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Launches the installer for the selected installation package. 
        /// 
        /// If the current installation source is server it is resolved 
        /// to the URL using the ESD Consumer helper while for local scenarios
        /// it is resolved to Destination Media Path.
        /// 
        /// For local installations the method checks if the product is already installed and 
        /// verifies if any processes of the product are running. The user is asked to close the 
        /// running processes if any, before starting installation.
        /// 
        /// argSetupFile is the name of the setup file present in the installer location. If not 
        /// present the arguments is defaulted to DEFAULT_SETUP_FILE.
        /// 
        /// The silent ini decides if the installation is done in interactive mode or silent mode.
        /// </summary>
        /// <param name="currentInstallSource">Installation source whether server or local</param>
        /// <param name="InstallerLocation">Location of the installation setup file</param>
        /// <param name="DestinationMediaPath">Destination path in local sync mode</param>
        /// <param name="bWait">Wait for installer</param>
        /// <param name="silentInIPath">Path to the silent ini file</param>
        /// <param name="argInstallGuid">Install guid for bring up and modification scenarios</param>
        /// <param name="argSetupFile">Setup file for the installation</param>
        /// <param name="argMessage">Optional argument to display message before starting installation</param>
        /// <param name="bInstallHotfixWithBase">Install the hotfix together with its base release</param>
        private void LaunchInstallerForSelectedRelease(InstallationSource currentInstallSource, string InstallerLocation,
                                                        string DestinationMediaPath, Boolean bWait, string silentInIPath,
                                                        string argInstallGuid, string argSetupFile, string argMessage, bool? bInstallHotfixWithBase)
        {
            switch (currentInstallSource)
            {
                case InstallationSource.server:
                    object responseFromService = ESDConsumerHelper.GetInstance().GetResponseFromService();
                    // The type of the session response decides which service proxy builds the URL.
                    // A null or other response leaves isUsingBackupService at its previous value.
                    if (responseFromService != null && responseFromService is downloadManager.ESDRegService.createAppSessionResponse)
                    {
                        isUsingBackupService = false;
                    }
                    else if (responseFromService != null && responseFromService is downloadManager.ESDBackupService.createAppSessionResponse)
                    {
                        isUsingBackupService = true;
                    }

                    string strValue = string.Empty;
                    if(!isUsingBackupService)
                    {
                        downloadManager.ESDRegService.URLInfo[] ui = new downloadManager.ESDRegService.URLInfo[1];
                        strValue = ESDConsumer.GetInstance().GetEncryptedURLForAFolder(ui, "p", InstallerLocation);
                    }
                    else
                    {
                        downloadManager.ESDBackupService.URLInfo[] ui = new downloadManager.ESDBackupService.URLInfo[1];
                        strValue = ESDConsumerBackup.GetInstance().GetEncryptedURLForAFolder(ui, "p", InstallerLocation);
                    }

                    // Inserts "setup.exe" just after the last '/' of the encrypted URL. For
                    // example, "h/p/" gives lastIndex 4 and "h/p/setup.exe". With no '/' at all
                    // lastIndex is 0, so "setup.exe" is put in front of the whole string.
                    int lastIndex = strValue.LastIndexOf("/") + 1;
                    string strVal = strValue.Substring(0, lastIndex) + "setup.exe" + strValue.Substring(lastIndex, strValue.Length - lastIndex);
                    using (WebClient newFileToDownload = new WebClient())
                    {
                        newFileToDownload.UseDefaultCredentials = true;
                        // The file is written under DestinationMediaPath as setup.exe and replaces
                        // an existing file of that name. The request uses the current Windows
                        // credentials.
                        newFileToDownload.DownloadFile(strVal, Path.Combine(DestinationMediaPath, @"setup.exe"));
                    }
                    // InstallerLocation is appended directly after the host, with no separator
                    // added.
                    string WebFlags = @"/installfromweb:http://sw.vendor.example" + InstallerLocation;
                                     
                    statusStripStrings[2] = @"Installation started";
                    SetDMStatusStripText();
                    // Only true selects the base-plus-hotfix launcher, and false or null use the
                    // plain launch.
                    if (bInstallHotfixWithBase == true && bInstallHotfixWithBase != null)//Hotfix mode installation
                    {
                        Utilities.StartBaseHFInstallationProcess(Path.Combine(DestinationMediaPath, @"setup.exe"), WebFlags, bWait);
                    }
                    else // Installation silent mode
                    {
                        Utilities.StartProcessWithWindow(Path.Combine(DestinationMediaPath, @"setup.exe"), WebFlags, bWait);
                    }
                    break;
                    
                case InstallationSource.local:

                    string installLocation = Utilities.GetInstallDirForProduct(argInstallGuid);
                    Logger.WriteToLog("Installation Directory for Product is : " + installLocation);

                    // In notification mode there is no running-process check and no prompt, and
                    // the installer is launched directly.
                    if (!GlobalVariables.bLaunchedInNotificationMode)
                    {
                        //Check if the processes of installed product are running and 
                        //kill the processes if user permits
                        if (!string.IsNullOrEmpty(installLocation))
                        {
                            Logger.WriteToLog("Checking for running processes.");
                            List<string> lstRunningProcesses = new List<string>();
                            int iProcessCheckCounter = 0;
                            // Repeats until no process under the product's install directory is
                            // running. OK re-checks and prompts again, and Cancel returns without
                            // launching anything. The first prompt and the repeat prompts differ
                            // only in wording and title.
                            do
                            {
                                iProcessCheckCounter++;
                                lstRunningProcesses = Utilities.GetRunningProcessFromHierarchy(installLocation);

                                string strRunningProcesses = string.Empty;
                                foreach (string runningProc in lstRunningProcesses)
                                {
                                    strRunningProcesses += runningProc + Environment.NewLine;
                                }

                                if (lstRunningProcesses.Count > 0)
                                {
                                    if (iProcessCheckCounter > 1)
                                    {
                                        MessageBoxResult CancelInstallationResult = DMMessageBox.Show("Some processes are still running. To cancel the installation click on Cancel or close the following running processes and then click on OK to continue with the installation : " +
                                            Environment.NewLine + strRunningProcesses, "SyreRen", DMMessageBoxButton.OKCancel, DMMessageBoxImage.Warning, true);

                                        if (CancelInstallationResult == MessageBoxResult.Cancel)
                                        {
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        MessageBoxResult CancelInstallationResult = DMMessageBox.Show("Some processes must be closed for installation to start. To cancel the installation click on Cancel or close the following running processes and then click on OK to continue with the installation : " +
                                            Environment.NewLine + strRunningProcesses, Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OKCancel, DMMessageBoxImage.Warning, true);

                                        if (CancelInstallationResult == MessageBoxResult.Cancel)
                                        {
                                            return;
                                        }
                                    }

                                }

                            } while (lstRunningProcesses.Count > 0);
                        }
                    }


                    // A null or empty setup file name falls back to Constants.DEFAULT_SETUP_FILE,
                    // so Path.Combine below always gets a file name.
                    if (string.IsNullOrEmpty(argSetupFile))
                    {
                        argSetupFile = Constants.DEFAULT_SETUP_FILE;
                    }

                    if (!GlobalVariables.bLaunchedInNotificationMode)
                    {
                        // For a bool? the negation of null is still null, so this is true when
                        // bInstallHotfixWithBase is false or null and false only when it is true.
                        // A true value skips this block and falls through to the hotfix launch
                        // further down.
                        if (!bInstallHotfixWithBase == true || bInstallHotfixWithBase == null)//if its not from Hotfixcommand line
                        {
                            string strSilentIniPath = Utilities.ReplaceForwardSlashWithBackwardSlash(Path.Combine(InstallerLocation, "silent-install.ini"));
                            //If silnetIniPath is null and silent ini file is present in the installer location then ignore the Preference setting.
                            if (silentInIPath == null && File.Exists(strSilentIniPath))
                            {
                                Logger.WriteToLog("Silent ini file exists in installer location. Silent ini path = " + strSilentIniPath);
                                silentInIPath = strSilentIniPath;
                            }

                            // Installation interactive mode 
                            if (silentInIPath == null)
                            {

                                if (!string.IsNullOrEmpty(argMessage))
                                {
                                    DMMessageBox.Show(argMessage, Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, true);
                                }
                                statusStripStrings[2] = "Installation started";
                                SetDMStatusStripText();

                                Logger.WriteToLog("Silent install ini is not available. Launching installer in interactive mode.");
                                Utilities.StartProcessWithWindow(Path.Combine(InstallerLocation, argSetupFile), "", bWait);

                                statusStripStrings[2] = string.Empty;
                                SetDMStatusStripText();
                            }
                            else // Installation silent mode
                            {
                                if (!string.IsNullOrEmpty(argMessage))
                                {
                                    Logger.WriteToLog("Message: " + argMessage);
                                }
                                Logger.WriteToLog("Launching installer in silent mode.");

                                statusStripStrings[2] = "Silent mode installation started";
                                SetDMStatusStripText();

                                // The silent ini is handed to the setup as a single
                                // "!quiet=<path>" argument.
                                string strSilentInI = "!quiet=" + silentInIPath;
                                if (bInstallHotfixWithBase == true && bInstallHotfixWithBase != null)//Hotfix mode installation
                                {
                                    Utilities.StartBaseHFInstallationProcess(Path.Combine(InstallerLocation, argSetupFile), strSilentInI, bWait);
                                }
                                else // Installation silent mode
                                {
                                    Utilities.StartProcessWithWindow(Path.Combine(InstallerLocation, argSetupFile), strSilentInI, bWait);
                                }

                                statusStripStrings[2] = string.Empty;
                                SetDMStatusStripText();
                            }
                            // This break ends the local case for every non-notification,
                            // non-hotfix launch, so the steps after this block run only for the
                            // other combinations.
                            break;
                        }
                    }

                    if (!GlobalVariables.bLaunchedInNotificationMode)
                    {
                        if (!bInstallHotfixWithBase == true || bInstallHotfixWithBase == null)//if its not from Hotfixcommand line
                        {
                            if (!string.IsNullOrEmpty(argMessage))
                            {
                                Logger.WriteToLog("Message: " + argMessage);
                            }
                            Logger.WriteToLog("Launching installer silently in automated mode");

                            statusStripStrings[2] = "Silent mode installation started";
                            SetDMStatusStripText();

                            string silentMode = "/qn";
                            Utilities.StartProcessWithWindow(Path.Combine(InstallerLocation, argSetupFile), silentMode, bWait);

                            statusStripStrings[2] = string.Empty;
                            SetDMStatusStripText();
                            break;
                        }
                    }

                    // Reached only in notification mode or when bInstallHotfixWithBase is true. In
                    // every other case the interactive/silent-ini block above has already hit its
                    // break.
                    if (!string.IsNullOrEmpty(argMessage))
                    {
                        Logger.WriteToLog("Message: " + argMessage);
                    }
                    Logger.WriteToLog("Launching installer silently in automated mode");

                    statusStripStrings[2] = "Silent mode installation started";
                    SetDMStatusStripText();

                    string argsHotfixSilent = "/qn";//Hotfix mode in silent                            

                    if (bInstallHotfixWithBase == true && bInstallHotfixWithBase != null)//Hotfix mode installation
                    {
                        Utilities.StartBaseHFInstallationProcess(Path.Combine(InstallerLocation, argSetupFile), argsHotfixSilent, bWait);
                    }
                    else // Installation silent mode
                    {
                        Utilities.StartProcessWithWindow(Path.Combine(InstallerLocation, argSetupFile), argsHotfixSilent, bWait);
                    }

                    statusStripStrings[2] = string.Empty;
                    SetDMStatusStripText();
                    break;

                default:

                    break;
            }
        }

        /// <summary>
        /// Displays the Preferences window which gives the user options to configure local cache,
        /// decide if the setup should start automatically after download, set installation 
        /// mode to user or administrative and silent mode for local media installation.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PreferencesWindowLoad(object sender, RoutedEventArgs e)
        {
            // Flags are reset before the dialog is shown so that perfWindowClose sees only changes
            // made in this session. ShowDialog blocks until the window is closed or hidden.
            Utilities.SetMainXmlFileObj(mainXmlDocument);
            HideProgressView();

            GetInstalledReleaseList();

            Preferences.GetInstance().ISREPOSITORYCHANGED = false;
            Preferences.GetInstance().INSTRELEASELIST = InstReleaseList;
            Preferences.GetInstance().loadvalueinPerfGui();
            Preferences.GetInstance().Owner = this;
            Preferences.GetInstance().ISSETTINGCHANGED = false;
            Preferences.GetInstance().ShowDialog();
        }

        /// <summary>
        /// Closes the preferences window and checks if the repository path is modified. If the
        /// repository path is changed, the main UI is reloaded.
        /// </summary>
        private void perfWindowClose(object sender, DependencyPropertyChangedEventArgs e)
        {
            Boolean ReloadDownloadManagerUI = false;
            // This handler runs on visibility changes, and settings are applied only when the
            // preferences window has been hidden.
            if (Preferences.GetInstance().Visibility == System.Windows.Visibility.Hidden)
            {
                // Only the string "1" enables these options. Any other value, including null,
                // disables them.
                bStartInstallOnDownloadComplete = (Preferences.GetInstance().INSTALLONCOMPLETION == "1") ? true : false;
                bSilentInstallForLocalMedia = (Preferences.GetInstance().SILENTINSTALLMODE == "1") ? true : false;

                if (Preferences.GetInstance().ISREPOSITORYCHANGED == true)
                {
                    localRepositoryPath = Preferences.GetInstance().LOCALCACHE;
                    localCacheInfoXmlPath = Path.Combine(localRepositoryPath, Constants.LOCAL_CACHE_INFO_FILE_NAME);

                    ReloadDownloadManagerUI = true;
                }

                // The UI is also reloaded when the user is not authenticated, even if the
                // repository did not change.
                if (!isUserAuthenticated)
                {
                    ReloadDownloadManagerUI = true;
                }

                if (ReloadDownloadManagerUI == true)
                {
                    LoadDownloadManagerUI(false);
                }
            }
        }

        /// <summary>
        /// Adds the media product node information to localcacheinfo.xml file.
        /// </summary>
        /// <param name="mediaNode">The media node that needs to be added to localcacheinfo.xml</param>
        private void AddInformationToLocalCacheInfoXml(XmlNode mediaNode)
        {
            localCacheInfoXmlPath = Path.Combine(localRepositoryPath, Constants.LOCAL_CACHE_INFO_FILE_NAME);
            if (File.Exists(localCacheInfoXmlPath))
            {
                // The cache file is reloaded from disk each time so the duplicate check and the
                // save work on its current contents.
                localCacheInfoXmlDoc.Load(localCacheInfoXmlPath);
            }
            else
            {
                // The PRODUCTS root is created only when no cache file exists and the in-memory
                // document does not already have one.
                if (localCacheInfoXmlDoc.SelectSingleNode("//PRODUCTS") == null)
                {
                    XmlElement productsNode = localCacheInfoXmlDoc.CreateElement("PRODUCTS");
                    localCacheInfoXmlDoc.AppendChild(productsNode);
                }
            }
            // The media node belongs to another XmlDocument and has to be imported before it can
            // be appended here.
            XmlNode importedMediaNode = localCacheInfoXmlDoc.ImportNode(mediaNode, true);

            string productName = mediaNode.SelectSingleNode("descendant::PRODUCT").InnerText;
            string mediaType = mediaNode.Attributes["TYPE"].Value;
            string releaseVersion = mediaNode.SelectSingleNode("descendant::RELEASE_VERSION").InnerText;


            // An entry with the same TYPE, PRODUCT and RELEASE_VERSION is not added a second time,
            // but the document is still saved.
            XmlNode productNode = localCacheInfoXmlDoc.SelectSingleNode("//PRODUCTS/MEDIA[@TYPE='" + mediaType + "'][PRODUCT='" + productName + "'][RELEASE_VERSION='" + releaseVersion + "']/PRODUCT");
            if (productNode == null)
            {
                localCacheInfoXmlDoc.SelectSingleNode("//PRODUCTS").AppendChild(importedMediaNode);
            }

            SafeSaveXml(localCacheInfoXmlDoc, localCacheInfoXmlPath);
        }

        /// <summary>
        /// Handler of Exit button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            HandleExitAndCloseButtonClick();
        }

        /// <summary>
        /// Right before the application exits, in press of exit button and application close button, the snapshot of last preferences/status 
        /// are stored in order to restore the status upon start of the application.
        /// </summary>
        void HandleExitAndCloseButtonClick()
        {
            // Window position and size are saved even if the user cancels the exit below.
            SaveWindowLocationAndSize();

            if (DownloadManager.Instance.MediaDownloadController.IsAnyMediaGettingDownloaded || DownloadManager.Instance.MediaDownloadController.IsAnyMediaPaused)
            {
                MessageBoxResult anyMediaDownloadIsInProgress = DMMessageBox.Show("One or more media downloads are in progress/paused state. \nDo you want to abort downloads and exit Download Manager?", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OKCancel, DMMessageBoxImage.Question, true);

                // Anything other than OK keeps the application running and the downloads
                // untouched.
                if (anyMediaDownloadIsInProgress != MessageBoxResult.OK)
                {
                    return;
                }
            }

            // Preferences and the main XML are saved before shutdown starts.
            SaveStateBeforeExiting();
            try
            {
                // The notification icon is cleared before the process ends. Environment.Exit then
                // terminates the process even if other threads are still running.
                NotifyIconHelper.GetInstance().ClearNotificationIcon();
                Application.Current.Shutdown();
                System.Environment.Exit(0);
            }
            catch (Exception ex)
            {
                DMMessageBox.Show(ex.Message, Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
            }
        }

        /// <summary>
        /// Saves the application preferences to registry and saves the main xml
        /// before the download manager is exited.
        /// </summary>
        void SaveStateBeforeExiting()
        {
            // Preferences go to the registry first, then the main XML is written to
            // mainXmlFilePath.
            Preferences.GetInstance().CreatePreferenceRegistryForUserMode(currentSource);
            SafeSaveXml(mainXmlDocument, mainXmlFilePath);
        }

        private void DMTabControl_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
        {
            // IsLoaded keeps this from running while the window is still initializing. Headers are
            // compared by exact text, and any other header leaves the grid's visibility unchanged.
            if (e.Source is TabItem && this.IsLoaded)
            {
                TabControl tabControl = sender as TabControl;
                TabItem tabItem = tabControl.SelectedItem as TabItem;
                if (tabItem.Header.ToString() == "Base Releases")
                {
                    ReleaseDataGridView.Visibility = Visibility.Visible;
                }

                if (tabItem.Header.ToString() == "Update Releases")
                {
                    ReleaseDataGridView.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Handler of Exit button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExitButton_Click(object sender, RoutedEventArgs e)
        {
            HandleExitAndCloseButtonClick();
        }

        private void ViewDownloadProgress_Click(object sender, RoutedEventArgs e)
        {
            DownloadManager.Instance.ViewDownloadProgress();
        }

        /// <summary>
        /// Handles the CheckedChanged event of the Server radio button. Hides the progress view,
        /// performs user authentication and loads the repository details from server repository.
        /// </summary>
        /// <param name="sender">Sent by.</param>
        /// <param name="e"> </param>
        private void ServerRadioButton_CheckedChanged(object sender, RoutedEventArgs e)
        {
            // This handler does nothing unless currentSource is already server.
            if (currentSource == InstallationSource.server)
            {
                HideProgressView();
                statusStripStrings[0] = @"Online";
                SetDMStatusStripText();

                if (!isUserAuthenticated)
                {
                    HandleUserMode(InstallationSource.server);
                }

                LoadReleaseDetailsFromServerRepository();

                // RunWorkerAsync throws if the worker is already busy, so the sync starts only
                // when it is idle and the application was started in local cache mode.
                if (!syncThreadWorker.IsBusy && bDownloadManagerLaunchedInLocalCacheMode)
                {
                    //launch a sync scenario when Download Manager is toggled back from local to server
                    syncThreadWorker.RunWorkerAsync(Constants.SOURCESERVER);
                }
                lblLoginStatus.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Loads the release details from server repository.
        /// </summary>
        private void LoadReleaseDetailsFromServerRepository()
        {
            BaseReleaseList.Clear();
            // Clearing ItemsSource and refreshing drops the old binding before the new filtered
            // list is attached.
            ReleaseDataGridView.ItemsSource = null;
            ReleaseDataGridView.Items.Refresh();

            DisplayReleaseList = AllReleaseList;

            string strTreeViewHeader = Constants.TreeView_Default_Selection;

            // The shared selection is reset to the default header even when the tree has a
            // selected item.
            GlobalVariables.SelectedstrTreeViewHeader = Constants.TreeView_Default_Selection;

            TreeViewItem selectedTreeViewItem = ReleaseTreeView.SelectedItem as TreeViewItem;

            if (selectedTreeViewItem != null)
            {
                strTreeViewHeader = selectedTreeViewItem.Header.ToString();
            }

            // Contains is a substring match, so a header also matches categories that merely
            // contain its text.
            DisplayReleaseList = AllReleaseList.Where(x => x.MediaCategory.Contains(strTreeViewHeader)).ToList();
            ReleaseDataGridView.ItemsSource = DisplayReleaseList;

            LoadDownloadManagerUI(false);
        }

        /// <summary>
        /// Loads the release details from local repository.
        /// </summary>
        private void LoadReleaseDetailsFromLocalRepository()
        {
            string strTreeViewHeader = Constants.TreeView_Default_Selection;
            GlobalVariables.SelectedstrTreeViewHeader = Constants.TreeView_Default_Selection;

            TreeViewItem selectedTreeViewItem = ReleaseTreeView.SelectedItem as TreeViewItem;

            if (selectedTreeViewItem != null)
            {
                strTreeViewHeader = selectedTreeViewItem.Header.ToString();
            }
                
            // The full list is cleared before filtering, so DisplayReleaseList is an empty list at
            // this point.
            AllReleaseList.Clear(); 
            ReleaseDataGridView.ItemsSource = null;
            ReleaseDataGridView.Items.Refresh();
            
           
            DisplayReleaseList = AllReleaseList;

            DisplayReleaseList = AllReleaseList.Where(x => x.MediaCategory.Contains(strTreeViewHeader)).ToList();
            ReleaseDataGridView.ItemsSource = DisplayReleaseList;
            LoadDownloadManagerUI(false);
        }

        /// <summary>
        /// Loads the release details from server repository initially based on tree selection value.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BaseGridLoaded(object sender, RoutedEventArgs e)
        {
            // Same header selection and filtering as the repository loaders, but the list is not
            // cleared and the UI is not reloaded.
            string strTreeViewHeader = Constants.TreeView_Default_Selection;

            GlobalVariables.SelectedstrTreeViewHeader = Constants.TreeView_Default_Selection;

            TreeViewItem selectedTreeViewItem = ReleaseTreeView.SelectedItem as TreeViewItem;

            if (selectedTreeViewItem != null)
            {
                strTreeViewHeader = selectedTreeViewItem.Header.ToString();
            }
            DisplayReleaseList = AllReleaseList;

            DisplayReleaseList = AllReleaseList.Where(x => x.MediaCategory.Contains(strTreeViewHeader)).ToList();
            ReleaseDataGridView.ItemsSource = DisplayReleaseList;
        }
        #endregion Private Methods
    }
}
