using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Xml;
using System.Xml.XPath;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.ServiceModel;
using System.IO;
using SyreRen;
using System.Runtime;


namespace SyreRen
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private void StartMediaDownload(List<ReleaseDataItem> objLstRelDataItem)
        {
            // The local repository node must exist before the loop, because matched media are
            // cloned into it and later looked up under it.
            if (!XMLProcessing.CheckExistingRepositoryTag(mainXmlDocument, localRepositoryPath))
            {
                LocalRepository objLocalRepository = new LocalRepository(this);
                mainXmlDocument = objLocalRepository.CreateRepositoryNodeInXml(localRepositoryPath, mainXmlDocument);
            }

            // Checked before any service call. On failure the method returns with nothing queued,
            // and the global read-only flag is set for the rest of the program.
            if (!Utilities.CheckIfUserHasWritePermissions(localRepositoryPath))
            {
                DMMessageBox.Show("User does not have write permissions to local repository. Media cannot be downloaded.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, true);
                DownloadButton.IsEnabled = false;
                GlobalVariables.bIsLocalRepositoryReadOnly = true;
                Logger.WriteToLog("User does not have write permissions to local repository. Media cannot be downloaded.");
                return;
            }
            else
            {
                // Re-enabled here because a previous call may have disabled it.
                DownloadButton.IsEnabled = true;
                GlobalVariables.bIsLocalRepositoryReadOnly = false;
            } 

            // Reset on every call so that a YesToAll or NoToAll answer from an earlier download
            // does not carry over. Within this call the value is shared across the loop, so one
            // YesToAll or NoToAll answer applies to every later item in the batch.
            GlobalVariables.confResponse = ConfirmationResponse.Cancel;

            // A null response or a response without success skips the whole batch and goes to the
            // connection error at the end. The response type decides which service later returns
            // the encrypted folder URLs.
            dynamic serviceResponse = ESDConsumerHelper.GetInstance().GetResponseFromService();
            if (serviceResponse != null && serviceResponse.success)
            {
                //Since we have received a response with success, check the type of response
                //and set the values of global variables accordingly.
                if (serviceResponse is downloadManager.ESDRegService.createAppSessionResponse)
                {
                    isUsingBackupService = false;
                }
                else if (serviceResponse is downloadManager.ESDBackupService.createAppSessionResponse)
                {
                    isUsingBackupService = true;
                }


                //A list of media to be downloaded will be sent to DownloadManager
                List<MediaInfo> objLstMedia = new List<MediaInfo>();
                // An item with no matching MEDIA node under the server repository is skipped
                // without any message.
                for (int RelDataItemCounter = 0; RelDataItemCounter < objLstRelDataItem.Count; RelDataItemCounter++)
                {
                    ReleaseDataItem selRelDataItem = objLstRelDataItem[RelDataItemCounter];

                    string strPackageName = selRelDataItem.PackageName;
                    string strReleaseVersion = selRelDataItem.Version; ;
                    string strMediaType = selRelDataItem.MediaReleaseType.ToString();

                    //create the xpath based on the media 
                    string xpath = "//repository[@url='" + downloadServerPath + "']/MEDIA[@TYPE='" + strMediaType + "'][PRODUCT='" + strPackageName + "'][RELEASE_VERSION = '" + strReleaseVersion + "']/PRODUCT";
                    XmlNode xmlMedia = mainXmlDocument.SelectSingleNode(xpath);
                    if (xmlMedia != null)
                    {
                        //Get its parent node as that holds all media properties,
                        //file list and their properties.
                        XmlNode xmlMediaNode = xmlMedia.ParentNode;

                        //Get the release version of the media that selected
                        //In case of hotfixes, the version in the treenode and the display version
                        //are different. We need the actual version.
                        string strActualReleaseVersion = xmlMediaNode.SelectSingleNode("descendant::RELEASE_VERSION").InnerText.Trim();

                        //check wether the xml has already a node for the selected media
                        //if not, create one and add it to local repository tag
                        XmlNode xmlClonedNodeMedia = xmlMediaNode.CloneNode(true);

                        xpath = "//repository[@url='" + localRepositoryPath + "']/MEDIA[@TYPE='" + strMediaType + "'][PRODUCT='" + strPackageName + "'][RELEASE_VERSION = '" + strReleaseVersion + "']/PRODUCT";
                        if (mainXmlDocument.SelectSingleNode(xpath) == null)
                        {
                            mainXmlDocument.SelectSingleNode("//repository[@url='" + localRepositoryPath + "']").AppendChild(xmlClonedNodeMedia);
                        }

                        //add additional info (NEWEST_FOLDER_VERSION, NEWEST_VERSION, SIGRITY_ONLY) as required in xml
                        //The appended node contains all the properties required.
                        AddInformationToLocalCacheInfoXml(xmlMediaNode);

                        //Take out additional info - MediaPath and Files details for this release
                        //Create a List<FileUrlAndChecksum> that can be assigned directly to MediaInfo object
                        string strMediaPath = xmlMediaNode.SelectSingleNode("descendant::MEDIAPATH").InnerText;

                        XmlNodeList nodesFilesInfo = xmlMediaNode.SelectSingleNode("descendant::FILES").ChildNodes;

                        List<FileUrlAndChecksum> lstFileUrlAndChecksum = new List<FileUrlAndChecksum>();
                        // This is the sum of the "size" attributes of all files, e.g. 100 and 250
                        // give 350. long.Parse throws if an attribute is missing or not numeric.
                        long lDownloadSize = 0;
                        
                        string encryptedURL = string.Empty;
                        if (isUsingBackupService)
                        {
                            downloadManager.ESDBackupService.URLInfo[] uInfo = new downloadManager.ESDBackupService.URLInfo[1];
                            encryptedURL = ESDConsumerBackup.GetInstance().GetEncryptedURLForAFolder(uInfo, "p", strMediaPath);
                        }
                        else
                        {
                            downloadManager.ESDRegService.URLInfo[] uInfo = new downloadManager.ESDRegService.URLInfo[1];
                            encryptedURL = ESDConsumer.GetInstance().GetEncryptedURLForAFolder(uInfo, "p", strMediaPath);
                        }

                        // An empty URL shows a message for this item only. The loop goes on with
                        // the next item.
                        if (!string.IsNullOrEmpty(encryptedURL))
                        {
                            int indexAfterLastSlash = encryptedURL.LastIndexOf("/") + 1;
                            foreach (XmlNode node in nodesFilesInfo)
                            {
                                string strFileUrl = encryptedURL.Substring(0, indexAfterLastSlash) + node.InnerText + encryptedURL.Substring(indexAfterLastSlash, (encryptedURL.Length - indexAfterLastSlash));

                                string strCheckSum = node.Attributes["checksum"].Value;
                          
                                lstFileUrlAndChecksum.Add(new FileUrlAndChecksum(strFileUrl, strCheckSum));

                                //Keep adding all the file sizes. This will be used to display the download progress.
                                lDownloadSize = lDownloadSize + long.Parse(node.Attributes["size"].Value);
                            }

                            //Create values for parameters to be fed to MediaInfo object
                            string medianame = strPackageName + strActualReleaseVersion;
                            string mediaversion = strActualReleaseVersion;
                            string mediatype = strMediaType;


                            //Small fix. Due to a mistake in xml, mediapath can have forward slashes. We need to replace them with backward slashes.
                            string mediadownloadpath = localRepositoryPath + Utilities.ReplaceForwardSlashWithBackwardSlash(strMediaPath);
                            // The item's own flag wins. Otherwise the window-wide flag applies,
                            // but never in notification mode.
                            bool bInstallAfterDownload = selRelDataItem.InstallAfterDownload || (bStartInstallOnDownloadComplete && !GlobalVariables.bLaunchedInNotificationMode);
                                                      

                            //Now, add the MediaInfo object to the List
                            MediaInfo objMediaInfo = new MediaInfo(medianame, mediaversion, mediatype, mediadownloadpath, lstFileUrlAndChecksum, lDownloadSize, GlobalVariables.confResponse, strMediaPath, bInstallAfterDownload, selRelDataItem.bInstallHotfixWithBase, true);

                            //Determine whether to ask the user or not based on the internal status
                            xpath = "//repository[@url='" + localRepositoryPath + "']/MEDIA[@TYPE='" + strMediaType + "'][PRODUCT='" + strPackageName + "'][RELEASE_VERSION = '" + strReleaseVersion + "']/PRODUCT";
                            // Cannot be null here: the same expression was added to the local
                            // repository above when it was missing.
                            XmlNode xmlRepositoryMedia = mainXmlDocument.SelectSingleNode(xpath).ParentNode;
                            string strStatus = xmlRepositoryMedia.SelectSingleNode("descendant::DOWNLOADSTATUS").InnerText;

                            // Case-insensitive, unlike the XPath filter in
                            // objBackgroundWorker_DoWork, which matches the status text exactly.
                            if (strStatus.ToUpper() == Constants.STATUS_DOWNLOADED.ToUpper())
                            {
                                //check through the source
                                bool bFullyAccountedFor = true;
                                // Media marked as downloaded but missing its folder or any file is
                                // queued again without asking the user.
                                if (!Directory.Exists(mediadownloadpath))
                                {
                                    bFullyAccountedFor = false;
                                }
                                else
                                {
                                    foreach(FileUrlAndChecksum objFileUrlAndChecksum in lstFileUrlAndChecksum)
                                    {  
                                        Uri uri = new Uri(objFileUrlAndChecksum.FILEURL);

                                        // The name checked on disk is the last segment of the
                                        // spliced URL's path, not node.InnerText, so this check
                                        // depends on the URL form built above.
                                        string strFullFilePath = Path.Combine(localRepositoryPath + strMediaPath, Path.GetFileName(uri.LocalPath));

                                        if (!File.Exists(strFullFilePath))
                                        {
                                            bFullyAccountedFor = false;
                                            break;
                                        }
                                    }
                                }
                                if (bFullyAccountedFor)
                                {
                                    //check in confirmation variable
                                    if (GlobalVariables.confResponse == ConfirmationResponse.YesToAll)
                                    {
                                        //since we are downloading without asking, remove the DOWNLOADSTATUS tag
                                        if (xmlMediaNode != null)
                                            xmlMediaNode.SelectSingleNode("descendant::DOWNLOADSTATUS").InnerText = string.Empty;

                                        if (xmlRepositoryMedia != null)
                                            xmlRepositoryMedia.SelectSingleNode("descendant::DOWNLOADSTATUS").InnerText = string.Empty;

                                        objMediaInfo.USERACTION = GlobalVariables.confResponse;
                                        objLstMedia.Add(objMediaInfo);
                                    }
                                    else if (GlobalVariables.confResponse != ConfirmationResponse.NoToAll)
                                    {
                                        //Inform the user that this package is already downloaded. Ask again whether to re-download or not
                                        Confirmation objConf = null;

                                        // The second argument is true only when more than one item
                                        // was selected.
                                        if (objLstRelDataItem.Count > 1)
                                        {
                                            objConf = new Confirmation(strPackageName, true);
                                        }
                                        else
                                        {
                                            objConf = new Confirmation(strPackageName, false);
                                        }


                                        // Owned by the main window, so the dialog stays in front
                                        // of it. ShowDialog blocks until the user answers.
                                        objConf.Owner = this;
                                        objConf.ShowInTaskbar = false;
                                        
                                        objConf.ShowDialog();

                                        // A No or Cancel answer leaves the item out of the list.
                                        GlobalVariables.confResponse = objConf.RESPONSE;

                                        if (GlobalVariables.confResponse == ConfirmationResponse.Yes || GlobalVariables.confResponse == ConfirmationResponse.YesToAll)
                                        {
                                            //change the status in xml - so that the observer can stop after all the files are downloaded
                                            if (xmlMediaNode != null)
                                                xmlMediaNode.SelectSingleNode("descendant::DOWNLOADSTATUS").InnerText = string.Empty;

                                            if (xmlRepositoryMedia != null)
                                                xmlRepositoryMedia.SelectSingleNode("descendant::DOWNLOADSTATUS").InnerText = string.Empty;

                                            objMediaInfo.USERACTION = GlobalVariables.confResponse;
                                            objLstMedia.Add(objMediaInfo);

                                            //Display the neccessary text boxes
                                            DisplayHeartBeat("START");

                                            NotifyIconHelper.GetInstance().TOOLTIPTEXT = Constants.NOTIFY_ICON_TOOLTIP_DOWNLOAD_IN_PROG;
                                        }
                                    }
                                }
                                else
                                {
                                    // Files are missing, so the item is queued regardless of any
                                    // earlier answer. USERACTION keeps the value given at
                                    // construction.
                                    objLstMedia.Add(objMediaInfo);

                                    //Display the neccessary text boxes
                                    DisplayHeartBeat("START");

                                    NotifyIconHelper.GetInstance().TOOLTIPTEXT = Constants.NOTIFY_ICON_TOOLTIP_DOWNLOAD_IN_PROG;
                                }
                            }
                            else
                            {
                                //Check whether this media is already there in the list. If yes, do not add again.
                                bool bAlreadyAdded = false;
                                // Only items that are not yet downloaded are de-duplicated,
                                // matched by name, version and type together. The downloaded
                                // branch above adds without this check.
                                for (int p = 0; p < objLstMedia.Count; p++)
                                {
                                    MediaInfo objTempInfo = objLstMedia[p];
                                    if (objTempInfo.MEDIANAME == objMediaInfo.MEDIANAME &&
                                        objTempInfo.MEDIAVERSION == objMediaInfo.MEDIAVERSION &&
                                        objTempInfo.MEDIATYPE == objMediaInfo.MEDIATYPE)
                                    {
                                        bAlreadyAdded = true;
                                    }
                                }
                                if (!bAlreadyAdded)
                                {
                                    objLstMedia.Add(objMediaInfo);

                                    //Display the neccessary text boxes
                                    DisplayHeartBeat("START");

                                    NotifyIconHelper.GetInstance().TOOLTIPTEXT = Constants.NOTIFY_ICON_TOOLTIP_DOWNLOAD_IN_PROG;
                                }
                            }

                            lstFileUrlAndChecksum.Clear();
                            lDownloadSize = 0;
                        }
                        else
                        {
                            DMMessageBox.Show("Could not retrieve encrypted url for folder " + strMediaPath, Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, true);
                        }
                    }                    
                }//for (int RelDataItemCounter = 0;RelDataItemCounter..
                
                // An empty list after No or NoToAll is the user's choice, so no message is shown.
                // The Cancel value set at the start still shows it, for example when no item
                // matched a server node.
                if (objLstMedia.Count == 0 && GlobalVariables.confResponse != ConfirmationResponse.No && GlobalVariables.confResponse != ConfirmationResponse.NoToAll)
                {
                    DMMessageBox.Show("Download cannot start because a release is not selected. Select a release and click Download to start download.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, true);
                }
                else
                {
                    //Call the downloadmanager and send the List
                    if (objLstMedia.Count > 0)
                    {
                        // The first batch starts and shows the manager. Later batches are appended
                        // to the manager that is already running.
                        if (DownloadManager.Instance.IsFirstOccurance)
                        {
                            DownloadManager.Instance.Start(objLstMedia, downloadServerPath);
                            DownloadManager.Instance.Owner = this; //Set the MainWindow as the owner of the downloadmanager so that it wont be created behind it.

                            //Only when the mode is normal (ie ACE was not launched with /n or /a command line argument) show the download progress dialog.
                            //If it was launched in notification mode or automation mode, do not show it.
                            if (!GlobalVariables.bLaunchedInNotificationMode && !GlobalVariables.bLaunchedInAutomationMode)
                            {
                                // Not shown in notification or automation mode, though the
                                // download still runs.
                                DownloadManager.Instance.Show();
                            }
                        }
                        else
                        {
                            DownloadManager.Instance.AddMediaDownloader(objLstMedia);
                        }
                    }
                }
            }
            else
            {
                // Shown both for a null response and for an unsuccessful one.
                DMMessageBox.Show("Download cannot start because download manager cannot connect to the download server at this moment. Try again later.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
            }           
        }

        /// <summary>
        /// Runs on the worker thread, so every UI access below goes through a dispatcher. The
        /// argument must be a List&lt;Object&gt; whose first element is the InstallationSource.
        /// </summary>
        private void objBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<Object> lstOfParameters = e.Argument as List<Object>;
            currentSource = (InstallationSource)lstOfParameters[0];

            //If local selected, go to the local folder structure and get a xml of the structure and then work on it
            if (currentSource == InstallationSource.local)
            {
                // Slot 0 of the status strip holds the connection mode and slot 3 holds the
                // progress text.
                statusStripStrings[0] = Constants.OFFLINE;

                //Only if the local repository tag does not exist in the xml, populate it from the local repository. Else use the parameter(s) that were saved in xml
                if (!XMLProcessing.CheckExistingRepositoryTag(mainXmlDocument, localRepositoryPath))
                {
                    statusStripStrings[3] = "Getting list of releases available in repository...";
                    SetDMStatusStripText();

                    objLocalRep = new LocalRepository(this);
                    mainXmlDocument = objLocalRep.CreateRepositoryNodeInXml(localRepositoryPath, mainXmlDocument);

                    DirectoryInfo di = new DirectoryInfo(localRepositoryPath);
                    FileSystemInfo[] fi = di.GetFileSystemInfos();

                    objLocalRep.CreateXMLFromDirectoryStructure(localRepositoryPath, fi, mainXmlDocument, 0, String.Empty, String.Empty, true, "");
                }
                else
                {
                    statusStripStrings[3] = "Getting list of releases from local xml...";
                    SetDMStatusStripText();

                    //Load the MEDIA nodes whose status is STATUS_DOWNLOADED
                    string xPathExpression = "//repository[@url='" + localRepositoryPath + "']/MEDIA [DOWNLOADSTATUS='" + Constants.STATUS_DOWNLOADED + "']";

                    XmlNodeList nodeMedia = mainXmlDocument.SelectNodes(xPathExpression);

                    foreach (XmlNode node in nodeMedia)
                    {
                        LoadGUIData(node);
                    }

                    statusStripStrings[3] = "Getting updated release information from Repository...";
                    SetDMStatusStripText();
                }
            }
            else if (currentSource == InstallationSource.server)
            {
                statusStripStrings[0] = "Online";
                // Only paths starting with "http" are loaded. Any other server path leaves the
                // release list unchanged.
                if (downloadServerPath.StartsWith("http"))
                {

                    if (!XMLProcessing.CheckExistingRepositoryTag(mainXmlDocument, downloadServerPath))
                    {
                        statusStripStrings[3] = "Getting list of releases available on server...";
                        SetDMStatusStripText();

                        objServerRep = new HTTPServerRepository(this);
                        mainXmlDocument = objServerRep.CreateRepositoryNodeInXml(downloadServerPath, mainXmlDocument);
                        objServerRep.CreateXMLFromDirectoryStructure(downloadServerPath, null, mainXmlDocument, 0, GlobalVariables.Username, GlobalVariables.Password, true, mainXmlFilePath);
                    }
                    else
                    {
                        statusStripStrings[3] = "Getting list of releases from local xml...";
                        SetDMStatusStripText();
                        Logger.WriteToLog("Repository with name" + downloadServerPath + "Exists");

                        //Load the MEDIA nodes of the server repository
                        string xPathExpression = "//repository[@url='" + downloadServerPath + "']/MEDIA";
                        XmlNodeList nodeMedia = mainXmlDocument.SelectNodes(xPathExpression);

                        foreach (XmlNode node in nodeMedia)
                        {
                            LoadGUIData(node);
                        }

                        statusStripStrings[3] = "Getting updated release information from Server...";
                        SetDMStatusStripText();
                    }
                }
            }

            // Runs for every source before the list is displayed and the XML is saved.
            XMLProcessing.UpdateXMLFileForBackwardCompatibility(mainXmlDocument);

            //Get the Content Details of the selected node in the Treeview and set the AllReleaseList variables
            string strTreeViewHeader = Constants.TreeView_Default_Selection;
            GlobalVariables.SelectedstrTreeViewHeader = Constants.TreeView_Default_Selection;
            TreeViewItem selectedTreeViewItem = null;

            if (ReleaseTreeView.Dispatcher.CheckAccess())
            {
                selectedTreeViewItem = ReleaseTreeView.SelectedItem as TreeViewItem;
                if (selectedTreeViewItem != null)
                {
                    strTreeViewHeader = selectedTreeViewItem.Header.ToString();
                }
            }
            else
            {
                ReleaseDataGridView.Dispatcher.Invoke((Action)(() =>
                {
                    selectedTreeViewItem = ReleaseTreeView.SelectedItem as TreeViewItem;
                    if (selectedTreeViewItem != null)
                    {
                        strTreeViewHeader = selectedTreeViewItem.Header.ToString();
                    }
                }));
            }

            // The depth of the selection picks the filter. A child of the TreeView shows all
            // releases sorted by package name, a child of that shows one category, and one level
            // deeper shows one subcategory. With no selection, DisplayReleaseList is left as it
            // was.
            if (selectedTreeViewItem != null)
            {
                if (selectedTreeViewItem.Parent is TreeView)
                {
                    DisplayReleaseList = Utilities.GetMediaListToBeDisplayed(AllReleaseList.OrderBy(x => x.PackageName).ToList(), currentSource);
                }
                else if (selectedTreeViewItem.Parent is TreeViewItem)
                {
                    if ((selectedTreeViewItem.Parent as TreeViewItem).Parent is TreeView)
                    {
                        DisplayReleaseList = Utilities.GetMediaListToBeDisplayed(AllReleaseList.Where(x => x.MediaCategory.Equals(strTreeViewHeader)).ToList(), currentSource);
                    }
                    else if ((selectedTreeViewItem.Parent as TreeViewItem).Parent is TreeViewItem)
                    {
                        DisplayReleaseList = Utilities.GetMediaListToBeDisplayed(AllReleaseList.Where(x => x.MediaSubCategory.Equals(strTreeViewHeader)).ToList(), currentSource);
                    }
                }
            }

            if (ReleaseDataGridView.Dispatcher.CheckAccess())
            {
                // Clearing ItemsSource and refreshing before reassigning forces the grid to rebind
                // even when DisplayReleaseList is the same list instance.
                ReleaseDataGridView.ItemsSource = null;
                ReleaseDataGridView.Items.Refresh();
                ReleaseDataGridView.ItemsSource = DisplayReleaseList;
            }
            else
            {
                ReleaseDataGridView.Dispatcher.Invoke((Action)(() =>
                {
                    ReleaseDataGridView.ItemsSource = null;
                    ReleaseDataGridView.Items.Refresh();
                    ReleaseDataGridView.ItemsSource = DisplayReleaseList;
                }));
            }

            // Extra logging of every displayable release, only when the regression server is in
            // use.
            if (GlobalVariables.bUseRegressionServer)
            {
                Logger.WriteToLog("All Releases available are : ");
                List<ReleaseDataItem> relList = Utilities.GetMediaListToBeDisplayed(AllReleaseList.OrderBy(x => x.PackageName).ToList(), currentSource);
                foreach (ReleaseDataItem relItem in relList)
                {
                    Logger.WriteToLog("Package Name = " + relItem.DisplayName + "\tStatus = " + relItem.UserMachineStatus + "\tRelease Info = " + relItem.ReleaseInfo + Environment.NewLine);
                }
            }

            //Save the XML to a local folder
            SafeSaveXml(mainXmlDocument, mainXmlFilePath);
        }

        /// <summary>
        /// May be called from the worker thread, so list and tree changes are marshalled to the UI
        /// thread. MEDIASTATUS, FAMILY and the id attribute must exist, or this throws.
        /// </summary>
        public void LoadGUIData(XmlNode mediaNode)
        {
            //Skip those nodes with MEDIASTATUS == ENDOFLIFE and Visible == false        
            if (mediaNode.SelectSingleNode("descendant::MEDIASTATUS").InnerText.ToUpper() == Constants.MEDIASTATUSENDOFLIFE)
                return;

            // A missing Visible attribute means the media is shown. Any case of "false" hides it.
            XmlAttribute xmlVisibleAttribute = mediaNode.Attributes["Visible"];
            if (xmlVisibleAttribute != null)
            {
                if (xmlVisibleAttribute.Value.ToLower() == "false".ToLower())
                {
                    return;
                }
            }


            //Add the release in the DataGrid irrespective of whether the release was created or not.            
            if (ReleaseDataGridView.Dispatcher.CheckAccess())
            {
                // Added before the category is resolved, so the release appears in the grid even
                // if no category is found.
                AllReleaseList.Add(GetReleaseDataItemForMediaNode(mediaNode));
                ReleaseDataGridView.Items.Refresh();
            }
            else
            {
                ReleaseDataGridView.Dispatcher.Invoke((Action)(() =>
                {
                    AllReleaseList.Add(GetReleaseDataItemForMediaNode(mediaNode));
                    ReleaseDataGridView.Items.Refresh();
                }));
            }

            //main.xml might not have category and subcategory nodes for one or more of their MEDIA nodes
            //In such case, get the id attribute into a variable and look up the category and subcategory using the id and FAMILY
            string mediaId = mediaNode.Attributes["id"].Value;
            string mediaFamily = mediaNode.SelectSingleNode("descendant::FAMILY").InnerText;
            string mediaCategory = string.Empty;

            //Due to change, category is not mandatory
            if (mediaNode.SelectSingleNode("descendant::CATEGORY") != null)
            {
                mediaCategory = mediaNode.SelectSingleNode("descendant::CATEGORY").InnerText;
            }

            string mediaSubCategory = string.Empty;
            if (mediaNode.SelectSingleNode("descendant::SUBCATEGORY") != null)
            {
                mediaSubCategory = mediaNode.SelectSingleNode("descendant::SUBCATEGORY").InnerText;
            }

            // The lookup runs only when the category is empty, and it may also replace a
            // subcategory read from the node.
            if (String.IsNullOrEmpty(mediaCategory))
            {
                Utilities.GetCategoryNodeInnerText(mediaId, ref mediaCategory, ref mediaSubCategory, mediaFamily);
            }


            //Add the node to the tree view thereby creating the required categories and subcategories
            if (ReleaseTreeView.Dispatcher.CheckAccess())
            {
                AddCategoryAndSubCategoryIfNotPresent(mediaCategory, mediaSubCategory);
            }
            else
            {
                ReleaseTreeView.Dispatcher.Invoke((Action)(() =>
                {
                    AddCategoryAndSubCategoryIfNotPresent(mediaCategory, mediaSubCategory);
                }));
            }
        }

        /// <summary>
        /// Must run on the UI thread. Expects Items[0] of the tree to be the root TreeViewItem.
        /// Headers are matched by exact string comparison.
        /// </summary>
        private void AddCategoryAndSubCategoryIfNotPresent(string argCategory, string argSubCategory)
        {
            TreeViewItem categoryTVI = null;
            TreeViewItem subCategoryTVI = null;
            TreeViewItem rootTV = ReleaseTreeView.Items[0] as TreeViewItem;
          
            //Get the Category, SubCategory TreeViewItems if already available
            for (int z = 0; z < rootTV.Items.Count; z++)
            {
                if ((rootTV.Items[z] as TreeViewItem).Header.ToString() == argCategory)
                {
                    categoryTVI = rootTV.Items[z] as TreeViewItem;

                    //No need to continue if we do not have subcategory
                    if (String.IsNullOrEmpty(argSubCategory))
                    {
                        return;
                    }

                    for (int y = 0; y < categoryTVI.Items.Count; y++)
                    {
                        if ((categoryTVI.Items[y] as TreeViewItem).Header.ToString() == argSubCategory)
                        {
                            subCategoryTVI = categoryTVI.Items[y] as TreeViewItem;
                            return;
                        }
                    }
                }
            }            

            //If CategoryTVI is null, create the CategoryTVI and add it to root
            if (categoryTVI == null)
            {
                categoryTVI = new TreeViewItem();
                // The negative left margin offsets the indentation of each child level.
                categoryTVI.Margin = new Thickness(-10, 0, 0, 0);

                categoryTVI.Header = argCategory;
                categoryTVI.IsExpanded = true;
                
                //Insert default required item after root node
                if (categoryTVI.Header.ToString() == Constants.TreeView_Default_Selection)
                {
                    categoryTVI.IsSelected = true;
                    rootTV.Items.Insert(0, categoryTVI);
                }
                else if (categoryTVI.Header.ToString() == Constants.TreeView_Release_Sigrity || categoryTVI.Header.ToString() == Constants.TreeView_Release_LM || categoryTVI.Header.ToString() == Constants.TreeView_Release_LicenseManager)
                {
                    // Inserted at index 1, right after the default category. A later category of
                    // this group therefore lands above an earlier one, and ordinary categories
                    // stay after all of them.
                    if (rootTV.Items.Count > 0)
                    {
                        //Insert at location 1, since this goes after Default, any new added Category will be beneath this.
                        rootTV.Items.Insert(1, categoryTVI);
                    }
                    else
                    {
                        //No category was there. Add it directly.
                        rootTV.Items.Add(categoryTVI);
                    }
                }
                else
                {
                    rootTV.Items.Add(categoryTVI);
                }
            }

            //If SubCategoryTVI is null, create the SubCategoryTVI and add it to the category
            if (!String.IsNullOrEmpty(argSubCategory) && subCategoryTVI == null)
            {
                subCategoryTVI = new TreeViewItem();
                subCategoryTVI.Margin = new Thickness(-10, 0, 0, 0);

                subCategoryTVI.Header = argSubCategory;
                categoryTVI.Items.Add(subCategoryTVI);
            }
        }
    }
}
