/*
 * Runs the application's system tray icon as a lazily created singleton, with Exit, Launch and
 * View log menu items, and reports product updates through balloon tips. CheckForUpdatesAndNotify
 * downloads the server's products info XML and calls GetUpdateInformationForConfiguredReleases.
 * That method reads product GUIDs from the registry and compares installed with server versions.
 * It then fills updateInfoList, updateDownloadList, strNotificationMessage and iCountUpdateRel,
 * which CheckForUpdatesAndNotify reads to choose a balloon or to end the process. Double-click and
 * Launch clear the notification-mode flag and send a message to the main window handles found by
 * title. Exit and balloon closing are forwarded to subscribers when there are any.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using DrawingIcon = System.Drawing.Icon;

namespace SyreRen
{
    /// <summary>
    /// Summary description for NotifyIconHelper.
    /// </summary>
    /// 
    internal class NotifyIconHelper : ApplicationContext
    {
        /// <summary>
        /// Custom window message sent to the found main window handles, so the receiving window
        /// must handle this same value.
        /// </summary>
        private const int MSG_SETFOCUS_BRING_TO_FRONT = 0xA124;
        private NotifyIcon objNotifyIcon;
        private ContextMenu objContextMenu;
        private System.ComponentModel.IContainer refContainer;
        private MenuItem exitMenuItem;
        private MenuItem launchMenuItem;
        private MenuItem viewLogMenuItem;

        /// <summary>
        /// Created on the first GetInstance call and reused afterwards.
        /// </summary>
        private static NotifyIconHelper instance;
        /// <summary>
        /// Never cleared here, so entries build up across checks, deduplicated by GUID.
        /// updateDownloadList, by contrast, is cleared at the start of every check.
        /// </summary>
        private List<UpdateInfo> updateInfoList;
        private List<UpdateDownloadInfo> updateDownloadList;
        /// <summary>
        /// Number of products found in the latest check whose update is not yet downloaded. It is
        /// reset to 0 at the start of each check.
        /// </summary>
        int iCountUpdateRel;

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr SendMessage(IntPtr hwnd, uint Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("USER32.DLL", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        public event NotifyIconContextMenuHandler NotifyIconContextMenuClick;

        public event NotifyIconExitMenuHandler NotifyIconExitContextMenuClick;

        public event NotifyIconClosedDelegate NotifyIconClosedEvent;

        /// <summary>
        /// Built from lines that each start with a newline, for example "\nUpdate available for X".
        /// An empty value means nothing needs reporting.
        /// </summary>
        string strNotificationMessage = string.Empty;

        /// <summary>
        /// Private so that instances come only from GetInstance. The icon becomes visible in the
        /// tray as soon as the instance is built.
        /// </summary>
        private NotifyIconHelper()
            : base()
        {
            refContainer = new System.ComponentModel.Container();
            objNotifyIcon = new NotifyIcon(refContainer);
            objContextMenu = new ContextMenu();

            exitMenuItem = new MenuItem();
            // The Index values 0, 1 and 2 match the order passed to AddRange below.
            exitMenuItem.Index = 0;
            exitMenuItem.Text = "Exit";
            exitMenuItem.Click += new EventHandler(this.exitMenuItem_Click);

            launchMenuItem = new MenuItem();
            launchMenuItem.Index = 1;
            launchMenuItem.Text = "Launch Download Manager";
            launchMenuItem.Click += new EventHandler(this.launchMenuItem_Click);

            viewLogMenuItem = new MenuItem();
            viewLogMenuItem.Index = 2;
            viewLogMenuItem.Text = "View log";
            viewLogMenuItem.Click += new EventHandler(this.viewLogMenuItem_Click);

            objContextMenu.MenuItems.AddRange(new MenuItem[] { exitMenuItem, launchMenuItem, viewLogMenuItem });

            objNotifyIcon.Icon = downloadManager.Properties.Resources.Default;
            objNotifyIcon.ContextMenu = objContextMenu;
            objNotifyIcon.Visible = true;

            objNotifyIcon.DoubleClick += new EventHandler(this.objNotifyIcon_DoubleClick);
            updateInfoList = new List<UpdateInfo>();
            updateDownloadList = new List<UpdateDownloadInfo>();

            // Balloon closing is raised through NotifyIconClosedEvent.
            objNotifyIcon.BalloonTipClosed += new EventHandler(objNotifyIcon_balloonTipClosed);
        }

        /* ///<summary>
         /// Contains list of updates available
         /// </summary>
         */
        public List<UpdateInfo> UPDATEINFOLIST
        {
            get { return updateInfoList; }
        }

        /* ///<summary>
         /// Contains list of updates which are downloaded
         /// </summary>
         */
        public List<UpdateDownloadInfo> UPDATEDOWNLOADLIST
        {
            get { return updateDownloadList; }
        }

        /// <summary>
        /// Write-only, and it throws once ClearNotificationIcon has set objNotifyIcon to null.
        /// </summary>
        public string TOOLTIPTEXT
        {
            set
            {
                //Set System Tray Tooltip Text
                objNotifyIcon.Text = value;
            }
        }

        /// <summary>
        /// Exit goes to the subscriber when one is attached. Otherwise it shuts down the WPF
        /// application directly.
        /// </summary>
        private void exitMenuItem_Click(object Sender, EventArgs e)
        {
            if (NotifyIconExitContextMenuClick != null)
                this.NotifyIconExitContextMenuClick();
            else
                System.Windows.Application.Current.Shutdown();
        }

        public void objNotifyIcon_balloonTipClosed(object Sender, EventArgs e)
        {
            if (NotifyIconClosedEvent != null)
                NotifyIconClosedEvent();
        }

        /// <summary>
        /// Clearing bLaunchedInNotificationMode stops CheckForUpdatesAndNotify from exiting the
        /// process or showing balloons afterwards. The message is then sent to every handle that
        /// Utilities.FindWindowsWithText returns for the title.
        /// </summary>
        private void objNotifyIcon_DoubleClick(object Sender, EventArgs e)
        {
            GlobalVariables.bLaunchedInNotificationMode = false;
            string strMainWindowTitle = "SyreRen";
            System.Collections.Generic.IEnumerable<IntPtr> hwndList = Utilities.FindWindowsWithText(strMainWindowTitle);
            foreach (IntPtr hwnd in hwndList)
            {
                SendMessage(hwnd, MSG_SETFOCUS_BRING_TO_FRONT, IntPtr.Zero, IntPtr.Zero);
            }
        }

        /// <summary>
        /// The null check makes repeated calls harmless. The icon is hidden before disposal so it
        /// leaves the tray, and later calls that use objNotifyIcon would fail.
        /// </summary>
        public void ClearNotificationIcon()
        {
            if (objNotifyIcon != null)
            {
                objNotifyIcon.Icon = null;
                objNotifyIcon.Visible = false;

                objNotifyIcon.Dispose();
                objNotifyIcon = null;
            }
        }

        /// <summary>
        /// Subscribers receive true. Without subscribers, a new MainWindow is created and shown
        /// instead.
        /// </summary>
        protected virtual void OnNotifyIconContextMenuClick()
        {
            if (NotifyIconContextMenuClick != null)
                this.NotifyIconContextMenuClick(true);
            else
            {
                MainWindow objMainWindow = new MainWindow();
                objMainWindow.Show();
            }
        }

        /// <summary>
        /// Does the same as a double-click on the icon.
        /// </summary>
        private void launchMenuItem_Click(object Sender, EventArgs e)
        {
            GlobalVariables.bLaunchedInNotificationMode = false;
            string strMainWindowTitle = "SyreRen";
            System.Collections.Generic.IEnumerable<IntPtr> hwndList = Utilities.FindWindowsWithText(strMainWindowTitle);
            foreach (IntPtr hwnd in hwndList)
            {
                SendMessage(hwnd, MSG_SETFOCUS_BRING_TO_FRONT, IntPtr.Zero, IntPtr.Zero);
            }
        }

        private void viewLogMenuItem_Click(object Sender, EventArgs e)
        {
            LaunchLogFile();
        }

        /// <summary>
        /// The path is %APPDATA% combined with LOCAL_REP_DEFAULT_PATH and LOG_FILE_NAME. The file
        /// opens through the shell's default handler. If it does not exist, only the log entry is
        /// written.
        /// </summary>
        public void LaunchLogFile()
        {
            string strLocalRepPath = System.IO.Path.Combine(
                                        System.IO.Path.Combine(
                                        Environment.GetEnvironmentVariable("APPDATA"),
                                    Constants.LOCAL_REP_DEFAULT_PATH), Constants.LOG_FILE_NAME);
            Logger.WriteToLog("Launching Log File from " + strLocalRepPath);
            if (System.IO.File.Exists(strLocalRepPath))
                System.Diagnostics.Process.Start(strLocalRepPath);
        }

        public static NotifyIconHelper GetInstance()
        {
            if (instance == null)
            {
                instance = new NotifyIconHelper();
            }
            return instance;
        }

        /// <summary>
        /// The server file is read first, and the comparison step resets and refills the shared
        /// fields before the branches below read them.
        /// </summary>
        public void CheckForUpdatesAndNotify(XmlDocument argMainXmlDoc)
        {
            Logger.WriteToLog("Checking for updates for configured products");
            XmlDocument objReleaseXmlDocAtServer = new XmlDocument();
            System.Xml.XmlTextReader objTextReader = XMLProcessing.GetXMLData(Constants.DOWNLOAD_SERVER_PATH + @"//" + Constants.PRODUCTS_INFO_FILE_NAME, GlobalVariables.Username, GlobalVariables.Password);
            objReleaseXmlDocAtServer.Load(objTextReader);
            objTextReader.Close();

            GetUpdateInformationForConfiguredReleases(objReleaseXmlDocAtServer, argMainXmlDoc);
            // Cleared so an earlier title does not stay if no balloon is shown.
            objNotifyIcon.BalloonTipTitle = string.Empty;
            // Example: nothing pending, nothing ready, and running in notification mode means the
            // process ends with code 0. Outside notification mode, none of the branches do
            // anything.
            if (iCountUpdateRel == 0 && GlobalVariables.bLaunchedInNotificationMode && strNotificationMessage == string.Empty)
            {
                Logger.WriteToLog("There are no updates available for configured releases. Download Manager will exit now");
                Environment.Exit(0);
            }
            else if (iCountUpdateRel == 0 && strNotificationMessage != string.Empty && GlobalVariables.bLaunchedInNotificationMode == true && updateDownloadList.Count > 0)
            {
                // Nothing pending, but at least one update is downloaded and ready. The wording
                // depends on the update mode, and any other mode shows no balloon. Duration is
                // 1000 * 3 = 3000 ms.
                if (Preferences.GetInstance().UPDATEMODE == UpdateMode.Notify || Preferences.GetInstance().UPDATEMODE == UpdateMode.Download)
                {
                    Logger.WriteToLog("Updates are ready to be installed");
                    ShowNotificationBalloon("Updates are ready to be installed", strNotificationMessage, 1000 * 3);
                }
                else if (Preferences.GetInstance().UPDATEMODE == UpdateMode.DownloadAndInstall)
                {
                    Logger.WriteToLog("Updates downloaded. Starting Install");
                    ShowNotificationBalloon("Updates downloaded. Starting Install", strNotificationMessage, 1000 * 3);
                }
            }
            else if (iCountUpdateRel > 0 && GlobalVariables.bLaunchedInNotificationMode)
            {
                if (Preferences.GetInstance().UPDATEMODE == UpdateMode.Notify)
                {
                    Logger.WriteToLog("Updates are available");
                    ShowNotificationBalloon("Updates are available", strNotificationMessage, 1000 * 3);
                }
                else
                {
                    Logger.WriteToLog("Updates are available. Starting download");
                    ShowNotificationBalloon("Updates are available. Starting download", strNotificationMessage, 1000 * 3);
                }
            }
        }

        /// <summary>
        /// Overwrites the title and text on each call. Duration is in milliseconds.
        /// </summary>
        public void ShowNotificationBalloon(string argTitle, string argMessage, int argDuration)
        {
            objNotifyIcon.BalloonTipTitle = argTitle;
            objNotifyIcon.BalloonTipText = argMessage;
            objNotifyIcon.ShowBalloonTip(argDuration);
        }

        /// <summary>
        /// Resets the per-check state so that only this pass's results drive
        /// CheckForUpdatesAndNotify.
        /// </summary>
        public void GetUpdateInformationForConfiguredReleases(XmlDocument objReleaseXmlDocAtServer, XmlDocument argMainXmlDoc)
        {
            updateDownloadList.Clear();
            strNotificationMessage = string.Empty;
            iCountUpdateRel = 0;
            // The LocalMachine key is used only when the CurrentUser key is missing, not when it
            // is present but empty. Each value name is a product GUID.
            RegistryKey objParentReg = Registry.CurrentUser.OpenSubKey(Constants.DWM_NOTIFY_KEY);
            if (objParentReg == null)
                objParentReg = Registry.LocalMachine.OpenSubKey(Constants.DWM_NOTIFY_KEY);
            if (objParentReg != null)
            {
                string[] arrConfiguredReleases = objParentReg.GetValueNames();
                Logger.WriteToLog("Number of releases configured for Auto Update = " + arrConfiguredReleases.Length);
                foreach (string strProductIdentifier in arrConfiguredReleases)
                {
                    string strProductGuid = strProductIdentifier;
                    Logger.WriteToLog("Checking for autoupdate configuration for product " + strProductGuid);
                    string strAutoUpdateFlag = string.Empty;
                    // A missing value reads as "0". Only exactly "1" enables checking for that
                    // product.
                    strAutoUpdateFlag = objParentReg.GetValue(strProductIdentifier, "0").ToString();
                    if (strAutoUpdateFlag == "1")
                    {
                  
                        string strInstalledVersion = Utilities.GetInstalledVersionForProduct(strProductGuid);
                        if (!string.IsNullOrEmpty(strInstalledVersion))
                        {
                            Logger.WriteToLog("Current installed version for product " + strProductGuid + " is " + strInstalledVersion);
                            UpdateInfo objInfo = new UpdateInfo();
                            objInfo.SERVERUPDATEVERSION = XMLProcessing.GetUpdateVersionOnServer(objReleaseXmlDocAtServer, strProductGuid);
                            if (!string.IsNullOrEmpty(objInfo.SERVERUPDATEVERSION))
                            {
                                Logger.WriteToLog("Latest version available on server is " + objInfo.SERVERUPDATEVERSION);
                                objInfo.INSTALLEDVERSION = strInstalledVersion;
                                objInfo.INSTALLERGUID = strProductGuid;
                                objInfo.DISPLAYNAME = XMLProcessing.GetProductNameFromGuid(objReleaseXmlDocAtServer, strProductGuid);
                                bool bIsUpdateAvailable = false;
                                try
                                {
                                    // Numeric comparison: installed 1.2.9 against server 1.2.10
                                    // compares 9 < 10, so an update is found.
                                    Version objVersionInstalled = new Version(objInfo.INSTALLEDVERSION);
                                    Version objVersionOnServer = new Version(objInfo.SERVERUPDATEVERSION);
                                    if (objVersionInstalled.CompareTo(objVersionOnServer) < 0)
                                        bIsUpdateAvailable = true;
                                }
                                catch (FormatException ex)
                                {
                                    Logger.WriteToLog("GetUpdateInformationForConfiguredReleases: " + ex.Message);
                                    if (0 > string.Compare(objInfo.INSTALLEDVERSION, objInfo.SERVERUPDATEVERSION))
                                        bIsUpdateAvailable = true;
                                }
                                if (bIsUpdateAvailable)
                                {
                                    Logger.WriteToLog("Installed version of product is lower than the version available on server");
                                    // Finds DOWNLOADSTATUS under the first LIVE hotfix MEDIA for
                                    // this GUID in any server repository. If there is none, the
                                    // product is neither counted nor listed.
                                    string xPath = "//repository[@type='server']/MEDIA" + "[@TYPE='" + Constants.MEDIATYPE_HOTFIX + "']" + "[GUID='" + strProductGuid + "' and MEDIASTATUS='" + "LIVE" + "']"
                                                       + "/" + "DOWNLOADSTATUS";
                                    XmlNode objNode = argMainXmlDoc.SelectSingleNode(xPath);
                                    if (objNode != null)
                                    {
                                        string strNodeText = objNode.InnerText;
                                        // Any status other than the downloaded constant counts as
                                        // pending. The product is counted and added to the message
                                        // on every check, but added to updateInfoList only once
                                        // per GUID.
                                        if (strNodeText != Constants.STATUS_DOWNLOADED)
                                        {
                                            Logger.WriteToLog("Update is not yet downloaded. Adding update to download list.");
                                            objInfo.ISUPDATEAVAILABLE = true;
                                            objInfo.ISDOWNLOADED = false;
                                            strNotificationMessage += System.Environment.NewLine + "Update available for " + objInfo.DISPLAYNAME;
                                            Logger.WriteToLog("Update available for " + objInfo.DISPLAYNAME);
                                            iCountUpdateRel++;
                                            if (!CheckIfEntryExistsInInfoList(updateInfoList, objInfo.INSTALLERGUID))
                                            {
                                                updateInfoList.Add(objInfo);
                                            }
                                        }
                                        else
                                        {
                                            // An update that is already downloaded is described by
                                            // values read from the same MEDIA element.
                                            Logger.WriteToLog("Update is already downloaded.");
                                            string strDownloadLocationPath = "//repository[@type='server']/MEDIA" + "[@TYPE='" + Constants.MEDIATYPE_HOTFIX + "']" + "[GUID='" + strProductGuid + "' and MEDIASTATUS='" + "LIVE" + "']"
                                                       + "/" + "DOWNLOADLOCATION";
                                            string strDownloadLocation = argMainXmlDoc.SelectSingleNode(strDownloadLocationPath).InnerText;
                                            UpdateDownloadInfo objDwnInfo = new UpdateDownloadInfo();
                                            objDwnInfo.InstallGuid = strProductGuid;
                                            objDwnInfo.DownloadLocation = strDownloadLocation;
                                            string strInstallerVersion = string.Empty;
                                            string strVersionPath = "//repository[@type='server']/MEDIA" + "[@TYPE='" + Constants.MEDIATYPE_HOTFIX + "']" + "[GUID='" + strProductGuid + "' and MEDIASTATUS='" + "LIVE" + "']"
                                                       + "/" + "RELEASE_VERSION";
                                            // RELEASE_VERSION and MESSAGE fall back to empty
                                            // strings when missing.
                                            if (argMainXmlDoc.SelectSingleNode(strVersionPath) != null)
                                            {
                                                strInstallerVersion = argMainXmlDoc.SelectSingleNode(strVersionPath).InnerText;
                                            }
                                            objDwnInfo.InstallerVersion = strInstallerVersion;
                                            string strInstallMessage = string.Empty;
                                            string strVersionMessagePath = "//repository[@type='server']/MEDIA" + "[@TYPE='" + Constants.MEDIATYPE_HOTFIX + "']" + "[GUID='" + strProductGuid + "' and MEDIASTATUS='" + "LIVE" + "']"
                                                       + "/" + "MESSAGE";
                                            if (argMainXmlDoc.SelectSingleNode(strVersionMessagePath) != null)
                                            {
                                                strInstallMessage = argMainXmlDoc.SelectSingleNode(strVersionMessagePath).InnerText;
                                            }
                                            objDwnInfo.InstallMessage = strInstallMessage;
                                            string strSetupPath = "//repository[@type='server']/MEDIA" + "[@TYPE='" + Constants.MEDIATYPE_HOTFIX + "']" + "[GUID='" + strProductGuid + "' and MEDIASTATUS='" + "LIVE" + "']"
                                                      + "/" + "SETUPFILE";
                                            XmlNode objSetupNode = argMainXmlDoc.SelectSingleNode(strSetupPath);
                                            // DEFAULT_SETUP_FILE is used unless a SETUPFILE
                                            // element is present.
                                            objDwnInfo.SetupExeName = Constants.DEFAULT_SETUP_FILE;
                                            if (objSetupNode != null)
                                                objDwnInfo.SetupExeName = argMainXmlDoc.SelectSingleNode(strSetupPath).InnerText;
                                            // The message line is added only when the GUID is new
                                            // to this pass's download list.
                                            if (!CheckIfEntryExistsInDownloadList(updateDownloadList, objDwnInfo.InstallGuid))
                                            {
                                                updateDownloadList.Add(objDwnInfo);
                                                Logger.WriteToLog("Update Ready to Install for " + objInfo.DISPLAYNAME);
                                                strNotificationMessage += System.Environment.NewLine + "Update Ready to Install for " + objInfo.DISPLAYNAME;
                                            }
                                        }

                                    }
                                }
                                else
                                    objInfo.ISUPDATEAVAILABLE = false;
                            }
                        }
                        else
                        {
                            Logger.WriteToLog("Unable to read current installed version for product");
                        }
                    }
                    else
                    {
                        Logger.WriteToLog("Update not configured for product " + strProductGuid);
                    }
                }
                // The key is closed only after every value name has been handled.
                objParentReg.Close();
            }
            else
            {
                Logger.WriteToLog("Unable to read notify registry");
            }

        }

        /// <summary>
        /// The comparison ignores case through ToUpper, so "ab-1" and "AB-1" count as the same
        /// product. The same applies to CheckIfEntryExistsInDownloadList below.
        /// </summary>
        private bool CheckIfEntryExistsInInfoList(List<UpdateInfo> argUpdateInfoList, string guid)
        {
            foreach (UpdateInfo objInfo in argUpdateInfoList)
            {
                if (objInfo.INSTALLERGUID.ToUpper() == guid.ToUpper())
                    return true;
            }
            return false;
        }

        private bool CheckIfEntryExistsInDownloadList(List<UpdateDownloadInfo> argDownloadInfoList, string guid)
        {
            foreach (UpdateDownloadInfo objInfo in argDownloadInfoList)
            {
                if (objInfo.InstallGuid.ToUpper() == guid.ToUpper())
                    return true;
            }
            return false;
        }
    }
}
