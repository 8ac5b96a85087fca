/*
 * Drives the release grid of the main window: it keeps the Install/Download buttons and the
 * three-state select-all box in step with the row check boxes, filters and sorts the grid, and
 * handles the row context menu. The grid always shows DisplayReleaseList, which filtering,
 * clearing and version sorting replace or reorder; RefreshMediaGrid then rebinds it so the grid
 * shows the change. Media state lives in two XML documents: mainXmlDocument, saved to
 * mainXmlFilePath, holds entries for the server and local repositories, and localCacheInfoXmlDoc
 * mirrors the info file inside the local cache folder. Deletion edits both documents and the
 * folders on disk, then reloads the whole UI through LoadDownloadManagerUI(false).
 */
using System;
using System.Xml;
using System.Linq;
using System.Data;
using System.Timers;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Media;
using System.Windows.Media;
using System.Diagnostics;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows.Threading;
using System.Collections.Generic;

namespace SyreRen
{
    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// Counts the rows whose Select box is ticked and picks the button set. More than one
        /// selected row shows Download in place of Install, and zero or one shows Install with its
        /// dropdown. For example, three ticked rows give a count of 3 and switch to Download. The
        /// select-all box is updated afterwards in both cases.
        /// </summary>
        private void RowClicked()
        {
            int countOfRecSelected = 0;
            for (int i = 0; i < ReleaseDataGridView.Items.Count; i++)
            {
                if ((ReleaseDataGridView.Items[i] as ReleaseDataItem).Select == true)
                {
                    countOfRecSelected++;
                }
            }
            if (countOfRecSelected > 1)
            {
                // The button swap touches UI elements, so it runs directly only on the dispatcher
                // thread and is marshalled through Invoke otherwise, which blocks until the UI
                // thread has run it.
                if (MultiInstallBtn.Dispatcher.CheckAccess())
                {
                    HideInstallBtnAndShowDloadBtn();
                }
                else
                {
                    MultiInstallBtn.Dispatcher.Invoke(new System.Action(() => HideInstallBtnAndShowDloadBtn()));
                }
            }
            else
            {
                if (MultiInstallBtn.Dispatcher.CheckAccess())
                {
                    HideDloadBtnAndShowInstallBtn();
                }
                else
                {
                    MultiInstallBtn.Dispatcher.Invoke(new System.Action(() => HideDloadBtnAndShowInstallBtn()));
                }
            }
            SetSelectAllCheckBoxStatus();
        }

        /// <summary>
        /// Maps the row selections onto the three-state select-all box: true when every row is
        /// selected, false when none is, and null (indeterminate) for a mix.
        /// </summary>
        private void SetSelectAllCheckBoxStatus()
        {
            // The count guard matters because All returns true on an empty sequence, so an empty
            // grid would otherwise show as all selected. With no rows the code instead falls
            // through to the next check, which is also true on empty, and the box ends up
            // unchecked.
            if (ReleaseDataGridView.Items.Count > 0)
            {
                bool allSelected = ReleaseDataGridView.Items.OfType<ReleaseDataItem>().All(x => x.Select == true);
                if (allSelected)
                {
                    SelectAllCheckBox.IsChecked = true;
                    return;
                }
            }

            bool allNotSelected = ReleaseDataGridView.Items.OfType<ReleaseDataItem>().All(x => x.Select == false);
            if (allNotSelected)
            {
                SelectAllCheckBox.IsChecked = false;
                return;
            }

            SelectAllCheckBox.IsChecked = null;
        }

