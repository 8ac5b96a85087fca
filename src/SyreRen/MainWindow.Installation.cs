/*
 * Turns finished downloads and the user's release choices into a queue of installers (installList)
 * and starts a background thread running ProcessInstallerQueue to work through it.
 * OnDownloadCompleted is called with one of three completion kinds: a single file, one media, or
 * all media. It records progress in the in-memory release XML (mainXmlDocument), marks matching
 * UpdateInfo entries as downloaded and queues media that was flagged to install after download.
 * When all media is done it refreshes the data or UI, may ask the user about installing, and then
 * starts the thread. HandleInstallation and HandleMediaInstallation find a release's MEDIA node by
 * XPath under the server or local repository URL. They then queue or launch its installer, or
 * start a download first, with CheckIfMediaIsAlreadyPresentInInstallList keeping one queue entry
 * per GUID and version.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Management;
using System.Security.Principal;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Markup;
using System.Windows.Shell;
using System.Windows.Threading;
using System.Xml;
using System.Windows.Interop;
using downloadManager.ESDRegService;
using downloadManager;


namespace SyreRen
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {        
        /*Called on completion of a particular media download by DownloadController class. Used to
        * update download status in memory xml and on completion of all downloads, merge the in memory xml with All release data 
        * and refresh download manager UI
        */
        private void OnDownloadCompleted(Object sender, DownloadCompletedEventArgs downloadCompletedEventArgs)
        {
            // UI work in this handler goes through Dispatcher.Invoke, so it runs off the UI
            // thread. The lock keeps overlapping completions from interleaving their changes to
            // mainXmlDocument, installList and installerThread.
            lock (lockObj)
            {
                if (downloadCompletedEventArgs.DownloadCompleted == DownloadCompletedType.File)
                {
                    // A single finished file only needs its status recorded, so the event's Path
                    // is passed to UpdateDocument as it is.
                    Logger.WriteToLog("Download Completed for File : " + downloadCompletedEventArgs.Path);
                    UpdateDocument(downloadCompletedEventArgs.Path, DownloadCompletedType.File, downloadCompletedEventArgs.MediaPath);
                }
                else if (downloadCompletedEventArgs.DownloadCompleted == DownloadCompletedType.Media)
                {
                    Logger.WriteToLog("Download Completed for Media : " + downloadCompletedEventArgs.Path);
                    // A finished media is recorded under the current repository instead of the
                    // event's own path. It may also lead to a queued install below.
                    List<string> xmlPathParts = new List<string>();
                    string xmlPath = downloadCompletedEventArgs.Path;
                    string innerPath = "";

                    // Backslashes become forward slashes so one separator is enough for
                    // tokenizing. This forward-slash form is also the install path queued further
                    // down.
                    string newXmlPath = downloadCompletedEventArgs.Path.Replace('\\', '/');
                    xmlPathParts = Utilities.GetNonEmptyTokensFromString(newXmlPath, '/');
                    // Keeps only the last three path segments. For example,
                    // "D:\Repo\ProdA\5.8\Base" gives tokens [D:, Repo, ProdA, 5.8, Base] and
                    // becomes CurrentRepository + "ProdA/5.8/Base". No separator is inserted after
                    // CurrentRepository, so its own ending decides the join. The path needs at
                    // least three non-empty segments for these indexes to exist.
                    innerPath = DownloadManager.Instance.CurrentRepository + xmlPathParts[xmlPathParts.Count - 3] + "/" + xmlPathParts[xmlPathParts.Count - 2] + "/" + xmlPathParts[xmlPathParts.Count - 1];

                    // UpdateDocument is told about the media completion before the lookup below
                    // reads the same document.
                    UpdateDocument(innerPath, DownloadCompletedType.Media, downloadCompletedEventArgs.MediaPath);

                    // check for any release entries for which the media has been downloaded. If needed, prepare install list
                    string refProduct = "//repository[@url='" + localRepositoryPath + "']/MEDIA/MEDIAPATH[text() = '" + downloadCompletedEventArgs.MediaPath + "']";
                    // The XPath just above matches a MEDIAPATH under the local repository whose
                    // text equals the event's MediaPath exactly. Any difference in slashes or case
                    // finds no node, and then nothing is queued.
                    string msg = string.Empty;

                    XmlNode refProductNode = mainXmlDocument.SelectSingleNode(refProduct);

                    // A null result means the media has no entry under the local repository, so no
                    // UpdateInfo is marked and nothing is queued.
                    if (refProductNode != null)
                    {
                        // GUID, RELEASE_VERSION and the TYPE attribute are read without null
                        // checks, so the MEDIA entry must contain them. MESSAGE and SETUPFILE are
                        // optional.
                        string guid = refProductNode.ParentNode.SelectSingleNode("descendant::GUID").InnerText;
                        if (refProductNode.ParentNode.SelectSingleNode("descendant::MESSAGE") != null)
                        {
                            msg = refProductNode.ParentNode.SelectSingleNode("descendant::MESSAGE").InnerText;
                        }

                        XmlNode setupFileNode = refProductNode.ParentNode.SelectSingleNode("descendant::SETUPFILE");
                        
                        string relType = refProductNode.ParentNode.Attributes["TYPE"].Value;
                        // Only the exact text "BASE" gives a base release. Any other TYPE value,
                        // including a lower-case "base", is treated as HOTFIX.
                        ReleaseType mediaReleaseType = (ReleaseType)(relType == "BASE" ? ReleaseType.BASE : ReleaseType.HOTFIX);

                        string version = refProductNode.ParentNode.SelectSingleNode("descendant::RELEASE_VERSION").InnerText;

                        // The default setup file is kept unless SETUPFILE exists and is non-empty.
                        string setupFileName = Constants.DEFAULT_SETUP_FILE;

                        if (setupFileNode != null && !string.IsNullOrEmpty(setupFileNode.InnerText))
                        {
                            setupFileName = setupFileNode.InnerText;
                        }

                        // An empty GUID skips both the downloaded flag and queueing, because both
                        // are keyed on it.
                        if (!string.IsNullOrEmpty(guid))
                        {
                            // Only the first UpdateInfo with a matching INSTALLERGUID is flagged.
                            // In notification mode these flags decide which balloon is shown once
                            // all media completes.
                            for (int i = 0; i < NotifyIconHelper.GetInstance().UPDATEINFOLIST.Count; i++)
                            {
                                UpdateInfo ls = NotifyIconHelper.GetInstance().UPDATEINFOLIST[i];
                                if (ls.INSTALLERGUID == guid)
                                {
                                    NotifyIconHelper.GetInstance().UPDATEINFOLIST[i].ISDOWNLOADED = true;
                                    break;
                                }
                            }

                            // Only a download that was started with InstallAfterDownload is
                            // queued. Plain downloads are just recorded.
                            if (downloadCompletedEventArgs.InstallAfterDownload == true)
                            {
                                // The same GUID and version may complete more than once, for
                                // example a base started from two places. This check keeps a
                                // single queue entry for it.
                                if (!CheckIfMediaIsAlreadyPresentInInstallList(guid, version))
                                {
                                    installList.Add(new InstallerDetails(newXmlPath, InstallationSource.local, false, guid, setupFileName, msg, mediaReleaseType, downloadCompletedEventArgs.AutoInstallHotfixWithBase, version));
                                }
                            }
                        }
                    }
                }
                else if (downloadCompletedEventArgs.DownloadCompleted == DownloadCompletedType.AllMedia)
                {
                    // In automation mode, Environment.Exit ends the process inside the synchronous
                    // Invoke. Nothing after this block runs, and no queued install is started.
                    if(GlobalVariables.bLaunchedInAutomationMode)
                    {
                        installList.Clear();
                        this.Dispatcher.Invoke((Action)(() =>
                        {
                            System.Windows.Application.Current.Shutdown();
                            Environment.Exit(0);
                        }));
                    }

                    if (GlobalVariables.bLaunchedInNotificationMode)
                    {
                        // Records that notification mode's downloads are finished.
                        bAllUpdatesDownloadCompleted = true;
                    }

                    // While any media is paused, this block is skipped: no heartbeat stop,
                    // refresh, balloon or install prompt. The installer thread start further down
                    // still runs for whatever is queued.
                    if (!DownloadManager.Instance.MediaDownloadController.IsAnyMediaPaused)
                    {
                        DMStatusStripTaskLabel2.Dispatcher.Invoke((Action)(() =>
                        {
                            DisplayHeartBeat("STOP");
                            NotifyIconHelper.GetInstance().TOOLTIPTEXT = "";
                        }));

                        // The first time, if a sync is needed, the merged release data is rebuilt
                        // on syncThreadWorker from the current source. Otherwise only the UI is
                        // reloaded. The IsBusy check matters because a BackgroundWorker throws if
                        // RunWorkerAsync is called while it is running.
                        if (mergeCompleted == false && isSyncNeeded)
                        {
                            if (syncThreadWorker.IsBusy != true)
                            {
                                if (currentSource == InstallationSource.local)
                                {
                                    syncThreadWorker.RunWorkerAsync(Constants.SOURCELOCAL);
                                }
                                else
                                {
                                    syncThreadWorker.RunWorkerAsync(Constants.SOURCESERVER);
                                }
                            }
                        }
                        else
                        {
                            LoadDownloadManagerUI(false);
                        }

                        if (GlobalVariables.bLaunchedInNotificationMode)
                        {
                            // Any UpdateInfo still not flagged as downloaded, such as one whose
                            // media never completed, makes the whole batch count as a failure.
                            bool isDownloadFailure = false;
                            foreach (UpdateInfo ls in NotifyIconHelper.GetInstance().UPDATEINFOLIST)
                            {
                                if (ls.ISDOWNLOADED == false)
                                {
                                    isDownloadFailure = true;
                                }
                            }
                            if (isDownloadFailure == true)
                            {
                                Logger.WriteToLog("One or more Updates failed to download.");
                                // The balloon stays up for 3000 milliseconds. The title is the
                                // same for success and failure, and only the text differs.
                                NotifyIconHelper.GetInstance().ShowNotificationBalloon("Update(s) Downloaded", "One or more updates failed to download", 3000);
                            }
                            else
                            {
                                Logger.WriteToLog("Download completed successfully for all configured updates.");
                                NotifyIconHelper.GetInstance().ShowNotificationBalloon("Update(s) Downloaded", "All media(s) have been downloaded", 3000);
                            }
                        }

                        NotifyIconHelper.GetInstance().TOOLTIPTEXT = string.Empty;

                        // show a info message to the user to install the product
                        // Interaction with the customer happens here
                        if(installList.Count > 0)
                        {
                            // The dialog is created and shown modally on the UI thread, and Wait
                            // blocks this thread until it closes. objInstallNotify is assigned
                            // inside the lambda, so it is only read after Wait returns.
                            downloadManager.InstallNotify objInstallNotify = null;
                            DispatcherOperation installNotifydispatcher = this.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                objInstallNotify = new downloadManager.InstallNotify();
                                objInstallNotify.ShowDialog();
                            }));

                            installNotifydispatcher.Wait();

                            // Choosing postpone empties the queue and returns before the installer
                            // thread is started, so nothing downloaded in this batch installs
                            // automatically.
                            if(objInstallNotify.ISPOSTPONECLICKED == true)
                            {
                                Logger.WriteToLog("User decided to install manually later. Clearing install list.");
                                installList.Clear();
                                
                                return;
                            }
                        }
                    }

                    // This runs whether or not the prompt above was shown, for example when media
                    // is paused.
                    if (installList.Count > 0)
                    {
                        Logger.WriteToLog("Install List Count = " + installList.Count);

                        // A new thread is created only when none exists or the previous one has
                        // finished. If one is still running, no second thread is started and the
                        // new entries stay in installList.
                        if (installerThread == null)
                        {
                            Logger.WriteToLog("Installer thread does not exist. Creating new installer thread.");
                            installerThread = new Thread(new ThreadStart(ProcessInstallerQueue));
                            installerThread.Start();
                        }
                        else if (installerThread.IsAlive != true)
                        {
                            Logger.WriteToLog("Installer thread is not alive. Creating new installer thread.");
                            installerThread = new Thread(new ThreadStart(ProcessInstallerQueue));
                            installerThread.Start();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handle the required actions for installation for a specific release entry.
        /// </summary>
        /// <param name="mediaToInstall">The media that has to be installed</param>
        private void HandleInstallation(ReleaseDataItem mediaToInstall)
        {
            // Set whenever this call starts a download. The final block then leaves the installer
            // thread alone, and entries queued here wait until OnDownloadCompleted handles
            // AllMedia and starts the thread.
            bool bStartDownload = false;

            //get the details of the selected media that has to be installed
            string productName = mediaToInstall.PackageName;
            // The release type's enum name, "BASE" or "HOTFIX", is what the XPath below compares
            // with the MEDIA TYPE attribute.
            string releaseType = mediaToInstall.MediaReleaseType.ToString();
            string productGuid = mediaToInstall.GUID;
            string productVersion = mediaToInstall.Version;

            string setupFileName = Constants.DEFAULT_SETUP_FILE;
            string installPath = string.Empty;
            string installMessage = string.Empty;

            //check if  the distribution mode is server
            if (currentSource == InstallationSource.server)
            {
                //check if the release entry exists in memory xml file and if not add the release entry for the local repository
                if (XMLProcessing.CheckExistingRepositoryTag(mainXmlDocument, localRepositoryPath) == false)
                {
                    // In server mode, a local repository node is created when missing, and the
                    // returned document replaces mainXmlDocument. Lookups under
                    // localRepositoryPath, such as the one in OnDownloadCompleted, then have a
                    // node to search.
                    LocalRepository localRepository = new LocalRepository(this);
                    mainXmlDocument = localRepository.CreateRepositoryNodeInXml(localRepositoryPath, mainXmlDocument);

                }
                // A base release in server mode either installs now, when already downloaded, or
                // downloads with install-after-download set. Its latest update is handled the same
                // way so that base and hotfix install together.
                if (mediaToInstall.MediaReleaseType == ReleaseType.BASE)
                {
                    // The XPath selects the PRODUCT child of the matching MEDIA under the server
                    // repository, and ParentNode gives the MEDIA entry itself. The entry must
                    // exist, because the result is dereferenced without a null check.
                    string selectRelease = "//repository[@url='" + downloadServerPath + "']/MEDIA[@TYPE = '" + releaseType + "'][PRODUCT='" + productName + "' and RELEASE_VERSION='" + productVersion + "']/PRODUCT";

                    XmlNode selectedReleaseNode = mainXmlDocument.SelectSingleNode(selectRelease);
                    string innerPath = selectedReleaseNode.ParentNode.SelectSingleNode("descendant::MEDIAPATH").InnerText;

                    string downloadStatus = selectedReleaseNode.ParentNode.SelectSingleNode("descendant::DOWNLOADSTATUS").InnerText;

                    string releaseVersion = string.Empty;

                    // The branch is chosen from the item's own DownloadStatus, not from the
                    // DOWNLOADSTATUS text read from the XML.
                    if (mediaToInstall.DownloadStatus == Constants.STATUS_DOWNLOADED)
                    {
                        Logger.WriteToLog("Base Media is already downloaded. Adding Base Media to Install List");
                        // A downloaded base installs from its DOWNLOADLOCATION. It is queued with
                        // source local because the files are already on disk.
                        installPath = selectedReleaseNode.ParentNode.SelectSingleNode("descendant::DOWNLOADLOCATION").InnerText;
                        XmlNode setupFileNode = selectedReleaseNode.ParentNode.SelectSingleNode("descendant::SETUPFILE");

                        XmlNode messageNode = selectedReleaseNode.ParentNode.SelectSingleNode("descendant::MESSAGE");
                        if (messageNode != null)
                        {
                            installMessage = messageNode.InnerText;
                        }
                        if (setupFileNode != null && !string.IsNullOrEmpty(setupFileNode.InnerText))
                        {
                            setupFileName = setupFileNode.InnerText;
                        }

                        if (!CheckIfMediaIsAlreadyPresentInInstallList(productGuid, mediaToInstall.Version))
                        {
                            installList.Add(new InstallerDetails(installPath, InstallationSource.local, false, productGuid, setupFileName, installMessage, mediaToInstall.MediaReleaseType, mediaToInstall.bInstallHotfixWithBase, mediaToInstall.Version));
                        }


                        Logger.WriteToLog("Checking if hotfix is also downloaded");
                        // Finds an update for this base by its GUID. Null means there is none, and
                        // then only the base is handled.
                        ReleaseDataItem update = GetUpdateForSelectedBaseRelease(mediaToInstall.GUID);

                        if (update != null)
                        {
                            if (update.DownloadStatus == Constants.STATUS_DOWNLOADED)
                            {
                                Logger.WriteToLog("Update is already downloaded. Adding Update to Install List");

                                // The update's MEDIA entry is looked up under the server
                                // repository with the same XPath shape. If it is missing, the
                                // update is silently left out of the queue.
                                string updateSelectRelease = "//repository[@url='" + downloadServerPath + "']/MEDIA[@TYPE = '" + update.MediaReleaseType.ToString() + "'][PRODUCT='" + update.PackageName + "' and RELEASE_VERSION='" + update.Version + "']/PRODUCT";
                                XmlNode updateSelectedReleaseNode = mainXmlDocument.SelectSingleNode(updateSelectRelease);
                                if (updateSelectedReleaseNode != null)
                                {
                                    string setupHotfixFileName = Constants.DEFAULT_SETUP_FILE;
                                    string hotfixInstallMessage = string.Empty;

                                    string hotfixInstallPath = updateSelectedReleaseNode.ParentNode.SelectSingleNode("descendant::DOWNLOADLOCATION").InnerText;
                                    XmlNode hotfixSetupFileNode = updateSelectedReleaseNode.ParentNode.SelectSingleNode("descendant::SETUPFILE");

                                    XmlNode hotfixMessageNode = updateSelectedReleaseNode.ParentNode.SelectSingleNode("descendant::MESSAGE");
                                    if (hotfixMessageNode != null)
                                    {
                                        hotfixInstallMessage = hotfixMessageNode.InnerText;
                                    }
                                    if (hotfixSetupFileNode != null && !string.IsNullOrEmpty(hotfixSetupFileNode.InnerText))
                                    {
                                        setupHotfixFileName = hotfixSetupFileNode.InnerText;
                                    }

                                    if (!CheckIfMediaIsAlreadyPresentInInstallList(update.GUID, update.Version))
                                    {
                                        // Hotfixes queued alongside a base always carry
                                        // install-with-base true and type HOTFIX, whatever the
                                        // item's own flags say.
                                        installList.Add(new InstallerDetails(hotfixInstallPath, InstallationSource.local, false, update.GUID, setupHotfixFileName, hotfixInstallMessage, ReleaseType.HOTFIX, true, update.Version));
                                    }
                                }
                            }
                            else
                            {
                                Logger.WriteToLog("Update is not downloaded. Adding Update to download List.");
                                // The base is already queued, but the update must download first.
                                // Marking bStartDownload stops the installer thread from starting
                                // here, so base and hotfix are installed together after AllMedia.
                                bStartDownload = true;

                                update.bInstallHotfixWithBase = true;
                                mediaToInstall.bInstallHotfixWithBase = true;
                                update.bInstallAfterDownload = true;
                                // Only the update is downloaded, since the base is on disk.
                                // bInstallAfterDownload makes OnDownloadCompleted queue it when it
                                // finishes.
                                StartMediaDownload(new List<ReleaseDataItem> { update });
                            }
                        }
                    }
                    else
                    {

                        Logger.WriteToLog("Base Media is not downloaded. Adding base to download List");
                        // The base is downloaded and queued on completion by OnDownloadCompleted,
                        // not queued here.
                        mediaToInstall.bInstallAfterDownload = true;
                        bStartDownload = true;

                        Logger.WriteToLog("Checking if hotfix is also downloaded");
                        ReleaseDataItem update = GetUpdateForSelectedBaseRelease(mediaToInstall.GUID);

                        if (update != null)
                        {
                            if (update.DownloadStatus == Constants.STATUS_DOWNLOADED)
                            {
                                Logger.WriteToLog("Update is already downloaded. Adding Update to Install List");

                                string updateSelectRelease = "//repository[@url='" + downloadServerPath + "']/MEDIA[@TYPE = '" + update.MediaReleaseType.ToString() + "'][PRODUCT='" + update.PackageName + "' and RELEASE_VERSION='" + update.Version + "']/PRODUCT";
                                XmlNode updateSelectedReleaseNode = mainXmlDocument.SelectSingleNode(updateSelectRelease);
                                if (updateSelectedReleaseNode != null)
                                {
                                    string setupHotfixFileName = Constants.DEFAULT_SETUP_FILE;
                                    string hotfixInstallMessage = string.Empty;

                                    string hotfixInstallPath = updateSelectedReleaseNode.ParentNode.SelectSingleNode("descendant::DOWNLOADLOCATION").InnerText;
                                    XmlNode setupFileNode = updateSelectedReleaseNode.ParentNode.SelectSingleNode("descendant::SETUPFILE");

                                    XmlNode messageNode = updateSelectedReleaseNode.ParentNode.SelectSingleNode("descendant::MESSAGE");
                                    if (messageNode != null)
                                    {
                                        hotfixInstallMessage = messageNode.InnerText;
                                    }
                                    if (setupFileNode != null && !string.IsNullOrEmpty(setupFileNode.InnerText))
                                    {
                                        setupHotfixFileName = setupFileNode.InnerText;
                                    }

                                    if (!CheckIfMediaIsAlreadyPresentInInstallList(update.GUID, update.Version))
                                    {
                                        installList.Add(new InstallerDetails(hotfixInstallPath, InstallationSource.local, false, update.GUID, setupHotfixFileName, hotfixInstallMessage, ReleaseType.HOTFIX, true, update.Version));
                                    }
                                }

                                // The hotfix is already on disk and is queued now. Only the base
                                // needs downloading, and the hotfix waits in the queue until
                                // AllMedia starts the thread.
                                StartMediaDownload(new List<ReleaseDataItem> { mediaToInstall });
                            }
                            else
                            {
                                Logger.WriteToLog("Update is not downloaded. Adding Update to download List.");
                                bStartDownload = true;

                                update.bInstallHotfixWithBase = true;
                                mediaToInstall.bInstallHotfixWithBase = true;
                                update.bInstallAfterDownload = true;
                                // Both base and update are missing, so they go to the downloader
                                // in one request, each flagged to install after download.
                                StartMediaDownload(new List<ReleaseDataItem> { mediaToInstall, update });
                            }
                        }
                        else
                        {
                            // There is no update, so only the base is downloaded.
                            StartMediaDownload(new List<ReleaseDataItem> { mediaToInstall });
                        }
                    }
                }
                else if (mediaToInstall.MediaReleaseType == ReleaseType.HOTFIX)
                {
                    // A hotfix needs its base installed first. The check uses the hotfix item's
                    // own GUID, and a false result only shows a message and queues nothing.
                    Logger.WriteToLog("Media to be installed is a hotfix. Checking if base is installed or not");
                    if (Utilities.CheckIfProductIsInstalled(mediaToInstall.GUID))
                    {
                        string selectRelease = "//repository[@url='" + downloadServerPath + "']/MEDIA[@TYPE = '" + releaseType + "'][PRODUCT='" + productName + "' and RELEASE_VERSION='" + productVersion + "']/PRODUCT";

                        XmlNode selectedReleaseNode = mainXmlDocument.SelectSingleNode(selectRelease);
                        string innerPath = selectedReleaseNode.ParentNode.SelectSingleNode("descendant::MEDIAPATH").InnerText;

                        string downloadStatus = selectedReleaseNode.ParentNode.SelectSingleNode("descendant::DOWNLOADSTATUS").InnerText;

                        // As for a base, the item's DownloadStatus decides: a downloaded hotfix is
                        // queued now, otherwise it is downloaded with install-after-download set.
                        if (mediaToInstall.DownloadStatus == Constants.STATUS_DOWNLOADED)
                        {
                            Logger.WriteToLog("Media is already downloaded. Adding media to install queue");
                            installPath = selectedReleaseNode.ParentNode.SelectSingleNode("descendant::DOWNLOADLOCATION").InnerText;
                            XmlNode setupFileNode = selectedReleaseNode.ParentNode.SelectSingleNode("descendant::SETUPFILE");
                            XmlNode messageNode = selectedReleaseNode.ParentNode.SelectSingleNode("descendant::MESSAGE");
                            if (messageNode != null)
                            {
                                installMessage = messageNode.InnerText;
                            }
                            if (setupFileNode != null && !string.IsNullOrEmpty(setupFileNode.InnerText))
                            {
                                setupFileName = setupFileNode.InnerText;
                            }

                            if (!CheckIfMediaIsAlreadyPresentInInstallList(productGuid, mediaToInstall.Version))
                            {
                                installList.Add(new InstallerDetails(installPath, InstallationSource.local, false, productGuid, setupFileName, installMessage, mediaToInstall.MediaReleaseType, mediaToInstall.bInstallHotfixWithBase, mediaToInstall.Version));
                            }
                        }
                        else
                        {
                            Logger.WriteToLog("Hotfix is not yet downloaded. Adding to download queue.");
                            mediaToInstall.bInstallAfterDownload = true;
                            bStartDownload = true;
                            StartMediaDownload(new List<ReleaseDataItem> { mediaToInstall });

                        }
                    }
                    else
                    {
                        Logger.WriteToLog("Base Release is not installed. Hotfix cannot be installed");
                        DMMessageBox.Show("Update cannot be installed for the product as base release is not yet installed.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, true);
                    }
                }

            }
            else if (currentSource == InstallationSource.local)
            {
                // In local mode every entry is assumed to be present in the local repository
                // already, so nothing is downloaded here and bStartDownload stays false.
                if (mediaToInstall.MediaReleaseType == ReleaseType.BASE)
                {
                    Logger.WriteToLog("Media to be installed is a base release. It should already be downloaded. Extracting details.");
                    // The lookup is made under localRepositoryPath and must find the entry,
                    // because its ParentNode is used without a null check.
                    string selectRelease = "//repository[@url='" + localRepositoryPath + "']/MEDIA[@TYPE = '" + releaseType + "'][PRODUCT='" + productName + "' and RELEASE_VERSION='" + productVersion + "']/PRODUCT";

                    XmlNode selectedReleaseNode = mainXmlDocument.SelectSingleNode(selectRelease);
                    string innerPath = selectedReleaseNode.ParentNode.SelectSingleNode("descendant::MEDIAPATH").InnerText;

                    installPath = selectedReleaseNode.ParentNode.SelectSingleNode("descendant::DOWNLOADLOCATION").InnerText;
                    XmlNode setupFileNode = selectedReleaseNode.ParentNode.SelectSingleNode("descendant::SETUPFILE");
                    XmlNode messageNode = selectedReleaseNode.ParentNode.SelectSingleNode("descendant::MESSAGE");
                    if (messageNode != null)
                    {
                        installMessage = messageNode.InnerText;
                    }
                    if (setupFileNode != null && !string.IsNullOrEmpty(setupFileNode.InnerText))
                    {
                        setupFileName = setupFileNode.InnerText;
                    }

                    if (!CheckIfMediaIsAlreadyPresentInInstallList(productGuid, mediaToInstall.Version))
                    {
                        installList.Add(new InstallerDetails(installPath, InstallationSource.local, false, productGuid, setupFileName, installMessage, mediaToInstall.MediaReleaseType, mediaToInstall.bInstallHotfixWithBase, mediaToInstall.Version));
                    }

                    // The update is chosen from AllReleaseList by the base's GUID. Null means the
                    // base is queued alone.
                    ReleaseDataItem update = Utilities.GetLatestUpdateReleaseForMedia(AllReleaseList, mediaToInstall.GUID);

                    if (update != null)
                    {
                        // In local mode, the update's MEDIA entry is still looked up under
                        // downloadServerPath. If no node exists there, the update is not queued.
                        string updateSelectRelease = "//repository[@url='" + downloadServerPath + "']/MEDIA[@TYPE = '" + update.MediaReleaseType.ToString() + "'][PRODUCT='" + update.PackageName + "' and RELEASE_VERSION='" + update.Version + "']/PRODUCT";
                        XmlNode updateSelectedReleaseNode = mainXmlDocument.SelectSingleNode(updateSelectRelease);
                        if (updateSelectedReleaseNode != null)
                        {
                            string setupHotfixFileName = Constants.DEFAULT_SETUP_FILE;
                            string hotfixInstallMessage = string.Empty;

                            string hotfixInstallPath = updateSelectedReleaseNode.ParentNode.SelectSingleNode("descendant::DOWNLOADLOCATION").InnerText;
                            XmlNode setupFileNodeHotfix = updateSelectedReleaseNode.ParentNode.SelectSingleNode("descendant::SETUPFILE");

                            XmlNode messageNodeHotfix = updateSelectedReleaseNode.ParentNode.SelectSingleNode("descendant::MESSAGE");
                            if (messageNodeHotfix != null)
                            {
                                hotfixInstallMessage = messageNodeHotfix.InnerText;
                            }
                            if (setupFileNodeHotfix != null && !string.IsNullOrEmpty(setupFileNodeHotfix.InnerText))
                            {
                                setupHotfixFileName = setupFileNodeHotfix.InnerText;
                            }

                            // The flags are set before queueing, so the entry below takes
                            // update.bInstallHotfixWithBase as true.
                            update.bInstallHotfixWithBase = true;
                            mediaToInstall.bInstallHotfixWithBase = true;
                            update.bInstallAfterDownload = true;

                            if (!CheckIfMediaIsAlreadyPresentInInstallList(update.GUID, update.Version))
                            {
                                installList.Add(new InstallerDetails(hotfixInstallPath, InstallationSource.local, false, update.GUID, setupHotfixFileName, hotfixInstallMessage, update.MediaReleaseType, update.bInstallHotfixWithBase, update.Version));
                            }
                        }
                    }
                }
                else if (mediaToInstall.MediaReleaseType == ReleaseType.HOTFIX)
                {
                    Logger.WriteToLog("Media to be installed is a hotfix. Checking for base release install");

                    // The same base-installed check as in server mode, and the same message when
                    // it fails.
                    if (Utilities.CheckIfProductIsInstalled(mediaToInstall.GUID))
                    {
                        Logger.WriteToLog("Base Release is installed. Continuing with Hotfix");
                        string selectRelease = "//repository[@url='" + localRepositoryPath + "']/MEDIA[@TYPE = '" + releaseType + "'][PRODUCT='" + productName + "' and RELEASE_VERSION='" + productVersion + "']/PRODUCT";

                        XmlNode selectedReleaseNode = mainXmlDocument.SelectSingleNode(selectRelease);
                        string innerPath = selectedReleaseNode.ParentNode.SelectSingleNode("descendant::MEDIAPATH").InnerText;

                        installPath = selectedReleaseNode.ParentNode.SelectSingleNode("descendant::DOWNLOADLOCATION").InnerText;
                        XmlNode setupFileNode = selectedReleaseNode.ParentNode.SelectSingleNode("descendant::SETUPFILE");
                        XmlNode messageNode = selectedReleaseNode.ParentNode.SelectSingleNode("descendant::MESSAGE");
                        if (messageNode != null)
                        {
                            installMessage = messageNode.InnerText;
                        }
                        if (setupFileNode != null && !string.IsNullOrEmpty(setupFileNode.InnerText))
                        {
                            setupFileName = setupFileNode.InnerText;
                        }

                        if (!CheckIfMediaIsAlreadyPresentInInstallList(productGuid, mediaToInstall.Version))
                        {
                            installList.Add(new InstallerDetails(installPath, InstallationSource.local, false, productGuid, setupFileName, installMessage, mediaToInstall.MediaReleaseType, mediaToInstall.bInstallHotfixWithBase, mediaToInstall.Version));
                        }
                    }
                    else
                    {
                        Logger.WriteToLog("Base Release is not installed. Hotfix cannot be installed");
                        DMMessageBox.Show("Update cannot be installed for the product as base release is not yet installed.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, true);
                    }
                }
            }

            // Starts the installer thread only when something is queued and this call started no
            // download. Otherwise OnDownloadCompleted starts it once all media completes.
            if (installList.Count > 0 && (!bStartDownload))
            {
                Logger.WriteToLog("Install List Count = " + installList.Count);
                // The same single-thread rule as in OnDownloadCompleted: a finished or missing
                // thread is replaced, and a running one is left as it is.
                if (installerThread == null)
                {
                    Logger.WriteToLog("Installer thread does not exist. Creating new installer thread.");
                    installerThread = new Thread(new ThreadStart(ProcessInstallerQueue));
                    installerThread.Start();
                }
                else if (installerThread.IsAlive != true)
                {
                    Logger.WriteToLog("Installer thread is not alive. Creating new installer thread.");
                    installerThread = new Thread(new ThreadStart(ProcessInstallerQueue));
                    installerThread.Start();
                }
            }

        }

        /// <summary>
        /// A linear scan of installList that is true only when both GUID and version match by
        /// ordinal string equality. The same GUID with another version counts as different, and an
        /// empty list gives false.
        /// </summary>
        private bool CheckIfMediaIsAlreadyPresentInInstallList(string strMediaGuid, string strMediaVersion)
        {
            bool blIsPresent = false;

            foreach (InstallerDetails installer in installList)
            {
                if (installer.installGuid == strMediaGuid && installer.installVersion == strMediaVersion)
                {
                    blIsPresent = true;
                    break;
                }
            }

            return blIsPresent;
        }

        /// <summary>
        /// Installs the media, after downloading it if not already done
        /// </summary>
        /// <param name="silentInstall">true if silent , false if interactive</param>
        private void HandleMediaInstallation(bool silentInstall)
        {
            // Stays null for interactive installs. It is set only when a silent install needs its
            // ini file.
            string iniFile = null;
            bool startDownload = false;

            string productName = string.Empty;
            string productVersion = string.Empty;
            string releaseType = string.Empty;

            // Fills the product name, version and release type by ref from the current selection.
            // A false result ends the method without any action.
            if (ValidateReleaseSelectionForInstallation(ref productName, ref productVersion, ref releaseType))
            {
                //check if  the distribution mode is server
                if (currentSource == InstallationSource.server)
                {
                    //check if the release entry exists in memory xml file and if not add the release entry for the local repository
                    if (XMLProcessing.CheckExistingRepositoryTag(mainXmlDocument, localRepositoryPath) == false)
                    {
                        // This must run before the clone below, because AppendChild is called on
                        // the local repository node without a null check.
                        LocalRepository localRepository = new LocalRepository(this);
                        mainXmlDocument = localRepository.CreateRepositoryNodeInXml(localRepositoryPath, mainXmlDocument);

                    }

                    // The selected release is looked up under the server repository. The entry
                    // must exist, because its ParentNode is used at once.
                    string selectRelease = "//repository[@url='" + downloadServerPath + "']/MEDIA[@TYPE = '" + releaseType + "'][PRODUCT='" + productName + "' and RELEASE_VERSION='" + productVersion + "']/PRODUCT";

                    XmlNode selectedReleaseNode = mainXmlDocument.SelectSingleNode(selectRelease);
                    string innerPath = selectedReleaseNode.ParentNode.SelectSingleNode("descendant::MEDIAPATH").InnerText;

                    string downloadStatus = selectedReleaseNode.ParentNode.SelectSingleNode("descendant::DOWNLOADSTATUS").InnerText;
                    string installPath = string.Empty;
                    string productGuid = string.Empty;
                    string setupFileName = Constants.DEFAULT_SETUP_FILE;
                    string installMessage = string.Empty;

                    // Compared case-insensitively, and an empty status counts as not downloaded.
                    if (string.IsNullOrEmpty(downloadStatus) || (downloadStatus.ToUpper() != Constants.STATUS_DOWNLOADED.ToUpper()))
                    {
                        // A silent install cannot work on media that is not on disk, so the user
                        // is offered a download with interactive install. Cancel leaves
                        // startDownload false, and neither branch below then runs.
                        if (silentInstall == true && DMMessageBox.Show("This media has not been downloaded. You cannot start a silent install for this media. \nDo you want to start download and interactive installation?",
                            Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OKCancel, DMMessageBoxImage.Question, true) == MessageBoxResult.OK)
                        {
                            startDownload = true;
                        }
                    }

                    // Downloads when the media is missing and the request is interactive, or when
                    // the user accepted the offer above.
                    if (((string.IsNullOrEmpty(downloadStatus) || (downloadStatus.ToUpper() != Constants.STATUS_DOWNLOADED.ToUpper())) && silentInstall == false) || startDownload == true)
                    {
                        List<MediaInfo> mediaList = new List<MediaInfo>();

                        //server avaialble. Download media
                        XmlNode originalSelectedReleaseNode = selectedReleaseNode.ParentNode;
                        // A deep copy of the server MEDIA entry is added under the local
                        // repository only when no matching entry exists there. Repeat requests
                        // therefore do not add duplicates, and the server entry itself stays in
                        // place.
                        XmlNode selectedReleaseNodeDuplicate = originalSelectedReleaseNode.CloneNode(true);

                        string updateSelectRelease = "//repository[@url='" + localRepositoryPath + "']/MEDIA[@TYPE='" + releaseType + "'][PRODUCT='" + productName + "' and RELEASE_VERSION='" + productVersion + "']/PRODUCT";
                        if (mainXmlDocument.SelectSingleNode(updateSelectRelease) == null)
                        {
                            mainXmlDocument.SelectSingleNode("//repository[@url='" + localRepositoryPath + "']").AppendChild(selectedReleaseNodeDuplicate);
                        }

                        AddInformationToLocalCacheInfoXml(originalSelectedReleaseNode);
                        // Release version and TYPE come from the server entry. Both must be
                        // present, since they are read without null checks.
                        string productVersionToDownload = originalSelectedReleaseNode.SelectSingleNode("descendant::RELEASE_VERSION").InnerText.Trim();

                        string identificationTag = originalSelectedReleaseNode.Attributes["TYPE"].Value;

                        //Use the attribute MEDIAPATH for creating the absolute download path. This will incorporate the 
                        //Release Update Name(5.8.4 or 5.8.5  etc) in the absolute folder structure.

                        string absolutePath = localRepositoryPath + Utilities.ReplaceForwardSlashWithBackwardSlash(innerPath);

                        // get the file information 
                        XmlNodeList fileList = originalSelectedReleaseNode.SelectSingleNode("descendant::FILES").ChildNodes;
                        // Collects one URL and checksum per FILES child, together with the total
                        // byte size across them.
                        List<FileUrlAndChecksum> filesArrayList = new List<FileUrlAndChecksum>();
                        long totalSizeOfMediaFiles = 0;
                        string folderContents = string.Empty;

                        // The folder URL comes from either the primary or the backup ESD service,
                        // chosen by isUsingBackupService. The arguments are passed through as they
                        // are.
                        if (isUsingBackupService == false)
                        {
                            URLInfo[] urlInfo = new URLInfo[1];
                            folderContents = ESDConsumer.GetInstance().GetEncryptedURLForAFolder(urlInfo, "p", innerPath);
                        }
                        else
                        {
                            downloadManager.ESDBackupService.URLInfo[] urlInfo = new downloadManager.ESDBackupService.URLInfo[1];
                            folderContents = ESDConsumerBackup.GetInstance().GetEncryptedURLForAFolder(urlInfo, "p", innerPath);
                        }

                        // The service's return value is used as returned. An empty value skips the
                        // loop and the download, and no message is shown.
                        string decryptedFolderURL = folderContents;

                        //Replace the last forward slash and replace it with blank
                        if (!string.IsNullOrEmpty(decryptedFolderURL))
                        {
                            // The index points just past the last '/' and is 0 when there is none.
                            int lastIndexOfSlash = decryptedFolderURL.LastIndexOf("/") + 1;
                            foreach (XmlNode file in fileList)
                            {
                                // Each file name is inserted after the last '/' and whatever
                                // followed it is kept. For example, "a/b/?q" with "setup.exe"
                                // gives an index of 4 and the URL "a/b/setup.exe?q".
                                string sFileUrl = decryptedFolderURL.Substring(0, lastIndexOfSlash) + file.InnerText + decryptedFolderURL.Substring(lastIndexOfSlash, decryptedFolderURL.Length - lastIndexOfSlash);
                                // Every file node must have checksum and size attributes. A
                                // missing attribute throws, and size must parse as a long.
                                string sFileChecksum = file.Attributes["checksum"].Value;
                                filesArrayList.Add(new FileUrlAndChecksum(sFileUrl, sFileChecksum));
                                totalSizeOfMediaFiles += long.Parse(file.Attributes["size"].Value);
                            }

                            // The media's name is product and version joined with no separator,
                            // for example "ProdA" and "5.8" give "ProdA5.8". It is saved under
                            // absolutePath, which is localRepositoryPath plus innerPath with its
                            // slashes converted.
                            MediaInfo media = new MediaInfo(productName + productVersionToDownload, productVersionToDownload, identificationTag, absolutePath, filesArrayList, totalSizeOfMediaFiles, GlobalVariables.confResponse, innerPath, true, false, true);
                            mediaList.Add(media);

                            // The first download starts and shows the DownloadManager window owned
                            // by this window. Later downloads are added to the running manager.
                            // Both paths start the heartbeat and set the download tooltip.
                            if (DownloadManager.Instance.IsFirstOccurance == true)
                            {
                                DownloadManager.Instance.Start(mediaList, downloadServerPath);
                                DownloadManager.Instance.Owner = this;
                                DownloadManager.Instance.Show();
                                DisplayHeartBeat("START");
                                NotifyIconHelper.GetInstance().TOOLTIPTEXT = Constants.NOTIFY_ICON_TOOLTIP_DOWNLOAD_IN_PROG;
                            }
                            else
                            {
                                DownloadManager.Instance.AddMediaDownloader(mediaList);
                                DisplayHeartBeat("START");
                                NotifyIconHelper.GetInstance().TOOLTIPTEXT = Constants.NOTIFY_ICON_TOOLTIP_DOWNLOAD_IN_PROG;
                            }
                        }
                    }
                    else if (downloadStatus.ToUpper() == Constants.STATUS_DOWNLOADED.ToUpper())
                    {
                        ////share is available - Install locally
                        installPath = selectedReleaseNode.ParentNode.SelectSingleNode("descendant::DOWNLOADLOCATION").InnerText;
                        // A downloaded release installs from its DOWNLOADLOCATION and needs a GUID
                        // node. SETUPFILE and MESSAGE fall back to the defaults when absent or
                        // empty.
                        productGuid = selectedReleaseNode.ParentNode.SelectSingleNode("descendant::GUID").InnerText;
                        XmlNode setupFileNode = selectedReleaseNode.ParentNode.SelectSingleNode("descendant::SETUPFILE");
                        XmlNode messageNode = selectedReleaseNode.ParentNode.SelectSingleNode("descendant::MESSAGE");
                        if (messageNode != null)
                        {
                            installMessage = messageNode.InnerText;
                        }
                        if (setupFileNode != null && !string.IsNullOrEmpty(setupFileNode.InnerText))
                        {
                            setupFileName = setupFileNode.InnerText;
                        }

                        //download is completed
                        if (silentInstall || bSilentInstallForLocalMedia)
                        {
                            // A silent install needs an ini file from the install folder, either
                            // because it was asked for or because bSilentInstallForLocalMedia is
                            // set. A null result means the error has already been shown, so the
                            // method returns without launching.
                            iniFile = getSilentIniFileName(installPath);

                            if (iniFile == null)
                            {
                                //error in reading ini file. 
                                //error message is shown directly from the function so here no need to display anything
                                return;
                            }
                        }

                        // Launches with source local, because the files are already in
                        // DOWNLOADLOCATION. iniFile stays null for an interactive launch.
                        LaunchInstallerForSelectedRelease(InstallationSource.local, installPath, null, false, iniFile, productGuid, setupFileName, installMessage, false);
                    }
                }
                else if (currentSource == InstallationSource.local)
                {
                    //if the source is local then an updated xml file would have been created previously for the selected source and this can be used to 
                    //fetch the information for the selected media
                    string innerPath = string.Empty;
                    // The local repository's entries describe media already in place, so the path
                    // is built from the XML and no download is considered.
                    string productPath = string.Empty;
                    string productGuid = string.Empty;
                    string setupFileName = Constants.DEFAULT_SETUP_FILE;
                    string installMessage = string.Empty;

                    // The entry must exist under the local repository, because the result is
                    // dereferenced without a null check.
                    string selectRelease = "//repository[@url='" + localRepositoryPath + "']/MEDIA[@TYPE = '" + releaseType + "'][PRODUCT='" + productName + "' and RELEASE_VERSION='" + productVersion + "']/PRODUCT";

                    XmlNode selectedReleaseNode = mainXmlDocument.SelectSingleNode(selectRelease);
                    // ParentNode.ParentNode is the repository element that the XPath matched by
                    // url, so mediaPath equals localRepositoryPath.
                    string mediaPath = selectedReleaseNode.ParentNode.ParentNode.Attributes["url"].Value;
                    string relativeMediaPath = selectedReleaseNode.ParentNode.SelectSingleNode("descendant::MEDIAPATH").InnerText;
                    // The repository URL and MEDIAPATH are joined with a backslash and passed
                    // through NormalizePath to form the folder that holds the setup file.
                    productPath = Utilities.NormalizePath(mediaPath + "\\" + relativeMediaPath);
                    productGuid = selectedReleaseNode.ParentNode.SelectSingleNode("descendant::GUID").InnerText;

                    XmlNode setupFileNode = selectedReleaseNode.ParentNode.SelectSingleNode("descendant::SETUPFILE");
                    if (setupFileNode != null && !string.IsNullOrEmpty(setupFileNode.InnerText))
                    {
                        setupFileName = setupFileNode.InnerText;
                    }
                    XmlNode messageNode = selectedReleaseNode.ParentNode.SelectSingleNode("descendant::MESSAGE");
                    if (messageNode != null)
                    {
                        installMessage = messageNode.InnerText;
                    }

                    //download is completed
                    if (silentInstall || bSilentInstallForLocalMedia)
                    {
                        // The same silent-install rule as in server mode: a null ini file means
                        // the error has been shown, and no install is launched.
                        iniFile = getSilentIniFileName(productPath);

                        if (iniFile == null)
                        {
                            //error in reading ini file. 
                            //error message is shown directly from the function so here no need to display anything
                            return;
                        }
                    }

                    // Launches directly from the repository folder, with the same arguments as the
                    // downloaded server case.
                    LaunchInstallerForSelectedRelease(InstallationSource.local, productPath, null, false, iniFile, productGuid, setupFileName, installMessage, false);
                }

            }
        }
    }
}
