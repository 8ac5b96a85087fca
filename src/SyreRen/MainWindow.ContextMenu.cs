/*
 * Filters the release grid from the tree, switches between local and server installation modes,
 * and carries out the grid's context menu actions. Selecting a tree node filters AllReleaseList by
 * how deep the node sits: the root shows every release, a second-level node filters by category,
 * and deeper nodes filter by subcategory. The filtered list passes through
 * Utilities.GetMediaListToBeDisplayed with currentSource and is rebound to the grid. Each context
 * menu action dispatches on currentSource. In local mode it reads entries from mainXmlDocument for
 * the repository at localRepositoryPath and opens files from disk. In server mode it downloads the
 * products info XML, asks an ESD service for a folder URL, and splices a file name into that URL.
 */
using System;
using System.Collections.Generic;
using System.Data;

using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using System.Windows.Shell;
using System.Linq;
using downloadManager;

using File = System.IO.File;
using Path = System.IO.Path;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using System.Diagnostics;

using System.Security.Permissions;
using System.Windows.Threading;

using System.Security.Principal;
using System.Security.Cryptography.X509Certificates;

namespace SyreRen
{
    public partial class MainWindow : Window
    {
        #region Tree View and Grid View manipulation

        /// <summary>
        /// Runs when a TreeViewItem is selected; e.OriginalSource is the node actually chosen,
        /// which can be a nested item rather than the sender, so that node is used throughout.
        /// </summary>
        private void treeItem_Selected(object sender, RoutedEventArgs e)
        {
            // The chosen node is kept in ReleaseTreeView.Tag and read back just below to work out
            // the node's depth.
            ReleaseTreeView.Tag = e.OriginalSource;
            // Clearing the search text and resetting every filter icon means the newly chosen list
            // is shown with no column filter applied.
            SearchText.Clear();

            // Applies the same reset of the filter icons that FlipSource performs before a mode
            // change.
            SetNormalFilterImageForAll();

            // Assumes the routed source is a TreeViewItem, since the cast result is dereferenced
            // directly.
            string strTreeViewHeader = ((e.OriginalSource as TreeViewItem).Header).ToString();
            // With an empty header DisplayReleaseList keeps its previous contents, but the grid
            // below is still rebound.
            if (!string.IsNullOrEmpty(strTreeViewHeader))
            {
                // Recorded in GlobalVariables so the selected header can be read outside this
                // handler.
                GlobalVariables.SelectedstrTreeViewHeader = strTreeViewHeader;
                var selectedParentItem = ReleaseTreeView.Tag as TreeViewItem;
                // Depth test: a node whose Parent is the TreeView itself is a root node, so the
                // full list is shown, sorted by PackageName.
                if (selectedParentItem.Parent is TreeView)
                {
                    // GetMediaListToBeDisplayed receives currentSource, so the same node can yield
                    // different rows in local and server mode.
                    DisplayReleaseList = Utilities.GetMediaListToBeDisplayed(AllReleaseList.OrderBy(x => x.PackageName).ToList(), currentSource);
                }
                else if (selectedParentItem.Parent is TreeViewItem)
                {
                    // A grandparent that is the TreeView makes this a second-level node, which
                    // matches on MediaCategory. A grandparent that is a TreeViewItem makes it
                    // third level or deeper, which matches on MediaSubCategory. For example, a
                    // fourth-level node also lands in the subcategory branch, compared against its
                    // own header.
                    if ((selectedParentItem.Parent as TreeViewItem).Parent is TreeView)
                        DisplayReleaseList = Utilities.GetMediaListToBeDisplayed(AllReleaseList.Where(x => x.MediaCategory.Equals(strTreeViewHeader)).ToList(), currentSource);
                    else if ((selectedParentItem.Parent as TreeViewItem).Parent is TreeViewItem)
                        DisplayReleaseList = Utilities.GetMediaListToBeDisplayed(AllReleaseList.Where(x => x.MediaSubCategory.Equals(strTreeViewHeader)).ToList(), currentSource);
                }
            }
            // Setting ItemsSource to null before assigning it again forces the grid to rebind even
            // when DisplayReleaseList is the same list instance it already shows.
            ReleaseDataGridView.ItemsSource = null;
            ReleaseDataGridView.Items.Refresh();
            ReleaseDataGridView.ItemsSource = DisplayReleaseList;
            // Re-syncs the select-all checkbox with the rows now on screen.
            SetSelectAllCheckBoxStatus();
        }

