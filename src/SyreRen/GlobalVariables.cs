/*
 * Holds process-wide installer and download state as public static fields that any code can read
 * and write. The state covers credentials, launch modes, paths, product and media selections,
 * progress counters and rotating display content. Nothing is synchronized or reset here, so each
 * value lives until the process exits and the last writer wins. Every string field starts non-null
 * and every collection field starts null, so code must assign a list or array before adding to or
 * indexing it.
 */
using System.Collections.Generic;
using System.Windows.Threading;
using System.Windows.Media.Imaging;

using SyreRen;


namespace SyreRen
{
    /// <summary>
    /// It has no access modifier, so it is internal to this assembly; every member is static, so no
    /// instance is needed.
    /// </summary>
    class GlobalVariables
    {
        public static string Username = string.Empty;
        public static string Password = string.Empty;
        public static string downloadserver = string.Empty;
        /// <summary>
        /// Starts as Cancel, so any code that reads it before a response is stored sees a cancelled
        /// outcome.
        /// </summary>
        public static ConfirmationResponse confResponse = ConfirmationResponse.Cancel;

        public static bool bLaunchedInNotificationMode = false;
        public static string strNotifyModeErrorMessage = string.Empty;
        public static bool bLaunchedInAutomationMode = false;

        public static bool bIsLocalRepositoryReadOnly = false;

        public static bool bUseRegressionServer = false;

        public static bool bShowAllReleasesInLocalCacheMode = false;

        public static string SelectedstrTreeViewHeader = string.Empty;

        public static string strAutomationParameters = string.Empty;
        public static string strGUIDToUpdate = string.Empty;
        public static bool bLaunchedInAutoUpdateModeFromDLL = false;

        public static string TARGET_DIR_PATH = string.Empty;
        public static string HOME_DIR_PATH = string.Empty;
        public static string INI_FILE_PATH = string.Empty;
        public static string strXMLServerPath = string.Empty;
        public static string SetupExePath = string.Empty;
        public static string strTempDownloadFolder = string.Empty;
        /// <summary>
        /// Starts as No, unlike confResponse, so reading it before any prompt gives a negative
        /// answer.
        /// </summary>
        public static ConfirmationResponse confResponseForMediDownload = ConfirmationResponse.No;

        
        /// <summary>
        /// The index and three timers start at 0, 30, 15 and 1. The timers are plain integers, and
        /// the code that consumes them decides their unit.
        /// </summary>
        public static int ProductTextIndex = 0;
        public static int ProductGraphicsTimer = 30;
        public static int ProductContentTimer = 15;
        public static int PreparingContentTimer = 1;

        /// <summary>
        /// Has no initializer, so it starts at 0.0.
        /// </summary>
        public static double MediaSize;


        public static bool LicenseInputLaunchedThroughbasic = true;
        public static bool ShowFootPrintDlg = false;

        /// <summary>
        /// Both counters are double, so dividing installed by to-be-installed gives a fraction
        /// rather than truncating. If the divisor is still 0, the result is NaN or infinity, not an
        /// exception.
        /// </summary>
        public static double NumberOfComponentsToBeInstalled = 0;
        public static double NumberOfComponentsInstalled = 0;

        public static SPB174InstallationMode objSpbInstallationMode = SPB174InstallationMode.PerUser;
        public static string SPB174UninstallCommandLineArgs = string.Empty;
        /// <summary>
        /// Starts at 25, not 0, so an integer division by it before it is assigned does not throw
        /// DivideByZeroException.
        /// </summary>
        public static int NumberOfFeaturesToBeUninstalled = 25;
        public static int NumberOfFeaturesUninstalled = 0;
        public static bool bFullMediaFound = false;

        public static bool bLaunchedThroughWrapper = false;

        public static string[] resources;
        
        //variables for allegro
        public static string strOrCADSetupExePath = string.Empty;
        public static string strAllegroSetupExePath = string.Empty;
        public static bool BasicSettingsLaunchedThroughMaintenance = false;
        public static bool bIsClientInstallation = false;
        public static bool bOrCADProductSelected = false;
        public static bool bAllegroProductSelected = false;
        public static bool bIsSilentIniCreated = false;
        public static string strFootprintViewerpath = string.Empty;
        public static string strLicenseFilepath = string.Empty;
        public static string strControlFilepath = string.Empty;
        public static bool bConnectToLicenseServer = true;
        public static string strServerInstallationPath = string.Empty;
        /// <summary>
        /// The only string field with a non-empty default, and it holds a bare file name;
        /// COMPONENTS_FILE_PATH below starts empty and is separate.
        /// </summary>
        public static string strCompntsDatFileName = "compnts.dat";
        public static string COMPONENTS_FILE_PATH = string.Empty;
        public static bool bAllowFirewall = true;
        public static bool bIsClientInstall = false;
        public static bool bIsExistingClientInstall = false;
        //variable for installation maintenance mode.
        public static SPB174MaintenanceMode objInstallMaintMode = SPB174MaintenanceMode.Modify;
        
