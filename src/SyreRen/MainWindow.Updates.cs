/*
 * Runs the update side of the main window. It finds a hotfix for the download manager itself in
 * the shared mainXmlDocument, queues it with the DownloadManager singleton, and pumps the WPF
 * dispatcher until downloads finish. It then checks the files by checksum, launches their setup
 * and ends the process. Update lists from NotifyIconHelper feed
 * HandleDownloadInstallForAvailableUpdates, which either starts media downloads or fills
 * installList and runs ProcessInstallerQueue on a single background installerThread. The other
 * handlers serve the release grid, window buttons, help and information links, silent-install ini
 * selection and the conversion of MEDIA XML nodes into ReleaseDataItem objects.
 */
using System;
using System.Windows;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Threading;
using System.ComponentModel;
using System.DirectoryServices;
using System.Security.Principal;
using downloadManager;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using Microsoft.Win32;


namespace SyreRen
{
    public partial class MainWindow
    {
        /// <summary>
        /// Runs the whole self-update synchronously on the calling thread: builds the file list
        /// from the server's MEDIA node, copies that node into the local repository, downloads,
        /// verifies, then launches setup and terminates the process; it returns normally only when
        /// no URL is obtained or the verification step fails.
        /// </summary>
        private void DownloadAndInstallDownloadManagerUpdate(string strDownloadManagerHotfixVersionOnServer)
        {
            //******************************************** Get File list From Media Detail File and add it to Download List
            string xPathOfDownloadManagerMediaDetailFile = string.Format("//repository[@url='{0}']" +
                                                                    "/MEDIA[@TYPE='{1}'][GUID='{2}'][RELEASE_VERSION='{3}'][MEDIASTATUS='LIVE']/GUID",
                                                                     downloadServerPath, Constants.MEDIATYPE_HOTFIX, Constants.DWM_GUID, strDownloadManagerHotfixVersionOnServer);
            // The XPath selects the GUID child of the live hotfix MEDIA node under the server
            // repository, and ParentNode steps back up to the MEDIA node itself; if nothing
            // matches, SelectSingleNode returns null and the ParentNode access throws
            // NullReferenceException.
            XmlNode nodeDownloadManagerMediaDetailWithFileList = mainXmlDocument.SelectSingleNode(xPathOfDownloadManagerMediaDetailFile).ParentNode;
            string strMediaPathForDownloadManager = nodeDownloadManagerMediaDetailWithFileList.SelectSingleNode("descendant::MEDIAPATH").InnerText;
            string strMediaProductName = nodeDownloadManagerMediaDetailWithFileList.SelectSingleNode("descendant::PRODUCT").InnerText;
            string strMediaVersion = nodeDownloadManagerMediaDetailWithFileList.SelectSingleNode("descendant::RELEASE_VERSION").InnerText;
            XmlNodeList fileNodeListInMediaDetailXMLFile = nodeDownloadManagerMediaDetailWithFileList.SelectNodes("descendant::file");

            // These two values are filled only when an encrypted folder URL is returned; they are
            // passed to MediaInfo together as the download job description.
            List<FileUrlAndChecksum> listOfFilesAndChecksumsToDownload = new List<FileUrlAndChecksum>();
            long totalSizeInBytesForAllFilesInSelectedMedia = 0;
            string urlForDownloadFolder = string.Empty;
            // The backup service and the primary registration service expose the same folder-URL
            // call on different proxy types, so each branch builds its own one-element URLInfo
            // array.
            if (isUsingBackupService)
            {
                downloadManager.ESDBackupService.URLInfo[] urlsBackup = new downloadManager.ESDBackupService.URLInfo[1];
                urlForDownloadFolder = ESDConsumerBackup.GetInstance().GetEncryptedURLForAFolder(urlsBackup, "p", strMediaPathForDownloadManager);
            }
            else
            {
                downloadManager.ESDRegService.URLInfo[] urls = new downloadManager.ESDRegService.URLInfo[1];
                urlForDownloadFolder = ESDConsumer.GetInstance().GetEncryptedURLForAFolder(urls, "p", strMediaPathForDownloadManager);
            }

            if (!string.IsNullOrEmpty(urlForDownloadFolder))
            {
                // The index points just past the last '/', so each file name is spliced in before
                // whatever trails the folder part of the URL; LastIndexOf returns -1 when there is
                // no slash, giving 0, so the name would be prefixed to the whole string.
                int lastIndexOfLastForwardSlash = urlForDownloadFolder.LastIndexOf("/") + 1;
                foreach(XmlNode fileNode in fileNodeListInMediaDetailXMLFile)
                {
                    string url = urlForDownloadFolder.Substring(0, lastIndexOfLastForwardSlash) + fileNode.InnerText +
                                                                                                urlForDownloadFolder.Substring(lastIndexOfLastForwardSlash, urlForDownloadFolder.Length - lastIndexOfLastForwardSlash);
                    string checksum = fileNode.Attributes["checksum"].Value;
                    listOfFilesAndChecksumsToDownload.Add(new FileUrlAndChecksum(url, checksum));
                    // Sizes come from the size attribute of each file node; a missing attribute
                    // throws NullReferenceException, and a non-numeric one throws FormatException
                    // from long.Parse.
                    totalSizeInBytesForAllFilesInSelectedMedia += long.Parse(fileNode.Attributes["size"].Value);
                }  
            }

            // Without a folder URL nothing can be downloaded, so the method stops here before
            // touching the local repository XML.
            if (string.IsNullOrEmpty(urlForDownloadFolder))
            {
                return;
            }
            //******************************************** Get File list From Medial Detail File and add it to Download List - Ends

            if (!XMLProcessing.CheckExistingRepositoryTag(mainXmlDocument, localRepositoryPath))
            {
                // The local repository node must exist before a MEDIA node can be appended under
                // it a few lines below.
                LocalRepository objLocalRepository = new LocalRepository(this);
                mainXmlDocument = objLocalRepository.CreateRepositoryNodeInXml(localRepositoryPath, mainXmlDocument);
            }

            // Add the media node to the XML file
            XmlNode mediaNodeClone = nodeDownloadManagerMediaDetailWithFileList.CloneNode(true);

            // This checks the local repository, not the server one, so a hotfix version already
            // recorded locally is not appended twice.
            string xpathForMediaWithGuidAndVersion = "//repository[@url='" + localRepositoryPath + "']" +
                                                   "/MEDIA[@TYPE='HOTFIX']" +
                                                        "[GUID='" + Constants.DWM_GUID + "'][RELEASE_VERSION='" + strDownloadManagerHotfixVersionOnServer + "']";

            // If the base node does not exist in the xml then copy the base node to local media xml
            if (mainXmlDocument.SelectSingleNode(xpathForMediaWithGuidAndVersion) == null)
            {
                // The clone was made with deep=true, so the appended node carries the FILES list
                // and metadata that VerifyDownloadManagerUpdateDownload later reads back from the
                // local repository.
                XmlNode nodeOfTypeRepository = mainXmlDocument.SelectSingleNode("//repository[@url ='" + localRepositoryPath + "']");
                nodeOfTypeRepository.AppendChild(mediaNodeClone);
            }

            // Check if the entry for product is available in LocalCacheInfo.xml file
            AddInformationToLocalCacheInfoXml(nodeDownloadManagerMediaDetailWithFileList);

            /* Constructing the path for the product to be downloaded */
            string strFolderPathForMediaToBeDownloadedToLocalRepository = localRepositoryPath + Utilities.ReplaceForwardSlashWithBackwardSlash(strMediaPathForDownloadManager);

            // The media name is product followed directly by version, for example "Tool" and "2.1"
            // give "Tool2.1"; the size total and the URL/checksum list built above travel with it
            // to the downloader.
            MediaInfo mediaInfoDownloadManagerHotfix = new MediaInfo(strMediaProductName + strMediaVersion, strMediaVersion,
                                                            Constants.MEDIATYPE_HOTFIX, strFolderPathForMediaToBeDownloadedToLocalRepository,
                                                            listOfFilesAndChecksumsToDownload, totalSizeInBytesForAllFilesInSelectedMedia,
                                                            GlobalVariables.confResponse, strMediaPathForDownloadManager, false, false, true);

            List<MediaInfo> listOfMediaForDMDownloadAndInstall = new List<MediaInfo>();
            listOfMediaForDMDownloadAndInstall.Add(mediaInfoDownloadManagerHotfix);

            // Start DownloadManager's MediaDownloader
            if (DownloadManager.Instance.IsFirstOccurance)
            {
                // IsFirstOccurance decides whether the singleton still needs Start with the server
                // path or already has a controller that can accept more media through
                // AddMediaDownloader.
                DownloadManager.Instance.Start(listOfMediaForDMDownloadAndInstall, downloadServerPath);
            }
            else
            {
                DownloadManager.Instance.AddMediaDownloader(listOfMediaForDMDownloadAndInstall);
            }

            // Pumps the dispatcher with DoEvents on every pass, so the window keeps rendering and
            // handling input while this method waits for the controller to report that nothing is
            // downloading.
            while (DownloadManager.Instance.MediaDownloadController.IsAnyMediaGettingDownloaded)
            {
                DoEvents();
            }

            // Installation goes ahead only if the server repository still lists this hotfix
            // version; otherwise the method simply returns.
            XmlNode nodeOfTypeMediaMatchingDownloadedDownloadManagerWithGuidTypeAndVersion = mainXmlDocument.SelectSingleNode("//repository[@url ='" + downloadServerPath + "']" +
                                       "/MEDIA[@TYPE='HOTFIX']" +
                                            "[GUID='" + Constants.DWM_GUID + "'][RELEASE_VERSION='" + strDownloadManagerHotfixVersionOnServer + "']");

            if (nodeOfTypeMediaMatchingDownloadedDownloadManagerWithGuidTypeAndVersion != null)
            {
                // Verify Download and install
                if (VerifyDownloadManagerUpdateDownload(strDownloadManagerHotfixVersionOnServer))
                {
                    Logger.WriteToLog("Download Manager update has been downloaded. Launching install.");
                    // The setup path is the local repository root joined with the media path, the
                    // same folder layout that the verification step checks.
                    string userProfilePath = Utilities.NormalizePath(localRepositoryPath + "\\" + strMediaPathForDownloadManager);
                    try
                    {
                        // Setup is started with "/qn -relaunch"; a launch failure is only logged,
                        // and the process still saves state and exits below.
                        System.Diagnostics.Process.Start(System.IO.Path.Combine(userProfilePath, "setup.exe"), "/qn -relaunch");
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteToLog(ex.Message);
                    }
                    // The three-second pause comes before the state is saved and the process ends.
                    Thread.Sleep(3000);
                    SaveStateBeforeExiting();
                    Application.Current.Shutdown();
                    // Application.Shutdown only begins the WPF shutdown, so Environment.Exit(0)
                    // ends the process at once, including any background threads.
                    Environment.Exit(0);
                }
            }
        }