        #endregion

        /// <summary>
        /// Handler for the mode button. Any exception from FlipSource is only logged, so a failure
        /// leaves the UI in whatever state FlipSource had reached when it threw.
        /// </summary>
        private void ChangeInstallationMode(object sender, RoutedEventArgs e)
        {
            try
            {
                FlipSource();
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("Could not flip source. " + ex.Message);

            }
        }

        private void FlipSource()
        {
            // The mode change and the UI reload happen while sourceLock is held, so code that
            // locks the same object never sees a half-switched mode.
            lock (sourceLock)
            {
                SearchText.Clear();
                SetNormalFilterImageForAll();
                // Local becomes server and server becomes local. Any other value leaves
                // currentSource and the icons untouched, although LoadDownloadManagerUI still
                // runs.
                if (currentSource == InstallationSource.local)
                {
                    {
                        currentSource = InstallationSource.server;
                        iMode.Source = new BitmapImage(new Uri("pack://application:,,,/Resources/offline.png"));
                        ChangeMode.ToolTip = ToolTipStrings.OFFLINE;
                        // The downloaded-releases button is enabled only in server mode and dimmed
                        // to half opacity in local mode.
                        BtnViewDownloadedReleases.IsEnabled = true;
                        ImgViewAllDownloadedReleases.Opacity = 1;

                        // Switching to server mode without an authenticated user calls
                        // HandleUserMode for server mode.
                        if (!isUserAuthenticated)
                        {
                            HandleUserMode(InstallationSource.server);
                        }
                    }
                }
                else if (currentSource == InstallationSource.server)
                {
                    currentSource = InstallationSource.local;
                    iMode.Source = new BitmapImage(new Uri("pack://application:,,,/Resources/online.png"));
                    ChangeMode.ToolTip = ToolTipStrings.ONLINE;
                    BtnViewDownloadedReleases.IsEnabled = false;
                    ImgViewAllDownloadedReleases.Opacity = 0.50;
                }
                // Runs for both directions and stays inside the lock, so the reload already sees
                // the new currentSource.
                LoadDownloadManagerUI(false);
            }
        }

        /// <summary>
        /// Toggles the show-all flag for local cache mode. The flag flips in either mode, but the
        /// grid is rebuilt and refreshed only in local mode.
        /// </summary>
        private void ShowAllDownloadedReleases_Click(object sender, RoutedEventArgs e)
        {
            string strTreeViewHeader = string.Empty;
            // Amounts to plain negation of the current flag.
            GlobalVariables.bShowAllReleasesInLocalCacheMode = !GlobalVariables.bShowAllReleasesInLocalCacheMode ? true : false;
            /* this block of code should also work when user triggers 'Show All Flag' when some Treeview node is selected */
            if (currentSource == InstallationSource.local)
            {
                // With no tree node selected, DisplayReleaseList is left as it is and only
                // RefreshMediaGrid runs.
                if (ReleaseTreeView.SelectedValue != null)
                {
                    // Uses the same depth rules as treeItem_Selected, but reads the node from
                    // SelectedItem rather than from Tag.
                    var selectedParentItem = ReleaseTreeView.SelectedItem as TreeViewItem;
                    strTreeViewHeader = selectedParentItem.Header.ToString();
                    if (selectedParentItem.Parent is TreeView)
                    {
                        DisplayReleaseList = Utilities.GetMediaListToBeDisplayed(AllReleaseList.OrderBy(x => x.PackageName).ToList(), currentSource);
                    }
                    else if (selectedParentItem.Parent is TreeViewItem)
                    {
                        if ((selectedParentItem.Parent as TreeViewItem).Parent is TreeView)
                            DisplayReleaseList = Utilities.GetMediaListToBeDisplayed(AllReleaseList.Where(x => x.MediaCategory.Equals(strTreeViewHeader)).ToList(), currentSource);
                        else if ((selectedParentItem.Parent as TreeViewItem).Parent is TreeViewItem)
                            DisplayReleaseList = Utilities.GetMediaListToBeDisplayed(AllReleaseList.Where(x => x.MediaSubCategory.Equals(strTreeViewHeader)).ToList(), currentSource);
                    }
                }
                // Runs whether or not a tree node is selected, as long as the mode is local.
                RefreshMediaGrid();
            }
        }

        /// <summary>
        /// Silent install calls HandleMediaInstallation(true) directly, without the
        /// single-selection check that the other item actions apply.
        /// </summary>
        private void BaseReleaseSilentInstallContextMenuClick(object sender, RoutedEventArgs e)
        {
            HandleMediaInstallation(true);
        }

