/*
 * Keeps the main window's release catalogue in step with either the download server or the local
 * cache folder, and records finished downloads in it. Authentication decides whether the window
 * works online or offline, which sets currentSource and whether the download and view buttons are
 * enabled. LoadDownloadManagerUI then loads or creates mainXmlDocument and starts a background
 * worker with that source. The sync worker builds a fresh XML snapshot of the chosen repository
 * and diffs it against the stored document; its completion handler swaps the changed repository
 * node into mainXmlDocument and saves it, while UpdateDocument writes download results into
 * mainXmlDocument and localCacheInfoXmlDoc under locks.
 */
using downloadManager.ESDBackupService;

namespace SyreRen
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.DirectoryServices;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Management;
    using System.ServiceModel;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Xml;

    using Microsoft.CSharp.RuntimeBinder;
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Shows the login dialog only while isUserAuthenticated is false, then switches the window
        /// to online or offline mode from the service response; once authenticated, later calls do
        /// nothing.
        /// </summary>
        private void ShowAuthenicationWindow()
        {
            if (!isUserAuthenticated)
            {
                objAuthenticationWindow = new AuthWindow();
                // ShowDialog blocks until the dialog closes, so the response read below is the one
                // left by that login attempt.
                objAuthenticationWindow.ShowDialog();

                //Update the UI with new change mode and disable media buttons if no auth.

                //Check if the User is properly authenticated...

                dynamic returnResult = ESDConsumerHelper.GetInstance().GetResponseFromService();
                // returnResult is dynamic, so success is resolved at run time; the null check
                // comes first so success is never read on null, and a null or unsuccessful
                // response takes the offline branch.
                if (returnResult != null && returnResult.success)
                {
                    // The concrete response type tells which service answered: the backup type
                    // sets isUsingBackupService true, the registration type sets it false, and any
                    // other type leaves the flag unchanged.
                    if (returnResult is createAppSessionResponse)
                    {
                        isUsingBackupService = true;
                    }
                    else if (returnResult is downloadManager.ESDRegService.createAppSessionResponse)
                    {
                        isUsingBackupService = false;
                    }

                    // Online state: downloading is enabled, while viewing downloaded releases is
                    // disabled and its image dimmed to half opacity, the reverse of the offline
                    // branch.
                    isUserAuthenticated = true;
                    lblLoginStatus.Content = "Logged in as " + GlobalVariables.Username;
                    lblLoginStatus.Visibility = Visibility.Visible;
                    iMode.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Resources/online.png"));
                    DownloadButton.IsEnabled = true;
                    ChangeMode.ToolTip = ToolTipStrings.ONLINE;
                    BtnViewDownloadedReleases.IsEnabled = false;
                    ImgViewAllDownloadedReleases.Opacity = 0.5;
                    currentSource = InstallationSource.server;
                }
                else
                {
                    // Offline fallback; the login label is hidden and isUserAuthenticated stays
                    // false, so the dialog is shown again on the next call.
                    currentSource = InstallationSource.local;
                    iMode.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Resources/offline.png"));
                    DownloadButton.IsEnabled = false;
                    ChangeMode.ToolTip = ToolTipStrings.OFFLINE;
                    BtnViewDownloadedReleases.IsEnabled = true;
                    ImgViewAllDownloadedReleases.Opacity = 1;
                    lblLoginStatus.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Rebuilds the release view: it clears AllReleaseList and the worker arguments, loads or
        /// creates the main XML document, sets the mode controls for currentSource, starts
        /// objBackgroundWorker with a list holding the source, and then waits for the worker in the
        /// loop at the end.
        /// </summary>
        private void LoadDownloadManagerUI(bool bUpdateCheck)
        {
            AllReleaseList.Clear();
            // Cleared before the source value is added, so the list passed to the worker holds
            // only the source chosen in this call.
            backgroundWorkerArguments.Clear();

            // When the file exists it is loaded and upgraded in place; when it is missing, an
            // in-memory document with an empty root is built instead and nothing is written to
            // disk here.
            if (File.Exists(mainXmlFilePath))
            {
                //Load XML and display the releases in the UI.
                this.mainXmlDocument.Load(mainXmlFilePath);

                //Backward compatibility code: Use this to update the existing xml file to have backward compatibility
                XMLProcessing.UpdateXMLFileForBackwardCompatibility(this.mainXmlDocument);



                if (currentSource == InstallationSource.local)
                {
                    backgroundWorkerArguments.Add(InstallationSource.local);

                    // CheckAccess tells whether this thread owns the control's dispatcher; if not,
                    // the same updates are marshalled through Dispatcher.Invoke, which runs them
                    // synchronously on the UI thread, and both branches set identical values.
                    if (DownloadButton.Dispatcher.CheckAccess())
                    {
                        iMode.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Resources/offline.png"));
                        DownloadButton.IsEnabled = false;
                        ChangeMode.ToolTip = ToolTipStrings.OFFLINE;
                        BtnViewDownloadedReleases.IsEnabled = true;
                        ImgViewAllDownloadedReleases.Opacity = 1;
                    }
                    else
                    {
                        DownloadButton.Dispatcher.Invoke(() =>
                        {
                            iMode.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Resources/offline.png"));
                            DownloadButton.IsEnabled = false;
                            ChangeMode.ToolTip = ToolTipStrings.OFFLINE;
                            BtnViewDownloadedReleases.IsEnabled = true;
                            ImgViewAllDownloadedReleases.Opacity = 1;
                        });
                    }

                    // Slots 0 and 1 of statusStripStrings hold the mode and folder text, while
                    // slot 3 is used for sync progress messages by the handlers below.
                    statusStripStrings[0] = Constants.OFFLINE;
                    statusStripStrings[1] = "Cache folder: " + localRepositoryPath;
                    EnableDisableContextMenuItems();
                }
                else
                {
                    backgroundWorkerArguments.Add(InstallationSource.server);

                    // With a read-only local repository the window still shows the online image
                    // and tooltip, but the download button stays disabled.
                    if (GlobalVariables.bIsLocalRepositoryReadOnly)
                    {
                        if (DownloadButton.Dispatcher.CheckAccess())
                        {
                            iMode.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Resources/online.png"));
                            DownloadButton.IsEnabled = false;
                            ChangeMode.ToolTip = ToolTipStrings.ONLINE;
                            BtnViewDownloadedReleases.IsEnabled = false;
                            ImgViewAllDownloadedReleases.Opacity = 0.5;
                        }
                        else
                        {
                            DownloadButton.Dispatcher.Invoke(() =>
                            {
                                iMode.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Resources/online.png"));
                                DownloadButton.IsEnabled = false;
                                ChangeMode.ToolTip = ToolTipStrings.ONLINE;
                                BtnViewDownloadedReleases.IsEnabled = false;
                                ImgViewAllDownloadedReleases.Opacity = 0.5;
                            });
                        }
                    }
                    else
                    {
                        // Writable repository in server mode: the same online look as above, with
                        // the download button enabled.
                        if (iMode.Dispatcher.CheckAccess())
                        {
                            iMode.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Resources/online.png"));
                            DownloadButton.IsEnabled = true;
                            ChangeMode.ToolTip = ToolTipStrings.ONLINE;
                            BtnViewDownloadedReleases.IsEnabled = false;
                            ImgViewAllDownloadedReleases.Opacity = 0.5;
                        }
                        else
                        {
                            iMode.Dispatcher.Invoke(() =>
                            {
                                iMode.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Resources/online.png"));
                                DownloadButton.IsEnabled = true;
                                ChangeMode.ToolTip = ToolTipStrings.ONLINE;
                                BtnViewDownloadedReleases.IsEnabled = false;
                                ImgViewAllDownloadedReleases.Opacity = 0.5;
                            });
                        }
                    }
                    statusStripStrings[0] = "Online";
                    statusStripStrings[1] = "Download folder: " + localRepositoryPath;
                    EnableDisableContextMenuItems();
                }
                // RunWorkerAsync throws when the worker is already running, so the call is skipped
                // while IsBusy is set and the running job keeps its own arguments.
                if (objBackgroundWorker.IsBusy != true)
                {
                    objBackgroundWorker.RunWorkerAsync(backgroundWorkerArguments);
                }
            }
            else
            {
                //Create base xml structure...

                mainXmlDocument.CreateXmlDeclaration("1.0", "UTF-8", null);
                // Gives the in-memory document a root element, so later XPath queries and appends
                // on DocumentElement have a parent to work with.
                XmlElement rootElement = mainXmlDocument.CreateElement("root");
                mainXmlDocument.AppendChild(rootElement);

                //Do a synchronous call to download the latest list and once downloaded , do an async call to display the UI
                if (currentSource == InstallationSource.local)
                {
                    // Unlike the branch above, these control updates are made directly, with no
                    // dispatcher check.
                    ChangeMode.ToolTip = ToolTipStrings.OFFLINE;
                    iMode.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Resources/offline.png"));
                    backgroundWorkerArguments.Add(InstallationSource.local);
                    BtnViewDownloadedReleases.IsEnabled = true;
                    ImgViewAllDownloadedReleases.Opacity = 1;
                }
                else
                {
                    ChangeMode.ToolTip = ToolTipStrings.ONLINE;
                    iMode.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Resources/online.png"));
                    backgroundWorkerArguments.Add(InstallationSource.server);
                    BtnViewDownloadedReleases.IsEnabled = false;
                    ImgViewAllDownloadedReleases.Opacity = 0.5;
                }
                if (objBackgroundWorker.IsBusy != true)
                {
                    objBackgroundWorker.RunWorkerAsync(backgroundWorkerArguments);
                }
            }

            // Pumps the message queue through DoEvents while waiting, so the window stays
            // responsive but this method does not return until IsBusy clears.
            while (objBackgroundWorker.IsBusy)
            {
                DoEvents();
            }
        }

        /// <summary>
        /// Runs on the worker thread: it posts a progress message, syncs from the local cache or
        /// the server depending on the argument, and marks the result cancelled if cancellation was
        /// requested during the sync.
        /// </summary>
        private void syncThreadWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            statusStripStrings[3] = "Reading updated release information from server....";
            this.SetDMStatusStripText();

            // Anything other than a string equal to SOURCELOCAL, including a non-string argument
            // that becomes null here, leads to the server sync.
            string argument = e.Argument as string;

            if (argument == Constants.SOURCELOCAL)
            {
                SyncLocalInformation();
            }
            else
            {
                SyncServerInformation();

                // After a server sync the window is no longer treated as launched in local cache
                // mode.
                bDownloadManagerLaunchedInLocalCacheMode = false;
            }

            // Cancellation is checked only after the sync returns, so CancelAsync does not stop a
            // sync midway; it only makes the completion handler see Cancelled and skip the merge.
            if (syncThreadWorker.CancellationPending)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Builds a fresh XML picture of the local repository folder and compares it with
        /// localCacheInfoXmlDoc; the differences go into diffXmlDoc, and diffFound records whether
        /// there were any.
        /// </summary>
        private void SyncLocalInformation()
        {
            // Any exception, such as a missing or unreadable folder, is logged and swallowed, so
            // the worker finishes normally with diffFound still false from the reset below.
            try
            {
                diffFound = false;
                diffXmlDoc = new XmlDocument();
                diffXmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
                XmlElement diffRootElement = diffXmlDoc.CreateElement("root");
                diffXmlDoc.AppendChild(diffRootElement);

                XmlDocument currentStructureDoc = new XmlDocument();
                currentStructureDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
                XmlElement currentStructureRootElement = currentStructureDoc.CreateElement("root");
                currentStructureDoc.AppendChild(currentStructureRootElement);

                // The repository helper is created once and reused by later syncs.
                if (objLocalRep == null)
                {
                    objLocalRep = new LocalRepository(this);
                }
                // The returned document replaces the local one and is the one filled and compared
                // below.
                currentStructureDoc = objLocalRep.CreateRepositoryNodeInXml(localRepositoryPath, currentStructureDoc);

                //Get Local File structure
                DirectoryInfo dirInfo = new DirectoryInfo(localRepositoryPath);
                // Only the top-level entries are read here; the empty strings passed next sit
                // where the server sync passes user name and password.
                FileSystemInfo[] fSystemInfo = dirInfo.GetFileSystemInfos();

                objLocalRep.CreateXMLFromDirectoryStructure(localRepositoryPath, fSystemInfo, currentStructureDoc, 0, string.Empty, string.Empty, false, string.Empty);


                diffFound = XMLProcessing.CompareAndUpdateXmlFiles(localCacheInfoXmlDoc, currentStructureDoc, diffXmlDoc);

            }
            catch (System.Exception ex)
            {
                Logger.WriteToLog("SyncLocalInformation: " + ex.Message);
            }
        }

        /// <summary>
        /// Server counterpart of SyncLocalInformation: it builds the snapshot from
        /// downloadServerPath with the logged-in credentials and diffs it against mainXmlDocument.
        /// With no try block here, an exception leaves DoWork and reaches the completion handler
        /// through e.Error.
        /// </summary>
        private void SyncServerInformation()
        {
            diffFound = false;
            diffXmlDoc = new XmlDocument();
            diffXmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            XmlElement diffRootElement = diffXmlDoc.CreateElement("root");
            diffXmlDoc.AppendChild(diffRootElement);

            XmlDocument currentStructureDoc = new XmlDocument();
            currentStructureDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            XmlElement currentStructureRootElement = currentStructureDoc.CreateElement("root");
            currentStructureDoc.AppendChild(currentStructureRootElement);

            if (objServerRep == null)
            {
                objServerRep = new HTTPServerRepository(this);
            }

            currentStructureDoc = objServerRep.CreateRepositoryNodeInXml(downloadServerPath, currentStructureDoc);

            objServerRep.CreateXMLFromDirectoryStructure(downloadServerPath, null, currentStructureDoc, 0, GlobalVariables.Username, GlobalVariables.Password, false, string.Empty);

            // Compared against the whole main document, which can hold repository nodes for both
            // the server and the local cache.
            diffFound = XMLProcessing.CompareAndUpdateXmlFiles(mainXmlDocument, currentStructureDoc, diffXmlDoc);


        }

        /// <summary>
        /// Runs on the UI thread after the sync. A sync that was not cancelled and found changes
        /// has its repository node replace the stored one and is saved, and the diff-found event
        /// fires; with no changes only the status text and the not-found event are produced. A
        /// cancelled sync with diffFound true matches neither branch and changes nothing.
        /// </summary>
        private void syncThreadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            if (e.Cancelled == false && diffFound == true)
            {
                // ImportNode with deep set to true copies the whole repository subtree from
                // diffXmlDoc into mainXmlDocument, which AppendChild requires; only the first
                // repository node of the diff is taken.
                XmlNode importedServerDataNode = this.mainXmlDocument.ImportNode(diffXmlDoc.SelectSingleNode("//repository"), true);
                string repoUrl = importedServerDataNode.Attributes["url"].Value;

                // Nodes are matched by url. Example: a diff node whose url is the server path
                // replaces the old server node and is appended at the end of the root, leaving the
                // local repository node untouched.
                this.mainXmlDocument.DocumentElement.RemoveChild(this.mainXmlDocument.SelectSingleNode("//repository[@url='" + repoUrl + "']"));
                this.mainXmlDocument.DocumentElement.AppendChild(importedServerDataNode);
                mergeCompleted = true;

                SafeSaveXml(this.mainXmlDocument, mainXmlFilePath);
                // Cleared after the merge so objBackgroundWorker_RunWorkerCompleted and later
                // completions see no pending diff.
                this.diffFound = false;

                statusStripStrings[3] = "Release information updated. New release available.";
                this.SetDMStatusStripText();
                Logger.WriteToLog("Release information updated. New release available.");

                // Checked for null because the event has no delegate until a handler is attached,
                // and invoking null would throw.
                if (syncCompletedDiffFoundEvent != null)
                {
                    syncCompletedDiffFoundEvent();
                }
            }
            else if (diffFound == false)
            {
                statusStripStrings[3] = "Release information updated. No new release available.";
                this.SetDMStatusStripText();
                Logger.WriteToLog("Release information updated. No new release available.");

                if (syncCompletedDiffNotFoundEvent != null)
                {
                    syncCompletedDiffNotFoundEvent();
                }
            }
        }

        /// <summary>
        /// Completion handler for the load worker: it only sets status slot 3 from diffFound and
        /// merges nothing.
        /// </summary>
        private void objBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            if (!diffFound)
            {
                statusStripStrings[3] = "Release information updated. No new release available.";
                this.SetDMStatusStripText();
            }
            if (diffFound)
            {
                statusStripStrings[3] = "Release information updated. New release available.";
                this.SetDMStatusStripText();
            }
        }

        /// <summary>
        /// Records a finished download in both XML documents and saves them. For a file it marks
        /// that file's node downloaded under the local and server repository entries and in the
        /// cache info; for a whole media it sets DOWNLOADSTATUS and DOWNLOADLOCATION. The
        /// main-document lock is always taken before the cache-info lock.
        /// </summary>
        private void UpdateDocument(string path, DownloadCompletedType fileOrMediaType, string argMediaPath)
        {
            lock (mainXmlDocument)
            {
                if (fileOrMediaType == DownloadCompletedType.File)
                {
                    string fileName = string.Empty;
                    string mediaPath = argMediaPath;
                    // Splits path into the file name and its media path; mediaPath starts as
                    // argMediaPath and the call may replace it.
                    Utilities.ExtractFileNameAndMediaPath(path, ref fileName, ref mediaPath);

                    // Media entries are found by the exact text of their MEDIAPATH element under
                    // the repository whose url is the local repository path.
                    string xpath = "//repository[@url='" + this.localRepositoryPath + "']/MEDIA/MEDIAPATH[text() = '" + mediaPath + "']";

                    XmlNode xNode = this.mainXmlDocument.SelectSingleNode(xpath);
                    string downloadStatusSubPath = string.Empty;

                    if (xNode != null)
                    {
                        #region Update main xml
                        string xpath_downloadStatus = "descendant::DOWNLOADSTATUS";
                        downloadStatusSubPath = "descendant::file[text() = '" + fileName + "']";

                        // Searches from the MEDIA parent, so only file nodes of this media can
                        // match the name.
                        XmlNode fileNode = xNode.ParentNode.SelectSingleNode(downloadStatusSubPath);
                        if (fileNode != null)
                        {
                            fileNode.Attributes["downloadstatus"].Value = Constants.STATUS_DOWNLOADED;

                            // The same media under the server repository node is updated too; this
                            // lookup has no null check and requires the server entry to exist.
                            string xpathSync = "//repository[@url='" + this.downloadServerPath + "']/MEDIA/MEDIAPATH[text() = '" + mediaPath + "']";
                            XmlNode node_Sync = mainXmlDocument.SelectSingleNode(xpathSync);
                            node_Sync.ParentNode.SelectSingleNode(downloadStatusSubPath).Attributes["downloadstatus"].Value = Constants.STATUS_DOWNLOADED;
                            // The single file is marked downloaded, while the media's overall
                            // DOWNLOADSTATUS is set to the downloading value.
                            node_Sync.ParentNode.SelectSingleNode(xpath_downloadStatus).InnerText = Constants.STATUS_DOWNLOADING;
                        }

                        #endregion

                        #region Update localcacheinfo

                        lock (localCacheInfoXmlDoc)
                        {
                            string xpathLocalCacheMedia = "//MEDIA/MEDIAPATH[text() = '" + mediaPath + "']";

                            // In the cache info the media is matched by MEDIAPATH anywhere in the
                            // document, with no repository filter.
                            fileNode = localCacheInfoXmlDoc.SelectSingleNode(xpathLocalCacheMedia).ParentNode.SelectSingleNode(downloadStatusSubPath);
                            if (fileNode != null)
                            {
                                fileNode.Attributes["downloadstatus"].Value = Constants.STATUS_DOWNLOADED;
                            }

                             localCacheInfoXmlDoc.SelectSingleNode(xpathLocalCacheMedia).ParentNode.SelectSingleNode(xpath_downloadStatus).InnerText = Constants.STATUS_DOWNLOADING;
                        }

                        #endregion
                        Console.WriteLine(@"Debug: Downloaded file :" + fileName);
                    }
                }
                else if (fileOrMediaType == DownloadCompletedType.Media)
                {
                    // Media branch: argMediaPath is used directly, without splitting off a file
                    // name.
                    string currentMediaPath = argMediaPath;

                    string xpath = "//repository[@url='" + this.localRepositoryPath + "']/MEDIA/MEDIAPATH[text() = '" + currentMediaPath + "']";

                    XmlNode xNode = this.mainXmlDocument.SelectSingleNode(xpath);
                    if (xNode != null)
                    {
                        xNode.ParentNode.SelectSingleNode("descendant::DOWNLOADSTATUS").InnerText = "downloaded";
                        // Example: localRepositoryPath C:\Cache and media path rel\A give
                        // C:\Cache\rel\A before NormalizePath is applied.
                        xNode.ParentNode.SelectSingleNode("descendant::DOWNLOADLOCATION").InnerText = Utilities.NormalizePath(this.localRepositoryPath + "\\" + currentMediaPath);

                        string xpathSync = "//repository[@url='" + this.downloadServerPath + "']/MEDIA/MEDIAPATH[text() = '" + currentMediaPath + "']";
                        XmlNode node_Sync = mainXmlDocument.SelectSingleNode(xpathSync);
                        node_Sync.ParentNode.SelectSingleNode("descendant::DOWNLOADSTATUS").InnerText = "downloaded";
                        node_Sync.ParentNode.SelectSingleNode("descendant::DOWNLOADLOCATION").InnerText = Utilities.NormalizePath(this.localRepositoryPath + "\\" + currentMediaPath);

                    }


                    lock (localCacheInfoXmlDoc)
                    {
                        string xpathLocalCacheMedia = "//MEDIA/MEDIAPATH[text() = '" + currentMediaPath + "']";
                        localCacheInfoXmlDoc.SelectSingleNode(xpathLocalCacheMedia).ParentNode.SelectSingleNode("descendant::DOWNLOADSTATUS").InnerText = "downloaded";
                        localCacheInfoXmlDoc.SelectSingleNode(xpathLocalCacheMedia).ParentNode.SelectSingleNode("descendant::DOWNLOADLOCATION").InnerText = Utilities.NormalizePath(this.localRepositoryPath + "\\" + currentMediaPath);
                    }

                }
                // Both documents are saved while the main lock is still held, so no other
                // UpdateDocument call can change them mid-save; they are saved even when no media
                // node matched.
                SafeSaveXml(this.mainXmlDocument, this.mainXmlFilePath);
                SafeSaveXml(this.localCacheInfoXmlDoc, this.localCacheInfoXmlPath);
            }
        }


        /// <summary>
        /// Makes sure mainXmlDocument has a repository node for the local path, requests
        /// cancellation of a running sync, then passes the ticked releases to StartMediaDownload.
        /// </summary>
        private void HandleMediaDownload()
        {
            bool bResult = XMLProcessing.CheckExistingRepositoryTag(this.mainXmlDocument, this.localRepositoryPath);
            if (bResult == false)
            {
                //Add a new repository node
                LocalRepository objrepo = new LocalRepository(this);
                // CreateRepositoryNodeInXml returns the document, which replaces the field.
                this.mainXmlDocument = objrepo.CreateRepositoryNodeInXml(this.localRepositoryPath, this.mainXmlDocument);
            }

            if (syncThreadWorker.IsBusy == true)
            {
                statusStripStrings[3] = "Cancelling sync...";
                this.SetDMStatusStripText();
                // CancelAsync only sets CancellationPending; the sync runs on until DoWork checks
                // the flag at its end, and the completion handler then skips the merge.
                syncThreadWorker.CancelAsync();
            }

            this.StartMediaDownload(GetSelectedReleases());
        }

        /// <summary>
        /// Collects each ticked item from DisplayReleaseList in display order; after a ticked base
        /// release its matching hotfix from AllReleaseList is added right behind it, and both are
        /// flagged bInstallHotfixWithBase.
        /// </summary>
        private List<ReleaseDataItem> GetSelectedReleases()
        {
            List<ReleaseDataItem> selectedReleaseList = new List<ReleaseDataItem>();

            for (int i = 0; i < this.DisplayReleaseList.Count; i++)
            {
                ReleaseDataItem releaseDataItem = this.DisplayReleaseList[i];
                if (releaseDataItem.Select == true)
                {
                    selectedReleaseList.Add(releaseDataItem);
                    //Check to see it is a base release. If yes, then check for update and add along with base
                    if (releaseDataItem.MediaReleaseType == ReleaseType.BASE)
                    {
                        ReleaseDataItem updateReleaseDataItem = GetUpdateForSelectedBaseRelease(releaseDataItem.GUID);
                        if (updateReleaseDataItem != null)
                        {
                            //Mark this base item to have patch also with base - This helps to automatically restart the install process after throwing error to download the patch
                            releaseDataItem.bInstallHotfixWithBase = true;
                            // If the hotfix is also ticked in the display list, it is added a
                            // second time at its own position.
                            updateReleaseDataItem.bInstallHotfixWithBase = true;
                            selectedReleaseList.Add(updateReleaseDataItem);
                        }
                    }
                }
            }
            return selectedReleaseList;
        }

        /// <summary>
        /// Same selection as GetSelectedReleases, but the hotfix is added only when bAddUpdate is
        /// true, and no bInstallHotfixWithBase flag is set.
        /// </summary>
        private List<ReleaseDataItem> GetSelectedReleasesForContextMenu(bool bAddUpdate)
        {
            List<ReleaseDataItem> selectedReleaseList = new List<ReleaseDataItem>();

            for (int i = 0; i < this.DisplayReleaseList.Count; i++)
            {
                ReleaseDataItem releaseDataItem = this.DisplayReleaseList[i];
                if (releaseDataItem.Select == true)
                {
                    selectedReleaseList.Add(releaseDataItem);
                    //Check to see it is a base release. If yes, then check for update and add along with base
                    if (bAddUpdate)
                    {
                        if (releaseDataItem.MediaReleaseType == ReleaseType.BASE)
                        {
                            ReleaseDataItem updateReleaseDataItem = GetUpdateForSelectedBaseRelease(releaseDataItem.GUID);
                            if (updateReleaseDataItem != null)
                            {
                                selectedReleaseList.Add(updateReleaseDataItem);
                            }
                        }
                    }
                }
            }
            return selectedReleaseList;
        }

        /// <summary>
        /// Linear search of AllReleaseList for the first HOTFIX item whose GUID equals the given
        /// one, since a base and its hotfix share a GUID; it returns null when none matches or the
        /// list is empty. Example: for GUID g and the list [BASE g, HOTFIX h, HOTFIX g], the third
        /// item is returned.
        /// </summary>
        private ReleaseDataItem GetUpdateForSelectedBaseRelease(string strMediaGuid)
        {
            ReleaseDataItem returnReleaseDataItem = null;
            for (int i = 0; i < this.AllReleaseList.Count; i++)
            {
                if (this.AllReleaseList[i].MediaReleaseType == ReleaseType.HOTFIX)
                {
                    if (this.AllReleaseList[i].GUID == strMediaGuid)
                    {
                        returnReleaseDataItem = this.AllReleaseList[i];
                        break;
                    }
                }
            }
            return returnReleaseDataItem;
        }

        /// <summary>
        /// Mirror of GetUpdateForSelectedBaseRelease that returns the first BASE item with the
        /// given GUID, or null.
        /// </summary>
        private ReleaseDataItem GetBaseDataItemForSelectedUpdateRelease(string strMediaGuid)
        {
            ReleaseDataItem returnReleaseDataItem = null;
            for (int i = 0; i < this.AllReleaseList.Count; i++)
            {
                if (this.AllReleaseList[i].MediaReleaseType == ReleaseType.BASE)
                {
                    if (this.AllReleaseList[i].GUID == strMediaGuid)
                    {
                        returnReleaseDataItem = this.AllReleaseList[i];
                        break;
                    }
                }
            }
            return returnReleaseDataItem;
        }
    }
}