        /// <summary>
        /// Returns true only when the local repository has a MEDIA node for this GUID and version
        /// and every listed file exists with a matching checksum; a node with no file entries also
        /// counts as verified.
        /// </summary>
        private bool VerifyDownloadManagerUpdateDownload(string argMediaVersion)
        {
            // Unlike the other lookups in this file, the repository here must also carry
            // type='local', and GUID and version are matched inside one predicate with "and".
            string strMediaNodeXpath = "//repository[@type='local'][@url='" + localRepositoryPath + "']" +
                   "/MEDIA[GUID='" + Constants.DWM_GUID + "' and RELEASE_VERSION='" + argMediaVersion + "']";

            XmlNode nodeMedia = mainXmlDocument.SelectSingleNode(strMediaNodeXpath);
            // If Media Node does not exist, then media has not been downloaded - return false
            if (nodeMedia == null)
            {
                return false;
            }

            /* Verify that each file of this media exists in the local repository and matches its checksum. */
            XmlNode nodeFiles = nodeMedia.SelectSingleNode("descendant::FILES");
            string strMediafilePath = nodeMedia.SelectSingleNode("descendant::MEDIAPATH").InnerText;
            string strMediafilePathForClient = Utilities.NormalizePath(localRepositoryPath + "\\" + strMediafilePath);
            // If the MEDIA node has no FILES descendant, nodeFiles is null and this call throws
            // NullReferenceException.
            XmlNodeList fileNodes = nodeFiles.SelectNodes("descendant::file");
            if (fileNodes != null && fileNodes.Count > 0)
            {
                foreach (XmlNode n in fileNodes)
                {
                    string checksum = n.Attributes["checksum"].Value;
                    string filename = n.InnerText;
                    string fullPathOfFile = Path.Combine(strMediafilePathForClient, filename);

                    if (!(File.Exists(fullPathOfFile)))
                    {
                        return false;
                    }

                    string newMediaChecksum = Utilities.GetFileChecksum(fullPathOfFile);
                    // The comparison is an ordinal, case-sensitive string compare, so the stored
                    // checksum must use the same format and letter case that
                    // Utilities.GetFileChecksum produces.
                    if (checksum != newMediaChecksum)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Queues every release in AllReleaseList whose status is not STATUS_DOWNLOADED; when none
        /// remain, the application exits at once instead of showing the window.
        /// </summary>
        private void DownloadAllMedias()
        {
            List<ReleaseDataItem> listOfReleases = new List<ReleaseDataItem>();

            // Create a list of all releases not downloaded yet.
            foreach (ReleaseDataItem objReleaseData in AllReleaseList)
            {
                if (objReleaseData.DownloadStatus != Constants.STATUS_DOWNLOADED)
                {
                    listOfReleases.Add(objReleaseData);
                }
            }

            if (listOfReleases.Count > 0)
            {
                StartMediaDownload(listOfReleases);
            }
            else
            {
                // This branch ends the process, so no code placed after a call to
                // DownloadAllMedias runs in this case.
                Logger.WriteToLog("All releases are already downloaded. Download Manager will exit now");
                Application.Current.Shutdown();
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Refreshes the update lists from mainXmlDocument and acts only in the Download or
        /// DownloadAndInstall modes; any other mode leaves the found updates untouched.
        /// </summary>
        private void CheckForAndDownloadUpdates()
        {
            NotifyIconHelper.GetInstance().CheckForUpdatesAndNotify(mainXmlDocument);

            // UPDATEINFOLIST holds updates still to download and UPDATEDOWNLOADLIST holds ones
            // already downloaded, so either list alone is enough to continue.
            if (NotifyIconHelper.GetInstance().UPDATEINFOLIST.Count > 0 || NotifyIconHelper.GetInstance().UPDATEDOWNLOADLIST.Count > 0)
            {
                if (Preferences.GetInstance().UPDATEMODE == UpdateMode.Download ||
                    Preferences.GetInstance().UPDATEMODE == UpdateMode.DownloadAndInstall)
                {
                    HandleDownloadInstallForAvailableUpdates(Preferences.GetInstance().UPDATEMODE == UpdateMode.DownloadAndInstall);
                }
            }
        }

        /// <summary>
        /// Processes the pending dispatcher work by running a nested message loop until a
        /// Background-priority callback stops it.
        /// </summary>
        public void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            // Background priority is below input and render, so everything queued at those
            // priorities runs before ExitFrame ends the frame.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(ExitFrame), frame);
            Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// Setting Continue to false makes the PushFrame call in DoEvents return; the return value
        /// is unused.
        /// </summary>
        public object ExitFrame(object f)
        {
            ((DispatcherFrame)f).Continue = false;

            return null;
        }

        /// <summary>
        /// Linear search of AllReleaseList for the first HOTFIX whose GUID and version equal the
        /// arguments exactly (ordinal, case-sensitive); returns null when none matches.
        /// </summary>
        private ReleaseDataItem GetUpdateWithMatchingParameters(string strGuid, string strVersion)
        {
            ReleaseDataItem obj = null;
            for (int i = 0; i < AllReleaseList.Count; ++i)
            {
                if ((AllReleaseList[i].MediaReleaseType == ReleaseType.HOTFIX)
                    && (AllReleaseList[i].GUID == strGuid)
                    && (AllReleaseList[i].Version == strVersion))
                {
                    obj = AllReleaseList[i];
                    break;
                }
            }
            return obj;
        }

        /// <summary>
        /// Either starts downloads for pending updates or, in DownloadAndInstall mode with nothing
        /// left to download, queues the downloaded updates and starts the installer thread after
        /// the user agrees.
        /// </summary>
        private void HandleDownloadInstallForAvailableUpdates(bool bInstallAfterDownload)
        {
            List<ReleaseDataItem> listOfUpdates = new List<ReleaseDataItem>();

            // Add repository node
            if (!XMLProcessing.CheckExistingRepositoryTag(mainXmlDocument, localRepositoryPath))
            {
                LocalRepository objLocalRepository = new LocalRepository(this);
                mainXmlDocument = objLocalRepository.CreateRepositoryNodeInXml(localRepositoryPath, mainXmlDocument);
            }

            // Create a list of all releases needed to be downloaded.
            foreach (UpdateInfo eachInstallerToBeDownlaoded in NotifyIconHelper.GetInstance().UPDATEINFOLIST)
            {
                string strInstallerGuid = eachInstallerToBeDownlaoded.INSTALLERGUID;
                foreach (ReleaseDataItem obj in AllReleaseList)
                {
                    // The lookup depends only on the update's GUID and server version, not on obj;
                    // a match is flagged with the install preference, added once, and the inner
                    // loop ends.
                    ReleaseDataItem objReleaseData = GetUpdateWithMatchingParameters(eachInstallerToBeDownlaoded.INSTALLERGUID, eachInstallerToBeDownlaoded.SERVERUPDATEVERSION);
                    if (objReleaseData != null)
                    {
                        objReleaseData.InstallAfterDownload = bInstallAfterDownload;
                        listOfUpdates.Add(objReleaseData);
                        break;
                    }
                }
            }

            // Invoke installer if required
            bAllUpdatesDownloadCompleted = (listOfUpdates.Count == 0);
            // bAllUpdatesDownloadCompleted was set just above to true only when there is nothing
            // to download; the install branch below runs only in that case.
            if (listOfUpdates.Count > 0)
            {
                StartMediaDownload(listOfUpdates);
            }
            else if (Preferences.GetInstance().UPDATEMODE == UpdateMode.DownloadAndInstall)
            {
                // Each downloaded update becomes a local, HOTFIX-type InstallerDetails; the
                // presence check by GUID and version keeps repeated calls from queuing the same
                // installer twice.
                if (NotifyIconHelper.GetInstance().UPDATEDOWNLOADLIST.Count > 0)
                {
                    foreach (UpdateDownloadInfo updatedetails in NotifyIconHelper.GetInstance().UPDATEDOWNLOADLIST)
                    {
                        if (!CheckIfMediaIsAlreadyPresentInInstallList(updatedetails.InstallGuid, updatedetails.InstallerVersion))
                        {
                            installList.Add(new InstallerDetails(updatedetails.DownloadLocation, InstallationSource.local, false,
                                                                            updatedetails.InstallGuid, updatedetails.SetupExeName,
                                                                            updatedetails.InstallMessage, ReleaseType.HOTFIX, false, updatedetails.InstallerVersion));
                        }
                    }
                }
                

                // The prompt appears only when no update is still waiting to download and the
                // controller reports no active download.
                if (NotifyIconHelper.GetInstance().UPDATEINFOLIST.Count == 0 && DownloadManager.Instance.MediaDownloadController.IsAnyMediaGettingDownloaded == false)
                {
                    InstallNotify objInstallNotify = null;
                    // The dialog is created on the window's dispatcher thread; Wait blocks the
                    // caller until ShowDialog returns, so objInstallNotify is set before it is
                    // read.
                    var operation = this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        objInstallNotify = new InstallNotify();
                        objInstallNotify.ShowDialog();
                    }));

                    operation.Wait();
                    // Choosing postpone empties installList, so nothing queued here is installed
                    // until the list is filled again.
                    if (objInstallNotify.ISPOSTPONECLICKED == true)
                    {
                        Logger.WriteToLog("User decided to install manually later. Clearing install list.");
                        installList.Clear();
                        return;
                    }
                    // A new thread is started only when none exists or the previous one has
                    // finished, so at most one ProcessInstallerQueue run is live from this method.
                    if (installerThread == null)
                    {
                        installerThread = new Thread(ProcessInstallerQueue);
                        installerThread.Start();
                    }
                    else
                    {
                        if (!installerThread.IsAlive)
                        {
                            installerThread = new Thread(ProcessInstallerQueue);
                            installerThread.Start();
                        }
                    }
                }
            }
        }

        private void Mainform_MinimizeBtn_Click(Object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void Mainform_MaximizeBtn_Click(Object sender, RoutedEventArgs e)
        {
            Maximize_Btn_Click();
        }

        /// <summary>
        /// Toggles between normal and maximized; before maximizing, MaxHeight is capped so the
        /// maximized window fits the chosen screen height.
        /// </summary>
        private void Maximize_Btn_Click()
        {
            if (WindowState == WindowState.Normal)
            {
                Maximize_Btn.Content = FindResource("Maximize");
                var primaryScreen = System.Windows.Forms.Screen.AllScreens.Where(s => s.Primary).FirstOrDefault();
                var secScreen = System.Windows.Forms.Screen.AllScreens.Where(s => !s.Primary).FirstOrDefault();

                var primaryScreenHandle = new System.Windows.Interop.WindowInteropHelper(this).EnsureHandle();
                var primaryScreenMonitor = MonitorFromWindow(primaryScreenHandle, (int)MonitorOptions.MONITOR_DEFAULTTONEAREST);
                // The monitor nearest this window is compared with the monitor MonitorFromWindow
                // returns for a zero handle under MONITOR_DEFAULTTONEAREST; equal handles select
                // the work-area height, otherwise the height of the second entry in AllScreens.
                var secondaryScreenMonitor = MonitorFromWindow(new IntPtr(), (int)MonitorOptions.MONITOR_DEFAULTTONEAREST);
                var isPrimaryScreen = primaryScreenMonitor == secondaryScreenMonitor;

                //Fix for:552 - Restrict window height to avoid the obscuring of information during maximization
                if (isPrimaryScreen)
                    this.MaxHeight = SystemParameters.WorkArea.Height;
                else
                    this.MaxHeight = System.Windows.Forms.Screen.AllScreens[1].Bounds.Height;

                // Resizing is turned off while maximized and turned back on in the else branch
                // when restoring.
                this.ResizeMode = System.Windows.ResizeMode.NoResize;
                WindowState = WindowState.Maximized;
            }
            else
            {
                Maximize_Btn.Content = FindResource("Normal");
                this.ResizeMode = System.Windows.ResizeMode.CanResize;
                WindowState = WindowState.Normal;
            }
        }

        /// <summary>
        /// Calls the help file with file path.
        /// </summary>
        private void Window_Help_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            // The help file is looked up beside the executable and opened through its shell file
            // association.
            string fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Constants.READMEFILE);
            if (System.IO.File.Exists(fileName))
            {
                System.Diagnostics.Process.Start(fileName);
            }
            else
            {
                DMMessageBox.Show("Help file does not exists.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, true);
            }
        }

        /// <summary>
        /// Runs on installerThread. It installs each queued entry in passes and defers any HOTFIX
        /// whose GUID is not yet reported installed. Deferred entries are retried in the next pass
        /// until a pass defers every remaining entry. All exceptions are caught and logged, so the
        /// thread ends quietly.
        /// </summary>
        private void ProcessInstallerQueue()
        {
            try
            {
                // Collects the entries deferred during one pass; after the pass it becomes the
                // next installList, and entries that were installed are dropped.
                List<InstallerDetails> pendingInstallerList = new List<InstallerDetails>();
                while(installList.Count > 0)
                {
                    for (int i = 0; i < installList.Count; ++i)
                    {
                        InstallerDetails installerDetails = installList[i];

                        //Fix for: #472 - Installing from notification uses installer pending list logic. 
                        if (installerDetails.installType == ReleaseType.HOTFIX)
                        {
                            // Verify if the base release has been installed. If yes, proceed with installation else add it to pending list.
                            if (Utilities.CheckIfProductIsInstalled(installerDetails.installGuid) == false)
                            {
                                // A deferred entry skips the launch and isInstallCompleted step,
                                // so it stays unmarked for the retry pass.
                                Logger.WriteToLog("Adding release to pending list : Guid = " + installerDetails.installGuid + " , Version = " + installerDetails.installVersion);
                                pendingInstallerList.Add(installerDetails);
                                continue;
                            }
                        }

                        // Entries are marked complete even when the installer file is missing, so
                        // a missing file is skipped rather than retried.
                        if (installList[i].isInstallCompleted == false)
                        {
                            // Check if the installer exists. If yes, install. 
                            if (File.Exists(Path.Combine(installerDetails.installerLocation, installerDetails.installFileName)))
                            {
                                Logger.WriteToLog("Launching installer from queue for " + installerDetails.installerLocation);
                                // Since the download is triggered by the DM, all the installations triggered within the DM must be silent installs.
                                // Removing the parameter bSilentInstall for launching installer. Hence - passing the last parameter as true for installerHandler
                                LaunchInstallerForSelectedRelease(InstallationSource.local, installerDetails.installerLocation, null, true, null,
                                    installerDetails.installGuid, installerDetails.installFileName, installerDetails.installMessage, installerDetails.bHotFixWithBase);
                            }

                            // For this one GUID the thread blocks in WaitForHFInstall, so the next
                            // entry starts only after that wait ends.
                            if (installerDetails.installType == ReleaseType.HOTFIX && installerDetails.installGuid == Constants.GUID_174)
                            {
                                WaitForHFInstall();
                            }

                            installList[i].isInstallCompleted = true;
                        }
                    }

                    // If all the pending releases do not have the corresponding base release installed - clear the install list and exit thread

                    bool isContainsMatch = installList.All(pendingInstallerList.Contains);

                    // Stops when every remaining entry was deferred again. Example: with three
                    // entries where one is deferred, pass one installs two and leaves one; pass
                    // two defers that one again, the counts match (1 = 1), and the list is logged
                    // and cleared.
                    if(isContainsMatch && (installList.Count == pendingInstallerList.Count))
                    {
                        Logger.WriteToLog("Following releases were added to pending list and could not be installed because the base release might not be installed.");
                        foreach (InstallerDetails installerDetails in installList)
                        {
                            Logger.WriteToLog("Guid = " + installerDetails.installGuid + ", Version = " + installerDetails.installVersion);
                        }

                        installList.Clear();
                        break;
                    }

                    // An empty pending list makes installList empty, which ends the while loop
                    // normally.
                    installList = new List<InstallerDetails>(pendingInstallerList);
                    pendingInstallerList.Clear();
                }

                // Only a notification-mode launch in DownloadAndInstall mode closes the
                // application after the queue is processed, and only when no download is active or
                // paused.
                if(GlobalVariables.bLaunchedInNotificationMode && Preferences.GetInstance().UPDATEMODE == UpdateMode.DownloadAndInstall)
                {
                    // If there are no more media to be downloaded - close the application.
                    if (DownloadManager.Instance.MediaDownloadController.IsAnyMediaPaused == false && DownloadManager.Instance.MediaDownloadController.IsAnyMediaGettingDownloaded == false)
                    {
                        // switching to UI thread
                        this.Dispatcher.Invoke(() =>
                            {
                                // The shutdown calls run through Dispatcher.Invoke because this
                                // method runs on the installer thread, not on the UI thread.
                                SaveStateBeforeExiting();
                                NotifyIconHelper.GetInstance().ClearNotificationIcon();
                                Application.Current.Shutdown();
                                Environment.Exit(0);
                            });
                    }
                }
            }
            catch(Exception ex)
            {
                // Only the message and stack trace are logged; the install list keeps whatever
                // state it had when the exception occurred.
                Logger.WriteToLog("An error occured when processing the installer queue.");
                Logger.WriteToLog("Error details : " + ex.Message);
                Logger.WriteToLog("Stack Trace for the error : " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Polls once a second for up to 200 attempts (about 200 seconds) for another process named
        /// "DownloadManager"; the first one found is waited on with no timeout, and that ends the
        /// polling.
        /// </summary>
        private void WaitForHFInstall()
        {
            for (int i = 0; i < 200; i++)
            {
                Logger.WriteToLog("Thread waiting: " + i);
                System.Threading.Thread.Sleep(1000);
                System.Diagnostics.Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();
                Logger.WriteToLog("Thread waiting completed");
                try
                {
                    // The lookup is by process name, so the current process appears in the result
                    // and is skipped by the Id comparison below.
                    System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcessesByName("DownloadManager");
                    foreach (System.Diagnostics.Process process in processes)
                    {
                        Logger.WriteToLog("P.Id: " + process.Id);
                        if (currentProcess.Id != process.Id)
                        {
                            Logger.WriteToLog("Wating for process to finish " + process.Id + ". i: " + i);
                            process.WaitForExit();
                            // Setting i to 200 makes the for-loop's increment and test end the
                            // polling after this attempt's cleanup.
                            i = 200;
                            break;
                        }
                    }
                    foreach (System.Diagnostics.Process process in processes)
                    {
                        process.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteToLog(ex.Message);
                }
                currentProcess.Dispose();
            }

            Logger.WriteToLog("installation completed");
        }

        /// <summary>
        /// To open information file (pdf or html) and to open user profile folder in explorer
        /// </summary>
        public void OnPackageNameHyperLinkClick(object sender, RoutedEventArgs e)
        {
            // Nothing happens when no grid row is selected or the current source is neither local
            // nor server; the handlers' return values are not used here.
            ReleaseDataItem objDataItem = ReleaseDataGridView.SelectedItem as ReleaseDataItem;
            if (objDataItem != null)
            {
                
                    if (this.currentSource == InstallationSource.local)
                    {
                        // Click event from downloaded media
                        HandleHyperlinkClickForDownloadedMedia(objDataItem);
                    }
                    else if (this.currentSource == InstallationSource.server)
                    {
                        // Click event from server media
                        HandleHyperlinkClickForMediaOnServer(objDataItem);
                    }
            }
        }

        /// <summary>
        /// Open information file for media already downloaded to the local media repository
        /// </summary>
        private bool HandleHyperlinkClickForDownloadedMedia(ReleaseDataItem objDataItem)
        {
            // The method returns true only when the information file is missing and the warning
            // has been shown; a successful open or a missing download-location node returns false.
            bool bHyperlinkClickHandled = false;
            string relativeMediaRepo = objDataItem.MediaReleaseType.ToString();//Media type
            // Product, version and type are inserted between single quotes, so a value that
            // contains an apostrophe makes the XPath invalid and SelectSingleNode throws.
            string downloadLocationXPath = "//repository[@url='" + localRepositoryPath + "']" + "/MEDIA[@TYPE='" + relativeMediaRepo + "']" + "[PRODUCT = '" + objDataItem.PackageName + "']" + "[RELEASE_VERSION = '" + objDataItem.Version + "']" +
                                                                   "/DOWNLOADLOCATION";

            string detailsFileXpath = "//repository[@url='" + localRepositoryPath + "']" + "/MEDIA[@TYPE='" + relativeMediaRepo + "']" + "[PRODUCT = '" + objDataItem.PackageName + "']" + "[RELEASE_VERSION = '" + objDataItem.Version + "']" +
                                                                "/DETAILSFILE";
            string strInfoFile = Constants.DETAILS_INFO_FILENAME;
            XmlNode downloadLocationNode = mainXmlDocument.SelectSingleNode(downloadLocationXPath);
            XmlNode detailsFileNode = mainXmlDocument.SelectSingleNode(detailsFileXpath);
            // A non-empty DETAILSFILE entry overrides the default DETAILS_INFO_FILENAME; an empty
            // or missing one keeps the default.
            if (detailsFileNode != null && !string.IsNullOrEmpty(detailsFileNode.InnerText))
            {
                strInfoFile = detailsFileNode.InnerText;
            }
            // Without a DOWNLOADLOCATION node the click is ignored silently.
            if (downloadLocationNode != null)
            {
                string strProductsInfoPath = Utilities.ReplaceForwardSlashWithBackwardSlash(Path.Combine(downloadLocationNode.InnerText, strInfoFile));
                if (System.IO.File.Exists(strProductsInfoPath))
                {
                    System.Diagnostics.Process.Start(strProductsInfoPath, "");
                }
                else
                {
                    DMMessageBox.Show("Unable to load the information file. It might have been moved or deleted.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Warning, true);
                    bHyperlinkClickHandled = true;
                }
            }
            return bHyperlinkClickHandled;
        }

        /// <summary>
        /// Open information file for media on server
        /// </summary>
        private bool HandleHyperlinkClickForMediaOnServer(ReleaseDataItem objDataItem)
        {
            // Downloads the server's products info XML with the stored credentials, finds the
            // media path and details file name, and opens an encrypted URL for that file through
            // the shell. Any exception shows an error box and is logged.
            XmlDocument objXmlDoc = null;
            bool bHyperlinkClickHandled = false;
            string relativeMediaRepo = objDataItem.MediaReleaseType.ToString();
            try
            {
                string strInfoFile = Constants.DETAILS_INFO_FILENAME;
                string detailsFileXpath = "//MEDIA[@TYPE='" + relativeMediaRepo + "']" + "[PRODUCT = '" + objDataItem.PackageName + "']" + "[RELEASE_VERSION = '" + objDataItem.Version + "']" +
                    "/DETAILSFILE";

                objXmlDoc = new XmlDocument();
                XmlTextReader xmlStream = XMLProcessing.GetXMLData(downloadServerPath + "//" + Constants.PRODUCTS_INFO_FILE_NAME,
                    GlobalVariables.Username, GlobalVariables.Password);
                // When no stream is returned, the document stays empty, both lookups below return
                // null, and the method returns false without a message.
                if (xmlStream != null)
                {
                    objXmlDoc.Load(xmlStream);
                    xmlStream.Close();
                }

                string mediaPathXpath = "//MEDIA[@TYPE='" + relativeMediaRepo + "']" + "[PRODUCT = '" + objDataItem.PackageName + "']" + "[RELEASE_VERSION = '" + objDataItem.Version + "']" +
                                                                   "/MEDIAPATH";

                // These XPaths search the downloaded server document from its root, without the
                // repository prefix used for mainXmlDocument.
                XmlNode objPathNode = objXmlDoc.SelectSingleNode(mediaPathXpath);
                XmlNode detailsFileNode = objXmlDoc.SelectSingleNode(detailsFileXpath);
                if (detailsFileNode != null && !string.IsNullOrEmpty(detailsFileNode.InnerText))
                {
                    strInfoFile = detailsFileNode.InnerText;
                }
                if (objPathNode != null)
                {
                    string url = String.Empty;
                    if (isUsingBackupService)
                    {
                        downloadManager.ESDBackupService.URLInfo[] urls = new downloadManager.ESDBackupService.URLInfo[1];
                        url = ESDConsumerBackup.GetInstance().GetEncryptedURLForAFolder(urls, "p", objPathNode.InnerText);
                    }
                    else
                    {
                        downloadManager.ESDRegService.URLInfo[] urls = new downloadManager.ESDRegService.URLInfo[1];
                        url = ESDConsumer.GetInstance().GetEncryptedURLForAFolder(urls, "p", objPathNode.InnerText);
                    }
                    if (!string.IsNullOrEmpty(url))
                    {
                        // The file name is spliced in after the last '/' of the folder URL, the
                        // same way as the download URLs in
                        // DownloadAndInstallDownloadManagerUpdate, so any trailing part of the URL
                        // stays at the end.
                        int indexAfterLastSlash = url.LastIndexOf("/") + 1;
                        string strProductsInfoPath = url.Substring(0, indexAfterLastSlash) + strInfoFile + url.Substring(indexAfterLastSlash, url.Length - indexAfterLastSlash);
                        System.Diagnostics.Process.Start(strProductsInfoPath, "");
                        bHyperlinkClickHandled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                DMMessageBox.Show("Unable to load the information file.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
                Logger.WriteToLog("HandleHyperlinkClickForMediaOnServer: " + ex.Message);
            }
            finally
            {
                objXmlDoc = null;
            }
            return bHyperlinkClickHandled;
        }

        /// <summary>
        /// Sets current selected record as checked using double click 
        /// </summary>
        private void BaseReleaseDataGridView_MouseDoubleClick(Object sender, MouseButtonEventArgs e)
        {
            try
            {
                // ContainerFromElement needs an element from the visual tree, so a click with no
                // original source is ignored.
                if (e.OriginalSource == null)
                    return;

                //identifies the selected row and checkes that row
                DataGridRow dgr = (ItemsControl.ContainerFromElement((DataGrid)sender, e.OriginalSource as DependencyObject) as DataGridRow);
                // dgr is null when the click lands outside a row, such as on a header; otherwise
                // the double click flips the row item's Select flag.
                if (dgr != null)
                {
                    ((ReleaseDataItem)dgr.Item).Select = !((ReleaseDataItem)dgr.Item).Select;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("BaseReleaseDataGridView_MouseDoubleClick: " + ex.Message);
            }
        }

        /// <summary>
        /// Fix for:61 - Highlight the right clicked row and mark it as checked.
        /// </summary>
        private void BaseReleaseDataGridView_RMBClickSel(Object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Unlike the double-click handler, this sets Select to true instead of toggling
                // it, and it also makes the row the grid's current selection.
                if (e.OriginalSource == null)
                    return;

                //Fix for:61, Identifies the selected row and checkes that row
                DataGridRow dgr = (ItemsControl.ContainerFromElement((DataGrid)sender, e.OriginalSource as DependencyObject) as DataGridRow);
                if (dgr != null)
                {
                    ((ReleaseDataItem)dgr.Item).Select = true;
                    ReleaseDataItem item = dgr.DataContext as ReleaseDataItem;
                    // SelectedItem is set so that later reads of ReleaseDataGridView.SelectedItem
                    // see the right-clicked row.
                    ReleaseDataGridView.SelectedItem = item;
                }
                // RowClicked runs even when the click was not on a row.
                RowClicked();
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("BaseReleaseDataGridView_RMBClickSel: " + ex.Message);
            }
        }

        /// <summary>
        /// Downloads the media when the context menu option "Download all files" is called.
        /// </summary>
        private void BaseReleaseDownloadContextMenuClick(Object sender, RoutedEventArgs e)
        {
            //Fix:#59 Downlod all files menu item to download all files in the checked rows

            if (ReleaseDataGridView.SelectedItems.Count > 0)
            {
                // The context-menu download passes true to GetSelectedReleasesForContextMenu and
                // hands the result straight to StartMediaDownload.
                List<ReleaseDataItem> list = GetSelectedReleasesForContextMenu(true);
                StartMediaDownload(list);
            }
        }

        /// <summary>
        /// Returns the silent-install ini path: the file beside the media when silent install for
        /// local media is on and the file exists, otherwise the file chosen in a dialog, or null if
        /// the dialog is cancelled.
        /// </summary>
        private string getSilentIniFileName(string sMediaFolder)
        {
            string silentInifile = ""; 
            // GetDirectoryName drops the last path segment, so for "C:\R\M\setup.exe" the ini is
            // looked for in "C:\R\M".
            string silentInifileAlt = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(sMediaFolder), Constants.SILENT_INI_NAME);
            bool bSilentInifileAltExists = System.IO.File.Exists(silentInifileAlt);

            // When silent install is off, the dialog is shown even if the ini file exists.
            if (bSilentInstallForLocalMedia && bSilentInifileAltExists)
            {
                silentInifile = silentInifileAlt;
            }
            else
            {
                //fix : 389 Check only for silent install cases.
                if (bSilentInstallForLocalMedia)
                {
                    // The status-strip warning appears only in silent-install mode, just before
                    // the dialog opens.
                    statusStripStrings[2] = "Silentmode ini not found in media folder.";
                    SetDMStatusStripText();
                }
                //SilentModeInifile not found, Open dialog to select Ini file
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

                dlg.Title = "Select silent install ini file";
                dlg.InitialDirectory = Path.GetDirectoryName(sMediaFolder);
                dlg.DefaultExt = ".ini"; // Default file extension
                dlg.Filter = "Configuration file |*.ini|All files|*.*"; // Filter files by extension

                // Show open file dialog box
                bool? result = dlg.ShowDialog();

                // ShowDialog returns a nullable bool; only an explicit true counts as a selection,
                // and false or null both give a null result.
                if (result == true)
                {
                    silentInifile = dlg.FileName;
                }
                else
                {
                    silentInifile = null;
                }
            }
            return silentInifile;
        }

        //************Helper Functions****************************************

        ReleaseDataItem GetReleaseDataItemForMediaNode(XmlNode argMediaNode)
        {
            // Defaults to BASE; it becomes HOTFIX only when the TYPE attribute equals
            // MEDIATYPE_HOTFIX.
            ReleaseType releaseType = ReleaseType.BASE;
            //get package name
            string packageName = argMediaNode.SelectSingleNode("descendant::PRODUCT").InnerText;

            //get display name
            string displayName = argMediaNode.SelectSingleNode("descendant::DISPLAYNAME").InnerText;
            // Everything from the literal marker "(17.2)" onward is dropped; for example "Tool
            // (17.2) Suite" becomes "Tool". Without the marker, only whitespace is trimmed.
            int ind = displayName.IndexOf("(17.2)");
            if (ind == -1)
            {
                displayName = displayName.Trim();
            }
            else
            {
                displayName = displayName.Substring(0, ind).Trim();
            }
            //get release version
            string releaseVersion = argMediaNode.SelectSingleNode("descendant::RELEASE_VERSION").InnerText;

            //get release date
            string releaseDate = argMediaNode.SelectSingleNode("descendant::RELEASE_DATE").InnerText;

            //size of media release
            string sizeOfRelease = argMediaNode.SelectSingleNode("descendant::SIZE").InnerText;

            //guid
            string releaseGuid = argMediaNode.SelectSingleNode("descendant::GUID").InnerText;

            //Repo category id(HOTFIX is 12)
            string strRepoCategoryId = argMediaNode.Attributes["id"].Value;

            // Fix to #325 - InstallationGuide xmltag is not available in the older .edm generated general.xml
            string strFamilyCategory = argMediaNode.SelectSingleNode("descendant::FAMILY").InnerText; //#423 - Category mapping change for media items in old format.
            // PRODUCT, DISPLAYNAME, RELEASE_VERSION, RELEASE_DATE, SIZE, GUID, FAMILY and
            // DOWNLOADSTATUS are read without null checks and must exist. INSTALLATIONGUIDE,
            // CATEGORY and SUBCATEGORY are optional and default to empty.
            string strInstallGuideCategory = String.Empty;
            string strCategory = string.Empty, strSubCategory = string.Empty;

            // Fix to #325 - InstallationGuide xmltag is not available in the older .edm generated general.xml
            if (argMediaNode.SelectSingleNode("descendant::INSTALLATIONGUIDE") != null)
            {
                strInstallGuideCategory = argMediaNode.SelectSingleNode("descendant::INSTALLATIONGUIDE").InnerText;
            }

            if (argMediaNode.SelectSingleNode("descendant::CATEGORY") != null)
            {
                strCategory = argMediaNode.SelectSingleNode("descendant::CATEGORY").InnerText;
            }

            if (argMediaNode.SelectSingleNode("descendant::SUBCATEGORY") != null)
            {
                strSubCategory = argMediaNode.SelectSingleNode("descendant::SUBCATEGORY").InnerText;
            }
            //#423 - Category mapping change for media items in old format.
            if (string.IsNullOrEmpty(strCategory))
            {
                // When CATEGORY is missing or empty, category and subcategory are filled by
                // reference from the repository id attribute and the FAMILY text.
                Utilities.GetCategoryNodeInnerText(strRepoCategoryId, ref strCategory, ref strSubCategory, strFamilyCategory);
            }

            // Using detailsFile attribute value already present in Node for WEBINFO Tag.
            bool bDetailsFileAvailable = XMLProcessing.IsDetailsFileAvailable(argMediaNode);

            string strMediaTypeAttribute = argMediaNode.Attributes["TYPE"].Value;

            string isDownloaded = argMediaNode.SelectSingleNode("descendant::DOWNLOADSTATUS").InnerText;

            // The install status and installed version come from the local machine at the moment
            // the item is built, not from the XML.
            string installStatus = Utilities.CheckIfProductIsInstalled(releaseGuid) ? Constants.STATUS_INSTALLED : Constants.STATUS_NOTINSTALLED;

            string installVersion = Utilities.GetInstalledVersionForProduct(releaseGuid);

            if (strMediaTypeAttribute.Equals(Constants.MEDIATYPE_HOTFIX) == true)
            {
                releaseType = ReleaseType.HOTFIX;
            }

            // Hidden keeps the help icon's layout space in the grid, so rows line up whether or
            // not a details file exists.
            Visibility visibilityProductHelpIcon = bDetailsFileAvailable ? Visibility.Visible : Visibility.Hidden;

            // The leading false is the initial Select value, so newly built items start unchecked.
            return new ReleaseDataItem(false, packageName, displayName,
                                                               releaseVersion, releaseDate,
                                                               sizeOfRelease, releaseGuid,
                                                               visibilityProductHelpIcon, releaseType, strCategory, strSubCategory,
                                                               installStatus, isDownloaded, installVersion, strInstallGuideCategory);
        }

        /// <summary>
        /// Every window close goes through the same handler as the exit button; e is not changed
        /// here.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            HandleExitAndCloseButtonClick();
        }

        private void AboutButton_Click(object sender, RoutedEventArgs e)
        {
            dlgAboutBox.ShowDialog();
        }

        /// <summary>
        /// Saves the XML before reloading the UI, so the reload reads the current in-memory state
        /// from disk.
        /// </summary>
        private void ButtonRefreshWindow_Click(object sender, RoutedEventArgs e)
        {
            HideProgressView();
            SafeSaveXml(mainXmlDocument, mainXmlFilePath);
            // BackgroundWorker.RunWorkerAsync throws when the worker is busy, so a sync already in
            // progress is left to finish instead of being restarted.
            if (currentSource == InstallationSource.server && !syncThreadWorker.IsBusy)
            {
                syncThreadWorker.RunWorkerAsync(Constants.SOURCESERVER);
            }
            LoadDownloadManagerUI(true);
            // The missed-schedule prompt appears only in a normal launch; after a Yes, the
            // registry flag is reset only once the update check call returns.
            if (!GlobalVariables.bLaunchedInNotificationMode && Utilities.IsSchedulerCallMissed())
            {
                MessageBoxResult result = DMMessageBox.Show("A scheduled download for an update was missed. Do you want to download the scheduled updates now ?", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.YesNo, DMMessageBoxImage.Error, true);
                if (result == MessageBoxResult.Yes)
                {
                    CheckForAndDownloadUpdates();
                    Utilities.SetIsRequestedRegistryToFalse();
                }
            }
        }

        private void ClickInMainForm(object sender, MouseButtonEventArgs e)
        {
            HideProgressView();
        }

        /// <summary>
        /// Hides the DownloadManager progress view only when it is currently visible.
        /// </summary>
        private void HideProgressView()
        {
            if (DownloadManager.Instance.Visibility.Equals(Visibility.Visible))
            {
                DownloadManager.Instance.Visibility = Visibility.Hidden;
            }
        }

        private void SelectAllCheckBoxClicked(object sender, RoutedEventArgs e)
        {
            // The lock serializes bulk Select changes with other code that locks thisLock.
            lock (thisLock)
            {
                if (SelectAllCheckBox.IsChecked == true)
                {
                    // ToList takes a snapshot of the grid items before the ForEach sets each
                    // Select flag; checking all switches to the download button, and unchecking
                    // switches to the install button.
                    ReleaseDataGridView.Items.OfType<ReleaseDataItem>().ToList().ForEach(x => x.Select = true);
                    HideInstallBtnAndShowDloadBtn();
                }
                else
                {
                    ReleaseDataGridView.Items.OfType<ReleaseDataItem>().ToList().ForEach(x => x.Select = false);
                    HideDloadBtnAndShowInstallBtn();
                }
            }
        }

        /// <summary>
        /// A single row's checkbox click uses the same RowClicked handling as a right-click
        /// selection.
        /// </summary>
        private void RowCheckBoxClicked(object sender, RoutedEventArgs e)
        {
            RowClicked();
        }
    }
}