        private void BaseReleaseInstallContextMenuClick(object sender, RoutedEventArgs e)
        {
            // More than one selected release blocks the action with a message. With one or none
            // selected, the grid's current row decides, and a null row does nothing.
            if (GetSelectedReleasesForContextMenu(false).Count() > 1)
            {
                DMMessageBox.Show("This operation cannot be performed as multiple releases are selected. Select a single release and perform the operation again",
                    Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, true);
                return;
            }

            // Acts on the grid's current row, not on the rows whose Select box is ticked.
            ReleaseDataItem objDataItem = ReleaseDataGridView.SelectedItem as ReleaseDataItem;
            if (objDataItem != null)
            {
                HandleInstallation(objDataItem);
            }
        }

        private void ViewDetailsContextMenuClick(object sender, RoutedEventArgs e)
        {
            if (GetSelectedReleasesForContextMenu(false).Count() > 1)
            {
                DMMessageBox.Show("This operation cannot be performed as multiple releases are selected. Select a single release and perform the operation again",
                    Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, true);
                return;
            }

            ReleaseDataItem objDataItem = ReleaseDataGridView.SelectedItem as ReleaseDataItem;
            if (objDataItem != null)
            {
                // Opens the details for the downloaded copy in local mode and the server copy in
                // server mode. The handlers' return values are ignored here.
                if (currentSource.Equals(InstallationSource.local))
                {
                    HandleHyperlinkClickForDownloadedMedia(objDataItem);
                }
                else if (currentSource.Equals(InstallationSource.server))
                {
                    HandleHyperlinkClickForMediaOnServer(objDataItem);
                }
            }
        }

        private void ViewCCRFixedContextMenuClick(object sender, RoutedEventArgs e)
        {
            if (GetSelectedReleasesForContextMenu(false).Count() > 1)
            {
                DMMessageBox.Show("This operation cannot be performed as multiple releases are selected. Select a single release and perform the operation again",
                    Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, true);
                return;
            }

            ReleaseDataItem objDataItem = ReleaseDataGridView.SelectedItem as ReleaseDataItem;
            if (objDataItem != null)
            {
                // Same dispatch as ViewDetails, but for the fixed-items (CCR) file; the Boolean
                // results are discarded.
                if (currentSource.Equals(InstallationSource.local))
                {
                    HandleViewCCRSFixedClickForDownloadedMedia(objDataItem);
                }
                else if (currentSource.Equals(InstallationSource.server))
                {
                    HandleViewCCRSFixedClickForMediaOnServer(objDataItem);
                }
            }
        }

        private void ViewInstallationGuideContextMenuClick(object sender, RoutedEventArgs e)
        {
            if (GetSelectedReleasesForContextMenu(false).Count() > 1)
            {
                DMMessageBox.Show("This operation cannot be performed as multiple releases are selected. Select a single release and perform the operation again",
                    Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, true);
                return;
            }

            ReleaseDataItem objDataItem = ReleaseDataGridView.SelectedItem as ReleaseDataItem;
            if (objDataItem != null)
            {
                // Same dispatch for the installation guide.
                if (currentSource.Equals(InstallationSource.local))
                {
                    HandleViewInstallationGuideClickForDownloadedMedia(objDataItem);
                }
                else if (currentSource.Equals(InstallationSource.server))
                {
                    HandleViewInstallationGuideClickForMediaOnServer(objDataItem);
                }
            }
        }