        /// <summary>
        /// Download mode: the Install button, its container and the dropdown are hidden and
        /// disabled together, so none of them can be clicked while invisible.
        /// </summary>
        private void HideInstallBtnAndShowDloadBtn()
        {
            InstallButton.IsEnabled = false;
            DownloadButton.IsEnabled = true;
            InstallButton.Visibility = Visibility.Hidden;
            InstallButtonContainer.Visibility = Visibility.Hidden;
            DownloadButton.Visibility = Visibility.Visible;
            DropdownButton.IsEnabled = false;
            DropdownButton.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Install mode, the reverse of the method above: Install and its dropdown become visible
        /// and enabled, and Download is hidden and disabled.
        /// </summary>
        private void HideDloadBtnAndShowInstallBtn()
        {
            InstallButton.IsEnabled = true;
            DownloadButton.IsEnabled = false;
            InstallButtonContainer.Visibility = Visibility.Visible;
            InstallButton.Visibility = Visibility.Visible;
            DownloadButton.Visibility = Visibility.Hidden;
            DropdownButton.IsEnabled = true;
            DropdownButton.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Saves the document only when the target folder already exists. A missing folder is not
        /// created: the user sees an error and the paused and current downloads are stopped. Any
        /// exception from the check or the save is shown in a message box and is not rethrown.
        /// </summary>
        private void SafeSaveXml(XmlDocument argXmlDoc, String saveLocation)
        {
            try
            {

                if (!(System.IO.Directory.Exists(Utilities.GetDirectoryFromFilePath(saveLocation))))
                {
                    String saveFolderLocation = Utilities.GetDirectoryFromFilePath(saveLocation);
                    DMMessageBox.Show("The location " + saveFolderLocation + " does not exists or is inaccessible.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
                    DownloadManager.Instance.MediaDownloadController.StopPausedAndCurrentMedias();
                }
                else
                {
                    argXmlDoc.Save(saveLocation);
                }
            }
            catch (Exception exception)
            {
                DMMessageBox.Show(exception.Message, Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
            }
        }
        /// <summary>
        /// The progress view is hidden before the download starts.
        /// </summary>
        private void DownloadButton_Click(object sender, RoutedEventArgs e)
        {
            HideProgressView();
            HandleMediaDownload();
        }
        /// <summary>
        /// Rebuilds InstReleaseList from scratch, keeping only BASE releases that have a non-empty
        /// InstalledVersion, in the order they appear in AllReleaseList.
        /// </summary>
        private void GetInstalledReleaseList()
        {
            int installedItemCount = 0;
            int listSize = this.AllReleaseList.Count;
            this.InstReleaseList.Clear();
            for (int i = 0; i < listSize; i++)
            {
                ReleaseDataItem itemInProgress = AllReleaseList[i];
                if (itemInProgress.MediaReleaseType == ReleaseType.BASE && !string.IsNullOrEmpty(itemInProgress.InstalledVersion))
                {
                    installedItemCount++;
                    this.InstReleaseList.Add(itemInProgress);
                }
                else
                {
                    continue;
                }
            }
        }
        /// <summary>
        /// Opens the clicked button's own context menu as a dropdown just below it, with fixed
        /// pixel offsets and no shadow. The sender must be a Button that has a ContextMenu.
        /// </summary>
        private void load_install_dropdown(object sender, RoutedEventArgs e)
        {
            (sender as Button).ContextMenu.IsEnabled = true;
            (sender as Button).ContextMenu.PlacementTarget = (sender as Button);
            (sender as Button).ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            (sender as Button).ContextMenu.HorizontalOffset = -53.2;
            (sender as Button).ContextMenu.VerticalOffset = 2.45;
            (sender as Button).ContextMenu.HasDropShadow = false;
            (sender as Button).ContextMenu.IsOpen = true;
        }

        /// <summary>
        /// Installation needs an entry for the local repository in the main XML. If the entry is
        /// missing it is created first, and the returned document replaces mainXmlDocument before
        /// HandleMediaInstallation reads it.
        /// </summary>
        private void InstallButton_Click(object sender, RoutedEventArgs e)
        {
            HideProgressView();
            if (!XMLProcessing.CheckExistingRepositoryTag(mainXmlDocument, localRepositoryPath))
            {
                LocalRepository newlocalRepository = new LocalRepository(this);
                this.mainXmlDocument = newlocalRepository.CreateRepositoryNodeInXml(localRepositoryPath, mainXmlDocument);
            }
            HandleMediaInstallation(false);
        }

        /// <summary>
        /// Refused when more than one release is selected for the context menu. Otherwise the
        /// grid's current SelectedItem is used, and with no selected item the event is only marked
        /// handled.
        /// </summary>
        private void BaseReleaseOpenFileLocMenuClick(object sender, RoutedEventArgs e)
        {
            List<ReleaseDataItem> itemsToOpenFolder = GetSelectedReleasesForContextMenu(false);
            if (itemsToOpenFolder.Count > 1)
            {
                DMMessageBox.Show("This operation can not be completed because more than one release is selected. Select only one release and retry.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, true);
                return;
            }
            ReleaseDataItem item = ReleaseDataGridView.SelectedItem as ReleaseDataItem;
            if (item == null)
            {
                e.Handled = true;
                return;
            }
            HandleOpenInstallLocation(item);
        }

        /// <summary>
        /// Allows only a single selected release, as with the other context menu actions, before
        /// checking the selected media's files.
        /// </summary>
        private void VerifyMediaIntegrityContextMenuClick(object sender, RoutedEventArgs e)
        {
            List<ReleaseDataItem> itemsToVerify = GetSelectedReleasesForContextMenu(false);
            if (itemsToVerify.Count > 1)
            {
                DMMessageBox.Show("This operation can not be completed because more than one release is selected. Select only one release and retry.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, true);
                return;
            }
            VerifyMediaIntegrity();
        }
        /// <summary>
        /// Finds the selected release under the local repository entry whose url equals
        /// localRepositoryPath, matching TYPE, GUID and RELEASE_VERSION. The integrity dialog opens
        /// only when DOWNLOADSTATUS equals the downloaded status. Both a missing entry and any
        /// other status show the same "not yet downloaded" message.
        /// </summary>
        private void VerifyMediaIntegrity()
        {
            ReleaseDataItem item = ReleaseDataGridView.SelectedItem as ReleaseDataItem;
            string itemGuid = item.GUID;
            string itemVersion = item.Version;
            string query = "//repository[@type='local'][@url='" + localRepositoryPath + "']/MEDIA[@TYPE='" + item.MediaReleaseType.ToString() + "'][GUID='" + itemGuid + "' and RELEASE_VERSION='" + itemVersion + "']";
            System.Xml.XmlNode mediaNode = mainXmlDocument.SelectSingleNode(query);
            if (mediaNode == null)
            {
                DMMessageBox.Show("The selected media is not yet downloaded", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, true);
                return;
            }
            string downloadStatus = mediaNode.SelectSingleNode("descendant::DOWNLOADSTATUS").InnerText;
            if (downloadStatus == Constants.STATUS_DOWNLOADED)
            {
                System.Xml.XmlNode filesNode = mediaNode.SelectSingleNode("descendant::FILES");
                string downloadLocation = string.Empty;
                // In local mode the files sit under the repository's url joined with the media's
                // MEDIAPATH; in any other mode the DOWNLOADLOCATION recorded for the media is
                // used.
                if (currentSource == InstallationSource.local)
                {
                    string localCachePath = mediaNode.ParentNode.Attributes["url"].Value;
                    string mediapath = mediaNode.SelectSingleNode("descendant::MEDIAPATH").InnerText;
                    downloadLocation = Utilities.NormalizePath(localCachePath + "\\" + mediapath);
                }
                else
                {
                    downloadLocation = mediaNode.SelectSingleNode("descendant::DOWNLOADLOCATION").InnerText;
                }
                // The dialog is modal and owned by this window, so the grid waits until
                // verification is closed.
                LoadingControl.VerifyIntegrity verifyIntegrityDialog = new LoadingControl.VerifyIntegrity(filesNode, downloadLocation);
                verifyIntegrityDialog.Owner = this;
                verifyIntegrityDialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                verifyIntegrityDialog.ShowDialog();
            }
            else
            {
                DMMessageBox.Show("The selected media is not yet downloaded", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, true);
            }
        }
        /// <summary>
        /// Triggered from a status TextBlock in a grid row; that row's ReleaseDataItem comes from
        /// the TextBlock's DataContext.
        /// </summary>
        public void OnUserMachineStatusHyperlinkClick(object sender, RoutedEventArgs e)
        {
            List<ReleaseDataItem> itemsToInstall = new List<ReleaseDataItem>();
            ReleaseDataItem releaseToInstall = (ReleaseDataItem)((System.Windows.Controls.TextBlock)(sender)).DataContext;
            itemsToInstall.Add(releaseToInstall);

            // For a BASE release, GetUpdateForSelectedBaseRelease looks up a related update by
            // GUID. When one is found, both items get bInstallHotfixWithBase and the update also
            // gets bInstallAfterDownload before installation of the clicked release starts.
            if (releaseToInstall.MediaReleaseType == ReleaseType.BASE)
            {
                ReleaseDataItem installedRelease = GetUpdateForSelectedBaseRelease(releaseToInstall.GUID);
                if (installedRelease != null)
                {
                    installedRelease.bInstallHotfixWithBase = true;
                    releaseToInstall.bInstallHotfixWithBase = true;
                    installedRelease.bInstallAfterDownload = true;
                    itemsToInstall.Add(installedRelease);
                }
            }
            HandleInstallation(releaseToInstall);
        }
        /// <summary>
        /// Refused when more than one release is selected. The item to delete is the one bound to
        /// the row the context menu was opened on, found through the menu's PlacementTarget, not
        /// the grid's SelectedItem. The current source then decides which deletion path runs.
        /// </summary>
        private void BaseReleaseDeleteContextMenuClick(object sender, RoutedEventArgs e)
        {
            List<ReleaseDataItem> itemsToDelete = GetSelectedReleasesForContextMenu(false);
            if (itemsToDelete.Count > 1)
            {
                DMMessageBox.Show("This operation can not be completed because more than one release is selected. Select only one release and retry.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, true);
                return;
            }
            MenuItem contextMenuItem = (MenuItem)sender;
            ContextMenu parentItem; parentItem = (ContextMenu)contextMenuItem.Parent;
            DataGridRow row = parentItem.PlacementTarget as DataGridRow;
            ReleaseDataItem item = row.Item as ReleaseDataItem;
            if (item != null)
            {
                if (InstallationSource.server == currentSource)
                {
                    this.HandleMediaDeletionForServerMode(item);
                    return;
                }
                else if (InstallationSource.local == currentSource)
                {
                    this.HandleMediaDeletionForLocalMode(item, true);
                    return;
                }
            }
        }
        /// <summary>
        /// Server mode: finds the server repository's entry by TYPE, PRODUCT (matched against
        /// PackageName) and RELEASE_VERSION. Only downloaded media can be deleted. A missing entry
        /// does nothing, and any exception is logged and reported without being rethrown.
        /// </summary>
        private void HandleMediaDeletionForServerMode(ReleaseDataItem argItemToBeDeleted)
        {
            //This method is called only when download manager is in server mode..
            try
            {
                String query = String.Empty;
                string itemGuid = argItemToBeDeleted.PackageName;
                string itemVersion = argItemToBeDeleted.Version;
                var mediaReleaseType = argItemToBeDeleted.MediaReleaseType.ToString();
                query = "//repository[@url='" + downloadServerPath + "']/MEDIA[@TYPE='" + mediaReleaseType + "'][PRODUCT = '" + itemGuid + "'][RELEASE_VERSION = '" + itemVersion + "']";
                XmlNode mediaNode = mainXmlDocument.SelectSingleNode(query);
                if (mediaNode != null)
                {
                    string status = mediaNode.SelectSingleNode("descendant::DOWNLOADSTATUS").InnerText;
                    if (status == Constants.STATUS_DOWNLOADED)
                    {
                        // MEDIAPATH is normalised to backslashes with trailing separators removed,
                        // so it can be found inside the full download path.
                        var mediaPath = mediaNode.SelectSingleNode("descendant::MEDIAPATH").InnerText.Replace("/", "\\").TrimEnd('/', '\\');
                        var downloadPath = mediaNode.SelectSingleNode("descendant::DOWNLOADLOCATION").InnerText;
                        // The search is done on upper-cased, backslash-only copies; those copies
                        // keep the original length, so the index also works on the untouched path.
                        // Example: downloadPath D:\Cache\Prod\1.0 and MEDIAPATH Prod/1.0 give
                        // index 9 and the root folder D:\Cache\, which is the folder checked for
                        // write permission.
                        int countOfMatchingCharacters = downloadPath.ToUpper().Replace("/", "\\").IndexOf(mediaPath.ToUpper().Replace("/", "\\"));
                        string finalDownloadPathToDelete = downloadPath.Substring(0, countOfMatchingCharacters);
                        if (Utilities.CheckIfUserHasWritePermissions(finalDownloadPathToDelete))
                        {
                            // The server entry is reset to not downloaded (location and status
                            // cleared, every file marked not downloaded) and saved before the
                            // local copy is deleted.
                            mediaNode.SelectSingleNode("descendant::DOWNLOADLOCATION").InnerText = String.Empty;
                            mediaNode.SelectSingleNode("descendant::DOWNLOADSTATUS").InnerText = String.Empty;
                            System.Xml.XmlNodeList filesNode = mediaNode.SelectNodes("descendant::file");
                            foreach (XmlNode fileNode in filesNode)
                            {
                                fileNode.Attributes["downloadstatus"].Value = Constants.STATUS_NOTDOWNLOADED;
                            }
                            mainXmlDocument.Save(mainXmlFilePath);
                            //Deleting server downloaded media will also trigger the delete of the file from local network share
                            // because downloading from server will cache the media to local network share..
                            //So call main media deletion method with false in bDeleteServerInfo
                            this.HandleMediaDeletionForLocalMode(argItemToBeDeleted, false);
                            LoadDownloadManagerUI(false);
                        }
                        else
                        {
                            DMMessageBox.Show("You do not have sufficient privileges to delete this media.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, true);
                            return;
                        }
                    }
                    else
                    {
                        DMMessageBox.Show("Media cannot be deleted. It might not have been downloaded yet.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, true);
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.WriteToLog("An exception occured while deleting the media");
                Logger.WriteToLog("Details of exception are : " + e.Message);
                Logger.WriteToLog("StackTrace for the exception is " + e.StackTrace);
                DMMessageBox.Show("An error occured while deleting the media.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
                return;
            }
        }

        /// <summary>
        /// Deletes one release from the local cache and then updates both XML documents. The cache
        /// info file is read only when localCacheInfoXmlDoc is null or has no text; otherwise the
        /// copy already in memory is reused. When the info file does not exist, the cache step is
        /// skipped, but the server reset and the UI reload still run. Any failure is logged and
        /// shown, and the error is not rethrown.
        /// </summary>
        private void HandleMediaDeletionForLocalMode(ReleaseDataItem argItemToBeDeleted, bool bDeleteServerInfo)
        {
            string localCachePath = localRepositoryPath;
            try
            {
                string localCacheInfofileToBeDeleted = Utilities.CombinePaths(localCachePath, Constants.LOCAL_CACHE_INFO_FILE_NAME);
                if (System.IO.File.Exists(localCacheInfofileToBeDeleted))
                {
                    string query = String.Empty;
                    string itemGuid = argItemToBeDeleted.PackageName;
                    string itemVersion = argItemToBeDeleted.Version;
                    var mediaReleaseType = argItemToBeDeleted.MediaReleaseType.ToString();
                    if (localCacheInfoXmlDoc == null || localCacheInfoXmlDoc.InnerText == "")
                    {
                        if (localCacheInfoXmlDoc == null)
                        {
                            localCacheInfoXmlDoc = new XmlDocument();
                        }
                        localCacheInfoXmlDoc.Load(localCacheInfofileToBeDeleted);
                    }
                    query = "//MEDIA[@TYPE='" + mediaReleaseType + "'][PRODUCT = '" + itemGuid + "'][RELEASE_VERSION = '" + itemVersion + "']";
                    XmlNode mediaNode = localCacheInfoXmlDoc.SelectSingleNode(query);
                    if (mediaNode != null)
                    {
                        string pathToDelete = string.Empty;
                        var localDownloadPath = localCachePath;
                        var mediaPath = mediaNode.SelectSingleNode("descendant::MEDIAPATH").InnerText;
                        // The media folder is deleted recursively, with everything in it, before
                        // its entry is removed from the cache info. A folder that is already gone
                        // is skipped, and the entry is still removed.
                        pathToDelete = Utilities.NormalizePath(localDownloadPath + "\\" + mediaPath);
                        if (System.IO.Directory.Exists(pathToDelete))
                        {
                            System.IO.Directory.Delete(pathToDelete, true);
                        }
                        mediaNode.ParentNode.RemoveChild(mediaNode);
                    }
                    // The info file is saved even when no matching entry was found.
                    localCacheInfoXmlDoc.Save(localCacheInfofileToBeDeleted);
                    // Lower-cased and with trailing slashes removed so that it compares equal to
                    // repository urls stored with other casing or separators. For example,
                    // D:\Cache\ and d:\cache both become d:\cache. This happens only after the
                    // folder above has been deleted with the original path.
                    localCachePath = localCachePath.ToLower().TrimEnd(new char[] { '/', '\\' });
                    // Several local repositories can hold the same release, so only entries whose
                    // parent url matches this cache are removed. The main document is saved after
                    // each removal.
                    XmlNodeList localMediaNodes = mainXmlDocument.SelectNodes("//repository[@type='local']/MEDIA[@TYPE='" + mediaReleaseType + "'][PRODUCT = '" + itemGuid + "'][RELEASE_VERSION = '" + itemVersion + "']");
                    foreach (XmlNode file in localMediaNodes)
                    {
                        string currentUrl = file.ParentNode.Attributes["url"].Value.ToLower().TrimEnd(new char[] { '/', '\\' });
                        if (currentUrl == localCachePath)
                        {
                            file.ParentNode.RemoveChild(file);
                            mainXmlDocument.Save(mainXmlFilePath);
                        }
                    }
                }
                // True from the context menu in local mode, where the server entry for the same
                // release is also reset to not downloaded. The server-mode path passes false
                // because it has already reset that entry itself.
                if (bDeleteServerInfo)
                {
                    String query = String.Empty;
                    string itemGuid = argItemToBeDeleted.PackageName;
                    string itemVersion = argItemToBeDeleted.Version;
                    var mediaReleaseType = argItemToBeDeleted.MediaReleaseType.ToString();
                    query = "//repository[@url='" + downloadServerPath + "']/MEDIA[@TYPE='" + mediaReleaseType + "'][PRODUCT = '" + itemGuid + "'][RELEASE_VERSION = '" + itemVersion + "']";
                    XmlNode mediaNode = mainXmlDocument.SelectSingleNode(query);
                    if (mediaNode != null)
                    {
                        string status = mediaNode.SelectSingleNode("descendant::DOWNLOADSTATUS").InnerText;
                        if (status == Constants.STATUS_DOWNLOADED)
                        {
                            mediaNode.SelectSingleNode("descendant::DOWNLOADLOCATION").InnerText = String.Empty;
                            mediaNode.SelectSingleNode("descendant::DOWNLOADSTATUS").InnerText = String.Empty;
                            System.Xml.XmlNodeList filesNode = mediaNode.SelectNodes("descendant::file");
                            foreach (XmlNode fileNode in filesNode)
                            {
                                fileNode.Attributes["downloadstatus"].Value = Constants.STATUS_NOTDOWNLOADED;
                            }
                            mainXmlDocument.Save(mainXmlFilePath);
                        }
                    }
                }
                // The whole UI is reloaded from the updated documents so the grid shows the new
                // status.
                LoadDownloadManagerUI(false);
            }
            catch (Exception e)
            {
                DMMessageBox.Show("Failed to delete media. Make sure the location is available and you have permissions to delete it.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
                Logger.WriteToLog("HandleMediaDeletionForLocalMode: " + e.Message);
                return;
            }
        }

		/// <summary>
		/// Opens the log file and then sets the button's icon image back to viewlog.png.
		/// </summary>
		private void ButtonViewLogFile_Click(object sender, RoutedEventArgs e)
		{
			NotifyIconHelper.GetInstance().LaunchLogFile();
            iLog.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Resources/viewlog.png", UriKind.RelativeOrAbsolute));
		}

        /// <summary>
        /// Cancels any move of a column at display index 0 or 1, so those leading columns stay in
        /// place. For other columns the current display index is stored in oldIndex.
        /// </summary>
        private void ReleaseDataGrid_ColumnReordered(object sender, DataGridColumnReorderingEventArgs e)
        {
            if (sender is DataGrid)
            {
                if (e.Column.DisplayIndex == 0 || e.Column.DisplayIndex == 1)
                {
                    e.Cancel = true;
                    return;
                }
                oldIndex = e.Column.DisplayIndex;
            }
        }

        /// <summary>
        /// The three filter handlers record which column is searched, set the popup label to bold
        /// column name plus "contains", open the popup with focus in the text box, and clear any
        /// earlier warning.
        /// </summary>
        private void PackageNameFilter_Click(object sender, RoutedEventArgs e)
        {
            SearchitemType = SearchItemType.PACKAGE_NAME;
            SearchLabel.Inlines.Clear();
            var packageName = new Bold(new Run("Package Name "));
            SearchLabel.Inlines.Add(packageName);
            var contains = new Run("contains");
            SearchLabel.Inlines.Add(contains);
            FilterPopup.IsOpen = true;
            SearchText.Focus();
            Alerttext.Text = string.Empty;
        }
        private void StatusFilter_Click(object sender, RoutedEventArgs e)
        {
            SearchitemType = SearchItemType.STATUS;
            SearchLabel.Inlines.Clear();
            var status = new Bold(new Run("Status "));
            SearchLabel.Inlines.Add(status);
            var contains = new Run("contains");
            SearchLabel.Inlines.Add(contains);
            FilterPopup.IsOpen = true;
            SearchText.Focus();
            Alerttext.Text = string.Empty;

        }
        private void VersionFilter_Click(object sender, RoutedEventArgs e)
        {
            SearchitemType = SearchItemType.VERSION;
            SearchLabel.Inlines.Clear();
            var version = new Bold(new Run("Version "));
            SearchLabel.Inlines.Add(version);
            var contains = new Run("contains");
            SearchLabel.Inlines.Add(contains);
            FilterPopup.IsOpen = true;
            SearchText.Focus();
            Alerttext.Text = string.Empty;
        }

        //custom dynamic sorting for the media grid...
        private void ReleaseDataGrid_Sorting(object sender, DataGridSortingEventArgs e)
        {

            // The new direction is the reverse of the column's current one; an unsorted (null)
            // column starts as Ascending.
            ListSortDirection direction = (e.Column.SortDirection != ListSortDirection.Ascending) ? ListSortDirection.Ascending : ListSortDirection.Descending;

            // Package name and status columns only switch the arrow images. The event is left
            // unhandled, so the DataGrid sorts those columns itself.
            if (e.Column.SortMemberPath == "DisplayName")
            {
                SortStatusImg.Visibility = System.Windows.Visibility.Collapsed;
                SortVersionImg.Visibility = System.Windows.Visibility.Collapsed;
                SortPackageNameImg.Visibility = System.Windows.Visibility.Visible;
                if (direction == ListSortDirection.Ascending)
                {
                    SortPackageNameImg.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Resources/sortup.png", UriKind.RelativeOrAbsolute));
                }
                else
                {
                    SortPackageNameImg.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Resources/sortdown.png", UriKind.RelativeOrAbsolute));
                }
            }
            else if (e.Column.SortMemberPath == "UserMachineStatus")
            {
                SortStatusImg.Visibility = System.Windows.Visibility.Visible;
                SortVersionImg.Visibility = System.Windows.Visibility.Collapsed;
                SortPackageNameImg.Visibility = System.Windows.Visibility.Collapsed;
                if (direction == ListSortDirection.Ascending)
                {
                    SortStatusImg.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Resources/sortup.png", UriKind.RelativeOrAbsolute));
                }
                else
                {
                    SortStatusImg.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Resources/sortdown.png", UriKind.RelativeOrAbsolute));
                }
            }
            else if (e.Column.SortMemberPath == "ReleaseInfo")
            {
                // The version column is sorted by hand: marking the event handled stops the
                // DataGrid's own sort, and DisplayReleaseList is reordered with the version
                // comparers instead.
                e.Handled = true;
                SortStatusImg.Visibility = System.Windows.Visibility.Collapsed;
                SortVersionImg.Visibility = System.Windows.Visibility.Visible;
                SortPackageNameImg.Visibility = System.Windows.Visibility.Collapsed;

                if (direction == ListSortDirection.Ascending)
                {
                    SortVersionImg.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Resources/sortup.png", UriKind.RelativeOrAbsolute));
                    DisplayReleaseList.Sort(new VersionComparer());
                }
                else
                {
                    SortVersionImg.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Resources/sortdown.png", UriKind.RelativeOrAbsolute));
                    DisplayReleaseList.Sort(new VersionComparerDesc());
                }

                // Because the built-in sort is skipped, the column's SortDirection must be
                // advanced here: null or Descending becomes Ascending, and Ascending becomes
                // Descending. This matches the direction computed above, so the next click flips
                // it again.
                if (e.Column.SortDirection != ListSortDirection.Ascending || e.Column.SortDirection == null)
                {
                    e.Column.SortDirection = ListSortDirection.Ascending;

                }
                else if (e.Column.SortDirection == ListSortDirection.Ascending)
                {
                    e.Column.SortDirection = ListSortDirection.Descending;
                }
                // The list is reordered in place, so the grid needs Refresh to redraw the rows in
                // the new order.
                ReleaseDataGridView.Items.Refresh();
            }
        }

        /// <summary>
        /// An empty search shows a warning and leaves the popup open. Otherwise every item of the
        /// current DisplayReleaseList is kept when the chosen field contains the text, ignoring
        /// case, so each new filter narrows the previous result. For example, searching "base" in
        /// Package Name keeps "MyBase" and drops "Hotfix".
        /// </summary>
        private void Apply_PopupBtn_Click(object sender, RoutedEventArgs e)
        {
            if (SearchText.Text == null || SearchText.Text == "")
            {
                Alerttext.Text = "Search Text should not be empty";
            }
            else
            {
                Alerttext.Text = "";
                FilterPopup.IsOpen = false;
                int ListCount = DisplayReleaseList.Count;
                List<ReleaseDataItem> filterList = new List<ReleaseDataItem>();
                for (int i = 0; i < ListCount; i++)
                {
                    ReleaseDataItem Item = DisplayReleaseList[i];
                    string searchText = "";
                    switch (SearchitemType)
                    {
                        case SearchItemType.PACKAGE_NAME:

                            searchText = Item.PackageName;
                            SetApplyFilterImage(PackageNameFilterBtn);
                            break;
                        case SearchItemType.STATUS:
                            searchText = Item.UserMachineStatus;
                            SetApplyFilterImage(StatusFilterBtn);
                            break;
                        case SearchItemType.VERSION:
                            searchText = Item.Version;
                            SetApplyFilterImage(VersionFilterBtn);
                            break;
                        // If no search type is set, the text searched is empty, so a non-empty
                        // query matches nothing.
                        default:
                            break;
                    }
                    if (searchText.IndexOf(SearchText.Text, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        filterList.Add(Item);
                    }
                }
                // When nothing matches, the list and grid stay as they were, and all filter icons
                // go back to normal.
                if (filterList.Count == 0)
                {
                    DMMessageBox.Show("No items found matching your search query", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, true);
                    SetNormalFilterImageForAll();
                    return;
                }
                else
                {
                    this.DisplayReleaseList = filterList;
                    RefreshMediaGrid();
                }
            }
        }

        /// <summary>
        /// Marks the given filter button as active by loading the filter_applied.png resource as
        /// its background.
        /// </summary>
        private void SetApplyFilterImage(Button btn)
        {
            Uri uri = new Uri("Resources/filter_applied.png", UriKind.Relative);
            System.Windows.Resources.StreamResourceInfo resourceInfo = System.Windows.Application.GetResourceStream(uri);
            ImageBrush defAppearance = new ImageBrush();
            defAppearance.ImageSource = System.Windows.Media.Imaging.BitmapFrame.Create(resourceInfo.Stream);
            btn.Background = defAppearance;
        }
        /// <summary>
        /// Sets one button back to the plain filter icon, in the same way as the method above.
        /// </summary>
        private void SetNormalFilterImage(Button btn)
        {
            Uri uri = new Uri("Resources/filter.png", UriKind.Relative);
            System.Windows.Resources.StreamResourceInfo resourceInfo = System.Windows.Application.GetResourceStream(uri);
            ImageBrush defAppearance = new ImageBrush();
            defAppearance.ImageSource = System.Windows.Media.Imaging.BitmapFrame.Create(resourceInfo.Stream);
            btn.Background = defAppearance;
        }
        /// <summary>
        /// One brush is built and shared by all three filter buttons.
        /// </summary>
        private void SetNormalFilterImageForAll()
        {
            Uri uri = new Uri("Resources/filter.png", UriKind.Relative);
            System.Windows.Resources.StreamResourceInfo resourceInfo = System.Windows.Application.GetResourceStream(uri);
            ImageBrush defAppearance = new ImageBrush();
            defAppearance.ImageSource = System.Windows.Media.Imaging.BitmapFrame.Create(resourceInfo.Stream);
            PackageNameFilterBtn.Background = defAppearance;
            StatusFilterBtn.Background = defAppearance;
            VersionFilterBtn.Background = defAppearance;
        }

        /// <summary>
        /// Drops every filter. The list is rebuilt from AllReleaseList according to how deep the
        /// selected tree node is: a top-level node shows all releases sorted by package name, a
        /// second-level node shows releases whose MediaCategory equals the header, and a
        /// third-level node shows those whose MediaSubCategory equals it. With no stored header,
        /// the current list is only rebound.
        /// </summary>
        private void Clear_PopupBtn_Click(object sender, RoutedEventArgs e)
        {
            SearchText.Clear();
            SetNormalFilterImageForAll();
            string strTreeViewHeader = GlobalVariables.SelectedstrTreeViewHeader;
            if (!string.IsNullOrEmpty(strTreeViewHeader))
            {
                var parentItem = ReleaseTreeView.SelectedItem as TreeViewItem;
                if (parentItem != null && parentItem.Parent as TreeView != null)
                {
                    this.DisplayReleaseList = Utilities.GetMediaListToBeDisplayed((from x in AllReleaseList orderby x.PackageName select x).ToList(), currentSource);
                }
                else if (parentItem != null && parentItem.Parent as TreeViewItem != null)
                {
                    if ((parentItem.Parent as TreeViewItem).Parent as TreeView != null)
                    {
                        this.DisplayReleaseList = Utilities.GetMediaListToBeDisplayed((AllReleaseList.Where(x => x.MediaCategory.Equals(strTreeViewHeader))).ToList(), currentSource);
                    }
                    else if ((parentItem.Parent as TreeViewItem).Parent as TreeViewItem != null)
                    {
                        this.DisplayReleaseList = Utilities.GetMediaListToBeDisplayed((AllReleaseList.Where(x => x.MediaSubCategory.Equals(strTreeViewHeader))).ToList(), currentSource);
                    }
                }
            }
            RefreshMediaGrid();
            FilterPopup.IsOpen = false;
        }
        /// <summary>
        /// A List does not report changes, so the source is set to null and back to
        /// DisplayReleaseList to make the grid rebuild its rows from the list's current contents.
        /// </summary>
        public void RefreshMediaGrid()
        {
            this.ReleaseDataGridView.ItemsSource = null;
            this.ReleaseDataGridView.Items.Refresh();
            this.ReleaseDataGridView.ItemsSource = DisplayReleaseList;
        }

        /// <summary>
        /// Closes the popup and leaves the search text, the list and the filter icons as they are.
        /// </summary>
        private void Cancel_PopupBtn_Click(object sender, RoutedEventArgs e)
        {
            FilterPopup.IsOpen = false;
        }
    }

}
