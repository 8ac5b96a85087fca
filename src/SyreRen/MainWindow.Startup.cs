/*
 * Sets up and runs the main download window: restoring its saved placement, choosing the
 * installation source, keeping the release grid's context menu and the status strip current, and
 * showing release notes. MainForm_Initialized_1 loads preferences and variables first.
 * MainForm_Loaded_1 then restores placement, subscribes to the tray icon, hides or minimises the
 * window for notification and automation launches, and picks the source: group policy first, then
 * the saved USERMODE. MainWindow_Load runs the UI load and the sync worker in turn, pumping
 * messages while each is busy, then may download everything and check for a self-update. Members
 * share currentSource, statusStripStrings, mainXmlDocument and the GlobalVariables launch-mode
 * flags, and marshal onto the dispatcher when called from another thread.
 */
using downloadManager;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Xml;
using System.Xml.XPath;
using Microsoft.Win32;
using System.Xml.Serialization;

namespace SyreRen
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Reads DisableInternetMode under the policy key and returns true only when its text is
        /// exactly "1". HKCU is consulted only when the HKLM key is missing altogether. If the HKLM
        /// key exists but lacks the value, the result is "" and HKCU is never read.
        /// </summary>
        private bool CheckAndConfigureGroupPolicy()
        {
            // Starts empty so that a missing key or value never compares equal to "1".
            string disableInternetModeKeyValue = string.Empty;
            RegistryKey regKey = Registry.LocalMachine.OpenSubKey(Constants.GROUP_POLICY_REG_KEY);
            if (regKey != null)
            {
                // With a default of "", a missing value gives an empty string rather than null, so
                // ToString cannot fail here; a DWORD of 1 becomes "1" and matches, while 2 or
                // "true" do not.
                disableInternetModeKeyValue = regKey.GetValue("DisableInternetMode", "").ToString();
                regKey.Close();
            }
            else
            {
                // Reached only when the machine-wide key could not be opened; a per-user policy
                // then takes its place.
                regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Constants.GROUP_POLICY_REG_KEY);
                if (regKey != null)
                {
                    disableInternetModeKeyValue = regKey.GetValue("DisableInternetMode", "").ToString();
                    regKey.Close();
                }
            }

            if (disableInternetModeKeyValue == "1")
            {
                // currentSource is set to server before FlipSource is called, and ChangeMode is
                // then disabled so the user cannot toggle the source while the policy value is
                // "1".
                this.currentSource = SyreRen.InstallationSource.server;
                this.FlipSource();
                this.ChangeMode.IsEnabled = false;
            }

            // Equivalent to returning the comparison itself; callers get true exactly when the
            // block above ran.
            return disableInternetModeKeyValue == "1" ? true : false;

        }

        /// <summary>
        /// MainForm_Loaded_1 subscribes this to the tray icon's closed event. It acts only in a
        /// notification-mode launch. In Notify update mode it always exits. In Download mode it
        /// exits only when nothing is downloading, nothing is paused and
        /// bAllUpdatesDownloadCompleted is true. Any other update mode leaves the process running.
        /// </summary>
        private void HandleClosingOfNotificationBalloon()
        {
            if (GlobalVariables.bLaunchedInNotificationMode)
            {
                try
                {
                    bool exitDownloadManager = false;

                    if (SyreRen.Preferences.GetInstance().UPDATEMODE == SyreRen.UpdateMode.Notify)
                    {
                        exitDownloadManager = true;
                    }
                    else if (SyreRen.Preferences.GetInstance().UPDATEMODE == SyreRen.UpdateMode.Download)
                    {
                        // Exit the application only if 
                        // 1. No media is getting downloaded &
                        // 2. No media is in paused state &
                        // 3. All available updates have been downloaded.

                        if (!SyreRen.DownloadManager.Instance.MediaDownloadController.IsAnyMediaGettingDownloaded
                            && !SyreRen.DownloadManager.Instance.MediaDownloadController.IsAnyMediaPaused
                            && this.bAllUpdatesDownloadCompleted == true)
                        {
                            exitDownloadManager = true;
                        }
                    }

                    // The exit sequence is ordered: state is saved first, the tray icon is cleared
                    // so no stale icon remains, Shutdown asks WPF to end, and Environment.Exit(0)
                    // then terminates the process at once with code 0.
                    if (exitDownloadManager)
                    {
                        this.SaveStateBeforeExiting();
                        SyreRen.NotifyIconHelper.GetInstance().ClearNotificationIcon();
                        System.Windows.Application.Current.Shutdown();
                        System.Environment.Exit(0);
                    }
                }
                catch (System.Exception exceptionObj)
                {
                    // A failure anywhere in the exit path is logged with its message and stack
                    // trace and then swallowed, so the process keeps running if exiting throws.
                    Logger.WriteToLog("An error occured while exiting download manager");
                    Logger.WriteToLog("Details of error are : " + exceptionObj.Message);
                    Logger.WriteToLog("Stacktrace for the error is : " + exceptionObj.StackTrace);
                }
            }
        }

        /// <summary>
        /// Loaded handler. Restores placement and the maximized look, wires tray-icon events,
        /// applies launch-mode visibility, chooses the source through HandleUserMode, and shuts
        /// down if no main XML path has been set.
        /// </summary>
        private void MainForm_Loaded_1(object sender, System.Windows.RoutedEventArgs e)
        {
            // The saved placement string is applied to the native window handle, which exists by
            // the time Loaded is raised.
            string placementSettings = downloadManager.Properties.Settings.Default.MainWindowPlacement;
            IntPtr handle = new WindowInteropHelper(this).Handle;
            WindowPlacement.SetPlacement(handle, placementSettings);
            if (downloadManager.Properties.Settings.Default.Maximized == true)
            {
                // The button shows the "Maximize" resource when the saved state is maximized and
                // "Normal" otherwise.
                Maximize_Btn.Content = this.FindResource("Maximize");
                System.Windows.Forms.Screen primaryScreen = System.Windows.Forms.Screen.AllScreens.Where(s => s.Primary == true).FirstOrDefault();
                System.Windows.Forms.Screen screenToBeMaximize = System.Windows.Forms.Screen.AllScreens.Where(s => s.Primary == false).FirstOrDefault();
                IntPtr mWinHandle = new WindowInteropHelper(this).EnsureHandle();
                // Flag 2 is MONITOR_DEFAULTTONEAREST. The monitor holding this window is compared
                // with the one returned for a zero handle, and a match is treated as found.
                IntPtr monitorInfo = MonitorFromWindow(mWinHandle, 2);
                IntPtr ptrScreenHandle = MonitorFromWindow(IntPtr.Zero, 2);

                bool foundScreen = (monitorInfo == ptrScreenHandle);
                if (foundScreen == true)
                {
                    // SystemParameters.WorkArea is the primary display's area without the taskbar,
                    // so on a match the maximized height stops at the taskbar.
                    this.MaxHeight = System.Windows.SystemParameters.WorkArea.Height;
                }
                else
                {
                    // Otherwise the height is capped at the full bounds of the second entry in
                    // Screen.AllScreens. These are raw bounds, not the work area.
                    this.MaxHeight = System.Windows.Forms.Screen.AllScreens[1].Bounds.Height;
                }
                // While maximized, the window cannot be resized by dragging its edges; the else
                // branch restores normal resizing.
                this.ResizeMode = System.Windows.ResizeMode.NoResize;
            }
            else
            {
                Maximize_Btn.Content = this.FindResource("Normal");
                this.ResizeMode = System.Windows.ResizeMode.CanResize;
            }

            // Both handlers are attached to the NotifyIconHelper singleton, so closing the balloon
            // or choosing Exit from the tray reaches this window.
            NotifyIconHelper.GetInstance().NotifyIconClosedEvent += HandleClosingOfNotificationBalloon;
            NotifyIconHelper.GetInstance().NotifyIconExitContextMenuClick += HandleExitAndCloseButtonClick;

            // In a notification launch the window starts hidden, minimized and off the taskbar.
            // Only in this mode does a tray context-menu click call ChangeMainWindowVisibility to
            // bring it back.
            if (GlobalVariables.bLaunchedInNotificationMode)
            {
                this.ShowInTaskbar = false;
                this.WindowState = System.Windows.WindowState.Minimized;
                this.Visibility = System.Windows.Visibility.Hidden;
                NotifyIconHelper.GetInstance().NotifyIconContextMenuClick += ChangeMainWindowVisibility;
            }

            // An automation launch is minimized and kept off the taskbar but, unlike notification
            // mode, is not made Hidden.
            if (GlobalVariables.bLaunchedInAutomationMode)
            {
                this.ShowInTaskbar = false;
                this.WindowState = System.Windows.WindowState.Minimized;
            }

            // Source order: a policy result of true gives local; otherwise a saved USERMODE of
            // server gives server; anything else falls back to local. CheckAndConfigureGroupPolicy
            // has already changed currentSource and disabled ChangeMode before HandleUserMode
            // runs.
            if (CheckAndConfigureGroupPolicy())
            {

                HandleUserMode(InstallationSource.local);
            }
            else if (Preferences.GetInstance().USERMODE == InstallationSource.server)
            {

                HandleUserMode(InstallationSource.server);
            }
            else
            {
                HandleUserMode(InstallationSource.local);
            }

            // An empty mainXmlFilePath after HandleUserMode is treated as a broken install.
            // Shutdown only queues the shutdown, so the drag handler and the dialog owner below
            // are still set in this call.
            if (string.IsNullOrEmpty(this.mainXmlFilePath))
            {

                DMMessageBox.Show("There is a problem with Download Manager installation. Reinstall download Manager and try again.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
                Application.Current.Shutdown();
            }

            // A left button press anywhere on the window that is not handled by a child control
            // starts DragMove, so the user can move the window by dragging its body.
            this.MouseLeftButtonDown +=
            delegate
            {
                DragMove();
            };
            // Making the window the About box's owner keeps that dialog above this window and
            // minimizes it along with it.
            dlgAboutBox.Owner = this;
        }

        #region Updating download manager with new installer
        /// <summary>
        /// Call the methods only if its an user initiated gui launch. Exclude auto update and automation mode.
        /// Call to check for DM updates and the prompt for update from the GUI.
        /// Call to block the GUI and initiate auto-update.
        /// </summary>
        private void UpdateDownloadManager()
        {

            // Unauthenticated users never trigger the self-update check.
            if (!isUserAuthenticated)
            {
                return;
            }

            // Any non-interactive launch (automation, notification, or auto-update through the
            // DLL) skips the update prompt, so only a user-started GUI session reaches the check.
            if (GlobalVariables.bLaunchedInAutomationMode ||
                 GlobalVariables.bLaunchedInNotificationMode ||
                 GlobalVariables.bLaunchedInAutoUpdateModeFromDLL)
            {
                return;
            }


            // The check needs both the server source and a live internet connection; in local mode
            // nothing is checked.
            if (this.currentSource == InstallationSource.server && Utilities.IsInternetConnectionAvailable())
            {
                string strNewDMAvailable = string.Empty;
                // Utilities receives the loaded main XML document before the update check that
                // follows. strNewDMAvailable is filled through ref only when an update is
                // reported.
                Utilities.SetMainXmlFileObj(mainXmlDocument);
                if (Utilities.IsDownloadManagerUpdateAvailable(ref strNewDMAvailable))
                {
                    // The main window is disabled and the wait dialog is opened with Show, not
                    // ShowDialog, so this method goes straight on to
                    // DownloadAndInstallDownloadManagerUpdate while the dialog is visible.
                    this.IsEnabled = false;
                    DMUpdateDialog dmUpdatedialog = new DMUpdateDialog("Please wait while we update Download Manager");
                    dmUpdatedialog.Owner = this;
                    dmUpdatedialog.Show();
                    DownloadAndInstallDownloadManagerUpdate(strNewDMAvailable);
                }
            }
        }



        #endregion Updating Download Manager Via DLL Call


        /// <summary>
        /// Dispaly the hear beat activity.
        /// </summary>
        /// <param name="name">The name.</param>
        private void DisplayHeartBeat(string name)
        {
            // The storyboard is built only once. Registering it under "AnimationStoryBrd" marks it
            // as done, so later calls skip this block and do not add a second animation child.
            if (!this.Resources.Contains("AnimationStoryBrd"))
            {
                // The animation fades iDownloadview's Opacity from 1 to 0.2 over 1 s. With
                // AutoReverse and RepeatBehavior.Forever, each pulse lasts 2 s (1 s down, 1 s
                // back) and runs until Stop.
                System.Windows.Duration animationDuration = new System.Windows.Duration(TimeSpan.FromSeconds(1));
                DoubleAnimation opacityAnimation = new DoubleAnimation();
                opacityAnimation.Duration = animationDuration;
                this.sbHeartBeatAnimation.Duration = animationDuration;
                this.sbHeartBeatAnimation.AutoReverse = true;
                this.sbHeartBeatAnimation.RepeatBehavior = RepeatBehavior.Forever;
                this.sbHeartBeatAnimation.Children.Add(opacityAnimation);
                Storyboard.SetTarget(opacityAnimation, this.iDownloadview);
                Storyboard.SetTargetProperty(opacityAnimation, new PropertyPath("(Opacity)"));
                opacityAnimation.From = 1;
                opacityAnimation.To = 0.2;
                this.Resources.Add("AnimationStoryBrd", this.sbHeartBeatAnimation);
            }

            switch (name)
            {
                // PAUSE and CANCEL change neither the animation nor the status text; whatever
                // state they find stays in place.
                case "PAUSE":
                case "CANCEL":
                    {
                        break;
                    }
                case "START":
                    {
                        // Begin is called directly on the storyboard's dispatcher thread.
                        // Otherwise Invoke runs it synchronously, so the animation has started
                        // before the status text changes.
                        if (sbHeartBeatAnimation.Dispatcher.CheckAccess())
                        {
                            this.sbHeartBeatAnimation.Begin();
                        }
                        else
                        {
                            this.sbHeartBeatAnimation.Dispatcher.Invoke(
                                delegate
                                {
                                    this.sbHeartBeatAnimation.Begin();
                                }
                            );
                        }

                        // Slot 2 of statusStripStrings holds the download-state text.
                        // SetDMStatusStripText then pushes all four slots to their labels, not
                        // just this one.
                        this.statusStripStrings[2] = "Download in progress";
                        this.SetDMStatusStripText();
                        break;
                    }
                case "STOP":
                    {
                        if (this.sbHeartBeatAnimation.Dispatcher.CheckAccess())
                        {
                            this.sbHeartBeatAnimation.Stop();
                        }
                        else
                        {
                            this.sbHeartBeatAnimation.Dispatcher.Invoke(
                                delegate
                                {
                                    this.sbHeartBeatAnimation.Stop();
                                }
                            );
                        }

                        // STOP ends the pulse and reports completion in slot 2. Stop clears the
                        // animated value, so the view goes back to its base opacity.
                        this.statusStripStrings[2] = "Download completed";
                        this.SetDMStatusStripText();
                        break;
                    }
                // Any other name, including null (a C# string switch sends null to default), stops
                // the animation but leaves the status text unchanged.
                default:
                    {
                        if (sbHeartBeatAnimation.Dispatcher.CheckAccess())
                        {
                            sbHeartBeatAnimation.Stop();
                        }
                        else
                        {
                            sbHeartBeatAnimation.Dispatcher.Invoke(
                                delegate
                                {
                                    sbHeartBeatAnimation.Stop();
                                }
                            );
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Preferences are loaded before variables. Initialized is raised before Loaded, so
        /// Preferences.USERMODE is ready when MainForm_Loaded_1 reads it.
        /// </summary>
        private void MainForm_Initialized_1(object sender, System.EventArgs e)
        {
            this.InitializeUserPreferences();
            this.InitializeVariables();
        }


        #region BaseRelease GridView Events

        /// <summary>
        /// Marking the event handled when no row is selected stops the menu from opening at all.
        /// Otherwise the item states are refreshed first, so the menu matches the selected row.
        /// </summary>
        private void BaseReleaseDataGridView_ContextMenuOpening(object sender, System.Windows.Controls.ContextMenuEventArgs e)
        {
            if (this.ReleaseDataGridView.SelectedItem == null)
            {
                e.Handled = true;
                return;
            }
            EnableDisableContextMenuItems();

        }

        /// <summary>
        /// Sets IsEnabled on items of the "BaseDataRowContextMenu" resource by fixed index, so the
        /// rules depend on that menu's item order. Later rules override earlier ones for item 5. A
        /// BASE row on the server source sets it true, then false. A HOTFIX row on the local source
        /// sets it false, then true when one release is selected. Any exception is logged by
        /// message only, which can leave the menu partly updated.
        /// </summary>
        private void EnableDisableContextMenuItems()
        {
            try
            {
                ReleaseDataItem selectedReleaseDataItem = null;
                // On the grid's UI thread the rules run inline; from any other thread they run in
                // a synchronous Invoke.
                if (ReleaseDataGridView.Dispatcher.CheckAccess())
                {
                    selectedReleaseDataItem = this.ReleaseDataGridView.SelectedItem as ReleaseDataItem;

                    if (selectedReleaseDataItem != null)
                    {
                        // Item 1 is enabled only for HOTFIX rows. A row of any other release type
                        // leaves it as it was.
                        if (selectedReleaseDataItem.MediaReleaseType == ReleaseType.BASE)
                        {
                            (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[1] as MenuItem).IsEnabled = false;//Basefix
                        }
                        else if (selectedReleaseDataItem.MediaReleaseType == ReleaseType.HOTFIX)
                        {
                            (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[1] as MenuItem).IsEnabled = true;//Base fix
                        }

                        // null and "" both disable item 2, which makes this chain the same as a
                        // string.IsNullOrEmpty test.
                        if (selectedReleaseDataItem.InstallationGuide == null)
                        {
                            (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[2] as MenuItem).IsEnabled = false;//Installation guide
                        }
                        else if (selectedReleaseDataItem.InstallationGuide == "")
                        {
                            (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[2] as MenuItem).IsEnabled = false;//Installation guide
                        }
                        else
                        {
                            (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[2] as MenuItem).IsEnabled = true;//Installation guide
                        }

                        // Items 4 and 5 follow the source: disabled for local, enabled for server.
                        // Item 5 is decided again just below.
                        if (this.currentSource == InstallationSource.local)
                        {
                            (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[4] as MenuItem).IsEnabled = false;
                            (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[5] as MenuItem).IsEnabled = false;
                        }
                        else if (this.currentSource == InstallationSource.server)
                        {
                            (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[4] as MenuItem).IsEnabled = true;
                            (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[5] as MenuItem).IsEnabled = true;
                        }

                        //Added for Hotfix data
                        if (selectedReleaseDataItem.MediaReleaseType == ReleaseType.BASE)
                        {
                            (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[5] as MenuItem).IsEnabled = false;
                        }
                        else if (selectedReleaseDataItem.MediaReleaseType == ReleaseType.HOTFIX)
                        {
                            // For a HOTFIX row, item 5 stays enabled only when
                            // GetSelectedReleasesForContextMenu(false) returns at most one
                            // release. With two or more it is disabled.
                            if (this.GetSelectedReleasesForContextMenu(false).Count > 1)
                            {
                                (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[5] as MenuItem).IsEnabled = false;
                            }
                            else
                            {
                                (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[5] as MenuItem).IsEnabled = true;
                            }
                        }


                        //Downloaded Release
                        if (selectedReleaseDataItem.DownloadStatus == Constants.STATUS_READYTOINSTALL
                               || selectedReleaseDataItem.DownloadStatus == Constants.STATUS_DOWNLOADED)
                        {
                            (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[9] as MenuItem).IsEnabled = true;// Install
                            (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[10] as MenuItem).IsEnabled = true;// Verify
                            (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[11] as MenuItem).IsEnabled = true;// Open
                        }
                        else
                        {
                            (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[9] as MenuItem).IsEnabled = false;// Install
                            (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[10] as MenuItem).IsEnabled = false;// Verify
                            (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[11] as MenuItem).IsEnabled = false;// Open
                        }
                    }
                }
                else
                {
                    // Same rules inside a synchronous Invoke, with one difference: a HOTFIX row
                    // enables item 5 here without checking how many releases are selected.
                    ReleaseDataGridView.Dispatcher.Invoke(
                          (Action)(() =>
                          {
                              selectedReleaseDataItem = this.ReleaseDataGridView.SelectedItem as ReleaseDataItem;

                              if (selectedReleaseDataItem != null)
                              {
                                  if (selectedReleaseDataItem.MediaReleaseType == ReleaseType.BASE)
                                  {
                                      (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[1] as MenuItem).IsEnabled = false;//Baaefix
                                  }
                                  else if (selectedReleaseDataItem.MediaReleaseType == ReleaseType.HOTFIX)
                                  {
                                      (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[1] as MenuItem).IsEnabled = true;//Base fix
                                  }

                                  if (selectedReleaseDataItem.InstallationGuide == null)
                                  {
                                      (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[2] as MenuItem).IsEnabled = false;//Msi download
                                  }
                                  else if (selectedReleaseDataItem.InstallationGuide == "")
                                  {
                                      (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[2] as MenuItem).IsEnabled = false;//Msi download
                                  }
                                  else
                                  {
                                      (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[2] as MenuItem).IsEnabled = true;//Msi download
                                  }

                                  if (this.currentSource == InstallationSource.local)
                                  {
                                      (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[4] as MenuItem).IsEnabled = false;
                                      (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[5] as MenuItem).IsEnabled = false;
                                  }
                                  else if (this.currentSource == InstallationSource.server)
                                  {
                                      (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[4] as MenuItem).IsEnabled = true;
                                      (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[5] as MenuItem).IsEnabled = true;
                                  }
                                  //Added for Hotfix data
                                  if (selectedReleaseDataItem.MediaReleaseType == ReleaseType.BASE)
                                  {
                                      (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[5] as MenuItem).IsEnabled = false;
                                  }
                                  else if (selectedReleaseDataItem.MediaReleaseType == ReleaseType.HOTFIX)
                                  {
                                      (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[5] as MenuItem).IsEnabled = true;
                                  }

                                  if (selectedReleaseDataItem.DownloadStatus == Constants.STATUS_READYTOINSTALL
                                      || selectedReleaseDataItem.DownloadStatus == Constants.STATUS_DOWNLOADED)
                                  {
                                      (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[9] as MenuItem).IsEnabled = true;
                                      (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[10] as MenuItem).IsEnabled = true;
                                      (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[11] as MenuItem).IsEnabled = true;
                                  }
                                  else
                                  {
                                      (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[9] as MenuItem).IsEnabled = false;
                                      (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[10] as MenuItem).IsEnabled = false;
                                      (((ContextMenu)(this.ReleaseDataGridView.TryFindResource("BaseDataRowContextMenu"))).Items[11] as MenuItem).IsEnabled = false;
                                  }
                              }
                          }
                            )
                    );
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged; there is no stack trace and no rethrow.
                Logger.WriteToLog(ex.Message);
            }
        }

        #endregion BaseRelease GridView Events



        #region Context Menu Events

        #region 'View Info' HotFix/Base Click on BaseDataRowContextMenu
        /// <summary>
        /// 'View Info' HotFix/Base Click popup-menu item on BaseDataRowContextMenu
        /// Display the Release Notes for the user selected HotFix/Base (to view the changes).
        /// </summary>
        private void HandleViewInfoClickOnBaseDataGridRowContextMenu(BaseDataItem selectedItem)
        {
            // Finds the BASE MEDIA node by repository url, PRODUCT and RELEASE_VERSION, then
            // builds a path or URL to its release notes. It uses the RELEASE_INFO_FILE text when
            // present and non-empty, and Constants.RELEASEINFOFILE otherwise. If no node matches,
            // the path stays empty and nothing is opened.
            System.Xml.XmlNode selectedMediaNode = null;
            string releaseNotesFilePath = string.Empty;

            if (this.currentSource == InstallationSource.local)// Local is source
            {
                // In local mode the repository element is matched on localRepositoryPath; the
                // server branch matches on downloadServerPath instead.
                string strQueryExpr = "//repository[@url='" + localRepositoryPath + "']/MEDIA[@TYPE='BASE'][PRODUCT='" + selectedItem.PackageName + "' and RELEASE_VERSION='" + selectedItem.Version + "']";
                selectedMediaNode = mainXmlDocument.SelectSingleNode(strQueryExpr);
                if (selectedMediaNode != null)
                {
                    string mediaPath = selectedMediaNode.SelectSingleNode("MEDIAPATH").InnerText;

                    // MEDIAPATH has its forward slashes turned into backslashes and is appended
                    // directly to localRepositoryPath, with no separator added between them.
                    string productPath = localRepositoryPath + Utilities.ReplaceForwardSlashWithBackwardSlash(mediaPath);
                    if (selectedMediaNode.SelectSingleNode("RELEASE_INFO_FILE") != null)
                    {
                        releaseNotesFilePath = Path.Combine(productPath, selectedMediaNode.SelectSingleNode("RELEASE_INFO_FILE").InnerText);

                        // A RELEASE_INFO_FILE element that exists but is empty replaces the path
                        // just built with the default notes file name.
                        if (string.IsNullOrEmpty(selectedMediaNode.SelectSingleNode("RELEASE_INFO_FILE").InnerText))
                        {
                            releaseNotesFilePath = Path.Combine(productPath, Constants.RELEASEINFOFILE);
                        }
                    }
                    else
                    {
                        releaseNotesFilePath = Path.Combine(productPath, Constants.RELEASEINFOFILE);
                    }
                }
            }
            else  // Server is source
            {
                string strQueryExpr = "//repository[@url='" + downloadServerPath + "']/MEDIA[@TYPE='BASE'][PRODUCT='" + selectedItem.PackageName + "' and RELEASE_VERSION='" + selectedItem.Version + "']";
                selectedMediaNode = mainXmlDocument.SelectSingleNode(strQueryExpr);
                if (selectedMediaNode != null)
                {
                    // Both sides are uppercased, so the comparison ignores case. The descendant
                    // axis finds DOWNLOADSTATUS at any depth under the media node.
                    if (selectedMediaNode.SelectSingleNode("descendant::DOWNLOADSTATUS").InnerText.ToUpper() == Constants.STATUS_DOWNLOADED.ToUpper())
                    {
                        // Once downloaded, the notes are read from the local download folder
                        // instead of being fetched from the server.
                        string downloadLocation = selectedMediaNode.SelectSingleNode("descendant::DOWNLOADLOCATION").InnerText;
                        if (selectedMediaNode.SelectSingleNode("RELEASE_INFO_FILE") != null)
                        {
                            releaseNotesFilePath = Path.Combine(downloadLocation, selectedMediaNode.SelectSingleNode("RELEASE_INFO_FILE").InnerText);
                            if (string.IsNullOrEmpty(selectedMediaNode.SelectSingleNode("RELEASE_INFO_FILE").InnerText))
                            {
                                releaseNotesFilePath = Path.Combine(downloadLocation, Constants.RELEASEINFOFILE);
                            }
                        }
                        else
                        {
                            releaseNotesFilePath = Path.Combine(downloadLocation, Constants.RELEASEINFOFILE);
                        }
                    }


                    else
                    {
                        // Not yet downloaded: a folder URL for MEDIAPATH is requested from the
                        // registration service, or from the backup service when
                        // isUsingBackupService is set. Both calls get a one-element array and "p".
                        string mediaPath = String.Empty;
                        string mediaPathOnServer = selectedMediaNode.SelectSingleNode("descendant::MEDIAPATH").InnerText;
                        if (!this.isUsingBackupService)
                        {
                            downloadManager.ESDRegService.URLInfo[] arrayOfAllURLInfo = new downloadManager.ESDRegService.URLInfo[1];
                            mediaPath = ESDConsumer.GetInstance().GetEncryptedURLForAFolder(arrayOfAllURLInfo, "p", mediaPathOnServer);
                        }
                        else
                        {
                            downloadManager.ESDBackupService.URLInfo[] arrayOfAllURLInfo = new downloadManager.ESDBackupService.URLInfo[1];
                            mediaPath = ESDConsumerBackup.GetInstance().GetEncryptedURLForAFolder(arrayOfAllURLInfo, "p", mediaPathOnServer);
                        }

                        // The file name is spliced in right after the last '/'. For mediaPath
                        // "x/y/z", index is 4 and the result is "x/y/" + file + "z". With no '/',
                        // LastIndexOf gives -1, index becomes 0, and the file name is put in
                        // front.
                        int index = mediaPath.LastIndexOf("/") + 1;

                        if ((selectedMediaNode.SelectSingleNode("RELEASE_INFO_FILE") != null) && (!string.IsNullOrEmpty(selectedMediaNode.SelectSingleNode("RELEASE_INFO_FILE").InnerText)))
                        {
                            releaseNotesFilePath = mediaPath.Substring(0, index) + selectedMediaNode.SelectSingleNode("RELEASE_INFO_FILE").InnerText + mediaPath.Substring(index, mediaPath.Length - index);
                        }
                        else
                        {
                            releaseNotesFilePath = mediaPath.Substring(0, index) + Constants.RELEASEINFOFILE + mediaPath.Substring(index, mediaPath.Length - index);
                        }
                    }
                }
            }

            // An empty path means no matching media node was found, so no process is started.
            if (!string.IsNullOrEmpty(releaseNotesFilePath))
            {
                System.Diagnostics.Process.Start(@releaseNotesFilePath); //This will launch the releasenotes in default browser
            }
        }

        #endregion 'View Info' HotFix/Base Click on BaseDataRowContextMenu

        #endregion Context Menu Events

        #region Status strip and Download button color change
        /// <summary>
        /// Copies statusStripStrings[0..3] to the four labels, checking dispatcher access for each
        /// slot separately. The loop runs over the array's full length, but indices above 3 match
        /// no case and are ignored. Only label 1 also gets a tooltip holding its full text.
        /// </summary>
        private void SetDMStatusStripText()
        {
            for (int counter = 0; counter < this.statusStripStrings.Length; counter++)
            {
                switch (counter)
                {
                    case 0:
                        {
                            if (DMStatusStrip.Dispatcher.CheckAccess())
                            {
                                this.DMStatusStripTaskLabel0.Content = this.statusStripStrings[0];
                            }
                            else
                            {
                                this.DMStatusStrip.Dispatcher.Invoke(
                                    delegate
                                    {
                                        this.DMStatusStripTaskLabel0.Content = this.statusStripStrings[0];
                                    }
                                );
                            }

                            break;
                        }
                    case 1:
                        {
                            if (this.DMStatusStrip.Dispatcher.CheckAccess())
                            {
                                this.DMStatusStripTaskLabel1.Content = this.statusStripStrings[1];
                                this.DMStatusStripTaskLabel1.ToolTip = this.statusStripStrings[1];
                            }
                            else
                            {
                                this.DMStatusStrip.Dispatcher.Invoke(
                                    delegate
                                    {
                                        this.DMStatusStripTaskLabel1.Content = this.statusStripStrings[1];
                                        this.DMStatusStripTaskLabel1.ToolTip = this.statusStripStrings[1];
                                    }
                                );
                            }

                            break;
                        }
                    case 2:
                        {
                            if (this.DMStatusStrip.Dispatcher.CheckAccess())
                            {
                                this.DMStatusStripTaskLabel2.Content = this.statusStripStrings[2];
                            }
                            else
                            {
                                this.DMStatusStrip.Dispatcher.Invoke(
                                    delegate
                                    {
                                        this.DMStatusStripTaskLabel2.Content = this.statusStripStrings[2];
                                    }
                                );
                            }

                            break;
                        }
                    case 3:
                        {
                            if (this.DMStatusStrip.Dispatcher.CheckAccess())
                            {
                                this.DMStatusStripTaskLabel3.Content = this.statusStripStrings[3];
                            }
                            else
                            {
                                this.DMStatusStrip.Dispatcher.Invoke(
                                    delegate
                                    {
                                        this.DMStatusStripTaskLabel3.Content = this.statusStripStrings[3];
                                    }
                                );
                            }

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Does the same thing as SetDMStatusStripText, step for step: the same four labels, the
        /// same per-slot dispatcher check, and a tooltip on label 1 only.
        /// </summary>
        private void SetDMStatusStripTextInNotificationMode()
        {
            for (int counter = 0; counter < this.statusStripStrings.Length; counter++)
            {
                switch (counter)
                {
                    case 0:
                        {
                            if (DMStatusStrip.Dispatcher.CheckAccess())
                            {
                                this.DMStatusStripTaskLabel0.Content = this.statusStripStrings[0];
                            }
                            else
                            {
                                this.DMStatusStrip.Dispatcher.Invoke(
                                    delegate
                                    {
                                        this.DMStatusStripTaskLabel0.Content = this.statusStripStrings[0];
                                    }
                                );
                            }

                            break;
                        }
                    case 1:
                        {
                            if (this.DMStatusStrip.Dispatcher.CheckAccess())
                            {
                                this.DMStatusStripTaskLabel1.Content = this.statusStripStrings[1];
                                this.DMStatusStripTaskLabel1.ToolTip = this.statusStripStrings[1];
                            }
                            else
                            {
                                this.DMStatusStrip.Dispatcher.Invoke(
                                    delegate
                                    {
                                        this.DMStatusStripTaskLabel1.Content = this.statusStripStrings[1];
                                        this.DMStatusStripTaskLabel1.ToolTip = this.statusStripStrings[1];
                                    }
                                );
                            }

                            break;
                        }
                    case 2:
                        {
                            if (this.DMStatusStrip.Dispatcher.CheckAccess())
                            {
                                this.DMStatusStripTaskLabel2.Content = this.statusStripStrings[2];
                            }
                            else
                            {
                                this.DMStatusStrip.Dispatcher.Invoke(
                                    delegate
                                    {
                                        this.DMStatusStripTaskLabel2.Content = this.statusStripStrings[2];
                                    }
                                );
                            }

                            break;
                        }
                    case 3:
                        {
                            if (this.DMStatusStrip.Dispatcher.CheckAccess())
                            {
                                this.DMStatusStripTaskLabel3.Content = this.statusStripStrings[3];
                            }
                            else
                            {
                                this.DMStatusStrip.Dispatcher.Invoke(
                                    delegate
                                    {
                                        this.DMStatusStripTaskLabel3.Content = this.statusStripStrings[3];
                                    }
                                );
                            }

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// creates an emty statusstrip 
        /// </summary>
        private void CreateEmptyDMStatusStripStringsArray()
        {
            // Clears slots 0 to 3 and needs statusStripStrings to hold at least four entries, or
            // the loop throws IndexOutOfRangeException.
            for (int counter = 0; counter < 4; counter++)
            {
                this.statusStripStrings[counter] = string.Empty;
            }

            // Pushes the empty strings to the labels, so the visible status strip is blanked too.
            this.SetDMStatusStripText();

        }


        #endregion Status Strip and Download Button Color Changes



        #region Load & update  data to gridview



        /// <summary>
        /// Starts syncThreadWorker with the source constant only when it is idle and mergeCompleted
        /// is false. RunWorkerAsync throws on a busy worker, so the IsBusy test keeps a second call
        /// harmless. Once mergeCompleted is set, this method starts nothing more.
        /// </summary>
        private void SyncNow()
        {
            if (currentSource == InstallationSource.local)
            {
                if(!syncThreadWorker.IsBusy && !mergeCompleted)
                {
                    syncThreadWorker.RunWorkerAsync(Constants.SOURCELOCAL);
                }
            }
            else if (currentSource == InstallationSource.server)
            {
                if(!syncThreadWorker.IsBusy && !mergeCompleted)
                {
                    syncThreadWorker.RunWorkerAsync(Constants.SOURCESERVER);
                }
            }
        
        }




        #endregion

        #region User initiated download and cancel
        /// <summary>
        /// Runs the steps in a fixed order: load the UI, wait for objBackgroundWorker, sync and
        /// wait for syncThreadWorker, then run automation downloads, then check for an update. Each
        /// wait pumps messages with DoEvents, so the UI stays responsive and the workers' progress
        /// and completion events can be handled on this thread.
        /// </summary>
        private void MainWindow_Load(object sender, System.EventArgs e)
        {
            LoadDownloadManagerUI(false);
            while (objBackgroundWorker.IsBusy)
            {
                // Busy-waits by pumping pending messages until the worker reports it is no longer
                // busy.
                DoEvents();
            }
            
            // Syncing starts only after the UI load worker has finished, so it works against fully
            // loaded data.
            this.SyncNow();
            while (syncThreadWorker.IsBusy)
            {
                DoEvents();
            }

            // An automation launch downloads all media right after syncing, with no user action.
            if (GlobalVariables.bLaunchedInAutomationMode)
            {
                this.DownloadAllMedias();
            }
            // Runs last, after any automation downloads; it returns at once in automation,
            // notification and DLL auto-update launches.
            UpdateDownloadManager();
        }
        #endregion user initiated download and cancel
    }
}