        /// <summary>
        /// Returns true only after a guide URL has been built and launched. It returns false when
        /// InstallationGuide is null, when no MEDIAPATH node matches, when the service returns an
        /// empty URL, or when any exception is caught.
        /// </summary>
        private bool HandleViewInstallationGuideClickForMediaOnServer(ReleaseDataItem objDataItem)
        {
            XmlDocument xmlDoc = null;
            bool isFileNotFound = false;
            string releaseType = objDataItem.MediaReleaseType.ToString();
            try
            {
                string installationGuide = objDataItem.InstallationGuide;
                if (installationGuide == null)
                {
                    return isFileNotFound;
                }

                xmlDoc = new XmlDocument();
                // Fetches the products info file from downloadServerPath using the global username
                // and password. A null reader leaves the document empty, so the lookup below finds
                // nothing and nothing is opened.
                XmlTextReader xmlReader = XMLProcessing.GetXMLData(this.downloadServerPath + @"//" + Constants.PRODUCTS_INFO_FILE_NAME, GlobalVariables.Username, GlobalVariables.Password);
                if (xmlReader != null)
                {
                    xmlDoc.Load(xmlReader);
                    xmlReader.Close();
                }

                // Matches a MEDIA element by its TYPE attribute and by the text of its PRODUCT and
                // RELEASE_VERSION children, then takes its MEDIAPATH child.
                string xPathMedia = "//MEDIA[@TYPE='" + releaseType + "'][PRODUCT = '" + objDataItem.PackageName + "'][RELEASE_VERSION = '" + objDataItem.Version + "']/MEDIAPATH";
                XmlNode mediaPath = xmlDoc.SelectSingleNode(xPathMedia);
                if (mediaPath != null)
                {
                    string mediaFolderPath = string.Empty;
                    // isUsingBackupService selects between the backup and the registration
                    // service. Both are called with a one-element URLInfo array, "p", and the
                    // MEDIAPATH text.
                    if (this.isUsingBackupService)
                    {
                        downloadManager.ESDBackupService.URLInfo[] urlArr = new downloadManager.ESDBackupService.URLInfo[1];
                        mediaFolderPath = ESDConsumerBackup.GetInstance().GetEncryptedURLForAFolder(urlArr, "p", mediaPath.InnerText);
                    }
                    else
                    {
                        downloadManager.ESDRegService.URLInfo[] urlArr = new downloadManager.ESDRegService.URLInfo[1];
                        mediaFolderPath = ESDConsumer.GetInstance().GetEncryptedURLForAFolder(urlArr, "p", mediaPath.InnerText);
                    }
                    
                    if (!string.IsNullOrEmpty(mediaFolderPath))
                    {
                        // The guide name is spliced in right after the last '/'. For example,
                        // "a/b/XYZ" gives index 4, so the result is "a/b/" + guide + "XYZ". A URL
                        // with no '/' gives index 0, which puts the guide name in front of it.
                        int indexAfterLastSlash = mediaFolderPath.LastIndexOf("/") + 1;
                        string fullPathToInstallationGuide = mediaFolderPath.Substring(0, indexAfterLastSlash) + installationGuide + mediaFolderPath.Substring(indexAfterLastSlash, (mediaFolderPath.Length - indexAfterLastSlash));
                        // The spliced URL is launched with Process.Start, and only then is the
                        // return flag set.
                        Process.Start(fullPathToInstallationGuide, "");
                        isFileNotFound = true;
                    }
                }
            }
            catch (Exception exContainer)
            {
                // Any failure, including a failed download, an XML load error or a launch error,
                // ends here with a generic message plus a log entry.
                DMMessageBox.Show("Unable to load the information file.",
                    Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
                Logger.WriteToLog("HandleViewInstallationGuideClickForMediaOnServer: " + exContainer.Message);
            }
            finally
            {
                xmlDoc = null;
            }
            return isFileNotFound;
        }

        /// <summary>
        /// Local variant, read from the already loaded mainXmlDocument. Its flag has the opposite
        /// sense to the server variant: it is true only when the download location is known but the
        /// guide file is missing. It stays false when the guide is null, when no entry matches
        /// (silently), or when the file is opened.
        /// </summary>
        private bool HandleViewInstallationGuideClickForDownloadedMedia(ReleaseDataItem objDataItem)
        {
            bool isFileNotFound = false;
            string releaseType = objDataItem.MediaReleaseType.ToString();
            // Scopes the lookup to the repository element whose url attribute equals
            // localRepositoryPath, so entries from other repositories are ignored.
            string xpath = @"//repository[@url='" + this.localRepositoryPath + @"']/MEDIA[@TYPE='" + releaseType + "'][PRODUCT = '" + objDataItem.PackageName + "'][RELEASE_VERSION = '" + objDataItem.Version + "']/DOWNLOADLOCATION";

            string installationGuide = objDataItem.InstallationGuide;
            if (installationGuide == null)
            {
                return isFileNotFound;
            }

            XmlNode downloadLocation = mainXmlDocument.SelectSingleNode(xpath);

            if (downloadLocation != null)
            {
                // Path.Combine returns installationGuide unchanged when it is already rooted.
                // Forward slashes are then turned into backslashes before the existence check.
                string fullPathToInstallationGuide = Utilities.ReplaceForwardSlashWithBackwardSlash(Path.Combine(downloadLocation.InnerText, installationGuide));
                if (File.Exists(fullPathToInstallationGuide))
                {
                    Process.Start(fullPathToInstallationGuide, "");
                }
                else
                {
                    DMMessageBox.Show("Unable to load the Installation Guide file. It might have been moved or deleted.",
                        Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Warning, true);
                    isFileNotFound = true;
                }
            }

            return isFileNotFound;
        }

        /// <summary>
        /// Works like the installation guide lookup, but the file name comes from DETAILSFILE and
        /// falls back to Constants.DEFAULT_README_CCR. The return flag is likewise true only after
        /// a launch.
        /// </summary>
        private bool HandleViewCCRSFixedClickForMediaOnServer(ReleaseDataItem objDataItem)
        {
            XmlDocument xmlDoc = null;
            bool isFileNotFound = false;
            string releaseType = objDataItem.MediaReleaseType.ToString();
            try
            {
                string fileName = Constants.DEFAULT_README_CCR;

                // Uses the same MEDIA match as xPathMedia below, but selects the DETAILSFILE
                // child.
                string xpathDetailsFile = "//MEDIA[@TYPE='" + releaseType + "'][PRODUCT = '" + objDataItem.PackageName + "'][RELEASE_VERSION = '" + objDataItem.Version + "']/DETAILSFILE";

                xmlDoc = new XmlDocument();
                XmlTextReader xmlReader = XMLProcessing.GetXMLData(downloadServerPath + @"//" + Constants.PRODUCTS_INFO_FILE_NAME, GlobalVariables.Username, GlobalVariables.Password);
                if (xmlReader != null)
                {
                    xmlDoc.Load(xmlReader);
                    xmlReader.Close();
                }

                string xPathMedia = "//MEDIA[@TYPE='" + releaseType + "'][PRODUCT = '" + objDataItem.PackageName + "'][RELEASE_VERSION = '" + objDataItem.Version + "']/MEDIAPATH";
                XmlNode mediaPath = xmlDoc.SelectSingleNode(xPathMedia);

                XmlNode detailsFile = xmlDoc.SelectSingleNode(xpathDetailsFile);
                // A missing or empty DETAILSFILE keeps the default name, so this path never needs
                // a null check like the installation guide does.
                if (detailsFile != null && !string.IsNullOrEmpty(detailsFile.InnerText))
                {
                    fileName = detailsFile.InnerText;
                }

                if (mediaPath != null)
                {
                    string mediaFolderPath = string.Empty;
                    if (this.isUsingBackupService)
                    {
                        downloadManager.ESDBackupService.URLInfo[] urlArr = new downloadManager.ESDBackupService.URLInfo[1];
                        mediaFolderPath = ESDConsumerBackup.GetInstance().GetEncryptedURLForAFolder(urlArr, "p", mediaPath.InnerText);
                    }
                    else
                    {
                        downloadManager.ESDRegService.URLInfo[] urlArr = new downloadManager.ESDRegService.URLInfo[1];
                        mediaFolderPath = ESDConsumer.GetInstance().GetEncryptedURLForAFolder(urlArr, "p", mediaPath.InnerText);
                    }

                    if (!string.IsNullOrEmpty(mediaFolderPath))
                    {
                        int indexAfterLastSlash = mediaFolderPath.LastIndexOf("/") + 1;
                        // Splices the file name after the last '/' in the same way as the
                        // installation guide URL.
                        string fullPathToReadMe = mediaFolderPath.Substring(0, indexAfterLastSlash) + fileName + mediaFolderPath.Substring(indexAfterLastSlash, (mediaFolderPath.Length - indexAfterLastSlash));
                        Process.Start(fullPathToReadMe, "");
                        isFileNotFound = true;
                    }
                }
            }
            catch (Exception ex)
            {
                DMMessageBox.Show("Unable to load the information file.",
                    Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
                Logger.WriteToLog("HandleViewCCRSFixedClickForMediaOnServer: " + ex.Message);
            }
            finally
            {
                xmlDoc = null;
            }

            return isFileNotFound;
        }

        /// <summary>
        /// Local fixed-items file, located like the local guide but named by DETAILSFILE or by the
        /// default. It returns true only when the file is missing from a known download location.
        /// </summary>
        private bool HandleViewCCRSFixedClickForDownloadedMedia(ReleaseDataItem objDataItem)
        {
            bool isFileNotFound = false;
            string releaseType = objDataItem.MediaReleaseType.ToString();

            string xpathDownloadLocation = @"//repository[@url='" + this.localRepositoryPath + @"']/MEDIA[@TYPE='" + releaseType + "'][PRODUCT = '" + objDataItem.PackageName + "'][RELEASE_VERSION = '" + objDataItem.Version + "']/DOWNLOADLOCATION";

            string xpathDetailsFile = @"//repository[@url='" + this.localRepositoryPath + @"']/MEDIA[@TYPE='" + releaseType + "'][PRODUCT = '" + objDataItem.PackageName + "'][RELEASE_VERSION = '" + objDataItem.Version + "']/DETAILSFILE";

            string fileName = Constants.DEFAULT_README_CCR;

            // Both nodes come from the same MEDIA entry within the current repository. A missing
            // DOWNLOADLOCATION means nothing happens and false is returned.
            XmlNode downloadLocation = mainXmlDocument.SelectSingleNode(xpathDownloadLocation);
            XmlNode detailsFile = mainXmlDocument.SelectSingleNode(xpathDetailsFile);

            if (detailsFile != null && !string.IsNullOrEmpty(detailsFile.InnerText))
            {
                fileName = detailsFile.InnerText;
            }

            if (downloadLocation != null)
            {
                string fullPathToReadMe = Utilities.ReplaceForwardSlashWithBackwardSlash(Path.Combine(downloadLocation.InnerText, fileName));
                if (File.Exists(fullPathToReadMe))
                {
                    Process.Start(fullPathToReadMe, "");
                }
                else
                {
                    DMMessageBox.Show("Unable to load the information file. It might have been moved or deleted.",
                        Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Warning, true);
                    isFileNotFound = true;
                }
            }

            return isFileNotFound;
        }

        /// <summary>
        /// Collects every displayed row whose Select box is ticked, rather than the highlighted
        /// rows, and sends them all to StartMediaDownload in one call.
        /// </summary>
        private void BaseReleaseMultipleDownloadContextMenuClick(object sender, RoutedEventArgs e)
        {
            List<ReleaseDataItem> downloadReleaseList = new List<ReleaseDataItem>();
            // Iterates the grid's Items, so only releases that pass the current tree filter and
            // search can be included.
            foreach (ReleaseDataItem item in ReleaseDataGridView.Items)
            {
                if (item.Select == true)
                {
                    downloadReleaseList.Add(item);
                }
            }
            // With no ticked rows the user is told to select one, and no download starts.
            if (downloadReleaseList.Count < 1)
            {
                DMMessageBox.Show("Select a release to download", Constants.MESSAGEBOX_TITLE, 
                    DMMessageBoxButton.OK, DMMessageBoxImage.Information, true);
            }
            else
            {
                StartMediaDownload(downloadReleaseList);
            }
        }

        private void DownloadBaseReleaseContextMenuClick(object sender, RoutedEventArgs e)
        {
            // Grid can be refresheed after menu item is displayed.
            ReleaseDataItem objDataItem = ReleaseDataGridView.SelectedItem as ReleaseDataItem;
            // The current row can be gone by the time the item is clicked, so the event is marked
            // handled and nothing else happens.
            if (objDataItem == null)
            {
                e.Handled = true;
                return;
            }

            // Looks up the base release that belongs to the selected update by its GUID. If none
            // is found, no download starts.
            ReleaseDataItem baseDataItem = GetBaseDataItemForSelectedUpdateRelease(objDataItem.GUID);
            if (baseDataItem != null)
            {
                StartMediaDownload(new List<ReleaseDataItem>() { baseDataItem }) ;
            }
        }

        /// <summary>
        /// Saves the native window placement, read through the window handle, and a maximized flag
        /// into user settings, then persists them with Save.
        /// </summary>
        private void SaveWindowLocationAndSize()
        {
            string placement = WindowPlacement.GetPlacement(new System.Windows.Interop.WindowInteropHelper(this).Handle);
            downloadManager.Properties.Settings.Default.MainWindowPlacement = placement;
            // Only the Maximized state stores true; Normal and Minimized both store false.
            if (this.WindowState == WindowState.Maximized)
            {
                downloadManager.Properties.Settings.Default.Maximized = true;
            }
            else
            {
                downloadManager.Properties.Settings.Default.Maximized = false;
            }
            downloadManager.Properties.Settings.Default.Save();
        }


        /// <summary>
        /// Double-clicking the custom title bar behaves like the maximize button.
        /// </summary>
        private void TitleBar_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Maximize_Btn_Click();
        }

    }
}
