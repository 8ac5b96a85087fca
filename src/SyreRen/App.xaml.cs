/*
 * Starts the WPF process in one of three modes chosen from the command line: a "-wrapper" install
 * or hotfix flow, a "-removeonly" uninstall flow, or the download manager window. Every mode works
 * through static state in GlobalVariables, Constants and Preferences. InitializeGlobalVariables
 * fills that state before any argument parsing, so later checks can already see the install
 * directory, help paths and silent flag. The install flow checks existing installs, client or
 * server kind and version order before opening a dialog. The download manager flow keeps a single
 * instance, refreshes a cached release XML and checks stored credentials. A refusal is logged in
 * silent mode or shown in a message box otherwise, and then the process ends with
 * Environment.Exit.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using System.Xml;

namespace SyreRen
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        // define the message to bring the window to front
        private const int MSG_SETFOCUS_BRING_TO_FRONT = 0xa124;

        // We treat this app as single instance.
        static Mutex singleton = new Mutex(true, "SyreRenApplication");
        
        /// <summary>
        /// Win32 SendMessage, used to send the bring-to-front message to windows of an already
        /// running download manager instance. It does not return until each target window's
        /// procedure has handled the message.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        // to find the WINDOW  with the specified title text
        [DllImport("USER32.DLL", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// On Application Startup, read the settings and launch the installer, 
        /// the uninstaller or the Download Manager depending on the command line
        /// </summary>
        /// <param name="e"></param>
        protected override void OnStartup(StartupEventArgs e)
        {
            // The base call runs first, so standard Application startup (raising the Startup
            // event) happens before any mode is chosen.
            base.OnStartup(e);
            // Registered before anything else, so exceptions thrown by the checks below reach
            // CurrentDomain_UnhandledException, which logs them and shows an error box before
            // exiting with code 1.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            // This must come before the argument loop. It sets bSilentInstallation from the whole
            // command line, so the media check in the "-InstallSource" branch already sees silent
            // mode even when "!Quiet" appears in a later argument.
            InitializeGlobalVariables();
            // The match here is on a whole argument equal to "-wrapper" in any case. The loop
            // below instead looks for substrings inside each argument.
            if (e.Args.Contains("-wrapper", StringComparer.OrdinalIgnoreCase))
            {                                   
                Logger.WriteToLog("Checking for another Wrapper instance...");
                // A true result from this helper is treated as another wrapper-driven installation
                // already in progress, and this instance refuses to continue.
                bool wrapperAlreadRunning = Utilities.GetRunningProcessByNameAndCommandLine("Downloadmanager.exe");
                if (wrapperAlreadRunning == true)
                {
                    Logger.WriteToLog("Another instance of MinelixOrCADAllegroSetupApplication is already running. Switching to running instance");
                    // The new instance does not hand over to the old one. It tells the user and
                    // exits with code 0.
                    DMMessageBox.Show("Another instance of this installation is in progress. Close or complete that instance, and then launch the installer.",
                     Constants.WINDOW_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error);

                    // exiting this instance. User needs to complete or close the previously launched installation, and then restart this installation. 
                    System.Environment.Exit(0);
                }

                //Channel Launch
                GlobalVariables.bLaunchedThroughWrapper = true;
                // Each argument is logged as it is examined, so the log shows the exact command
                // line the wrapper passed.
                Logger.WriteToLog("parameter count = " + e.Args.Length);

                // Branch order matters: each argument is tested for "-InstallSource", then
                // "!Quiet", then "-CMDLINE", and only the first match is used. So
                // "-CMDLINE=!Quiet=..." is handled by the "!Quiet" branch, not the "-CMDLINE" one.
                for (int i = 0; i < e.Args.Length; i++)
                {
                    Logger.WriteToLog(e.Args[i]);
                    // Example: -InstallSource="C:\media" splits on '=' into "-InstallSource" and
                    // "\"C:\media\"", and trimming the quotes gives C:\media. Only the text
                    // between the first and second '=' is kept.
                    if (e.Args[i].IndexOf("-InstallSource", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        //-InstallSource=c:\release\ADT version\
                        string[] strArray = e.Args[i].Split(new Char[] { '=' });

                        if (strArray.Length > 1) //take the right part
                        {
                            Logger.WriteToLog("InstallSourceParameter = " + strArray[1].Trim(new char[] { '\"' }));
                            Logger.WriteToLog("InstallSourceParameter = " + strArray.ToString().Length);

                            // The path is stored even when the validation below fails, so later
                            // code still has the media location the wrapper named.
                            GlobalVariables.strActualMediaPath = strArray[1].Trim(new char[] { '\"' });

                            if (strArray.ToString().Length >= 2)
                            {
                                // A true result marks the media as complete. Later, this lets a
                                // fresh install skip the authentication window and go straight to
                                // the license agreement.
                                if (Utilities.ValidateWrapperLaunch(strArray[1].Trim(new char[] { '\"' }), false) == true) //make sure we have setup.exe and data_1.cab
                                {
                                    GlobalVariables.bFullMediaFound = true;
                                    Logger.WriteToLog("DM Launched in wrapper mode as setup.exe and data1.cab file found in the current folder");
                                }
                            }
                        }

                        // A silent run cannot fall back to downloading, so incomplete media ends
                        // it with exit code 0. A GUI run continues with bFullMediaFound still
                        // false.
                        if (GlobalVariables.bFullMediaFound == false)
                        {
                            if (GlobalVariables.bSilentInstallation == true)
                            {
                                Logger.WriteToLog("Silent Installation Error: Media Not Found");
                                System.Environment.Exit(0);
                            }
                        }
                    }
                    else if (e.Args[i].IndexOf("!Quiet", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        //!Quiet"D:\SPB_Data\silent.ini"
                        string[] strArray = e.Args[i].Split(new Char[] { '=' });

                        // Two shapes are accepted. "!Quiet=path" (with or without a leading '-')
                        // puts the path at index 1. "-CMDLINE=!Quiet=path" puts "!Quiet" at index
                        // 1 and the path at index 2.
                        if (strArray.Length > 1)
                        {
                            // TrimStart removes any leading '-' characters, so "-!Quiet" and
                            // "!Quiet" compare equal, case-insensitively.
                            if (strArray[0].TrimStart('-').Equals("!Quiet", StringComparison.InvariantCultureIgnoreCase)) //take the right part                                                                                                         
                            {
                                //!Quiet="D:\SPB_Data\silent.ini" or -!Quiet="D:\SPB_Data\silent.ini"                                
                                Logger.WriteToLog("Silent Ini Path = " + strArray[1].Trim(new char[] { '\"' }));
                                // Example: !Quiet="D:\data\silent.ini" gives D:\data\silent.ini.
                                // Later steps read TargetDir, ALLUSERS, OnMaintenance and
                                // INSTALL_BASE_ON_ISR from this file through
                                // ReadSilentIniFilePart.
                                GlobalVariables.strSilentIniPath = strArray[1].Trim(new char[] { '\"' });
                            }
                            else if (strArray[1].Equals("!Quiet", StringComparison.InvariantCultureIgnoreCase)) //take the right part
                            {
                                //-CMDLINE=!Quiet="D:\SPB_Data\silent.ini" 
                                Logger.WriteToLog("Silent Ini Path = " + strArray[2].Trim(new char[] { '\"' }));
                                // For -CMDLINE=!Quiet="D:\data\silent.ini" the split yields
                                // "-CMDLINE", "!Quiet" and the quoted path, so the path is at
                                // index 2.
                                GlobalVariables.strSilentIniPath = strArray[2].Trim(new char[] { '\"' });
                            }

                            if (strArray.ToString().Length >= 2)
                            {
                                // Silent mode is set here as well, separately from the earlier
                                // scan in InitializeGlobalVariables.
                                GlobalVariables.bSilentInstallation = true;
                            }
                        }
                    }
                    else if (e.Args[i].IndexOf("-CMDLINE", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // The value after the first '=' selects one of three options, compared
                        // case-insensitively. Any other value leaves all the flags unchanged.
                        string[] strArray = e.Args[i].Split(new Char[] { '=' });

                        if (strArray[1].Equals("-client", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Marks the request as a client install. This flag is checked below
                            // against the kind of any existing install, and in
                            // CheckForMaintenanceLaunch, where it stops the cleanup prompt.
                            GlobalVariables.bIsClientInstall = true;
                            Logger.WriteToLog("Client Installation");
                        }
                        else if (strArray[1].Equals("/qr", StringComparison.InvariantCultureIgnoreCase))
                        {
                            Logger.WriteToLog("/qr received..Installation will continue in wrapper mode.");
                            // /qr and /qn both mark a reduced-UI installation. They differ only in
                            // bIsISRBackup, which is true for /qr and false for /qn.
                            GlobalVariables.bIsISRBackup = true;
                            // This flag later makes InitializeISRInstallation create a silent INI
                            // file and skip the license agreement.
                            GlobalVariables.bSilentQRQNInstallation = true;
                        }
                        else if (strArray[1].Equals("/qn", StringComparison.InvariantCultureIgnoreCase))
                        {
                            Logger.WriteToLog("/qn received..Installation will continue in wrapper mode.");
                            GlobalVariables.bIsISRBackup = false;
                            GlobalVariables.bSilentQRQNInstallation = true;
                        }
                    }
                }

                Logger.WriteToLog("DM Launched in wrapper mode as Wrapper found in command line");

                // Check Install Type 
                if(Utilities.CheckIfProductIsInstalled(Constants.GUID_174) 
                    && !Utilities.CheckIfISRRelease())
                {
                    // Registry.GetValue returns the given empty default when the value is missing,
                    // and null when the key is missing. The "as string" gives null for non-string
                    // data. None of these compare equal to "TRUE".
                    string strCurrentUserClientRegKeyValue = Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Minelix Design Systems\\SPB 17.4", "ISCLIENTINSTALL", string.Empty) as string;
                    string strAllUserClientRegKeyValue = Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\Software\\Minelix Design Systems\\SPB 17.4", "ISCLIENTINSTALL", string.Empty) as string;

                    // "TRUE" in either hive counts as an existing client install, whichever
                    // install mode was used.
                    if (strCurrentUserClientRegKeyValue == "TRUE" || strAllUserClientRegKeyValue == "TRUE")
                    {
                        GlobalVariables.bIsExistingClientInstall = true;
                    }

                    //If client install detected
                    if (GlobalVariables.bIsClientInstall == true)
                    {
                        // Decision table: a client request is refused when the machine does not
                        // already hold a client install. A server request (the else branch) is
                        // refused when it does. Matching kinds pass through.
                        if (GlobalVariables.bIsExistingClientInstall == false)
                        {
                            if (GlobalVariables.bSilentInstallation == true)
                            {
                                // Silent runs log the reason instead of showing a dialog.
                                Logger.WriteToLog("Client Install cannot be carried out in this workstation as a Installation of " + Constants.WINDOW_TITLE + " is detected. Installation will not continue.");
                            }
                            else
                            {
                                DMMessageBox.Show(string.Format(Constants.UNABLE_TO_INSTALL_CLIENT, Constants.WINDOW_TITLE), Constants.WINDOW_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error);
                            }
                            // Exit code 0 is used here for a refusal, the same code used for other
                            // ends of the run.
                            System.Environment.Exit(0);
                        }
                    }
                    //If Server install detected
                    else
                    {
                        //If client installation found
                        if (GlobalVariables.bIsExistingClientInstall == true)
                        {
                            if (GlobalVariables.bSilentInstallation == true)
                            {
                                Logger.WriteToLog("Server Install cannot be carried out in this workstation as a Client Installation of " + Constants.WINDOW_TITLE + "  was found here. Installation will not continue.");
                            }
                            else
                            {
                                DMMessageBox.Show(string.Format(Constants.UNABLE_TO_INSTALL_SERVER, Constants.WINDOW_TITLE), Constants.WINDOW_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error);
                            }
                            System.Environment.Exit(0);
                        }
                    }
                }


                // CheckIfISRRelease picks between the hotfix path below and the full installer in
                // LaunchSPB174Installer. A hotfix needs an installed base product, no pending
                // reboot touching the install folder, a known installed version and a build that
                // is not older than the installed one.
                if (Utilities.CheckIfISRRelease() == true)
                {
                    //ISR installation
                    if (!Utilities.CheckIfProductIsInstalled(Constants.GUID_174))
                    {
                        if (GlobalVariables.bSilentInstallation == true)
                        {
                            Logger.WriteToLog(string.Format("Hotfix cannot be installed because {0} base release is not installed on this system. Install base release and then install the hotfix.", "Minelix OrCAD and Allegro 17.4-2019"));
                        }
                        else
                        {
                            DMMessageBox.Show(string.Format("Hotfix cannot be installed because {0} base release is not installed on this system. Install base release and then install the hotfix.", "Minelix OrCAD and Allegro 17.4-2019"), Constants.WINDOW_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error);
                        }
                        // Shutdown only asks the dispatcher to stop. Environment.Exit ends the
                        // process at once, so no later startup code runs.
                        Application.Current.Shutdown();
                        Environment.Exit(0);
                        return;
                    }
                    else
                    {
                        // PendingFileRenameOperations is a multi-string value, so it arrives as
                        // string[]. The "as" cast gives null when the key is absent, which the
                        // null check below handles.
                        string[] filesMarkedForDeletion = Registry.GetValue("HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Control\\Session Manager", "PendingFileRenameOperations", string.Empty) as string[];

                        if (filesMarkedForDeletion != null)
                        {
                            foreach (string filePath in filesMarkedForDeletion)
                            {
                                // A pending rename entry whose path contains the install directory
                                // set by InitializeGlobalVariables counts as a pending reboot that
                                // affects this product.
                                if (!string.IsNullOrEmpty(filePath) && filePath.Contains(GlobalVariables.TARGET_DIR_PATH))
                                {
                                    // Silent runs cannot ask the user, so they exit rather than
                                    // install over files that are waiting to be replaced.
                                    if (GlobalVariables.bSilentInstallation == true)
                                    {
                                        Logger.WriteToLog("Silent Installation Error: Installation has detected a pending reboot. It is highly recommended to reboot the system before continuing with the update installation. Click Yes to reboot now or click No to continue with the installation.");
                                        Application.Current.Shutdown();
                                        Environment.Exit(0);
                                    }
                                    else
                                    {
                                        DMMessageBoxNS objDmMessageBox = new DMMessageBoxNS();
                                        // Yes restarts the machine at once. No breaks out of the
                                        // loop, so the prompt appears at most once however many
                                        // entries match.
                                        if (objDmMessageBox.Show("Installation has detected a pending reboot. It is highly recommended to reboot the system before continuing with the update installation. Click Yes to reboot now or click No to continue with the installation.",
                                                            Constants.WINDOW_TITLE, DMMessageBoxButtonNS.YesNo, DMMessageBoxImageNS.Warning) == MessageBoxResult.Yes)
                                        {
                                            // shutdown.exe with "-r -t 0" requests a restart with
                                            // no delay. This process then exits without waiting
                                            // for it.
                                            System.Diagnostics.Process.Start("shutdown.exe", "-r -t 0");                                            
                                            Application.Current.Shutdown();
                                            Environment.Exit(0);
                                        }
                                        else
                                            break;
                                    }                                            
                                }
                            }
                        }

                    }

                    // Fills strInstalledFullVersion, which is read just below. The comparisons
                    // further down then use nInstalledVersion against nBuildVersion.
                    Utilities.SetInstalledVersionValue();
                    // A null or empty version string means the installed version cannot be
                    // compared with the build, so setup stops.
                    if (GlobalVariables.strInstalledFullVersion == null || GlobalVariables.strInstalledFullVersion == string.Empty)
                    {
                        if (GlobalVariables.bSilentInstallation == true)
                        {
                            Logger.WriteToLog("Silent Installation Error: " + string.Format("The installed version of {0} could not be determined. The setup will now terminate.", Constants.WINDOW_TITLE));
                        }
                        else
                        {
                            DMMessageBox.Show(string.Format("The installed version of {0} could not be determined. The setup will now terminate.", "Minelix OrCAD and Allegro 17.4-2019"), Constants.WINDOW_TITLE,
                                             DMMessageBoxButton.OK, DMMessageBoxImage.Error);
                        }
                        Application.Current.Shutdown();
                        Environment.Exit(0);
                        return;
                    }

                    // Following check is for showing an error prior to opening Main window.
                    if (Utilities.CheckIfClientInstalled() == true)
                    {
                        // Hotfixes are refused on client installs. This check runs before any main
                        // window opens, so the user sees only this error.
                        if (GlobalVariables.bSilentInstallation == true)
                        {
                            Logger.WriteToLog("Silent Installation Error: ISR installation cannot be performed on an existing client installation. Installation will abort now.");
                        }
                        else
                        {
                            DMMessageBox.Show("ISR installation cannot be performed on an existing client installation. Installation will abort now.", Constants.WINDOW_TITLE,
                                                 DMMessageBoxButton.OK, DMMessageBoxImage.Error);
                        }
                        Application.Current.Shutdown();
                        Environment.Exit(0);
                        return;
                    }
                    // This block has to come after detection of successful server patch release installation
                    if (GlobalVariables.bSilentInstallation == true)
                    {
                        // The uninstall option is read only from an existing silent INI file. A
                        // missing file leaves bUninstallThroughUpdate false.
                        if (File.Exists(GlobalVariables.strSilentIniPath))
                        {
                            string strUninstallOption = Utilities.ReadSilentIniFilePart("State", "OnMaintenance", GlobalVariables.strSilentIniPath);
                            // OnMaintenance=REMOVEALL (any case) sets bUninstallThroughUpdate.
                            // That flag exempts the run from both version refusals below and sends
                            // it to LaunchSPB174ISRInstaller, so this must run before those
                            // comparisons.
                            if (strUninstallOption.Equals("REMOVEALL", StringComparison.InvariantCultureIgnoreCase))
                            {
                                GlobalVariables.bUninstallThroughUpdate = true;
                            }
                        }
                    }
                    // Following check is for showing an error prior to opening Main window.
                    if (GlobalVariables.nBuildVersion == GlobalVariables.nInstalledVersion && GlobalVariables.bUninstallThroughUpdate == false)
                    {
                        // Same version: silent runs stop because they cannot confirm, and GUI runs
                        // ask. bIsSameVersionISRInstallation is set before asking, so it is
                        // already true even if the user declines and the process exits.
                        if (GlobalVariables.bSilentInstallation == true)
                        {
                            Logger.WriteToLog("Silent Installation Error: " + string.Format("The setup has detected that version {0} of {1} is already installed. Run the installer in GUI mode to perform this installation.", GlobalVariables.strInstalledFullVersion, Constants.WINDOW_TITLE));
                            Application.Current.Shutdown();
                            Environment.Exit(0);
                        }
                        else
                        {
                            DMMessageBoxNS objDmMessageBox = new DMMessageBoxNS();
                            GlobalVariables.bIsSameVersionISRInstallation = true;
                            // Yes reinstalls the same version through LaunchSPB174ISRInstaller,
                            // and No ends setup. Example: installed 5 and build 5 reach this
                            // prompt. Build 6 skips it and launches directly. Build 4 is refused
                            // by the next branch.
                            if (objDmMessageBox.Show(string.Format("The setup has detected that version {0} of {1} is already installed.\nThis setup updates {2} to the same version that is already installed, therefore this update is not needed.\nDo you want to install the update anyway?", GlobalVariables.strInstalledFullVersion, "Minelix OrCAD and Allegro 17.4-2019", "Minelix OrCAD and Allegro 17.4-2019"),
                                                Constants.WINDOW_TITLE, DMMessageBoxButtonNS.YesNo, DMMessageBoxImageNS.Warning) == MessageBoxResult.Yes)
                            {
                                LaunchSPB174ISRInstaller();
                            }
                            else
                            {
                                Application.Current.Shutdown();
                                Environment.Exit(0);
                            }
                        }
                    }
                    else if (GlobalVariables.nBuildVersion < GlobalVariables.nInstalledVersion && GlobalVariables.bUninstallThroughUpdate == false)
                    {
                        // Downgrades are refused in both silent and GUI mode unless the INI
                        // requested REMOVEALL.
                        if (GlobalVariables.bSilentInstallation == true)
                        {
                            Logger.WriteToLog("Silent Installation Error: " + string.Format("The setup has detected that version {0} of {1} is already installed. You are attempting to install an earlier version {2} of {3}, which is not allowed. Setup will abort.", GlobalVariables.strInstalledFullVersion, Constants.WINDOW_TITLE, GlobalVariables.strBuildFullVersion, Constants.WINDOW_TITLE));
                        }
                        else
                        {
                            DMMessageBox.Show(string.Format("The setup has detected that version {0} of {1} is already installed. You are attempting to install an earlier version {2} of {3}, which is not allowed. Setup will abort.", GlobalVariables.strInstalledFullVersion, "Minelix OrCAD and Allegro 17.4-2019", GlobalVariables.strBuildFullVersion, "Minelix OrCAD and Allegro 17.4-2019"),
                                          Constants.WINDOW_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error);
                        }
                        Application.Current.Shutdown();
                        Environment.Exit(0);
                    }
                    else
                    {
                        // Reached when the build is newer than the installed version, or when
                        // REMOVEALL was requested.
                        LaunchSPB174ISRInstaller();
                    }

                }
                else
                {
                    // Not a hotfix release, so the full installer path runs. It handles fresh
                    // installs, maintenance and base-over-hotfix installs.
                    LaunchSPB174Installer(e.Args);
                }
            }
            else if(e.Args.Contains("-removeonly", StringComparer.OrdinalIgnoreCase))
            {
                // "-removeonly" is checked only when "-wrapper" is absent. An argument list
                // containing both follows the wrapper path.
                Logger.WriteToLog("DM Launched in wrapper mode(uninstallation) as removeonly found in command line");

                //Channel Launch
                GlobalVariables.bLaunchedThroughWrapper = true;
                // All arguments, including "-removeonly" itself, are passed on to the uninstall
                // command line.
                LaunchSPB174Uninstall(e.Args);
            }
            else
            {
                Logger.WriteToLog("DM Launched in Normal mode");
                // With neither mode argument the download manager flow runs. Its first argument
                // may still select notification, automation or auto-update mode.
                LaunchDownloadManager(e.Args);
            }
        }

        // Launch ISR Installer
        private void LaunchSPB174ISRInstaller()
        {
            // Marks the run as a hotfix install before InitializeISRInstallation opens any dialog.
            GlobalVariables.bIsISRIntsallation = true;
            InitializeISRInstallation();
        }

        // Initialize ISR Installation
        private void InitializeISRInstallation()
        {            
            // Repeats the base-install check from OnStartup. If it fails, the run ends with the
            // message about an installed version that could not be determined.
            if (Utilities.CheckIfProductIsInstalled(Constants.GUID_174) == true)
            {
                // Replaces TARGET_DIR_PATH with the product's recorded install directory. The
                // component list path below is built from it.
                GlobalVariables.TARGET_DIR_PATH = Utilities.GetInstallDirForProduct(Constants.GUID_174);

                // HOME_DIR_PATH changes only when the HOME environment variable exists. Otherwise
                // it keeps its earlier value.
                string homeInstallPath = System.Environment.GetEnvironmentVariable("HOME");
                if (homeInstallPath != null)
                {
                    GlobalVariables.HOME_DIR_PATH = homeInstallPath;
                }

                GlobalVariables.objSpbInstallationMode = Utilities.GetInstallationMode(Constants.GUID_174);

                string strCompntsDatFilePath = Path.Combine(GlobalVariables.TARGET_DIR_PATH, GlobalVariables.strCompntsDatFileName);
                // The component list file must exist in the install directory. Without it the
                // installed products cannot be listed, so setup shows or logs an error and exits.
                if (File.Exists(strCompntsDatFilePath) == false)
                {
                    // A dialog appears only when neither "!Quiet" nor /qr or /qn was given.
                    if ((GlobalVariables.bSilentInstallation == false) && (GlobalVariables.bSilentQRQNInstallation == false))
                    {
                        DMMessageBox.Show("The installed products could not be determined in the installation directory: " + GlobalVariables.TARGET_DIR_PATH, Constants.WINDOW_TITLE,
                            DMMessageBoxButton.OK, DMMessageBoxImage.Error);
                    }
                    else
                    {
                        Logger.WriteToLog("Silent Installation Error: The installed products could not be determined in the installation directory: " + GlobalVariables.TARGET_DIR_PATH);
                    }
                    Application.Current.Shutdown();
                    Environment.Exit(0);
                }
                // Assigned only after the existence check, so COMPONENTS_FILE_PATH names an
                // existing file whenever this method gets past it.
                GlobalVariables.COMPONENTS_FILE_PATH = strCompntsDatFilePath;                
                if (GlobalVariables.bSilentQRQNInstallation == true)
                {
                    // /qr and /qn runs get a silent INI file created here, before the ISR dialog
                    // opens.
                    Utilities.CreateSilentINIFile();
                }
                // Any non-interactive run skips the license agreement and opens the ISR
                // installation dialog directly. Interactive runs start at the license agreement.
                if (GlobalVariables.bSilentInstallation == true || GlobalVariables.bSilentQRQNInstallation == true)
                {                    
                    Utilities.launchISRInstallationDlg();
                }
                else
                {
                    Utilities.LaunchLicenseAgreementDlg();
                }
            }
            else
            {
                if (GlobalVariables.bSilentInstallation == true)
                {
                    Logger.WriteToLog("Silent Installation Error: " + string.Format("The installed version of {0} could not be determined. The setup will now terminate.", Constants.WINDOW_TITLE));
                }
                else
                {
                    DMMessageBox.Show(string.Format("The installed version of {0} could not be determined. The setup will now terminate.", "Minelix OrCAD and Allegro 17.4-2019"), Constants.WINDOW_TITLE,
                      DMMessageBoxButton.OK, DMMessageBoxImage.Error);
                }
                Application.Current.Shutdown();
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Initialize Global Variable i.e. Help File Paths, Software installation Path etc.
        /// </summary>
        private void InitializeGlobalVariables()
        {            
            // When the product is installed, the app starts in maintenance mode and reads the
            // install mode, which decides which registry hive holds the client flag.
            if (Utilities.CheckIfProductIsInstalled(Constants.GUID_174) == true)
            {
                GlobalVariables.bIsMaintenanceMode = true;
                GlobalVariables.objSpbInstallationMode = Utilities.GetInstallationMode(Constants.GUID_174);

                string isClientInstall = string.Empty;

                // Per-user installs keep their values under HKEY_CURRENT_USER and all-user
                // installs under HKEY_LOCAL_MACHINE. Any other mode leaves isClientInstall empty.
                if (GlobalVariables.objSpbInstallationMode == SPB174InstallationMode.PerUser)
                {
                    // The direct (string) cast gives null if the key is absent, and null never
                    // equals "TRUE".
                    isClientInstall = (string)Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\Minelix Design Systems\\SPB 17.4", "ISCLIENTINSTALL", string.Empty);
                }
                else if (GlobalVariables.objSpbInstallationMode == SPB174InstallationMode.AllUser)
                {
                    isClientInstall = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Minelix Design Systems\\SPB 17.4", "ISCLIENTINSTALL", string.Empty);
                }

                // For a client install, the FILESERVER value gives the server folder that holds
                // the shared component list. CheckCmpntsdatForClientInstall then checks that list.
                if (isClientInstall == "TRUE" && GlobalVariables.objSpbInstallationMode == SPB174InstallationMode.PerUser)
                {
                    GlobalVariables.strServerInstallationPath = (string)Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\Minelix Design Systems\\SPB 17.4", "FILESERVER", string.Empty);
                    CheckCmpntsdatForClientInstall();

                }
                else if (isClientInstall == "TRUE" && GlobalVariables.objSpbInstallationMode == SPB174InstallationMode.AllUser)
                {
                    GlobalVariables.strServerInstallationPath = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Minelix Design Systems\\SPB 17.4", "FILESERVER", string.Empty);
                    CheckCmpntsdatForClientInstall();
                }
            }
            // Both help paths are APPDATA joined with Constants.HELP_FILE_PATH and then the
            // document name, for example APPDATA\HELP_FILE_PATH\INSTALLATION_HELP_DOC.
            GlobalVariables.INSTALLATION_HELP_URL = Path.Combine(Path.Combine(Environment.GetEnvironmentVariable("APPDATA"), Constants.HELP_FILE_PATH), Constants.INSTALLATION_HELP_DOC);
            GlobalVariables.SYSTEM_REQUIREMENT_URL = Path.Combine(Path.Combine(Environment.GetEnvironmentVariable("APPDATA"), Constants.HELP_FILE_PATH), Constants.SYSTEM_REQ_DOC);

            // Set on every run, whether or not the product is installed. The pending-reboot scan
            // and CheckForMaintenanceLaunch use this value unless a later step replaces it.
            GlobalVariables.TARGET_DIR_PATH = Utilities.GetInstallDirForProduct(Constants.GUID_174);

            string homeInstallPath = System.Environment.GetEnvironmentVariable("HOME");
            if (homeInstallPath != null)
            {
                GlobalVariables.HOME_DIR_PATH = homeInstallPath;
            }

            // to find out silent install
            string[] strCommandLineArgs = Environment.GetCommandLineArgs();

            // Environment.GetCommandLineArgs includes the executable path as its first element.
            // Any element containing "!Quiet" anywhere turns on silent mode, and the loop stops at
            // the first match.
            foreach (string arg in strCommandLineArgs)
            {
                if (arg.IndexOf("!Quiet", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    GlobalVariables.bSilentInstallation = true;
                    break;
                }
            }

            // A non-empty Cad_Dwm_Regr_Srvr value replaces Constants.DOWNLOAD_SERVER_PATH for the
            // whole process and sets the regression flag. That flag also stops
            // LaunchDownloadManager from rewriting the cached release XML.
            string regressionServerEnvVariableValue = Environment.GetEnvironmentVariable("Cad_Dwm_Regr_Srvr");
            if (!string.IsNullOrEmpty(regressionServerEnvVariableValue))
            {
                Logger.WriteToLog("Using Regression Server: " + regressionServerEnvVariableValue);
                GlobalVariables.bUseRegressionServer = true;
                Constants.DOWNLOAD_SERVER_PATH = regressionServerEnvVariableValue;
            }
        }
        /// <summary>
        /// Retrieve the Server Installation Path if it is client installation
        /// </summary>
        private void CheckCmpntsdatForClientInstall()
        {
            // Joins the server path read from the registry with the component list file name. The
            // file must exist there.
            string strCompathPath = Path.Combine(GlobalVariables.strServerInstallationPath, GlobalVariables.strCompntsDatFileName);
            if (File.Exists(strCompathPath) == false)
            {
                // A missing file ends the process before COMPONENTS_FILE_PATH is assigned.
                DMMessageBox.Show(Constants.COMPONENTS_DAT_NOT_AVAILABLE + GlobalVariables.strServerInstallationPath, Constants.WINDOW_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error);
                Application.Current.Shutdown();
                Environment.Exit(0);
            }
            GlobalVariables.COMPONENTS_FILE_PATH = strCompathPath;
        }

        /// <summary>
        /// Handles the Unhandled Exception occured in the Application
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Runs for any exception not caught elsewhere. It logs first, so the log keeps the
            // details even if showing the dialog fails.
            Logger.WriteToLog("An exception occured which is causing the program to close.");

            // Convert Generic object to Exception            
            Exception except = e.ExceptionObject as Exception;

            // The message and the stack trace go to separate log lines.
            Logger.WriteToLog("Details of exception are : " + except.Message);
            Logger.WriteToLog("Stack Trace for the exception is " + except.StackTrace);

            // Wrapper runs show the log folder (the directory of LOG_FILE_LOC) under WINDOW_TITLE.
            // Download manager runs show the full log file path under MESSAGEBOX_TITLE, with an
            // extra true argument.
            if (GlobalVariables.bLaunchedThroughWrapper == true)
            {
                DMMessageBox.Show(string.Format(Constants.UNEXPECTED_EXCEPTION, Constants.WINDOW_TITLE, Path.GetDirectoryName(GlobalVariables.LOG_FILE_LOC)), Constants.WINDOW_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error);
            }
            else
            {
                DMMessageBox.Show(string.Format(Constants.UNEXPECTED_EXCEPTION, Constants.MESSAGEBOX_TITLE, GlobalVariables.LOG_FILE_LOC), Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
            }
            // Exit code 1 sets this crash path apart from every other exit in this class, all of
            // which use 0.
            Environment.Exit(1);
        }

        /// <summary>
        /// Launch Uninstallation Wizard
        /// </summary>
        private void LaunchSPB174Uninstall(string[] strCommandLineArgs)
        {
            // Set before UninstallProducts is created, along with the command line built below.
            GlobalVariables.bRemovelaunchFromControl = true;
            // Example: arguments "-removeonly" and "/x" give "/hide_progress /hide_splash
            // -removeonly /x" once the trailing space is trimmed.
            GlobalVariables.SPB174UninstallCommandLineArgs = "/hide_progress /hide_splash ";

            foreach (string arg in strCommandLineArgs)
            {
                GlobalVariables.SPB174UninstallCommandLineArgs += arg + " ";
            }

            GlobalVariables.SPB174UninstallCommandLineArgs = GlobalVariables.SPB174UninstallCommandLineArgs.Trim();

            DMMessageBoxNS objDmMessageBox = new DMMessageBoxNS();
            // With a valid backup the user picks rollback (Yes), full uninstall (No) or cancel.
            // Without a backup the choice is only uninstall or cancel.
            if (Utilities.CheckIfValidBackupExists(GlobalVariables.TARGET_DIR_PATH) == true)
            {
                MessageBoxResult msgResult = objDmMessageBox.Show("Would you like to rollback to previous version? Selecting No uninstalls the entire product.",
                                            Constants.WINDOW_TITLE, DMMessageBoxButtonNS.YesNoCancel, DMMessageBoxImageNS.Question);
                 
                // Cancel exits. Yes sets bIsRollBack. No falls through with bIsRollBack unchanged,
                // so both Yes and No reach UninstallProducts.
                if (msgResult == MessageBoxResult.Cancel)
                {
                    Application.Current.Shutdown();
                    Environment.Exit(0);
                }
                else if (msgResult == MessageBoxResult.Yes)
                {
                    GlobalVariables.bIsRollBack = true;                    
                }
                UninstallProducts objUninstallProducts = new UninstallProducts();
                // The window is shown first, then StartUninstallationProcess is called on the same
                // instance.
                objUninstallProducts.Show();
                objUninstallProducts.StartUninstallationProcess();
            }
            else
            {
                MessageBoxResult msgResult = objDmMessageBox.Show(Constants.UNINSTALL_CONFIRMATION_MESSAGE,
                                             Constants.WINDOW_TITLE, DMMessageBoxButtonNS.YesNo, DMMessageBoxImageNS.Question, false);
                
                // Any answer other than Yes, including closing the box, ends the process.
                if (MessageBoxResult.Yes == msgResult)
                {

                    UninstallProducts objUninstallProducts = new UninstallProducts();
                    objUninstallProducts.Show();
                    objUninstallProducts.StartUninstallationProcess();                    
                }
                else
                {
                    Application.Current.Shutdown();
                    Environment.Exit(0);
                }
            }
        }

        private void LaunchSPB174Installer(string[] strCommandLineArgs)
        {
            // Silent full installs are driven by the INI file. GUI installs are driven by the
            // dialogs in the else branch.
            if (GlobalVariables.bSilentInstallation == true)
            {                
                if (Utilities.CheckIfProductIsInstalled(Constants.GUID_174) == true)
                {
                    string strVersion = Utilities.GetInstalledVersionForProduct(Constants.GUID_174);

                    if (strVersion != null && strVersion != string.Empty)
                    {
                        // Example: an installed version "1.2.3" splits into three parts, and its
                        // third part 3 is above zero, so a hotfix is installed. "1.2.0" means a
                        // base release only. Versions with fewer than three parts skip this check.
                        string[] arrVersion = strVersion.Split(new char[] { '.' });
                        if (arrVersion.Length > 2 && arrVersion[2] != null)
                        {
                            int nVersion = int.Parse(arrVersion[2]);
                            if (nVersion > 0) //isr detected
                            {
                                string strBaseInstallOverISR = Utilities.ReadSilentIniFilePart("State", "INSTALL_BASE_ON_ISR", GlobalVariables.strSilentIniPath);
                                // Installing a base release over an installed hotfix needs
                                // INSTALL_BASE_ON_ISR=Y (any case) in the State section of the
                                // silent INI. Otherwise the run logs the reason and exits.
                                if (!strBaseInstallOverISR.Equals("Y", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    Logger.WriteToLog("Silent Installation Error: Base install can not be performed over existing ISR installation as INSTALL_BASE_ON_ISR is not set to Y in silent ini file");                                    
                                    Application.Current.Shutdown();
                                    Environment.Exit(0);
                                }
                            }
                        }
                    }
                }

                //go for new install on top of existing base or ISR installation, Or new install.
                GlobalVariables.TARGET_DIR_PATH = Utilities.ReadSilentIniFilePart("State", "TargetDir", GlobalVariables.strSilentIniPath);

                // OnMaintenance decides between full removal and installation below.
                string strMaintenanceMode = Utilities.ReadSilentIniFilePart("State", "OnMaintenance", GlobalVariables.strSilentIniPath);

                string strAllUsersStatus = Utilities.ReadSilentIniFilePart("State", "ALLUSERS", GlobalVariables.strSilentIniPath);
                // Only "YES", in any case, selects an all-user install. Any other value, including
                // an empty one, gives per-user.
                if(strAllUsersStatus.Equals("YES", StringComparison.InvariantCultureIgnoreCase))
                {
                    GlobalVariables.objSpbInstallationMode = SPB174InstallationMode.AllUser;
                }
                else
                {
                    GlobalVariables.objSpbInstallationMode = SPB174InstallationMode.PerUser;
                }

                // REMOVEALL opens the uninstall window without calling StartUninstallationProcess
                // here. Failures from Show are logged and swallowed.
                if (strMaintenanceMode.Equals("REMOVEALL", StringComparison.InvariantCultureIgnoreCase))
                {
                    UninstallProducts objUninstallProducts = new UninstallProducts();
                    try
                    {
                        objUninstallProducts.Show();
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteToLog(ex.Message);
                    }
                }
                else if (CheckForMaintenanceLaunch())
                {
                    // When CheckForMaintenanceLaunch returns true, the silent flow continues at
                    // the license input dialog. In silent mode that method exits the process
                    // instead of returning false.
                    LicenseInputDlg objLicenseInputDlg = new LicenseInputDlg();
                    try
                    {
                        objLicenseInputDlg.Show();
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteToLog(ex.Message);
                    }
                }
            }
            else //FULL GUI
            {                
                // In GUI mode, an existing install leads to maintenance or a base-over-hotfix
                // install, and no install leads to a fresh install through the license or
                // authentication window.
                if (Utilities.CheckIfProductIsInstalled(Constants.GUID_174) == true)
                {
                    //product installed. Get install directory of the product
                    GlobalVariables.TARGET_DIR_PATH = Utilities.GetInstallDirForProduct(Constants.GUID_174);
                    string strVersion = Utilities.GetInstalledVersionForProduct(Constants.GUID_174);

                    // fresh platform installation found BUT we need to ask the user if they want to install on top of the current server installation or cancel.                
                    if (strVersion != null && strVersion != string.Empty)
                    {
                        string[] arrVersion = strVersion.Split(new char[] { '.' });
                        if (arrVersion.Length > 2 && arrVersion[2] != null)
                        {
                            int nVersion = int.Parse(arrVersion[2]);
                            if (nVersion > 0) //isr detected
                            {
                                // The maintenance dialog opens minimized behind the warning. It is
                                // restored only if the user agrees to install the base release
                                // over the hotfix.
                                MaintenanceDlg objMaintenance = new MaintenanceDlg();
                                objMaintenance.WindowState = System.Windows.WindowState.Minimized;
                                try
                                {
                                    objMaintenance.Show();
                                }
                                catch (Exception ex)
                                {
                                    Logger.WriteToLog(ex.Message);
                                }

                                // BASE_INSTALL_OVER_HF receives the installed version for both
                                // placeholders.
                                MessageBoxResult msg = DMMessageBox.Show(string.Format(Constants.BASE_INSTALL_OVER_HF, strVersion, strVersion), 
                                    Constants.WINDOW_TITLE, DMMessageBoxButton.YesNo, DMMessageBoxImage.Warning);

                                if (MessageBoxResult.Yes == msg)
                                {                                    
                                    GlobalVariables.bIsBaseInstallOverHF = true;
                                    // Writes INSTALL_BASE_ON_ISR=Y to the State section, the same
                                    // key a silent run must already carry to pass the check above.
                                    Utilities.UpdateSilentINIFile("State", "INSTALL_BASE_ON_ISR", "Y");
                                    objMaintenance.WindowState = System.Windows.WindowState.Normal;
                                }
                                else
                                {
                                    Application.Current.Shutdown();
                                    Environment.Exit(0);
                                }
                            }
                            else
                            {
                                // Base release installed (third part zero): the maintenance dialog
                                // opens only when CheckForMaintenanceLaunch returns true. When it
                                // returns false, that method has already opened the license
                                // agreement for a clean reinstall.
                                if (CheckForMaintenanceLaunch())
                                {
                                    MaintenanceDlg objMaintenance = new MaintenanceDlg();
                                    try
                                    {
                                        objMaintenance.Show();
                                    }
                                    catch (Exception ex)
                                    {
                                        Logger.WriteToLog(ex.Message);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Chooses between the authentication window and the license agreement. It
                    // starts false and becomes true for missing credentials, a null service
                    // response, or a response whose success is false.
                    bool bShowAuthWindow = false;
                    // Fresh install requested
                    if (GlobalVariables.bFullMediaFound == true)
                    {
                        // Complete local media needs no download-server login, so the license
                        // agreement opens directly.
                        bShowAuthWindow = false;
                    }
                    else
                    {
                        // Stored credentials are read into GlobalVariables.Username and Password
                        // before the service is called.
                        CredentialManager.ReadCredentials(Constants.CREDENTIAL_MANAGER_KEY, ref GlobalVariables.Username, ref GlobalVariables.Password);                        
                        bool bIsUserCredentialAvailable = true;

                        if (string.IsNullOrEmpty(GlobalVariables.Username) || string.IsNullOrEmpty(GlobalVariables.Password))
                        {
                            Logger.WriteToLog("Could not connect to download server. Login credentials not available");
                            bIsUserCredentialAvailable = false;
                            bShowAuthWindow = true;
                        }

                        if (bIsUserCredentialAvailable == true)
                        {
                            // The result is dynamic, so success is looked up at run time. A null
                            // response counts as a failure, just like success == false.
                            dynamic serviceResponse = ESDConsumerHelper.GetInstance().GetResponseFromService();
                            if (serviceResponse != null)
                            {
                                if (serviceResponse.success == false)
                                {
                                    bIsUserCredentialAvailable = false;
                                    bShowAuthWindow = true;
                                    Logger.WriteToLog("Could not connect to download server. Authentication failed. serviceResponse.success is false");
                                }
                                else
                                {
                                    bShowAuthWindow = false;
                                }
                            }
                            else
                            {
                                bIsUserCredentialAvailable = false;
                                bShowAuthWindow = true;
                                Logger.WriteToLog("Could not connect to download server. Authentication failed.");
                            }
                        }
                    }

                    // If Show fails for either window, the error is logged and swallowed, and no
                    // window is left open by this method.
                    if(bShowAuthWindow==true)
                    {
                        AuthWindowDlg authWindowDlg = new AuthWindowDlg();
                        try
                        {
                            Logger.WriteToLog("launching Authentication window");
                            authWindowDlg.Show();
                        }
                        catch (Exception ex)
                        {
                            Logger.WriteToLog(ex.Message);
                        }
                    }
                    else
                    {
                        LicenseAgreementDlg objLicenseAgreementDlg = new LicenseAgreementDlg();
                        try
                        {
                            Logger.WriteToLog("launching license window directly as Full media found on disk");
                            objLicenseAgreementDlg.Show();
                        }
                        catch (Exception ex)
                        {
                            Logger.WriteToLog("Can't launch license window: " +ex.Message);
                        }
                    }
                    
                }
            }
        }

        /// <summary>
        /// This function checks if installation information is read properly or not. 
        /// If not it removes all files and starts the new launch directly.
        /// </summary>
        /// <returns></returns>
        private bool CheckForMaintenanceLaunch()
        {
            //Check the compnts.dat If it is not available show the error message.
            //Remove all the Start menu icons and files and go for new launch directly.

            if (File.Exists(Path.Combine(GlobalVariables.TARGET_DIR_PATH, "compnts.dat")) == false && GlobalVariables.bIsClientInstall == false)
            {
                // CheckForMaintenanceLaunch returns false only when the component list is missing
                // from TARGET_DIR_PATH, no client install was requested and the product is still
                // registered, and the user then agrees to clean up. In every other case it returns
                // true or exits.
                if (Utilities.CheckIfProductIsInstalled(Constants.GUID_174) == true)
                {
                    // Silent runs cannot confirm a cleanup, so they log the reason and exit.
                    if (GlobalVariables.bSilentInstallation == true)
                    {
                        Logger.WriteToLog("The installed products could not be determined, and the system needs to be cleaned up. Run the installer in GUI mode to perform the clean up.");
                        Application.Current.Shutdown();
                        Environment.Exit(0);
                    }
                    else
                    {
                        // The license agreement opens minimized first and is restored after the
                        // user agrees to the cleanup. It then serves as the fresh-install path
                        // once this method returns false.
                        LicenseAgreementDlg objLicenseAgreementDlg = new LicenseAgreementDlg();
                        objLicenseAgreementDlg.WindowState = System.Windows.WindowState.Minimized;

                        try
                        {
                            objLicenseAgreementDlg.Show();
                        }
                        catch (Exception ex)
                        {
                            Logger.WriteToLog(ex.Message);
                        }

                        if (DMMessageBox.Show("The installed products could not be determined, and the system needs to be cleaned up. Click OK to clean up the system and proceed with installation or click Cancel to exit installation.", Constants.WINDOW_TITLE,
                                           DMMessageBoxButton.OKCancel, DMMessageBoxImage.Information) == MessageBoxResult.OK)
                        {
                            // Cleanup order is Start menu shortcuts, then the temp folder, then
                            // CopyRegFile, all before the license agreement is restored.
                            Utilities.RemoveStartMenuShortcuts();
                            Utilities.DeleteTempFolder();
                            Utilities.CopyRegFile();
                            objLicenseAgreementDlg.WindowState = System.Windows.WindowState.Normal;
                        }
                        else
                        {
                            Application.Current.Shutdown();
                            Environment.Exit(0);
                        }
                    }
                    // false tells the caller not to open the maintenance or license input dialog,
                    // because the license agreement is already open.
                    return false;
                }
            }
            // Reached when the component list exists, a client install was requested, or the
            // product is not registered.
            return true;
        }

        private void LaunchDownloadManager(string[] strCommandLineArgs)
        {
            // The header block separates launches in a shared log and records the start time and
            // assembly version.
            Logger.WriteToLog("----------------------------------------------------------------------------------------------------------------------------");
            Logger.WriteToLog("Launch Date Time is : " + DateTime.Now.ToString());
            Logger.WriteToLog("Download Manager Version is : " + string.Format("Version {0}", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString()));
            Logger.WriteToLog("----------------------------------------------------------------------------------------------------------------------------");

            bool bContinueDownloadManagerLaunch = true;

            Logger.WriteToLog("Checking for another instance...");

            // The singleton mutex is created already owned. On the thread that created it, WaitOne
            // with a zero timeout returns true at once. In a second process it returns false
            // without waiting, which marks this as a duplicate launch.
            if (!singleton.WaitOne(TimeSpan.Zero, true))
            {
                Logger.WriteToLog("Another instance of Download Manager is already running. Switching to running instance");

                // Windows are looked up through FindWindowsWithText with "SyreRen", and each one
                // is sent MSG_SETFOCUS_BRING_TO_FRONT before this instance shuts down. If none is
                // found, the launch continues even though the mutex was not acquired.
                IEnumerable<IntPtr> foundWindows = Utilities.FindWindowsWithText("SyreRen");
                if (foundWindows.Count() != 0)
                {
                    foreach (IntPtr element in foundWindows)
                    {
                        SendMessage(element, MSG_SETFOCUS_BRING_TO_FRONT, IntPtr.Zero, IntPtr.Zero);
                    }
                    Logger.WriteToLog("Exiting current instance...");
                    Application.Current.Shutdown();
                    // The return after Shutdown skips the rest of the launch. No Environment.Exit
                    // follows here.
                    return;
                }
            }           
            // --------------------------------------------------------------------------------
            // Save The download server location for regression in the xml.


            string regressionServerEnvVariableValue = Environment.GetEnvironmentVariable("Cad_Dwm_Regr_Srvr");

            // For Regression Accounts
            if (!string.IsNullOrEmpty(regressionServerEnvVariableValue))
            {                
                // Repeats the override already applied in InitializeGlobalVariables.
                GlobalVariables.bUseRegressionServer = true;
                Constants.DOWNLOAD_SERVER_PATH = regressionServerEnvVariableValue;
            }

            //read preferences from registry and decide to continue with launch or not

            String appDataRelDirPath = System.IO.Path.Combine(Environment.GetEnvironmentVariable("APPDATA"), Constants.LOCAL_REP_DEFAULT_PATH);
            // The cached release list lives at APPDATA\LOCAL_REP_DEFAULT_PATH\spb_releases.xml.
            String appDataRelXmlFilePath = System.IO.Path.Combine(appDataRelDirPath, "spb_releases.xml");

            // The file is rewritten only when no regression server is in use. With a regression
            // server it keeps its existing URLs.
            if (System.IO.File.Exists(appDataRelXmlFilePath) && GlobalVariables.bUseRegressionServer == false)
            {
                Logger.WriteToLog("Reading Release Xml from: " + appDataRelXmlFilePath);

                XmlDocument xmlDocument = new XmlDocument();
                // A null XmlResolver stops the loader from fetching any external DTD or entity the
                // file refers to.
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(appDataRelXmlFilePath);

                // Every repository element with type 'server' anywhere in the document is checked.
                // The comparison is ordinal and case-sensitive, so a URL that differs only in case
                // is also replaced.
                XmlNodeList reposNodeList = xmlDocument.SelectNodes("//repository[@type='server']");
                bool bAppDataRelChanged = false;

                foreach (XmlNode reposNode in reposNodeList)
                {
                    if (!reposNode.Attributes["url"].Value.Equals(Constants.DOWNLOAD_SERVER_PATH))

                    {
                        reposNode.Attributes["url"].Value = Constants.DOWNLOAD_SERVER_PATH;
                        bAppDataRelChanged = true;
                    }
                }

                // We found that the download server url is wrong, we need to update.
                // Now that the url is the secure one
                if (bAppDataRelChanged == true)
                {
                    Logger.WriteToLog("Updated server url to secure server in xml file at : " + appDataRelXmlFilePath);
                    // The file is saved only when at least one url attribute changed, and is left
                    // untouched otherwise.
                    xmlDocument.Save(appDataRelXmlFilePath);
                }

                xmlDocument = null;
            }

            
            // The tray icon helper is obtained before the mode is known. Notification mode uses it
            // below to show balloons.
            NotifyIconHelper objSystemTrayIconHelper = NotifyIconHelper.GetInstance();
            GlobalVariables.bLaunchedInNotificationMode = false;
            // Raises the per-host limit on concurrent HTTP connections to 10 for the whole
            // process, up from the .NET default of 2 for client applications.
            ServicePointManager.DefaultConnectionLimit = 10;
            // Preferences are read before the read-only check, because that check needs
            // LOCALCACHE.
            Preferences.GetInstance().ReadPreferencesFromRegistry(false);

            // A local cache folder that exists but cannot be written marks the repository as
            // read-only. A missing folder does not.
            if (Directory.Exists(Preferences.GetInstance().LOCALCACHE) && Utilities.CheckIfUserHasWritePermissions(Preferences.GetInstance().LOCALCACHE) == false)
            {
                GlobalVariables.bIsLocalRepositoryReadOnly = true;
            }

            // Only the first argument selects a mode, upper-cased and compared with the constants.
            // Later arguments are read only in auto-update mode.
            if (strCommandLineArgs.Length > 0)
            {
                if (strCommandLineArgs[0].ToUpper() == Constants.CMD_ARG_NOTIFY)
                {
                    GlobalVariables.bLaunchedInNotificationMode = true;
                }
                else if (strCommandLineArgs[0].ToUpper() == Constants.CMD_ARG_AUTOMATE)
                {
                    GlobalVariables.bLaunchedInAutomationMode = true;
                }
                else if (strCommandLineArgs[0].ToUpper() == Constants.CMD_ARG_AUTOUPDATE)
                {
                    GlobalVariables.bLaunchedInAutoUpdateModeFromDLL = true;
                }
            }

            if (GlobalVariables.bLaunchedInNotificationMode == true)
            {
                Logger.WriteToLog("Download Manager Mode: Notification");

                // A read-only repository cannot hold downloads, so the Download and
                // DownloadAndInstall update modes exit here. Other modes continue.
                if (GlobalVariables.bIsLocalRepositoryReadOnly == true)
                {
                    if (Preferences.GetInstance().UPDATEMODE == UpdateMode.Download || Preferences.GetInstance().UPDATEMODE == UpdateMode.DownloadAndInstall)
                    {
                        Logger.WriteToLog("Local Repository is read only. Cannot proceed with Auto Update. Exiting.");
                        Environment.Exit(0);
                    }
                }

                // The DoNothing update mode makes notification mode exit without further work.
                if (Preferences.GetInstance().UPDATEMODE == UpdateMode.DoNothing)
                {
                    Logger.WriteToLog("Update Mode is set to : Do Nothing. Download Manager will exit now.");
                    Environment.Exit(0);
                }
                
                CredentialManager.ReadCredentials(Constants.CREDENTIAL_MANAGER_KEY, ref GlobalVariables.Username, ref GlobalVariables.Password);                   

                // Missing credentials, or a failed service check below, show a 3000 ms tray
                // balloon and leave bContinueDownloadManagerLaunch false. No main window opens,
                // but the process is not exited here.
                if (string.IsNullOrEmpty(GlobalVariables.Username) || string.IsNullOrEmpty(GlobalVariables.Password))
                {
                    Logger.WriteToLog("Could not connect to download server. Login credentials not available");
                    objSystemTrayIconHelper.ShowNotificationBalloon("Credentials Required", "Login Credentials required to connect to download server", 3000);
                    bContinueDownloadManagerLaunch = false;
                }

                if (bContinueDownloadManagerLaunch == true)
                {
                    dynamic serviceResponse = ESDConsumerHelper.GetInstance().GetResponseFromService();
                    if (serviceResponse != null)
                    {
                        if (serviceResponse.success == false)
                        {
                            bContinueDownloadManagerLaunch = false;
                            Logger.WriteToLog("Could not connect to download server. Authentication failed.");
                            objSystemTrayIconHelper.ShowNotificationBalloon("Credentials Required", "Could not connect to download server. Authentication failed.", 3000);
                        }
                    }
                    else
                    {
                        bContinueDownloadManagerLaunch = false;
                        Logger.WriteToLog("Could not connect to download server. Authentication failed.");
                        objSystemTrayIconHelper.ShowNotificationBalloon("Credentials Required", "Could not connect to download server. Authentication failed.", 3000);
                    }
                }



            }
            else if (GlobalVariables.bLaunchedInAutomationMode == true)
            {
                // Preferences are read again from the registry for automation mode.
                Preferences.GetInstance().ReadPreferencesFromRegistry(false);
                Logger.WriteToLog("Download Manager Mode: Automation");

                CredentialManager.ReadCredentials(Constants.CREDENTIAL_MANAGER_KEY, ref GlobalVariables.Username, ref GlobalVariables.Password);

                // In automation mode, missing credentials only stop the main window, while a null
                // or failed service response ends the process at once.
                if (string.IsNullOrEmpty(GlobalVariables.Username) || string.IsNullOrEmpty(GlobalVariables.Password))
                {
                    Logger.WriteToLog("Could not connect to download server. Login credentials not available");
                    bContinueDownloadManagerLaunch = false;
                }

                if (bContinueDownloadManagerLaunch == true)
                {
                    dynamic serviceResponse = ESDConsumerHelper.GetInstance().GetResponseFromService();
                    if (serviceResponse != null)
                    {
                        if (serviceResponse.success == false)
                        {
                            bContinueDownloadManagerLaunch = false;
                            Logger.WriteToLog("Could not connect to download server. Authentication failed.");
                            System.Windows.Application.Current.Shutdown();
                            System.Environment.Exit(0);
                        }
                    }
                    else
                    {
                        bContinueDownloadManagerLaunch = false;
                        Logger.WriteToLog("Could not connect to download server. Authentication failed.");
                        System.Windows.Application.Current.Shutdown();
                        System.Environment.Exit(0);
                    }
                }
            }
            else if (GlobalVariables.bLaunchedInAutoUpdateModeFromDLL == true)
            {
                int nGUIDIndex;
                int nGUIDValueIndex;

                // Arguments are appended with no separator. After each one, the accumulated text
                // is searched for AUTOMATION_GUID_ARGUMENT, and a match at position 0 is ignored
                // because the test is > 0.
                foreach (string arg in strCommandLineArgs)
                {
                    GlobalVariables.strAutomationParameters += arg;

                    nGUIDIndex = GlobalVariables.strAutomationParameters.IndexOf(Constants.AUTOMATION_GUID_ARGUMENT);
                    if (nGUIDIndex > 0)
                    {
                        // The index of the first '=' after the GUID argument is passed to
                        // GetTextBetweenQuotes. Once a match exists, each later argument repeats
                        // the same lookup on the longer text.
                        nGUIDValueIndex = GlobalVariables.strAutomationParameters.IndexOf('=', nGUIDIndex);
                        GlobalVariables.strGUIDToUpdate = Utilities.GetTextBetweenQuotes(nGUIDValueIndex);
                    }

                }
            }

            // Reached in every download manager mode. The main window opens unless a credential or
            // service check cleared the flag.
            if (bContinueDownloadManagerLaunch == true)
            {                    
                Logger.WriteToLog("Loading Download Manager Main Window");
                MainWindow objMainWindow = new MainWindow();
                objMainWindow.Show();
            }
        }

        /// <summary>
        /// Forwards to Window.Activate on Application.MainWindow, which is the first window the
        /// application created unless it has been reassigned.
        /// </summary>
        public void Activate()
        {
            this.MainWindow.Activate();
        }
    }
}