        public static bool bIsMaintenanceMode = false;
        public static string strActualMediaPath = string.Empty;
        public static string strLicenseManagerInstallError = string.Empty;
        public static string strLicenseManagerConfigError = string.Empty;
        public static int LicenseManagerInstallExitCode = 0;
        public static int LicenseManagerConfigExitCode = 0;
        public static bool bLicenseInstallationReq = false;
        public static bool bOrCADMediaFound = false;
        public static bool bAllMediaFound = false;
        public static double ProductsTobeInstalled = 0;
        public static double ProductsInstalled = 0;
        public static bool bSilentInstallation = false;
        public static string strSilentIniPath = string.Empty;
        /// <summary>
        /// Starts true, unlike most flags here, so readers see it set until some code clears it.
        /// </summary>
        public static bool bLicInstallError = true;
        public static string INSTALLATION_HELP_URL = string.Empty;
        public static string SYSTEM_REQUIREMENT_URL = string.Empty;
        public static bool bUsingDefaultHome = true;
        public static string LOG_FILE_LOC = string.Empty;
        public static bool bUninstallationMode = false;
        public static bool bBasicSettingsLaunched = false;
        public static bool bRemovelaunchFromControl = false;
        public static bool bReadingCompDatFile = false;
        public static string strInstallationMedia = string.Empty;
        public static bool bIsCmpntsDatRead = false;
        public static string strDownloadedMediaLocation = string.Empty;
        public static string strDownloadedLMMediaLocation = string.Empty;
        public static string StrDefaultPortAndHostData = string.Empty;
        public static string StrProgressKitName = string.Empty;
        public static bool bIsBaseInstallOverHF = false;

        public static bool bCustomInstallation = false;

        public static bool bIsISRIntsallation = false;

        public static int nBuildVersion = 0;
        public static string strBuildFullVersion = string.Empty;

        public static int nInstalledVersion = 0;
        public static string strInstalledFullVersion = string.Empty;

        /// <summary>
        /// These lists start null. The matching Index and IndexMax fields below begin at 0 and, as
        /// plain ints, have no link to the list lengths, so code that steps through the lists must
        /// keep them in range itself.
        /// </summary>
        public static List<BitmapSource> productGraphics;
        public static List<string> productDescHeader;
        public static List<string> productDescText;
        public static List<string> preparingText;
        public static List<string> preparingBackUpText;

        public static int ProductGraphicsIndex = 0;
        public static int PreparingIndex = 0;
        public static int PreparingBackUpIndex = 0;

        public static int ProductGraphicsIndexMax = 0;
        public static int ProductTextIndexMax = 0;
        public static int PreparingIndexMax = 0;

        public static bool bIsISRBackup = false;
        public static bool bIsSameVersionISRInstallation = false;

        public static bool bSilentQRQNInstallation = false;

        /// <summary>
        /// Starts true, while its rollback counterpart bActualFileRollBackStart starts false.
        /// </summary>
        public static bool bActualFileCopyStart = true;
        public static long NumberOfFilesSaved = 0;

        public static bool bIsRollBack = false;
        public static long NumberOfFilesRolledBack = 0;
        public static bool bActualFileRollBackStart = false;

        public static long NumberOfFilesForBackup = 0;
        public static long NumberOfFilesForRollback = 0;

        public static bool bUninstallThroughUpdate = false;
        public static bool bRebootMsgRequired = false;


        //to store product guid and its features guid
        public static Dictionary<Dictionary<string, string>, Dictionary<string, string>> ProductsList;
        /// <summary>
        /// Maps a string to a flag. ProductsList above uses dictionaries as keys, and Dictionary
        /// compares those by reference, so a lookup there finds an entry only with the very same
        /// key instance.
        /// </summary>
        public static Dictionary<string, bool> SelectedProducts;

        public static List<string> ListContolFileProductMap;
        public static List<string> ListContolFileFeatures;
        public static List<string> ListproductOnCD;
        public static List<string> ListproductNotOnCD;
        public static List<string> ListMapProducts;
        public static List<string> ListOfAllProducts;
	/// <summary>
	/// Like the string lists around it, this is null until assigned.
	/// </summary>
	public static List<ProductsViewModel> TreeProductList;
        public static string[] strProductsInCmpntsDat;
    }   
}
