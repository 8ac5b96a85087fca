namespace SyreRen
{
    /// <summary>
    /// Constant class 
    /// </summary>
    internal class Constants
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public Constants()
        {
        }

        /// <summary>
        /// DownloadManager.exe /Notify message string.
        /// </summary>
        public const string INSTANCE_ALREADY_RUNNNING = "Another instance of this installation is in progress. Close or complete that instance, and then launch the installer.";

        /// <summary>
        /// Message displayed in a label while Installation is being prepared.
        /// </summary>
        public const string PREPARING_INSTALLATION1 = "Preparing Installation. This might take a few minutes.";

        /// <summary>
        /// Message displayed in a label while Installation is being prepared.
        /// </summary>
        public const string PREPARING_INSTALLATION2 = "Preparing Installation. This might take a few minutes. .";

        /// <summary>
        /// Message displayed in a label while Installation is being prepared.
        /// </summary>
        public const string PREPARING_INSTALLATION3 = "Preparing Installation. This might take a few minutes. . .";

        /// <summary>
        /// Message displayed in a label while Installation is being prepared.
        /// </summary>
        public const string PREPARING_INSTALLATION4 = "Preparing Installation. This might take a few minutes. . . .";

        /// <summary>
        /// Message displayed in a label while Installation is being prepared.
        /// </summary>
        public const string PREPARING_INSTALLATION5 = "Preparing Installation. This might take a few minutes. . . . .";

        /// <summary>
        /// Message displayed in a label while Uninstallation is being prepared.
        /// </summary>
        public const string PREPARING_UNINSTALLATION1 = "Preparing Uninstallation. This might take a few minutes.";

        /// <summary>
        /// Message displayed in a label while Uninstallation is being prepared.
        /// </summary>
        public const string PREPARING_UNINSTALLATION2 = "Preparing Uninstallation. This might take a few minutes. .";

        /// <summary>
        /// Message displayed in a label while Uninstallation is being prepared.
        /// </summary>
        public const string PREPARING_UNINSTALLATION3 = "Preparing Uninstallation. This might take a few minutes. . .";

        /// <summary>
        /// Message displayed in a label while Uninstallation is being prepared.
        /// </summary>
        public const string PREPARING_UNINSTALLATION4 = "Preparing Uninstallation. This might take a few minutes. . . .";

        /// <summary>
        /// Message displayed in a label while Uninstallation is being prepared.
        /// </summary>
        public const string PREPARING_UNINSTALLATION5 = "Preparing Uninstallation. This might take a few minutes. . . . .";

        /// <summary>
        /// Message displayed in a label while Backup is being prepared.
        /// </summary>
        public const string PREPARING_BACKUP1 = "Preparing Backup. This might take a few minutes.";

        /// <summary>
        /// Message displayed in a label while Backup is being prepared.
        /// </summary>
        public const string PREPARING_BACKUP2 = "Preparing Backup. This might take a few minutes. .";

        /// <summary>
        /// Message displayed in a label while Backup is being prepared.
        /// </summary>
        public const string PREPARING_BACKUP3 = "Preparing Backup. This might take a few minutes. . .";

        /// <summary>
        /// Message displayed in a label while Backup is being prepared.
        /// </summary>
        public const string PREPARING_BACKUP4 = "Preparing Backup. This might take a few minutes. . . .";

        /// <summary>
        /// Message displayed in a label while Backup is being prepared.
        /// </summary>
        public const string PREPARING_BACKUP5 = "Preparing Backup. This might take a few minutes. . . . .";

        /// <summary>
        /// Message displayed in a label while Rollback is being prepared.
        /// </summary>
        public const string PREPARING_ROLLBACK1 = "Preparing Rollback. This might take a few minutes.";

        /// <summary>
        /// Message displayed in a label while Rollback is being prepared.
        /// </summary>
        public const string PREPARING_ROLLBACK2 = "Preparing Rollback. This might take a few minutes. .";

        /// <summary>
        /// Message displayed in a label while Rollback is being prepared.
        /// </summary>
        public const string PREPARING_ROLLBACK3 = "Preparing Rollback. This might take a few minutes. . .";

        /// <summary>
        /// Message displayed in a label while Rollback is being prepared.
        /// </summary>
        public const string PREPARING_ROLLBACK4 = "Preparing Rollback. This might take a few minutes. . . .";

        /// <summary>
        /// Message displayed in a label while Rollback is being prepared.
        /// </summary>
        public const string PREPARING_ROLLBACK5 = "Preparing Rollback. This might take a few minutes. . . . .";

        /// <summary>
        /// MessageBox Messages, In English.
        /// </summary>
        public const string CLEAN_INSTALLATION = "The installed products could not be determined, and the system needs to be cleaned up. Click OK to clean up the system and proceed with installation or click Cancel to exit installation.";

        /// <summary>
        /// Message displayed in case of clean installation
        /// </summary>
        public const string CLEAN_INSTALLATION_IN_GUI_MODE = "The installed products could not be determined, and the system needs to be cleaned up. Run the installer in GUI mode to perform the clean up.";

        /// <summary>
        /// Message displayed when ProdIns.dat can't be read or doesn't exist
        /// </summary>
        public const string PRODUCT_NOT_DETERMINED = "The installed products could not be determined in the installation directory: ";

        /// <summary>
        /// Message displayed when trying to update a product with the same version.
        /// </summary>
        public const string SAME_VERSION_HF_INSTALLATION = "The setup has detected that version {0} of {1} is already installed.\nThis setup updates {2} to the same version that is already installed, therefore this update is not needed.\nDo you want to install the update anyway?";

        /// <summary>
        /// Message displayed when trying to update a product with the lower version.
        /// </summary>
        public const string LOWER_VERSION_HF_INSTALLATION = "The setup has detected that version {0} of {1} is already installed. You are attempting to install an earlier version {2} of {3}, which is not allowed. Setup will abort.";

        /// <summary>
        /// Message displayed when trying to install(Major/Hotfix) over client installations
        /// </summary>
        public const string ISR_OVER_CLIENT_INSTALLATION = "ISR installation cannot be performed on an existing client installation. Installation will abort now.";
        
        /// <summary>
        /// Message returned when installed version cannot be determined
        /// </summary>
        public const string INSTALL_VERSION_NOT_FOUND = "The installed version of {0} could not be determined. The setup will now terminate.";

        /// <summary>
        /// Message displayed when trying to update a product with the same version - Silent mode.
        /// </summary>
        public const string SAME_VERSION_HF_INSTALLATION_SILENT = "The setup has detected that version {0} of {1} is already installed. Run the installer in GUI mode to perform this installation.";

        /// <summary>
        /// Constant
        /// </summary>
        public const string PRODUCT_NAME = "Minelix OrCAD and Allegro 17.4-2019";

        /// <summary>
        /// ISR finish status message.
        /// </summary>
        public const string ISR_FINISH_STATUS = "This setup has updated {0} to version {1}.";

        /// <summary>
        /// Message displayed when a hotfix release installation is done without installing a base release.
        /// </summary>
        public const string BASE_NOT_INSTALL = "Hotfix cannot be installed because {0} base release is not installed on this system. Install base release and then install the hotfix.";

        /// <summary>
        /// Rollback file.
        /// </summary>
        public const string ROLLBACK_INI = "Rollback.ini";

        /// <summary>
        /// Backup manifest file.
        /// </summary>
        public const string BACKUP_MANIFEST = "AppManifest.ini";

        /// <summary>
        /// Confirm message for rollback.
        /// </summary>
        public const string ROLLBACK_CONFIRM_MSG = "Would you like to rollback to previous version? Selecting No uninstalls the entire product.";

        /// <summary>
        /// Message displayed in ISR and Maintenance pages about the present release version.
        /// </summary>
        public const string UPDATED_INSTALLATION_VERSION = "This setup will update the installed version({0}) of {1} to version {2}.";

        /// <summary>
        /// Message displayed when pending reboot found.
        /// </summary>
        public const string PENDING_REBOOT_MSG = "Installation has detected a pending reboot. It is highly recommended to reboot the system before continuing with the update installation. Click Yes to reboot now or click No to continue with the installation.";

        /// <summary>
        /// Message displayed in Finish page, indicating that reboot is required.
        /// </summary>
        public const string REBOOT_MESSAGE = "The installation of {0} requires a reboot.  Verify the restart options and then click Finish.";

        /// <summary>
        /// Message displayed in Finish page, indicating that reboot is required.
        /// </summary>
        public const string REBOOT_MESSAGE_UNINSTALLATION = "The uninstallation of {0} requires a reboot.  Verify the restart options and then click Finish.";     

        /// <summary> Registry path of the download manager. </summary>
        public static string DOWNLOADMANAGER_REGISTRY_PATH = "HKEY_LOCAL_MACHINE\\SOFTWARE\\DownloadManager";

        /// <summary> Log file name. </summary>
        public static string LOG_FILE_NAME = "cdsdwmlog.txt";

        /// <summary> Silent install ini file name. </summary>
        public static string INI_FILE_NAME = "silentinstall-SPB.ini";

        /// <summary> Release xml file name. </summary>
        public static string RELEASE_XML_FILENAME = "Release.xml";

        /// <summary> Update xml file name. </summary>
        public static string UPDATE_XML_FILENAME = "Update.xml";

        /// <summary> Application name. </summary>
        public static string SYREREN = "SyreRen";

        /// <summary> Parent directory entry. </summary>
        public static string TO_PARENT_DIRECTORY = "[To Parent Directory]";

        // Release status strings.
        public static string STATUS_INSTALLED = "Installed";
        /// <summary>
        /// These are static fields, not const. An assignment anywhere changes the value for every
        /// reader. The texts are matched exactly, so case matters.
        /// </summary>
        public static string STATUS_NOTINSTALLED = "Not Installed";
        /// <summary>
        /// Lower case, unlike STATUS_INSTALLED and STATUS_NOTINSTALLED.
        /// </summary>
        public static string STATUS_DOWNLOADED = "downloaded";
        public static string STATUS_DOWNLOADING = "Partially downloaded";
        public static string STATUS_NOTDOWNLOADED = "not downloaded";
        /// <summary>
        /// Differs from Status_UpToDate only by the case of "date", so a case-sensitive comparison
        /// treats them as different values.
        /// </summary>
        public static string STATUS_UPTODATE = "Up to date";
        public static string STATUS_READYTOINSTALL = "Ready to Install";
        public static string STATUS_NOTAVAILABLE = "Not Available";
        public static string STATUS_AVAILABLE = "Available";

        // Media types and states.
        public static string MEDIATYPE_BASE = "BASE";
        public static string MEDIATYPE_HOTFIX = "HOTFIX";
        /// <summary>
        /// This is the name of the attribute that holds the media type, not a media type value.
        /// </summary>
        public static string MEDIATYPEATTRIBUTE = "MEDIATYPE";
        /// <summary>
        /// Media states; EOL marks a release at end of life.
        /// </summary>
        public static string MEDIASTATUSLIVE = "LIVE";
        public static string MEDIASTATUSENDOFLIFE = "EOL";

        // Download sources.
        public static string SOURCELOCAL = "local";
        public static string SOURCESERVER = "server";

        /// <summary> Credential manager key. </summary>
        public static string CREDENTIAL_MANAGER_KEY = "DWM";

        // Registry keys.
        public static string DWM_PREF_REGISTRY_KEY = "SOFTWARE\\Minelix Design Systems, Inc.\\DownloadManager\\Preferences";
        /// <summary>
        /// A subkey path without a hive prefix, unlike DOWNLOADMANAGER_REGISTRY_PATH. It needs a
        /// root key to open it.
        /// </summary>
        public static string DWM_GENERAL_KEY = "SOFTWARE\\Minelix Design Systems, Inc.\\DownloadManager\\General";
        public static string DWM_NOTIFY_KEY = "SOFTWARE\\Minelix Design Systems, Inc.\\DownloadManager\\Notify";

        // Local cache locations and files.
        public static string DWM_LOCAL_CACHE_LOCATION = "%APPDATA%\\Minelix\\DownloadManager\\LocalCache";
        /// <summary>
        /// A relative path meant to be combined with a base folder. The trailing separator lets a
        /// file name be appended directly.
        /// </summary>
        public static string LOCAL_REP_DEFAULT_PATH = "Minelix\\DownloadManager\\LocalCache\\";
        /// <summary>
        /// The same text as HELP_FILE_PATH. Changing one does not change the other.
        /// </summary>
        public static string LOCAL_REP_DEFAULT_PATH_WRAPPER = "Minelix\\OrcadAllegroInstall\\";
        public static string PRODUCTS_INFO_FILE_NAME = "spb_releases.xml";
        public static string LOCAL_CACHE_INFO_FILE_NAME = "cdslocalcacheinfo.xml";

        /// <summary> Server path. </summary>
        public static string UNSECURE_SERVER_PATH = "https://updates.vendor.example";

        /// <summary> Dialog title. </summary>
        public static string DLG_TITLE = "SyreRen";

        /// <summary> Release info file. </summary>
        public static string RELEASEINFOFILE = "ReleaseInfo.html";

        /// <summary> Error code for unauthorized access. </summary>
        public static string UNAUTHORIZED_ERR_CODE = "701";

        /// <summary> Download server path. </summary>
        public static string DOWNLOAD_SERVER_PATH = "https://downloads.vendor.example/downloads/";

        // Command line arguments.
        public static string CMD_ARG_NOTIFY = "/NOTIFY";
        /// <summary>
        /// The switch text is /DOWNLOAD_ALL, not the field name.
        /// </summary>
        public static string CMD_ARG_AUTOMATE = "/DOWNLOAD_ALL";
        public static string CMD_ARG_AUTOUPDATE = "/AUTOUPDATE";

        /// <summary> Release notes file. </summary>
        public static string DETAILS_INFO_FILENAME = "Release_Notes.pdf";

        /// <summary> Copyright text. </summary>
        public static string DWMCOPYRIGHT = "Copyright 2016 Minelix Design Systems, Inc. All rights reserved.";

        /// <summary> Title. </summary>
        public static string TITLE = "SyreRen";

        /// <summary> Readme file. </summary>
        public static string READMEFILE = "readme.htm";

        /// <summary> Group policy registry key. </summary>
        public static string GROUP_POLICY_REG_KEY = "Software\\policies\\Minelix\\DownloadManager";

        /// <summary> Silent install ini name. </summary>
        public static string SILENT_INI_NAME = "silentinstall.ini";

        /// <summary> Process file list. </summary>
        public static string PROCESS_FILE_LIST = "filelist.txt";

        /// <summary> Notify icon tooltip while downloading. </summary>
        public static string NOTIFY_ICON_TOOLTIP_DOWNLOAD_IN_PROG = "Downloading";

        /// <summary> Update task name. </summary>
        public static string UPDATE_TASK_NAME = "Minelix OrCAD and Allegro Updates";

        /// <summary> MessageBox title. </summary>
        public static string MESSAGEBOX_TITLE = "SyreRen";

        /// <summary> Default setup file. </summary>
        public static string DEFAULT_SETUP_FILE = "setup.exe";

        /// <summary> Default CCR readme. </summary>
        public static string DEFAULT_README_CCR = "README_CCR.txt";

        // Service URLs.
        public static string BKUP_SVC_ENCRYPT_URL = "https://updates.vendor.example/";
        /// <summary>
        /// Holds the same value as BKUP_SVC_ENCRYPT_URL, so both services point to one host.
        /// </summary>
        public static string MAIN_SVC_ENCRYPT_URL = "https://updates.vendor.example/";
        public static string NOHTTPS = "/unsecure";

        // Release status strings.
        public static string Status_get = "Get";
        public static string Status_update = "Update";
        /// <summary>
        /// Same text as STATUS_NOTAVAILABLE; this one belongs to the second set of status strings.
        /// </summary>
        public static string Status_NotAvailable = "Not Available";
        public static string Status_Installed = "Installed";
        /// <summary>
        /// "Up to Date" here versus "Up to date" in STATUS_UPTODATE.
        /// </summary>
        public static string Status_UpToDate = "Up to Date";

        // Connection mode strings.
        public static string OFFLINE = "Offline";
        public static string ONLINE = "Online";

        // Tree view entries.
        public static string TreeView_Default_Selection = "OrCAD/Allegro";
        public static string TreeView_Release_Sigrity = "Sigrity";
        /// <summary>
        /// Spelled "Licence". The next entry is spelled "License", so a match on one never matches
        /// the other.
        /// </summary>
        public static string TreeView_Release_LM = "Licence Manager";
        public static string TreeView_Release_LicenseManager = "License Manager";

        /// <summary> Sign up URL. </summary>
        public static string COS_SIGNUP_URL = "https://registration.vendor.example/ApplicationRegScreen?appcode=cos&langcode=en";

        /// <summary> Automation GUID argument. </summary>
        public static string AUTOMATION_GUID_ARGUMENT = "/GUID";

        // Default locations.
        public static string DEFAULT_LOCATION_FOR_INSTALLATION = ":\\Minelix\\SPB_17.4";
        /// <summary>
        /// A bare folder name. SetDefaultHomeDirPath adds the drive letter and ":\" in front.
        /// </summary>
        public static string DEFAULT_LOCATION_FOR_HOME_DIR = "SPB_Data";

        // Product GUIDs.
        public static string GUID_174 = "{FFAF5136-3901-43D7-8471-CD154C3545B6}";
        /// <summary>
        /// Product GUIDs in registry form, with braces. They are passed as whole strings, so the
        /// braces are part of the value.
        /// </summary>
        public static string GUID_LIC_MGR = "{AB3508F8-0C99-4B3B-8426-60E725D330B8}";
        public static string DWM_GUID = "{E45FE019-6C06-4FB1-A541-DCF1A88C812F}";

        /// <summary> Suffix appended to the download location. </summary>
        public static string ORCAD_TO_APPEND_TO_DOWNLOAD_LOCATION = "\\orcad";

        // Directory validation messages.
        public static string INVALID_INSTALLTION_DIRECTORY = "Invalid Installation directory path:";
        /// <summary>
        /// One placeholder, {0}, for the installation location.
        /// </summary>
        public static string NO_WRITE_PERMISSION_ON_INSTALLTION_DIRECTORY = "Cannot install products because write permission not available for installation location {0}. Either ensure the location has write permission or specify a different location.";
        public static string INVALID_HOME_DIRECTORY = "Invalid Home directory path";
        /// <summary>
        /// One placeholder, {0}, for the default path. The \n line break is part of the text.
        /// </summary>
        public static string INVALID_HOME_ENV_VALUE = "The HOME Environment variable on your system is set to an incorrect path.\nIt will be set to the default working directory path i.e. {0}";
        /// <summary>
        /// No placeholders. The client dialog shows it before the home folder browser when the box
        /// still holds the HOME value.
        /// </summary>
        public static string HOME_ENV_CHANGE_WARNING = "A working directory is already specified in your system.Changing this will alter the value of the HOME variable, which might affect other applications that use this variable and existing configurations for SPB tools might become ineffective.\nRetain the working directory value if you do not want to change existing configurations.";

        /// <summary> Window title. </summary>
        public static string WINDOW_TITLE = "Minelix OrCAD and Allegro 17.4";

        // Disk space messages.
        public static string NOT_ENOUGH_SPACE_AVAILABLE_INSTALLATION_DIR = "The drive selected for installing {0} has less than the maximum of {1}GB space required to install all {2} products. Do you want to continue?";
        /// <summary>
        /// One placeholder, {0}, for the required size in GB.
        /// </summary>
        public static string NOT_ENOUGH_SPACE_AVAILABLE_INSTALLATION_DIR_MAINTENANCE_MODE = "The drive selected for installation has less than the maximum of {0}GB space required to install all OrCAD and Allegro products. Do you want to continue?";

        // Dialog titles.
        public static string BASIC_SETTINGS_TITLE = "Installation Settings";
        /// <summary>
        /// Shown as the release text in the client installation dialog.
        /// </summary>
        public static string RELEASE_TITLE = "17.4-2019 Release";
        public static string LICENSE_DLG_TITLE = "License Agreement";
        public static string FOOTPRINT_DLG_TITLE = "Footprint Viewer Option";
        /// <summary>
        /// Same text as ISR_INSTALLING_DLG_TITLE.
        /// </summary>
        public static string INSTALLING_DLG_TITLE = "Installing Media";
        /// <summary>
        /// Same text as INSTALLATION_SUMMARY_DLG_TITLE.
        /// </summary>
        public static string ISR_SUMMARY_DLG_TITLE = "Installation Summary";
        public static string ISR_INSTALLING_DLG_TITLE = "Installing Media";
        public static string UNINSTALLING_DLG_TITLE = "Uninstalling Media";
        public static string ROLLBACK_DLG_TITLE = "Restoring Installation";
        public static string DOWNLOADING_DLG_TITLE = "Downloading Media";
        public static string INSTALLATION_FINISH_DLG_TITLE = "Setup Complete";
        public static string LICENSE_INPUT_DLG_TITLE = "Input License Details";
        public static string MAINTENANCE_DLG_TITLE = "Select Maintenance Option";
        public static string INSTALLATION_SUMMARY_DLG_TITLE = "Installation Summary";
        public static string CUSTOM_SETTINGS_DLG_TITLE = "Custom Settings";
        /// <summary>
        /// Title text of the client installation dialog.
        /// </summary>
        public static string CLIENT_SETTINGS_TITLE = "Client Installation Settings";

        // Headers and descriptions shown while downloading.
        public static string DOWNLOADING_HEADER_1 = "Minelix PCB Schematic and PCB Layout Solution";
        public static string DOWNLOADING_HEADER_2 = "Minelix Allegro Advanced IC Package Design Solution";
        public static string DOWNLOADING_HEADER_3 = "Minelix PSpice";
        public static string DOWNLOADING_HEADER_4 = "Allegro Pulse";
        public static string DOWNLOADING_DESC_1 = "Seamless bi-directional integration with Allegro PCB layout to enable real-time data synchronization and efficient board design environment";
        public static string DOWNLOADING_DESC_2 = "Constraint-driven advanced single-die and multi-die package substrate layout";
        public static string DOWNLOADING_DESC_3 = "Avoid field failures due to components being overstressed.  Increase design reliability and manufacturability yield while optimizing the design to meet your design goals leveraging the largest simulation model library in the industry.";
        public static string DOWNLOADING_DESC_4 = "Native design and library management enabling agile hardware development, data-driven decision making with web-enabled collaboration";

        /// <summary> License manager version. </summary>
        public static string strLicVer = "12.08.0005";

        /// <summary> Cancel installation confirmation. </summary>
        public static string CANCEL_AND_EXIT_INSTALLATION = "Are you sure you want to stop the Minelix OrCAD and Allegro 17.4 installation?";

        // Product folders.
        public static string All_SPB_BASE = "Allegro Products";
        /// <summary>
        /// Subfolder entries repeat their group folder as a prefix, so renaming All_SPB_BASE does
        /// not move them.
        /// </summary>
        public static string All_SPB_BASERFSIP = "Allegro Products\\RF_SiP";
        public static string All_SPB_BASEDIGSIP = "Allegro Products\\Digital_SiP";
        public static string All_SPB_BASESYSARCH = "Allegro Products\\Allegro Design Authoring Multi Style";
        public static string All_SPB_BASEPCBLIB = "Allegro Products\\Allegro PCB Librarian";
        public static string All_SPB_ALLEGLIBCREATOR = "Allegro Products\\Allegro Library Creator";
        public static string All_SPB_BASEPCBROUT = "Allegro Products\\Allegro PCB Router";
        public static string All_SPB_ALLEGED = "Allegro Products\\Allegro PCB Editor Router and SI";
        public static string All_SPB_ALLEGDESHDL = "Allegro Products\\Allegro Design Authoring";
        public static string All_SPB_ALLEGPULSE = "Allegro Products\\Allegro Pulse";
        /// <summary>
        /// Its leaf name is one of the substrings HideShowFootPrintDlg looks for in compnts.dat.
        /// That check uses its own literal, so renaming here does not change it.
        /// </summary>
        public static string All_SPB_ALLEGDESCIS = "Allegro Products\\Allegro Design Authoring CIS";
        public static string All_SPB_ALLEGAMSSIM = "Allegro Products\\Allegro PSpice Simulator";
        public static string All_SPB_APDAPSI = "Allegro Products\\Allegro Package Designer Plus";
        public static string All_SPB_FPGA_PLAN = "Allegro Products\\Allegro FPGA System Planner";
        public static string All_SPB_ORBIT = "Allegro Products\\OrbitIO";
        public static string All_SIG_TOPXP = "Allegro Products\\Sigrity Topology Explorer";
        public static string All_ORCAD_BASE = "OrCAD Products";
        /// <summary>
        /// Differs from All_ORCAD_BASE_PSPDES only by spaces versus underscores, so these are two
        /// separate folders. The leaf name also appears as a literal in HideShowFootPrintDlg.
        /// </summary>
        public static string All_ORCAD_BASE_EEDES = "OrCAD Products\\OrCAD PSpice Designer";
        /// <summary>
        /// The leaf name also appears as a literal in HideShowFootPrintDlg.
        /// </summary>
        public static string All_ORCAD_BASE_PCBDES = "OrCAD Products\\OrCAD PCB Designer";
        public static string All_ORCAD_BASE_PCBROUTER = "OrCAD Products\\OrCAD PCB Router";
        public static string All_ORCAD_BASE_PSPDES = "OrCAD Products\\OrCAD_PSpice_Designer";
        public static string All_ORCAD_SIGXP = "OrCAD Products\\OrCAD PCB SI";
        public static string All_ORCAD_BASE_PSPICE = "OrCAD Products\\PSpice";
        /// <summary>
        /// The leaf name also appears as a literal in HideShowFootPrintDlg.
        /// </summary>
        public static string All_ORCAD_BASE_CIS = "OrCAD Products\\OrCAD Capture CIS";
        public static string All_ORCAD_FPGA_PLANNER = "OrCAD Products\\OrCAD FPGA System Planner";
        public static string All_ADW_BASE = "Allegro EDM Products";
        public static string All_ADW_DWBXL = "Allegro EDM Products\\Allegro Data Manager";
        public static string All_ADW_LMSXL = "Allegro EDM Products\\Allegro Library Server";
        public static string All_ADW_LWBXL = "Allegro EDM Products\\Allegro Library Manager";

        /// <summary> License manager installation failure. </summary>
        public static string LIC_MGR_INST_FAILURE = "There was an error installing License Manager. Click on Install to retry license manager installation or use an existing license server.";

        // Help documents.
        public static string INSTALLATION_HELP_DOC = "help.html";
        public static string SYSTEM_REQ_DOC = "pcbsystemreqs.pdf";
        /// <summary>
        /// The same text as LOCAL_REP_DEFAULT_PATH_WRAPPER; the two are kept separately.
        /// </summary>
        public static string HELP_FILE_PATH = "Minelix\\OrcadAllegroInstall\\";

        // Installation messages.
        public static string NON_ADMIN_USER = "Minelix OrCAD and Allegro 17.4 has been installed using an account that does not have administrator privileges. Run the Configure Install utility from the {0} location to access the products installed.";
        /// <summary>
        /// No placeholders, and the text is fixed.
        /// </summary>
        public static string DIR_CONTAINS_PREVIOUS_INSTALLATION = "The specified Install Directory contains a  previous Minelix OrCAD and Allegro installation. Installing in that location will overwrite the existing files and both the previous and the current installation might not work.\n\nMinelix suggests installing to a different location. Are you sure you want to continue with this Installation Directory ?";
        /// <summary>
        /// Shown when compnts.dat is not found under the chosen server directory.
        /// </summary>
        public static string INVALID_SERVER_DIR = "Server Installation Directory Path is not valid. Select a valid server installation folder";
        public static string INVALID_FOOTPRINT_DIR = "Invalid FootPrint Library Folder Path.";
        public static string INVALID_LIC_FILE_PATH = "Invalid License File Path. Provide a valid License File";
        public static string INVALID_CREDENTIAL = "Invalid credentials supplied. Maximum attempts reached.";
        public static string UNABLE_TO_CONNECT_SERVER = "Unable to establish connection with the server.";
        /// <summary>
        /// One placeholder, {0}, for the product found.
        /// </summary>
        public static string UNABLE_TO_INSTALL_CLIENT = "Client Install cannot be carried out in this workstation as a Installation of {0} is detected. Installation will not continue.";
        /// <summary>
        /// One placeholder, {0}, for the product found.
        /// </summary>
        public static string UNABLE_TO_INSTALL_SERVER = "Server Install cannot be carried out in this workstation as a Client Installation of {0}  was found here. Installation will not continue.";
        /// <summary>
        /// Ends with ": " because the directory is appended by concatenation, not by String.Format.
        /// </summary>
        public static string COMPONENTS_DAT_NOT_AVAILABLE = "compnts.dat file is not available in the installed directory: ";
        public static string UNINSTALL_CONFIRMATION_MESSAGE = "Do you want to completely remove the selected application and all of its features?";
        /// <summary>
        /// Two placeholders: {0} for the application and {1} for the log folder. The log file name
        /// is written into the text and is not taken from LOG_FILE_NAME.
        /// </summary>
        public static string UNEXPECTED_EXCEPTION = "An error occurred and {0} needs to close.\nRefer to cdsdwmlog.txt at {1} for error details.";
        /// <summary>
        /// One placeholder, {0}. The client dialog fills it with the server installation path.
        /// </summary>
        public static string UNCOMPATIBLE_VERSION = "Installed version in {0} is not compatible with this version of Minelix OrCAD and Allegro.\nSelect another location.";
        /// <summary>
        /// One placeholder, {0}, for the size in GB.
        /// </summary>
        public static string ABORTING_INSTLLATION_DUE_TO_SPACE = "Aborting Installation as it requires {0} GB on installation drive.";

        // Product info keys.
        public static string ORCAD_PRODUCT_INFO = "ORCADPRODUCTS";
        /// <summary>
        /// Keys for product information, kept apart from the folder names above.
        /// </summary>
        public static string ALL_PRODUCT_INFO = "ALLPRODUCTS";

        /// <summary> Setup executable. </summary>
        public static string INSTALLSHIELD_SETUP_EXE = "installsetup.exe";

        // Product families.
        public static string ALLEGRO = "Allegro";
        public static string OrCAD = "OrCAD";

        /// <summary> Cancel download confirmation. </summary>
        public static string CANCEL_DOWNLOADING_AND_EXIT = "Are you sure you want to cancel the Minelix OrCAD and Allegro 17.4 installer download?";

        /// <summary> Default footprint path. </summary>
        public static string DEFAULT_FOOTPRINT_PATH = "\\share\\pcb\\pcb_lib\\symbols";

        // Client install and download messages.
        public static string CLIENT_INSTALL_PROD_NOT_FOUND = "Cannot install client because there are no products in the file server location {0}. Ensure that the file server has installed products.";
        /// <summary>
        /// No placeholders. The Yes and No wording must match the buttons of the box that shows it.
        /// </summary>
        public static string DOWNLOAD_INTERRUPTED_DUE_TO_EXCEPTION = "Download interrupted. Click Yes to retry or click No to exit?";
        public static string LM_DOWNLOAD_INTERRUPTED_DUE_TO_EXCEPTION = "License Manager download interrupted. Click Yes to retry or click No to exit?";
        /// <summary>
        /// Two placeholders, {0} and {1}, both for the installed version.
        /// </summary>
        public static string BASE_INSTALL_OVER_HF = "The setup has detected that version {0} of Minelix OrCAD and Allegro 17.4-2019 is already installed. This setup installs an earlier version of 17.4.0. Select Yes to install older 17.4.0 version in place of existing newer version {1} installation.";
        /// <summary>
        /// One placeholder, {0}, for the path entered. It is placed after a \n line break.
        /// </summary>
        public static string DRA_FILE_NOT_FOUND = "The required files (*.DRA) were not found in the path you entered. You can try to locate the files yourself by using Windows's Search or Find commands, or try entering another path.\nPath entered: {0}";

        // Array indexes of the web service calls.
        public const int ZERO = 0;
        /// <summary>
        /// Index of the second element, paired with ZERO.
        /// </summary>
        public const int ONE = 1;

        /// <summary> Window message base for the messages of the launched setup. </summary>
        public const int WM_USER = 0x0400;

        /// <summary> Exit codes of the installer wrapper. </summary>
        public enum ExitCode
        {
            /// <summary>
            /// Process exit code for a run that completed.
            /// </summary>
            ExitSuccess = 0,
            /// <summary>
            /// Any failure maps to this single non-zero code.
            /// </summary>
            ExitError = 1
        }
    }
}
