/*
 * Holds the application's preferences window and its backing settings. Preferences are read from
 * the user's registry key, seeded from the machine key or created with defaults, and mirrored in
 * fields that the window controls and other code use through the upper-case properties. A second
 * registry key holds one "0"/"1" value per release GUID, and the dynamic release checkboxes on the
 * Updates tab write to it. A Windows scheduled task named after the current user runs the update
 * check. The OK handler creates, rewrites or deletes that task, and loading the window reads the
 * task back into the time, day and week controls. GetInstance shares one window, so the registry
 * must be read before values are updated.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using DownloadManager;
using TaskScheduler;

namespace SyreRen
{
    /// <summary>
    /// Interaction logic for Preferences.xaml
    /// </summary>
    public partial class Preferences : Window
    {

        /// <summary>
        /// Registry lookup flags. ReadPreferencesFromRegistry and ReadNotifyFromRegistry set them
        /// to record which hive held each key. When neither flag is set, an empty key is created
        /// under the current user.
        /// </summary>
        bool prefRegistryFoundInCurrentUser;
        bool prefRegistryFoundInLocalMachine;
        bool notifyRegistryFoundInCurrentUser;
        bool notifyRegistryFoundInLocalMachine;
        /// <summary>
        /// Writable preferences key under the current user. ReadPreferencesFromRegistry sets it,
        /// and every preference read or write goes through it, so that call must come before any of
        /// them.
        /// </summary>
        RegistryKey dwmRegistryKey;
        /// <summary>
        /// Writable key holding one value per release GUID, where "1" means the release is selected
        /// for automatic updates. ReadNotifyFromRegistry opens it, and the window's Loaded handler
        /// calls that before the Updates tab reads the key.
        /// </summary>
        RegistryKey dwmNotifyKey;
        String strLoginPreference;
        String strLocalCache;
        String strLastUpdate;
        String strInsallOnCompletion;
        String strSilentInstallMode;
        String strCheckForUpdate;
        String[] strUpdateReleases;
        String strUpdateMode;
        String strAutoUpdateMode;
        InstallationSource usermode;
        /// <summary>
        /// Static, so every instance and the ISREPOSITORYCHANGED property see the same flag.
        /// ValidateNewRepository and the browse handler reset it before each attempt, and it is set
        /// only after a new cache folder is accepted.
        /// </summary>
        static bool isRepositoryChanged = false;
        string oldRepositoryPath;
        string newRepositoryPath;
        String strScheduleType;
        /// <summary>
        /// Releases shown on the Updates tab. Each item's PackageName and Version form the checkbox
        /// text "Name (Version)", and its GUID names the matching value in the notify key.
        /// </summary>
        private List<ReleaseDataItem> PrefInstReleaseList = new List<ReleaseDataItem>();
        /// <summary>
        /// Bit-style weekday values (Sunday 1 up to Saturday 64), added when a day box is checked
        /// and removed when it is unchecked. validateInput only checks whether the list is empty.
        /// </summary>
        List<short> daysCheckedValues = new List<short>();
        /// <summary>
        /// Dynamic release checkboxes in creation order. GetInstalledReleases clears the list and
        /// refills it each time the Updates tab is shown.
        /// </summary>
        private List<CheckBox> InstChbList = new List<CheckBox>();
        /// <summary>
        /// Checkbox texts ("Name (Version)") whose GUID has "1" in the notify key. The tab handler
        /// collects them so GetInstalledReleases can tick the matching new checkboxes.
        /// </summary>
        private List<String> InstChbCheckedList = new List<String>();
        /// <summary>
        /// Shared instance returned by GetInstance. Most handlers read and write settings through
        /// it rather than through the current object.
        /// </summary>
        private static Preferences objPref = null;
        private List<String> userChckdRelList = new List<String>();
        /// <summary>
        /// True while the release list is scrolled to the bottom. Only then does new content scroll
        /// the list down.
        /// </summary>
        private bool AutoScroll = true;
        String tabSelected = "_Download";
        private AuthWindow objAuthWindowinPref;
        UpdateMode userUpdatePrefMode;
        /// <summary>
        /// Set to "am" or "pm" by the AM/PM combo box. convertTime uses it to turn the 12-hour
        /// inputs into a 24-hour start time.
        /// </summary>
        String inputTimeZone = "am";
        /// <summary>
        /// Set by traverseList during SearchTask. It decides whether OK creates a new task or edits
        /// or deletes the existing one, and whether Loaded reads task values back.
        /// </summary>
        bool taskExists;
        /// <summary>
        /// 24-hour "HH:mm:ss" text built by convertTime and appended to today's date to form the
        /// task's StartBoundary.
        /// </summary>
        String startTime;
        /// <summary>
        /// Stays false while the window fills controls from the registry and task, so the handlers
        /// fired by that filling do not mark the settings as changed. It becomes true only after an
        /// existing task has been read.
        /// </summary>
        bool bLoadingCompleted;
        String bUseUnsecureMode;
        public String USEUNSECUREMODE
        {
            get { return bUseUnsecureMode; }
            set { bUseUnsecureMode = value; }
        }
        /// <summary>
        /// Set by the control handlers and cleared when OK finishes or closes early. When a task
        /// already exists, OK leaves the task alone unless this is true.
        /// </summary>
        bool bSettingsChanged;
        public bool ISSETTINGCHANGED
        {
            get { return bSettingsChanged; }
            set { bSettingsChanged = value; }
        }
        /// <summary>
        /// Reads and writes the static repository flag, so the value is the same whichever instance
        /// is used.
        /// </summary>
        public bool ISREPOSITORYCHANGED
        {
            get { return Preferences.isRepositoryChanged; }
            set { Preferences.isRepositoryChanged = value; }
        }
        public String LOGINPREFERENCE
        {
            get { return strLoginPreference; }
            set { strLoginPreference = value; }
        }
        public String LOCALCACHE
        {
            get { return strLocalCache; }
            set { strLocalCache = value; }
        }
        public String LASTUPDATE
        {
            get { return strLastUpdate; }
            set { strLastUpdate = value; }
        }
        public String INSTALLONCOMPLETION
        {
            get { return strInsallOnCompletion; }
            set { strInsallOnCompletion = value; }
        }
        public String SILENTINSTALLMODE
        {
            get { return strSilentInstallMode; }
            set { strSilentInstallMode = value; }
        }
        public String CHECKFORUPDATE
        {
            get { return strCheckForUpdate; }
            set { strCheckForUpdate = value; }
        }
        public String[] UPDATERELEASES
        {
            get { return strUpdateReleases; }
            set { strUpdateReleases = value; }
        }
        /// <summary>
        /// Parsed form of strUpdateMode, kept in step by the updateModeVal setter and by
        /// GetValuesFromRegistry.
        /// </summary>
        public UpdateMode UPDATEMODE
        {
            get
            {
                return userUpdatePrefMode;
            }
        }
        public String AUTOUPDATEMODE
        {
            get { return strAutoUpdateMode; }
            set { strAutoUpdateMode = value; }
        }
        public InstallationSource USERMODE
        {
            get { return usermode; }
            set { usermode = value; }
        }
        public String NEWLOCALREPOSITORY
        {
            get { return newRepositoryPath; }
        }
        public List<ReleaseDataItem> INSTRELEASELIST
        {
            get { return PrefInstReleaseList; }
            set { PrefInstReleaseList= value; }
        }
        private List<IRegisteredTask> registeredTasks;
        public List<IRegisteredTask> tasks
        {
            get { return registeredTasks; }
            set { registeredTasks = value; }
        }
        /// <summary>
        /// The setter parses the text into UpdateMode with Enum.Parse, so a name that is not in the
        /// enum throws an ArgumentException and leaves userUpdatePrefMode unchanged, although
        /// strUpdateMode has already been assigned.
        /// </summary>
        public String updateModeVal
        {
            get { return strUpdateMode; }
            set { strUpdateMode = value; userUpdatePrefMode = (UpdateMode)Enum.Parse(typeof(UpdateMode), value); }
        }
          public String SCHEDULETYPE
        {
            get { return strScheduleType; }
            set { strScheduleType = value; }
        }
        public Preferences()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Writes the mode's enum name as text. dwmRegistryKey must already be open through
        /// ReadPreferencesFromRegistry, or the call throws a NullReferenceException.
        /// </summary>
        public void CreatePreferenceRegistryForUserMode(InstallationSource objUserMode)
        {
            dwmRegistryKey.SetValue("UserMode", objUserMode.ToString());
        }

        

        /// <summary>
        /// Picks the key in this order: the current user's writable key. Failing that, the machine
        /// key has every value copied (with its kind) into a new current-user key. Failing both, an
        /// empty current-user key is created. The values are then loaded, with defaults written for
        /// any that are missing. Returns this instance so the call can be chained.
        /// </summary>
        public Preferences ReadPreferencesFromRegistry(bool isUserAdmin)
        {
            RegistryKey currUser = Registry.CurrentUser.OpenSubKey(Constants.DWM_PREF_REGISTRY_KEY, true);

            if (currUser != null)
            {
                prefRegistryFoundInCurrentUser = true;
                dwmRegistryKey = currUser;
            }
            else
            {
                RegistryKey localMachine = Registry.LocalMachine.OpenSubKey(Constants.DWM_PREF_REGISTRY_KEY, false);
                if (localMachine != null)
                {
                    prefRegistryFoundInLocalMachine = true;
                    currUser = Registry.CurrentUser.CreateSubKey(Constants.DWM_PREF_REGISTRY_KEY);

                    // Values are copied rather than the machine key being used directly, because
                    // the machine key is opened read-only here and later writes must land in the
                    // user's own key.
                    foreach (String strName in localMachine.GetValueNames())
                    {
                        currUser.SetValue(strName, localMachine.GetValue(strName), localMachine.GetValueKind(strName));
                    }

                    dwmRegistryKey = currUser;

                }
            }

            if (!prefRegistryFoundInCurrentUser && !prefRegistryFoundInLocalMachine)
            {
                Registry.CurrentUser.CreateSubKey(Constants.DWM_PREF_REGISTRY_KEY);
                prefRegistryFoundInCurrentUser = true;
                dwmRegistryKey = Registry.CurrentUser.OpenSubKey(Constants.DWM_PREF_REGISTRY_KEY, true);
            }
            GetValuesFromRegistry();

            return this;


        }

        /// <summary>
        /// Loads each preference into its field. A missing value is created with the default shown,
        /// so UpdateRegistryValue (which only overwrites values that already exist) can change it
        /// later. Any failure, such as a UserMode or UpdateMode text that is not an enum name, is
        /// reported once and leaves the fields after the failing read unset.
        /// </summary>
        private void GetValuesFromRegistry()
        {
            String Registry_PrefKey = "Preferences";

            try
            {
                // The value kind passed here is used only when the default is written. An existing
                // value is returned as ToString() of whatever kind it has.
                strLoginPreference = GetOrCreateRegistryValue("LoginPreference", "0", RegistryValueKind.String, Registry_PrefKey);
                strLocalCache = GetOrCreateRegistryValue("LocalCache", Path.Combine(System.Environment.GetEnvironmentVariable("APPDATA"), Constants.LOCAL_REP_DEFAULT_PATH), RegistryValueKind.ExpandString, Registry_PrefKey);
                strLastUpdate = GetOrCreateRegistryValue("LastUpdate", DateTime.Now.ToString(), RegistryValueKind.String, Registry_PrefKey);
                strInsallOnCompletion = GetOrCreateRegistryValue("InstallOnCompletion", "0", RegistryValueKind.String, Registry_PrefKey);
                strCheckForUpdate = GetOrCreateRegistryValue("CheckForUpdates", "0", RegistryValueKind.String, Registry_PrefKey);
                // Unlike the other reads, this one stores its default as a multi-string array
                // holding a single empty entry.
                strUpdateReleases = GetMultiStringFromRegistry("UpdateReleases", new String[] { String.Empty }, RegistryValueKind.MultiString);
                strUpdateMode = GetOrCreateRegistryValue("UpdateMode", UpdateMode.Download.ToString(), RegistryValueKind.String, Registry_PrefKey);
                strAutoUpdateMode = GetOrCreateRegistryValue("AutoUpdateMode", "0", RegistryValueKind.String, Registry_PrefKey);

                String userMode = GetOrCreateRegistryValue("UserMode", "server", RegistryValueKind.String, Registry_PrefKey);
                // Enum.Parse is case-sensitive here, so a stored "Server" would fail against a
                // member named "server". The exception falls to the catch below.
                usermode = (InstallationSource)Enum.Parse(typeof(InstallationSource), userMode);
                strSilentInstallMode = GetOrCreateRegistryValue("SilentInstallMode", "0", RegistryValueKind.String, Registry_PrefKey);
                userUpdatePrefMode = (UpdateMode)Enum.Parse(typeof(UpdateMode), strUpdateMode);
                strScheduleType = GetOrCreateRegistryValue("ScheduleType","weekly", RegistryValueKind.String, Registry_PrefKey);
                bUseUnsecureMode = GetOrCreateRegistryValue("UnsecureMode", "0", RegistryValueKind.String, Registry_PrefKey);
            }
            catch (Exception e)
            {
                DMMessageBox.Show("An eror occured while reading preferences\n" + e.Message, Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
            }
        }

        /// <summary>
        /// A multi-string value comes back as string[]. Casting it to IEnumerable and calling
        /// ToString on each item also accepts other enumerable kinds. A missing value is created
        /// with the given default and kind, and that default is returned.
        /// </summary>
        private String[] GetMultiStringFromRegistry(String registryString, String[] defaultValue, RegistryValueKind objKind)
        {
            object objValue = dwmRegistryKey.GetValue(registryString);
            if (objValue != null)
            {

                String[] returnValue = (objValue as System.Collections.IEnumerable).Cast<object>().
                                                                      Select(x => x.ToString()).ToArray<String>();
                return returnValue;
            }
            else
            {
                dwmRegistryKey.SetValue(registryString, defaultValue, objKind);
                return defaultValue;
            }

        }

        /// <summary>
        /// The key name only chooses the target key: "Preferences" uses dwmRegistryKey, and any
        /// other text uses dwmNotifyKey. In both cases a missing value is written with the default
        /// and that default is returned, so a call always leaves the value present.
        /// </summary>
        private String GetOrCreateRegistryValue(String registryString, String defaultValue, RegistryValueKind objKind, String Registry_Key)
        {
            if (Registry_Key.Equals("Preferences"))
            {
                object objValue = dwmRegistryKey.GetValue(registryString);
                if (objValue != null)
                {
                    return objValue.ToString();
                }
                else
                {
                    dwmRegistryKey.SetValue(registryString, defaultValue, objKind);
                    return defaultValue;
                }
            }

            else
            {
                object objValue = dwmNotifyKey.GetValue(registryString);
                if (objValue != null)
                {
                    return objValue.ToString();
                }
                else
                {
                    dwmNotifyKey.SetValue(registryString, defaultValue, objKind);
                    return defaultValue;
                }
            }

        }


        /// <summary>
        /// Lazily creates the shared window on the first call. Later calls return the same object,
        /// so settings changed through it persist for the rest of the run.
        /// </summary>
        public static Preferences GetInstance()
        {
            if (objPref == null)
            {
                objPref = new Preferences();
            }
            return objPref;
        }



        

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Hide();
        }


        /// <summary>
        /// Applies the Updates tab on OK. With no existing task, the input is validated and a task
        /// is created if at least one release is ticked. With a task, nothing ticked and changed
        /// settings, the task is deleted. With a task and changed settings, the task is rewritten
        /// through a batch file. Every path that finishes hides the window and clears
        /// bSettingsChanged. Any exception is logged and shown, and the window stays open.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {



            try
            {
                GetInstance().UpdateRegistryValue("ScheduleType", strScheduleType, RegistryValueKind.String);
                // Index 0 of the schedule combo means a weekly trigger and index 1 means a logon
                // trigger. These are the two values that GetScheduledTaskXmlContent and
                // CreateXmlForScheduledTask test.
                if (ScheduleBox.SelectedIndex == 0)
                {
                    strScheduleType = "weekly";
                }
                else if (ScheduleBox.SelectedIndex == 1)
                {
                    strScheduleType = "logon";


                }
                // Refreshes taskExists from Task Scheduler so the branch below reflects the task
                // as it is now, not as it was when the window loaded.
                SearchTask();

                if (!taskExists)
                {
                    validateInput();
                    // validateInput sets validInput. A task is only created when the input passed
                    // and at least one release checkbox is ticked.
                    if (validInput && IsAnyReleaseSelectedForAutoUpdate())
                    {
                        // Indexes 0 and 1 are the update modes that download into the local cache,
                        // so a read-only cache cannot serve them. The mode is switched to index 3
                        // and the dialog closes without creating a task.
                        if ((UpdatePref.SelectedIndex == 0) || (UpdatePref.SelectedIndex == 1))
                        {
                            if (GlobalVariables.bIsLocalRepositoryReadOnly)
                            {
                                UpdatePref.SelectedIndex = 3;
                                DMMessageBox.Show("User does not have write permissions to the local cache folder.\nAuto Update will not be functional.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, true);
                                Logger.WriteToLog("User does not have write permissions to the local cache folder. Auto Update will not be functional.");
                                e.Handled = true;
                                this.Visibility = Visibility.Hidden;
                                bSettingsChanged = false;
                                return; 
                            }
                        }
                        createScheduledTask();
                    }
                    
                }
                else if (!(IsAnyReleaseSelectedForAutoUpdate()) && (bSettingsChanged))
                {

                    // Strips the domain prefix from the account name. For example, "CORP\\jdoe"
                    // becomes "jdoe", and the task is then named UPDATE_TASK_NAME + "_jdoe". The
                    // same reduction is used wherever the task is looked up, so the names match.
                    string sUserName = WindowsIdentity.GetCurrent().Name;
                    sUserName = sUserName.IndexOf("\\") == -1 ? sUserName : sUserName.Substring((sUserName.IndexOf("\\") + 1));
                    string args = "/Delete /F /TN \"" + Constants.UPDATE_TASK_NAME + "_" + sUserName + "\"";

                    // Administrators run schtasks through the UAC helper and other users run it
                    // directly. The same choice is made wherever schtasks or the batch file is
                    // started.
                    if (Utilities.IsUserAdministratorOnMachine())
                    {
                        Utilities.StartProcessWithUAC("Schtasks.exe", args, true);
                    }
                    else
                    {
                        Utilities.StartProcess("Schtasks.exe", args, true);
                    }
                }
                else if (bSettingsChanged)
                {
                    if ((UpdatePref.SelectedIndex == 0) || (UpdatePref.SelectedIndex == 1))
                    {
                        if (GlobalVariables.bIsLocalRepositoryReadOnly)
                        {
                            UpdatePref.SelectedIndex = 3;
                            DMMessageBox.Show("User does not have write permissions to the local cache folder.\nAuto Update will not be functional.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, true);
                            Logger.WriteToLog("User does not have write permissions to the repository. Auto Update will not be functional");
                            e.Handled = true;
                            this.Visibility = Visibility.Hidden;
                            bSettingsChanged = false;
                            return;
                        }
                    }
                    // Index 3 leaves the existing task untouched and closes the dialog.
                    if (UpdatePref.SelectedIndex == 3)
                    {
                        e.Handled = true;
                        this.Visibility = Visibility.Hidden;
                        bSettingsChanged = false;
                        return;
                    }

                    // Rewriting an existing task: SchTask.xml is written first, then the embedded
                    // batch file is saved beside it and run through cmd with the stripped user
                    // name as its only argument. Both files are then deleted.
                    if (CreateXmlForScheduledTask())
                    {
                        string content = GetScheduledTaskBatchFileContent();

                        if (!String.IsNullOrEmpty(content))
                        {
                            string sSpecialFolderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                            File.WriteAllText(Path.Combine(sSpecialFolderPath, "Taskedit.bat"), content);

                            string sUserName = WindowsIdentity.GetCurrent().Name;
                            sUserName = sUserName.IndexOf("\\") == -1 ? sUserName : sUserName.Substring((sUserName.IndexOf("\\") + 1));

                            string batFilePath = Path.Combine(sSpecialFolderPath, "Taskedit.bat");

                            // Produces /c ""<bat path>" "<user>"". The outer pair of quotes lets
                            // cmd keep the inner quoted path and argument intact when either
                            // contains spaces.
                            string strCmdParameters = "/c \"\"" + batFilePath + "\" \"" + sUserName + "\"\"";

                            if (Utilities.IsUserAdministratorOnMachine())
                            {
                                Utilities.StartProcessWithUAC("cmd.exe", strCmdParameters, true);
                            }
                            else
                            {
                                Utilities.StartProcess("cmd.exe", strCmdParameters, true);
                            }

                            string xmlfilepath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "SchTask.xml");
                            if (File.Exists(xmlfilepath))
                            {
                                File.SetAttributes(xmlfilepath, FileAttributes.Normal);
                                File.Delete(xmlfilepath);
                            }
                            if (File.Exists(batFilePath))
                            {
                                File.SetAttributes(batFilePath, FileAttributes.Normal);
                                File.Delete(batFilePath);
                            }

                        }

                    }
                    else
                    {
                        DMMessageBox.Show("An error occured while creating the scheduled task", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
                    }
                }


                e.Handled = true;
                this.Visibility = Visibility.Hidden;
                bSettingsChanged = false;
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("An error occured : " + ex.Message);
                Logger.WriteToLog("Details of error are : " + ex.StackTrace);
                DMMessageBox.Show("An error occured while saving preferences\n" + ex.Message, Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
            }
        }

        /// <summary>
        /// Only runs for weekly schedules. On a non-English UI culture ("ENU" is the English
        /// three-letter Windows name) the task is exported as XML and read by element names.
        /// Otherwise the verbose LIST output of schtasks is parsed by its English field labels.
        /// Both paths fill the time, day and week controls, and any failure is logged and reported
        /// in a message box.
        /// </summary>
        void ReadAndPopulateTaskValues()
        {
            if (!strScheduleType.ToLower().Equals("logon".ToLower()))
            {
                try
                {
                    CultureInfo installedCulture = CultureInfo.InstalledUICulture;
                    Logger.WriteToLog("User's OS Language is " + installedCulture.DisplayName);
                    if (installedCulture.ThreeLetterWindowsLanguageName.ToUpper() != "ENU")
                    {
                        Logger.WriteToLog("Reading task details from xml");
                        // Any earlier export is deleted first, because the command below appends
                        // (>>) to the file. A leftover copy would otherwise be read with the new
                        // export added to it.
                        string exportedTaskFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SchDwmTaskExport.xml");
                        if (File.Exists(exportedTaskFilePath))
                        {
                            Logger.WriteToLog("Deleting exported task file");
                            File.SetAttributes(exportedTaskFilePath, FileAttributes.Normal);
                            File.Delete(exportedTaskFilePath);
                        }
                        Logger.WriteToLog("Exporting task");
                        string sUserName = WindowsIdentity.GetCurrent().Name;
                        sUserName = sUserName.IndexOf("\\") == -1 ? sUserName : sUserName.Substring((sUserName.IndexOf("\\") + 1));

                        string strTaskname = Constants.UPDATE_TASK_NAME + "_" + sUserName;
                        string strSchtasks = "/query /XML /TN \"" + strTaskname + "\" >> \"" + exportedTaskFilePath + "\"";

                        Process schtasksProcess = new Process();
                        schtasksProcess.StartInfo.FileName = "cmd.exe";
                        schtasksProcess.StartInfo.Arguments = "/c schtasks.exe" + strSchtasks;
                        schtasksProcess.StartInfo.UseShellExecute = false;
                        schtasksProcess.StartInfo.RedirectStandardOutput = true;
                        schtasksProcess.StartInfo.RedirectStandardError = true;
                        schtasksProcess.StartInfo.CreateNoWindow = true;
                        schtasksProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        schtasksProcess.Start();
                        // WaitForExit makes sure the export file is complete before it is read.
                        schtasksProcess.WaitForExit();
                        schtasksProcess.Dispose();

                        Logger.WriteToLog("Task Exported");
                        if (File.Exists(exportedTaskFilePath))
                        {
                            XmlDocument doc = new XmlDocument();
                            Logger.WriteToLog("Reading task stream");
                            XmlTextReader reader;
                            using (StreamReader stream = new StreamReader(exportedTaskFilePath, true))
                            {
                                reader = new XmlTextReader(stream);
                                reader.DtdProcessing = DtdProcessing.Ignore;
                                reader.XmlResolver = null;
                                // Turning off namespace handling lets the plain XPath names below
                                // match elements even when the exported document declares a
                                // default namespace.
                                reader.Namespaces = false;
                                doc.Load(reader);
                            }

                            XmlNode startBoundaryNode = doc.SelectSingleNode("//StartBoundary");
                            if (startBoundaryNode != null && !string.IsNullOrEmpty(startBoundaryNode.InnerText))
                            {
                                string startbound = startBoundaryNode.InnerText;
                                // StartBoundary has the form date "T" time. Everything after the
                                // "T" is parsed as HH:mm:ss. For example, a time part of
                                // "14:05:00" gives 14:05, which is shown as 02:05 PM.
                                string timestr = startbound.Substring(startbound.IndexOf("T") + 1);
                                DateTime time = DateTime.ParseExact(timestr, "HH:mm:ss", CultureInfo.InvariantCulture);
                                SetTwentyFourHourTimeControlValues(time);
                            }

                            XmlNode weekinterval = doc.SelectSingleNode("//Task/Triggers/CalendarTrigger/ScheduleByWeek/WeeksInterval");
                            if (weekinterval != null && !string.IsNullOrEmpty(weekinterval.InnerText))
                            {
                                weekOccurTxtBox.Text = weekinterval.InnerText;
                            }

                            XmlNode daysOfWeek = doc.SelectSingleNode("//Task/Triggers/CalendarTrigger/ScheduleByWeek/DaysOfWeek");

                            if (daysOfWeek != null)
                            {
                                // Each child element of DaysOfWeek is named after a day, such as
                                // "Monday". SetDayControlValues accepts these full names.
                                XmlNodeList daylist = daysOfWeek.ChildNodes;
                                String[] days = new String[daylist.Count];

                                for (int j = 0; j < daylist.Count; j++)
                                {
                                    days[j] = daylist[j].Name;
                                }

                                SetDayControlValues(days);

                            }

                        }
                        // The export is removed again after reading, so it does not stay in the
                        // user's AppData folder.
                        if (File.Exists(exportedTaskFilePath))
                        {
                            Logger.WriteToLog("Deleting exported task file");
                            File.SetAttributes(exportedTaskFilePath, FileAttributes.Normal);
                            File.Delete(exportedTaskFilePath);
                        }
                    }
                    else
                    {
                        Logger.WriteToLog("Reading task details from task scheduler");
                        string sUserName = WindowsIdentity.GetCurrent().Name;
                        sUserName = sUserName.IndexOf("\\") == -1 ? sUserName : sUserName.Substring((sUserName.IndexOf("\\") + 1));
                        string strTaskname = Constants.UPDATE_TASK_NAME + "_" + sUserName;
                        string strSchtasks = "/query /v /fo LIST /tn \"" + strTaskname + "\"";
                        Process schtasksProcess = new Process();
                        schtasksProcess.StartInfo.FileName = "cmd.exe";
                        schtasksProcess.StartInfo.Arguments = "/c schtasks.exe" + strSchtasks;
                        schtasksProcess.StartInfo.UseShellExecute = false;
                        schtasksProcess.StartInfo.RedirectStandardOutput = true;
                        schtasksProcess.StartInfo.RedirectStandardError = true;
                        schtasksProcess.StartInfo.CreateNoWindow = true;
                        schtasksProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        schtasksProcess.Start();
                        schtasksProcess.WaitForExit();
                        // The output is read after WaitForExit. This works while the output is
                        // small, because the process can only finish once it has written all of it
                        // into the pipe buffer.
                        string output = schtasksProcess.StandardOutput.ReadToEnd();
                        schtasksProcess.Dispose();
                        string[] strLines = output.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                        Dictionary<String, String> taskDictionary = new Dictionary<String, String>();
                        for (int i = 0; i < strLines.Length; i++)
                        {
                            if (!string.IsNullOrEmpty(strLines[i]))
                            {
                                // Only five labelled lines are kept. The key is the text before
                                // the first ':' and the value is the text after it, trimmed, so
                                // "Start Time: 10:30:00 AM" gives key "Start Time" and value
                                // "10:30:00 AM". Add throws on a repeated key, and the outer catch
                                // reports that.
                                if ((strLines[i].IndexOf("Schedule Type:") >= 0) || (strLines[i].IndexOf("Days:") >= 0) || (strLines[i].IndexOf("Start Time:") >= 0) || (strLines[i].IndexOf("Months:") >= 0) || (strLines[i].IndexOf("Next Run Time:") >= 0))
                                {
                                    int index = strLines[i].IndexOf(":");
                                    string key = strLines[i].Substring(0, index).Trim();
                                    string value = strLines[i].Substring(index + 1).Trim();
                                    taskDictionary.Add(key, value);
                                }
                            }
                        }
                        if ((taskDictionary.Count > 0) && (taskDictionary.ContainsKey("Schedule Type")))
                        {
                            string schType = taskDictionary["Schedule Type"];
                            // Any schedule type other than "Weekly" means the task was changed
                            // outside this window. The user is told and the controls keep their
                            // current values.
                            if (schType == "Weekly")
                            {
                                if (taskDictionary.ContainsKey("Days"))
                                {
                                    string availableDays = taskDictionary["Days"];
                                    // The days arrive as comma-separated abbreviations. Existing
                                    // ticks are cleared first so that only the task's days remain
                                    // checked.
                                    string[] avlDay = availableDays.Split(',');
                                    ClearDaysSelection();
                                    SetDayControlValues(avlDay);
                                }
                                if (taskDictionary.ContainsKey("Start Time"))
                                {
                                    String timeStr = taskDictionary["Start Time"].Trim();
                                    if (timeStr != "N/A")
                                    {
                                        if (!string.IsNullOrEmpty(timeStr))
                                        {
                                            SetTimeControlValues(timeStr);
                                        }
                                    }
                                    else
                                    {
                                        // When the start time is "N/A", the time is taken from the
                                        // next run time instead. The text after the first space
                                        // (the date) is kept, giving something like "10:30:00 AM".
                                        string nextRunTime = taskDictionary["Next Run Time"];
                                        string nextRunTimeWithoutDate = nextRunTime.Substring(nextRunTime.IndexOf(" ") + 1);
                                        if (!string.IsNullOrEmpty(nextRunTimeWithoutDate.Trim()) && nextRunTimeWithoutDate != "N/A")
                                        {
                                            SetTimeControlValues(nextRunTimeWithoutDate);
                                        }
                                    }
                                }
                                if (taskDictionary.ContainsKey("Months"))
                                {
                                    // The week interval is the word between the first and second
                                    // spaces of this field. For example, "Every 2 week(s)" yields
                                    // "2".
                                    string weeksInterval = taskDictionary["Months"];
                                    int spaceIndex1 = weeksInterval.IndexOf(" ");
                                    int spaceIndex2 = weeksInterval.IndexOf(" ", spaceIndex1 + 1);
                                    string weekNum = weeksInterval.Substring(spaceIndex1 + 1, spaceIndex2 - spaceIndex1 - 1);
                                    weekOccurTxtBox.Text = weekNum;
                                }
                            }
                            else
                            {
                                DMMessageBox.Show("It seems that you have modified the scheduler settings.\n It is recommended to use Task Scheduler to configure your scheduler.\n Scheduling from Download Manager will overwrite you existing scheduler settings", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, true);

                            }

                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.WriteToLog("ReadAndPopulateTaskValues: " + e.Message);
                    DMMessageBox.Show("An error occured when reading task details from Task Scheduler", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, true);

                }

            }
        }

        /// <summary>
        /// Expects "h:mm:ss AM" style text. For "10:30:00 AM", the hour "10" lies before the first
        /// ':' and the minute "30" lies between the colons. The two letters after the first space
        /// pick index 0 for AM or 1 for PM, and any other text leaves the AM/PM box as it was.
        /// Parse errors are only logged.
        /// </summary>
        private void SetTimeControlValues(String argTime)
        {
            Logger.WriteToLog("Setting time control values : " + argTime);

            try
            {
                int firstIndex = argTime.IndexOf(':');
                int secondIndex = argTime.IndexOf(':', firstIndex + 1);

                string hourStr = argTime.Substring(0, firstIndex);
                string minStr = argTime.Substring(firstIndex + 1, secondIndex - firstIndex - 1);

                timeHour.Text = hourStr;
                timeMin.Text = minStr;

                string amORpm = argTime.Substring(argTime.IndexOf(" ") + 1, 2);
                if (amORpm.Equals("AM"))
                {
                    timeBox.SelectedIndex = 0;
                }
                else if (amORpm.Equals("PM"))
                {
                    timeBox.SelectedIndex = 1;
                }
            }
            catch (Exception e)
            {
                Logger.WriteToLog("An error occured while setting time control values. Details of error are:" + e.Message);
                Logger.WriteToLog("Stack Trace for the exception is " + e.StackTrace);
            }
        }

        /// <summary>
        /// Fills the 12-hour controls from a time of day. For example, 14:05:00 formats as
        /// "02:05:00 PM", giving hour "02" and minute "05". The 24-hour hour "14" is 12 or more, so
        /// PM (index 1) is chosen. The AM/PM choice uses the 24-hour hour, so it does not depend on
        /// the culture's AM/PM designators.
        /// </summary>
        private void SetTwentyFourHourTimeControlValues(DateTime argTime)
        {
            try
            {
                string time24 = argTime.ToString("HH:mm:ss tt", System.Globalization.CultureInfo.CurrentCulture);
                string argTimeStr = argTime.ToString("hh':'mm':'ss tt", System.Globalization.CultureInfo.CurrentCulture);
                Logger.WriteToLog("Formatted time settings are : " + argTimeStr);

                int firstIndex = argTimeStr.IndexOf(':');
                int secondIndex = argTimeStr.IndexOf(':', firstIndex + 1);

                string hourStr = argTimeStr.Substring(0, firstIndex);
                string minStr = argTimeStr.Substring(firstIndex + 1, secondIndex - firstIndex - 1);

                timeHour.Text = hourStr;
                timeMin.Text = minStr;

                string sHour = time24.Substring(0, 2);
                int hour;
                if (int.TryParse(sHour, out hour))
                {
                    if (hour >= 12)
                    {
                        timeBox.SelectedIndex = 1;
                    }
                    else
                    {
                        timeBox.SelectedIndex = 0;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.WriteToLog("An error occured while setting time control values. Details of error are:" + e.Message);
                Logger.WriteToLog("Stack Trace for the exception is " + e.StackTrace);
            }
        }
        /// <summary>
        /// Ticks the day checkbox for each name, matched without regard to case after trimming.
        /// Both three-letter forms ("MON") and full names ("Monday") are accepted, and unknown
        /// names are ignored. Boxes are only ever checked here, never cleared.
        /// </summary>
        private void SetDayControlValues(String[] daysOfWeek)
        {
            Logger.WriteToLog("Setting Days control values : " + daysOfWeek.ToString());
            try
            {
                foreach (String day in daysOfWeek)
                {
                    switch (day.ToUpper().Trim())
                    {
                        case "MON":
                        case "MONDAY":
                            Monday.IsChecked = true;
                            break;
                        case "TUE":
                        case "TUESDAY":
                            Tuesday.IsChecked = true;
                            break;
                        case "WED":
                        case "WEDNESDAY":
                            Wednesday.IsChecked = true;
                            break;
                        case "THU":
                        case "THURSDAY":
                            Thursday.IsChecked = true;
                            break;
                        case "FRI":
                        case "FRIDAY":
                            Friday.IsChecked = true;
                            break;
                        case "SAT":
                        case "SATURDAY":
                            Saturday.IsChecked = true;
                            break;
                        case "SUN":
                        case "SUNDAY":
                            Sunday.IsChecked = true;
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.WriteToLog("An error occured while setting days control values. Details of error are:" + e.Message);
                Logger.WriteToLog("Stack Trace for the exception is " + e.StackTrace);
            }
        }

        /// <summary>
        /// Unchecking fires each box's Unchecked handler, which also removes that day's value from
        /// daysCheckedValues.
        /// </summary>
        private void ClearDaysSelection()
        {
            Monday.IsChecked = false;
            Tuesday.IsChecked = false;
            Wednesday.IsChecked = false;
            Thursday.IsChecked = false;
            Friday.IsChecked = false;
            Saturday.IsChecked = false;
            Sunday.IsChecked = false;
        }

        /// <summary>
        /// Returns true when at least one dynamic release checkbox is ticked. An empty list gives
        /// false.
        /// </summary>
        private bool IsAnyReleaseSelectedForAutoUpdate()
        {
            bool bIsRelSlctd = false;
            for (int i = 0; i < InstChbList.Count; i++)
            {
                if (InstChbList[i].IsChecked == true)
                {
                    bIsRelSlctd = true;
                }
            }

            return bIsRelSlctd;
        }
        private void maximiseclick(object sender, RoutedEventArgs e)
        {

            this.WindowState = System.Windows.WindowState.Maximized;

        }
        /// <summary>
        /// Only overwrites a value that already exists and never creates one. Values that
        /// GetValuesFromRegistry has not created first are silently left unwritten.
        /// </summary>
        public void UpdateRegistryValue(String registryString, String newValue, RegistryValueKind objKind)
        {
            object objValue = dwmRegistryKey.GetValue(registryString);
            if (objValue != null)
            {
                dwmRegistryKey.SetValue(registryString, newValue, objKind);
            }
        }
        private void minimize_click(object sender, RoutedEventArgs e)
        {

            this.WindowState = System.Windows.WindowState.Minimized;

        }
        private void close_click(object sender, RoutedEventArgs e)
        {

            this.Hide();

        }
        /// <summary>
        /// Copies the cached preferences into the controls. The two install checkboxes are only set
        /// when their value is "1" and are never cleared here. The schedule combo gets index 1 for
        /// "logon" and 0 otherwise.
        /// </summary>
        public void loadvalueinPerfGui()
        {

            wPreferences.txtCachePath.Text = strLocalCache;
            wPreferences.valFreeSpace.Content = Utilities.getFreeDiskSpace(strLocalCache);
            String installOnCompletion = Preferences.GetInstance().INSTALLONCOMPLETION;
            if (installOnCompletion.Equals("1"))
            {
                wPreferences.ChkBoxInstallOnComp.IsChecked = true;

            }
          
            String silentInstallMode = Preferences.GetInstance().SILENTINSTALLMODE;
            if (silentInstallMode.Equals("1"))
            {
                wPreferences.ChkBoxSilentInstall.IsChecked = true;
            }
            if (wPreferences.strScheduleType.Equals("logon"))
            {
                ScheduleBox.SelectedIndex = 1;

            }
            else
            {
                ScheduleBox.SelectedIndex = 0;
            }



        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {

            HandleBrowseButtonClickEvent();
           
        }

        /// <summary>
        /// Shows a folder picker starting at the current cache. Picking the current folder again
        /// changes nothing. An existing folder goes straight to ValidateNewRepository. A missing
        /// folder is created after the user agrees and then validated. Because the folder then
        /// exists, ValidateNewRepository treats it as found rather than newly created and asks
        /// whether to create a repository in it.
        /// </summary>
        private void HandleBrowseButtonClickEvent()
        {
            newRepositoryPath = string.Empty;
            isRepositoryChanged = false;
            BrowseFolderDialog fd = new BrowseFolderDialog(Preferences.GetInstance().LOCALCACHE);

            fd.Description = "Select a folder to extract to:";
            fd.ShowNewFolderButton = true;
            fd.ShowEditBox = true;
            fd.ShowFullPathInEditBox = true;
            fd.RootFolder = System.Environment.SpecialFolder.MyComputer;
            System.Windows.Forms.DialogResult result = fd.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {

                string selectedPath = fd.SelectedPath;
                if (System.IO.Directory.Exists(selectedPath))
                {
                    if (Utilities.CheckIfDirectoriesAreSame(strLocalCache, selectedPath))
                    {
                        return;
                    }
                    ValidateNewRepository(selectedPath);

                }
                else
                {
                    if (DMMessageBox.Show("The specified directory does not exists. Do you want to create it ?",
                        Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.YesNo, DMMessageBoxImage.Question, true) == MessageBoxResult.Yes)
                    {
                        try
                        {
                            System.IO.Directory.CreateDirectory(selectedPath);
                            ValidateNewRepository(selectedPath);
                        }
                        catch (Exception exception)
                        {
                            DMMessageBox.Show("Unable to create a directory. Please check if sufficient permissions are available.",
                                Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
                            Logger.WriteToLog("HandleBrowseButtonClickEvent: " + exception.Message);

                        }

                    }
                }
            }
        }


        /// <summary>
        /// Rebuilds the release checkboxes from PrefInstReleaseList, then ticks those whose text is
        /// in InstChbCheckedList. Ticking fires DynCheckBox_Checked, which writes "1" again for
        /// values that are already "1". The panel is not cleared here. The tab handler clears it
        /// when the user leaves the Updates tab.
        /// </summary>
        private void GetInstalledReleases()
        {


            int prefInstRelListCount = PrefInstReleaseList.Count;

            InstChbList.Clear();

            for (int i = 0; i < prefInstRelListCount; i++)
            {
                ReleaseDataItem dataItem = PrefInstReleaseList[i];
                String packageName = dataItem.PackageName;
                createInstChkbox(packageName, dataItem.Version);

            }



            if (InstChbCheckedList.Count == 0)
            {
                for (int j = 0; j < InstChbList.Count; j++)
                {
                    InstChbList[j].IsChecked = false;
                }
            }
            else
            {

                for (int i = 0; i < InstChbCheckedList.Count; i++)
                {
                    for (int j = 0; j < InstChbList.Count; j++)
                    {

                        String strChbContent = InstChbList[j].Content.ToString();
                        if (InstChbCheckedList[i] == strChbContent)
                        {
                            InstChbList[j].IsChecked = true;
                            break;
                        }
                    }
                }
            }

            return;


        }
        /// <summary>
        /// The checkbox text "Name (Version)" is the only link back to the release.
        /// getGuidfromProductName rebuilds the same text to find the GUID, so both places must
        /// format it identically.
        /// </summary>
        private void createInstChkbox(String pkgName, String version)
        {
            CheckBox checkboxchild = new CheckBox();
            checkboxchild.Content = pkgName + " (" + version + ")";
            checkboxchild.Foreground = new SolidColorBrush(Colors.White);
            checkboxchild.FontFamily = new FontFamily("Segoe UI");
            checkboxchild.Checked += new RoutedEventHandler(DynCheckBox_Checked);
            checkboxchild.Unchecked += new RoutedEventHandler(DynCheckBox_Unchecked);
            checkboxchild.Style = (Application.Current.Resources["StyleDynamicChkBox"] as Style);


            InstRelPanel.Children.Add(checkboxchild);
            InstChbList.Add(checkboxchild);


        }

        /// <summary>
        /// Turns the checkbox text back into a release GUID and sets that GUID's notify value to
        /// "1". A value is written only when a value with that GUID name exists, so releases
        /// missing from the notify key are not added.
        /// </summary>
        private void DynCheckBox_Checked(object sender, RoutedEventArgs e)
        {


            CheckBox checkbox = sender as CheckBox;

            String strTitle = checkbox.Content.ToString();

            String sGUID = getGuidfromProductName(strTitle);


            String[] valueNames = dwmNotifyKey.GetValueNames();

            foreach (String regName in valueNames)
            {

                if (sGUID == regName)
                {
                    UpdateNotifyRegistryValue(regName, "1", RegistryValueKind.String);
                    break;
                }

            }


            return;

        }
        /// <summary>
        /// The counterpart of DynCheckBox_Checked: it writes "0" for the release's GUID value,
        /// again only when that value exists.
        /// </summary>
        private void DynCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {

            CheckBox checkbox = sender as CheckBox;

            String strTitle = checkbox.Content.ToString();

            String sGUID = getGuidfromProductName(strTitle);


            String[] valueNames = dwmNotifyKey.GetValueNames();

            foreach (String regName in valueNames)
            {

                if (sGUID == regName)
                {
                    UpdateNotifyRegistryValue(regName, "0", RegistryValueKind.String);

                    break;

                }

            }


            return;

        }
        
        /// <summary>
        /// A folder counts as a cache folder when the given path to its cache info file exists.
        /// Only the file's presence is checked.
        /// </summary>
        public bool IsAvalidLocalCacheFolder(String slocalRepositoryFilePath)
        {
            bool bResult;
            bResult = File.Exists(slocalRepositoryFilePath);

            return bResult;
        }

        /// <summary>
        /// Accepts a new cache folder in one of three cases. A folder that holds the info file is
        /// adopted, with its write permission recorded in bIsLocalRepositoryReadOnly. A folder that
        /// existed without the file becomes a repository after the user agrees and write access is
        /// confirmed. A folder just created here gets the info file straight away. A refusal or a
        /// failure puts the old path back in the text box. strLocalCache only changes when
        /// isRepositoryChanged ends up true.
        /// </summary>
        private void ValidateNewRepository(String newLocalRepository )
        {
            isRepositoryChanged = false;
            bool bIsNewFolderCreated = false;

            if (!Directory.Exists(newLocalRepository))
            {
                if (DMMessageBox.Show("The specified directory does not exists. Do you want to create it ?",
                   Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.YesNo, DMMessageBoxImage.Question, true) ==
                          MessageBoxResult.Yes)
                {
                    try
                    {
                        Directory.CreateDirectory(newLocalRepository);
                        bIsNewFolderCreated = true;
                    }
                    catch (Exception exception)
                    {
                        DMMessageBox.Show("Unable to create a directory. Please check if sufficient permissions are available.",
                            Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
                        Logger.WriteToLog("ValidateNewRepository: " + exception.Message);
                        txtCachePath.Text = strLocalCache;

                        return;
                    }

                }
                else
                {
                    txtCachePath.Text = strLocalCache;
 
                    return;
                }

            }


            String cacheInfoXmlPath = Path.Combine(newLocalRepository, Constants.LOCAL_CACHE_INFO_FILE_NAME);

            if (IsAvalidLocalCacheFolder(cacheInfoXmlPath))
            {
                if (Utilities.CheckIfUserHasWritePermissions(newLocalRepository))
                {
                    GlobalVariables.bIsLocalRepositoryReadOnly = false;
                }
                else
                {
                    DMMessageBox.Show("You do not have sufficient privileges to write to this folder.\nYou will not be able to download any media to this location.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Information, true);
                    GlobalVariables.bIsLocalRepositoryReadOnly = true;
                    txtCachePath.Focus();
                }
                // The repository tag in the main XML is replaced before the path is stored. The
                // path is passed by ref, so the stored path is whatever that call leaves in
                // newLocalRepository.
                XMLProcessing.CheckAndReplaceRepositoryTag(Utilities.GetMainXmlFileObj(), ref newLocalRepository);
                Preferences.GetInstance().LOCALCACHE = newLocalRepository;
                // UpdateRegistryValue only overwrites an existing value. Registry value names
                // ignore case, so this updates the "LocalCache" value created at startup.
                Preferences.GetInstance().UpdateRegistryValue("LOCALCACHE", newLocalRepository, RegistryValueKind.String);
                wPreferences.txtCachePath.Text = Preferences.GetInstance().strLocalCache;
                wPreferences.valFreeSpace.Content = Utilities.getFreeDiskSpace(newLocalRepository);
                isRepositoryChanged = true;
            }
            else 
                
                if(!bIsNewFolderCreated)
                {
                    if (DMMessageBox.Show("The selected location does not contain a valid repository. Do you want to create a new repository ? ",
                    Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.YesNo, DMMessageBoxImage.Question, true) ==
                       MessageBoxResult.Yes)
                    {
                        if (Utilities.CheckIfUserHasWritePermissions(newLocalRepository))
                        {
                            CreateLocalCacheInfoXml(newLocalRepository);
                            txtCachePath.Text = newLocalRepository;
                            Preferences.GetInstance().UpdateRegistryValue("LOCALCACHE", newLocalRepository, RegistryValueKind.String);
                            wPreferences.valFreeSpace.Content = Utilities.getFreeDiskSpace(newLocalRepository);
                            isRepositoryChanged = true;
                            GlobalVariables.bIsLocalRepositoryReadOnly = false;
                        }
                        else
                        {
                            DMMessageBox.Show("You do not have write permissions on the selected cache location. \nPlease select a different location.", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
                            txtCachePath.Focus();
                            return;
                        }
                    }
                    else
                    {
                       txtCachePath.Text = strLocalCache;
                    }
                }
                else
                {
                    GlobalVariables.bIsLocalRepositoryReadOnly = false;
                    CreateLocalCacheInfoXml(newLocalRepository);
                    txtCachePath.Text = newLocalRepository;
                    Preferences.GetInstance().UpdateRegistryValue("LOCALCACHE", newLocalRepository, RegistryValueKind.String);
                    wPreferences.valFreeSpace.Content = Utilities.getFreeDiskSpace(newLocalRepository);
                    isRepositoryChanged = true;
                }

            if (isRepositoryChanged)
            {
                strLocalCache = newLocalRepository;
            }

         
        }

        /// <summary>
        /// After the user confirms, deletes the stored credential. Only on success are the cached
        /// user name and password cleared and the user marked as not authenticated. The main window
        /// then treats the user as signed out.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            if (DMMessageBox.Show("This will clear the stored credentials for the user : " + GlobalVariables.Username + "\nDownload Manager will switch to local mode if you are in internet mode currently.\nAre you sure you want to proceed ?", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.YesNo, DMMessageBoxImage.Information, true) == MessageBoxResult.Yes)
            {
                bool successfulResult = CredentialManager.DeleteCredentials(Constants.CREDENTIAL_MANAGER_KEY);
                if (successfulResult)
                {
                    GlobalVariables.Username = null;
                    GlobalVariables.Password = null;
                    MainWindow.isUserAuthenticated = false;
                }
                else
                {
                    DMMessageBox.Show("Not able to obtain or clear credential. Refer user guide for troubleshooting", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
                }


            }
        }

       
        /// <summary>
        /// Keeps the cached flag, the registry value and the checkbox in step. combo_select_change
        /// also ticks or clears this box, so choosing an update mode writes this value too.
        /// </summary>
        private void ChkBoxInstallOnComp_Checked(Object sender, RoutedEventArgs e)
        {
            Preferences.GetInstance().INSTALLONCOMPLETION = "1";

            Preferences.GetInstance().UpdateRegistryValue("InstallOnCompletion", "1", RegistryValueKind.String);
            wPreferences.ChkBoxInstallOnComp.IsChecked = true;

        }
        private void ChkBoxInstallOnComp_Unchecked(Object sender, RoutedEventArgs e)
        {
            Preferences.GetInstance().INSTALLONCOMPLETION = "0";

            Preferences.GetInstance().UpdateRegistryValue("InstallOnCompletion", "0", RegistryValueKind.String);
            wPreferences.ChkBoxInstallOnComp.IsChecked = false;

        }
        private void ChkBoxSilentInstall_Checked(Object sender, RoutedEventArgs e)
        {
            Preferences.GetInstance().SILENTINSTALLMODE = "1";
            Preferences.GetInstance().UpdateRegistryValue("SilentInstallMode", "1", RegistryValueKind.String);


        }
        private void ChkBoxSilentInstall_Unchecked(Object sender, RoutedEventArgs e)
        {
            Preferences.GetInstance().SILENTINSTALLMODE = "0";
            Preferences.GetInstance().UpdateRegistryValue("SilentInstallMode", "0", RegistryValueKind.String);

        }

        /// <summary>
        /// Runs in this order. Group policy is applied first, so disabled controls stay disabled.
        /// The notify key is read before the Updates tab needs it. Setting the schedule combo fires
        /// its change handler while bLoadingCompleted is still false, so no change is recorded.
        /// SearchTask then decides whether the existing task is read back. bLoadingCompleted only
        /// becomes true when a task was found.
        /// </summary>
        private void wPreferences_Loaded(object sender, RoutedEventArgs e)
        {
            bSettingsChanged = false;
            bLoadingCompleted = false;
            ConfigureAutoUpdateBasedOnGroupPolicy();
            oldRepositoryPath = strLocalCache;
            this.MouseLeftButtonDown += delegate { this.DragMove(); };
            ReadNotifyFromRegistry();
            if (strScheduleType.ToLower().Equals("logon"))
            { ScheduleBox.SelectedIndex = 1;

            
            }
            else
            {
                ScheduleBox.SelectedIndex = 0;
            }
            SearchTask();
            if (taskExists)
            {
                ReadAndPopulateTaskValues();
                bLoadingCompleted = true;


            }

        }

        /// <summary>
        /// Creates the info file with an empty PRODUCTS root, only when none exists. An existing
        /// file is never overwritten.
        /// </summary>
        private void CreateLocalCacheInfoXml(String localCacheInfoXmlDestFolder)
        {

            XmlDocument xmlDoc = new XmlDocument();
            String localCacheInfoXmlPath = Path.Combine(localCacheInfoXmlDestFolder, Constants.LOCAL_CACHE_INFO_FILE_NAME);
           
            if (!System.IO.File.Exists(localCacheInfoXmlPath))
            {

                    XmlElement xmlRoot;
                    xmlRoot = xmlDoc.CreateElement("PRODUCTS");
                    xmlDoc.AppendChild(xmlRoot);
                    xmlDoc.Save(localCacheInfoXmlPath);
                
            }
        }

        private void wPreferences_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // One Preferences window serves the whole run: hide it, it is shown again.
            e.Cancel = true;
            this.Hide();
        }

        private void txtCachePath_KeyUp_1(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ValidateNewRepository(txtCachePath.Text);
            }
        }

        /// <summary>
        /// Opens the sign-in dialog with the save option hidden and forced on, so credentials
        /// entered there are always stored.
        /// </summary>
        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            objAuthWindowinPref = new AuthWindow();
            objAuthWindowinPref.CredSave.Visibility = Visibility.Collapsed;
            objAuthWindowinPref.CredSave.IsChecked = true;
            objAuthWindowinPref.tAuthWindowMsg.Text = "Enter Minelix login details and click OK to store in Windows Credential Manager.";
            objAuthWindowinPref.ShowDialog();

        }

        /// <summary>
        /// Opens the Internet Options control panel applet at a fixed tab index through rundll32.
        /// </summary>
        private void btnProxy_Click(object sender, RoutedEventArgs e)
        {

            Utilities.StartProcess("rundll32.exe", "shell32.dll,Control_RunDLL inetcpl.cpl,,4", true);
        }


        /// <summary>
        /// Each update mode shows its description, enables or disables the release and schedule
        /// groups, and saves its name through updateModeVal and the registry. Ticking or clearing
        /// the install checkbox runs its handler, which stores InstallOnCompletion. getUpdateMode
        /// relies on that flag to tell Download from DownloadAndInstall. Any selection marks the
        /// settings as changed, including selections made by getUpdateMode.
        /// </summary>
        private void combo_select_change(object sender, SelectionChangedEventArgs e)
        {

            bSettingsChanged = true;
            if (updateModeItem1.IsSelected)
            {
                modeDescrLabel.Content = "Downloads the latest updates for selected packages";
                ReleaseGrpBox.IsEnabled = true;
                ScheduleGrpBox.IsEnabled = true;
                Preferences.GetInstance().updateModeVal = "Download";
                UpdateRegistryValue("UpdateMode", "Download", RegistryValueKind.String);
                wPreferences.ChkBoxInstallOnComp.IsChecked = false;

            }
            else if (updateModeItem2.IsSelected)
            {
                modeDescrLabel.Content = "Downloads & Installs the latest updates for selected packages";
                wPreferences.ChkBoxInstallOnComp.IsChecked = true;
                ReleaseGrpBox.IsEnabled = true;
                ScheduleGrpBox.IsEnabled = true;
                Preferences.GetInstance().updateModeVal = "DownloadAndInstall";
                UpdateRegistryValue("UpdateMode", "DownloadAndInstall", RegistryValueKind.String);

            }
            else if (updateModeItem3.IsSelected)
            {
                modeDescrLabel.Content = "Notifies about the latest updates for selected packages";
                ReleaseGrpBox.IsEnabled = true;
                ScheduleGrpBox.IsEnabled = true;
                Preferences.GetInstance().updateModeVal = "Notify";
                UpdateRegistryValue("UpdateMode", "Notify", RegistryValueKind.String);

            }
            else if (updateModeItem4.IsSelected)
            {
                modeDescrLabel.Content = "Deactivates automatic updates ";
                ReleaseGrpBox.IsEnabled = false;
                ScheduleGrpBox.IsEnabled = false;
                Preferences.GetInstance().updateModeVal = "DoNothing";
                UpdateRegistryValue("UpdateMode", "DoNothing", RegistryValueKind.String);

            }


        }

        /// <summary>
        /// Keeps the release list pinned to the bottom as checkboxes are added, unless the user has
        /// scrolled up.
        /// </summary>
        private void InstRelScrollViewer_ScrollChanged_1(object sender, ScrollChangedEventArgs e)
        {

            if (e.ExtentHeightChange == 0)
            {   // Content unchanged : user scroll event
                if (InstRelScrollViewer.VerticalOffset == InstRelScrollViewer.ScrollableHeight)
                {   // Scroll bar is in bottom
                    // Set auto-scroll mode
                    AutoScroll = true;
                }
                else
                {   // Scroll bar isn't in bottom
                    // Unset auto-scroll mode
                    AutoScroll = false;
                }
            }


            if (AutoScroll && e.ExtentHeightChange != 0)
            {   // Content changed and auto-scroll mode set
                // Autoscroll
                InstRelScrollViewer.ScrollToVerticalOffset(InstRelScrollViewer.ExtentHeight);
            }
        }


        /// <summary>
        /// Connects to Task Scheduler as the current user and gathers every registered task under
        /// the root folder, including subfolders. traverseList then sets taskExists. The edit
        /// button is only shown when the task exists, and the settings group is shown either way.
        /// The service and root folder COM objects are released at the end.
        /// </summary>
        private void SearchTask()
        {
            var service = new TaskScheduler.TaskScheduler();
            service.Connect(Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            var tasks = new List<IRegisteredTask>();
            var folder = service.GetFolder(@"\");

            CollectTasks(folder, tasks);

            traverseList(tasks);
            if (taskExists)
            {

                SettingsGrpBox.Visibility = Visibility.Visible;
                EditSchedBtn.Visibility = Visibility.Visible;
            }
            else
            {

                SettingsGrpBox.Visibility = Visibility.Visible;
                EditSchedBtn.Visibility = Visibility.Hidden;

            }
            Marshal.ReleaseComObject(service);
            Marshal.ReleaseComObject(folder);

        }
        /// <summary>
        /// Compares each task name with UPDATE_TASK_NAME + "_" + user name, ignoring case. It stops
        /// at the first match with taskExists true, and each earlier non-match sets it false. With
        /// no tasks the loop never runs and taskExists keeps its previous value. Tasks that do not
        /// match are released one by one.
        /// </summary>
        void traverseList(List<IRegisteredTask> tasks)
        {


            int taskCount = tasks.Count;


            String taskName = "";

            string sUserName = WindowsIdentity.GetCurrent().Name;
            sUserName = sUserName.IndexOf("\\") == -1 ? sUserName : sUserName.Substring((sUserName.IndexOf("\\") + 1));

            string strTaskname = Constants.UPDATE_TASK_NAME + "_" + sUserName;

            for (int i = 0; i < taskCount; i++)
            {
                IRegisteredTask regTask = tasks[i];
                taskName = regTask.Name;
                if (taskName.ToLower().Equals(strTaskname.ToLower()))
                {

                    taskExists = true;
                    return;

                }
                else
                {
                    taskExists = false;
                }


                Marshal.ReleaseComObject(regTask);

            }


        }

        /// <summary>
        /// Adds every task in the folder, then recurses into each subfolder, so tasks are listed
        /// depth-first. Both enumerations pass flag value 1.
        /// </summary>
        private void CollectTasks(ITaskFolder folder, List<IRegisteredTask> tasks)
        {

            foreach (IRegisteredTask t in folder.GetTasks(1))
            {
                tasks.Add(t);
            }
            foreach (ITaskFolder f in folder.GetFolders(1))
                CollectTasks(f, tasks);
        }


        /// <summary>
        /// Builds the schtasks /D argument in Sunday-to-Saturday order. For example, Sunday and
        /// Monday give " /D SUN,MON" once the trailing comma is dropped. With no day ticked, the
        /// removal drops the trailing space instead, leaving " /D".
        /// </summary>
        private string GetDaysArgumentForScheduledTask()
        {
            String result = " /D ";
            if (Sunday.IsChecked == true)
            {
                result += "SUN,";
            }
            if (Monday.IsChecked == true)
            {
                result += "MON,";
            }
            if (Tuesday.IsChecked == true)
            {
                result += "TUE,";
            }
            if (Wednesday.IsChecked == true)
            {
                result += "WED,";
            }
            if (Thursday.IsChecked == true)
            {
                result += "THU,";
            }
            if (Friday.IsChecked == true)
            {
                result += "FRI,";
            }
            if (Saturday.IsChecked == true)
            {
                result += "SAT,";
            }


            result = result.Remove(result.Length - 1);


            return result;
        }

        /// <summary>
        /// Writes SchTask.xml and registers it with schtasks /Create under the per-user task name,
        /// elevated for administrators. The finally block deletes the XML whether registration
        /// succeeded, failed or threw.
        /// </summary>
        private void createScheduledTask()
        {


            try
            {
                string sUserName = WindowsIdentity.GetCurrent().Name;
                sUserName = sUserName.IndexOf("\\") == -1 ? sUserName : sUserName.Substring((sUserName.IndexOf("\\") + 1));
                String strSchtasksArgs = "/Create /TN \"" + Constants.UPDATE_TASK_NAME + "_" + sUserName + "\" /xml ";
               
                if (CreateXmlForScheduledTask())
                {
                    string sSpecialFolderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                    strSchtasksArgs = strSchtasksArgs + "\"" + Path.Combine(sSpecialFolderPath, "SchTask.xml");
                   
                    if (Utilities.IsUserAdministratorOnMachine())
                    {
                        Utilities.StartProcessWithUAC("SCHTASKS.exe", strSchtasksArgs, true);
                    }
                    else
                    {
                        Utilities.StartProcess("SCHTASKS.exe", strSchtasksArgs, true);
                    }
                }
                else
                {
                    DMMessageBox.Show("Failed to create scheduled task", Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
                }
              
            }
            catch (Exception exception)
            {
                DMMessageBox.Show(exception.Message, Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error, true);
            }
            finally
            {
                string xmlfilepath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "SchTask.xml");

                if (File.Exists(xmlfilepath))
                {
                    File.SetAttributes(xmlfilepath, FileAttributes.Normal);
                    File.Delete(xmlfilepath);
                }
            }

        }

        /// <summary>
        /// Returns the embedded task template. A weekly schedule uses the calendar template, and
        /// "logon" uses the logon-trigger template. The choice must match the one in
        /// CreateXmlForScheduledTask, which edits nodes that exist only in the matching template.
        /// </summary>
        public string GetScheduledTaskXmlContent()
        {
           string content = string.Empty;
            if (!strScheduleType.ToLower().Equals("logon"))
            {
                using (Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("downloadManager.SchTask.xml"))
                {
                    using (StreamReader sr = new StreamReader(stream))
                    {
                        content = sr.ReadToEnd();

                    }
                }
            }
            else
            {
                using (Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("downloadManager.SchTasklogon.xml"))
                {
                    using (StreamReader sr = new StreamReader(stream))
                    {
                        content = sr.ReadToEnd();

                    }
                }

            }
            return content;

        }
        /// <summary>
        /// Reads the embedded batch file that rewrites an existing task. btnOK_Click saves it next
        /// to SchTask.xml and passes it the stripped user name.
        /// </summary>
        public string GetScheduledTaskBatchFileContent()
        {

            string content = string.Empty;
            using (Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("downloadManager.Taskedit.bat"))
            {
                using (StreamReader sr = new StreamReader(stream))
                {
                    content = sr.ReadToEnd();
                }
            }

            return content;


        }
        /// <summary>
        /// Fills the embedded template from the controls and saves it as SchTask.xml in AppData. It
        /// returns false, after logging, on any exception, including a template node that is
        /// missing and so gives a NullReferenceException on assignment. The weekly and logon
        /// branches set different nodes.
        /// </summary>
        public bool CreateXmlForScheduledTask()
        {
            bool bResult = true;
            try
            {
                string sSpecialFolderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);

                string xmlfilepath = Path.Combine(sSpecialFolderPath, "SchTask.xml");
                // A stale file from an earlier run is removed so that a failed save cannot leave
                // old settings to be registered.
                if (File.Exists(xmlfilepath))
                {
                    File.SetAttributes(xmlfilepath, FileAttributes.Normal);
                    File.Delete(xmlfilepath);
                }


                string xmlString = GetScheduledTaskXmlContent();
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xmlString);

                if (!strScheduleType.ToLower().Equals("logon"))
                {
                    string workingDirectory = Utilities.GetDirectoryFromFilePath(System.Reflection.Assembly.GetExecutingAssembly().Location);
                    // Mapped drive letters in the program's folder are resolved to their UNC form,
                    // so the task refers to the share itself rather than a drive letter.
                    workingDirectory = MappedDriveResolver.ResolveToUNC(workingDirectory);
                    string dwmUpdateCheckPath = Path.Combine(workingDirectory, "DwmUpdatecheck.exe");

                    XmlNode command = doc.SelectSingleNode("//Actions/Exec/Command");
                    command.InnerText = dwmUpdateCheckPath;
                    XmlNode workDir = doc.SelectSingleNode("//Actions/Exec/WorkingDirectory");
                    workDir.InnerText = workingDirectory;

                    XmlNode weekinterval = doc.SelectSingleNode("//WeeksInterval");
                    weekinterval.InnerText = weekOccurTxtBox.Text;

                    XmlNode daysOfWeek = doc.SelectSingleNode("//DaysOfWeek");



                    // Day elements are appended in Sunday-to-Saturday order, one for each ticked
                    // box, under the template's DaysOfWeek node.
                    if (Sunday.IsChecked == true)
                    {
                        XmlElement sundayEle = doc.CreateElement("Sunday");
                        daysOfWeek.AppendChild(sundayEle);
                    }
                    if (Monday.IsChecked == true)
                    {
                        XmlElement mondayEle = doc.CreateElement("Monday");
                        daysOfWeek.AppendChild(mondayEle);
                    }
                    if (Tuesday.IsChecked == true)
                    {
                        XmlElement ruseEle = doc.CreateElement("Tuesday");
                        daysOfWeek.AppendChild(ruseEle);
                    }
                    if (Wednesday.IsChecked == true)
                    {
                        XmlElement wendEle = doc.CreateElement("Wednesday");
                        daysOfWeek.AppendChild(wendEle);
                    }
                    if (Thursday.IsChecked == true)
                    {
                        XmlElement thurEle = doc.CreateElement("Thursday");
                        daysOfWeek.AppendChild(thurEle);
                    }
                    if (Friday.IsChecked == true)
                    {
                        XmlElement friEle = doc.CreateElement("Friday");
                        daysOfWeek.AppendChild(friEle);
                    }
                    if (Saturday.IsChecked == true)
                    {
                        XmlElement satEle = doc.CreateElement("Saturday");
                        daysOfWeek.AppendChild(satEle);
                    }

                    // Non-administrators get the LeastPrivilege run level.
                    if (!Utilities.IsUserAdministratorOnMachine())
                    {
                        XmlNode scopeNode = doc.SelectSingleNode("//RunLevel");
                        scopeNode.InnerText = "LeastPrivilege";
                    }

                    // convertTime must run before startTime is read. StartBoundary is today's date
                    // up to and including the "T", followed by that time. For example, a PM time
                    // of "3" and "5" gives today's date plus "T15:05:00".
                    convertTime();
                    String date = System.DateTime.Now.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss");
                    String dateonly = date.Substring(0, date.IndexOf("T") + 1);

                    String startBoundary = dateonly + startTime;
                    XmlNode dateNode = doc.SelectSingleNode("//RegistrationInfo/Date");
                    dateNode.InnerText = date;
                    XmlNode startBoundaryNode = doc.SelectSingleNode("//StartBoundary");
                    startBoundaryNode.InnerText = startBoundary;



                }
                else
                {

                    String date = System.DateTime.Now.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss");
                    XmlNode dateNode = doc.SelectSingleNode("//RegistrationInfo/Date");
                    dateNode.InnerText = date;
                    String userName = WindowsIdentity.GetCurrent().Name;
                    XmlNode userIDNode = doc.SelectSingleNode("//LogonTrigger/UserId");
                    userIDNode.InnerText = userName;
                    XmlNode principalNode = doc.SelectSingleNode("//Principals/Principal/UserId");
                    principalNode.InnerText = userName;
                    String workingDirectory = Utilities.GetDirectoryFromFilePath(System.Reflection.Assembly.GetExecutingAssembly().Location);
                    String dwmUpdateCheckPath = Path.Combine(workingDirectory, "DwmUpdatecheck.exe");

                    XmlNode command = doc.SelectSingleNode("//Actions/Exec/Command");
                    command.InnerText = dwmUpdateCheckPath;
                    XmlNode workDir = doc.SelectSingleNode("//Actions/Exec/WorkingDirectory");
                    workDir.InnerText = workingDirectory;

                }



                // The XPath lookups above use unprefixed names, which match only elements without
                // a namespace. The xmlns attribute is therefore added to the root after all edits,
                // so it only affects the saved file.
                XmlAttribute myAttr = doc.CreateAttribute("xmlns");
                myAttr.Value = "http://schemas.microsoft.com/windows/2004/02/mit/task";
                doc.DocumentElement.Attributes.Append(myAttr);

                doc.Save(xmlfilepath);
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("CreateXmlForScheduledTask: " + ex.Message);
                bResult = false;

            }
            return bResult;


        }

        /// <summary>
        /// Opens the Windows Scheduled Tasks console so the existing task can be edited directly.
        /// </summary>
        private void EditSchedBtnClick(object sender, RoutedEventArgs e)
        {
            Utilities.StartProcess("control.exe", "schedtasks", true);

        }
        #region dayschecked
        /// <summary>
        /// Each day box adds its value to daysCheckedValues (1 for Sunday, doubling up to 64 for
        /// Saturday). A change only marks the settings as changed after loading has completed.
        /// </summary>
        private void sun_Chkd(object sender, RoutedEventArgs e)
        {
            Int16 dayValue = 1;
            daysCheckedValues.Add(dayValue);

            if (bLoadingCompleted)
            {
                bSettingsChanged = true;
            }
           
        }
        void sun_Unchckd(object sender, RoutedEventArgs e)
        {
            Int16 dayValue = 1;
            uncheck_days(dayValue);

            if (bLoadingCompleted)
            {
                bSettingsChanged = true;
            }
            
        }

        void mon_Chkd(object sender, RoutedEventArgs e)
        {
            Int16 dayValue = 2;
            daysCheckedValues.Add(dayValue);

            if (bLoadingCompleted)
            {
                bSettingsChanged = true;
            }
        }
        void mon_Unchckd(object sender, RoutedEventArgs e)
        {
            Int16 dayValue = 2;
            uncheck_days(dayValue);

            if (bLoadingCompleted)
            {
                bSettingsChanged = true;
            }
        }

        void tue_Checked(object sender, RoutedEventArgs e)
        {
            Int16 dayValue = 4;
            daysCheckedValues.Add(dayValue);

            if (bLoadingCompleted)
            {
                bSettingsChanged = true;
            }
        }
        void tue_Unchckd(object sender, RoutedEventArgs e)
        {
            Int16 dayValue = 4;
            uncheck_days(dayValue);

            if (bLoadingCompleted)
            {
                bSettingsChanged = true;
            }
        }

        void wed_Checked(object sender, RoutedEventArgs e)
        {
            Int16 dayValue = 8;
            daysCheckedValues.Add(dayValue);

            if (bLoadingCompleted)
            {
                bSettingsChanged = true;
            }
        }
        void wed_Unchckd(object sender, RoutedEventArgs e)
        {
            Int16 dayValue = 8;
            uncheck_days(dayValue);

            if (bLoadingCompleted)
            {
                bSettingsChanged = true;
            }
        }

        void thrs_Checked(object sender, RoutedEventArgs e)
        {
            Int16 dayValue = 16;
            daysCheckedValues.Add(dayValue);

            if (bLoadingCompleted)
            {
                bSettingsChanged = true;
            }
        }
        void thrs_Unchckd(object sender, RoutedEventArgs e)
        {
            Int16 dayValue = 16;
            uncheck_days(dayValue);

            if (bLoadingCompleted)
            {
                bSettingsChanged = true;
            }
        }

        void fri_Checked(object sender, RoutedEventArgs e)
        {
            Int16 dayValue = 32;
            daysCheckedValues.Add(dayValue);

            if (bLoadingCompleted)
            {
                bSettingsChanged = true;
            }
        }
        void fri_Unchckd(object sender, RoutedEventArgs e)
        {
            Int16 dayValue = 32;
            uncheck_days(dayValue);

            if (bLoadingCompleted)
            {
                bSettingsChanged = true;
            }
        }

        void sat_Checked(object sender, RoutedEventArgs e)
        {
            Int16 dayValue = 64;
            daysCheckedValues.Add(dayValue);

            if (bLoadingCompleted)
            {
                bSettingsChanged = true;
            }
        }
        void sat_Unchckd(object sender, RoutedEventArgs e)
        {
            Int16 dayValue = 64;
            uncheck_days(dayValue);

            if (bLoadingCompleted)
            {
                bSettingsChanged = true;
            }
        }

        /// <summary>
        /// Removes the first entry equal to the given day value. The method returns right after the
        /// removal, so the loop never runs over the shortened list. Nothing happens when the value
        /// is absent.
        /// </summary>
        void uncheck_days(Int16 dayValue)
        {

            int listcount = daysCheckedValues.Count;
            if (listcount != 0)
            {
                for (int i = 0; i < listcount; i++)
                {
                    if (daysCheckedValues[i] == dayValue)
                    {
                        daysCheckedValues.Remove(dayValue);
                        return;
                    }
                }


            }



        }

        #endregion
        bool validInput;
        /// <summary>
        /// A logon schedule is always valid. A weekly schedule needs at least one ticked release,
        /// an hour of 1 to 12, minutes of 0 to 59, a week interval of 1 to 52 and at least one
        /// ticked day. For example, hour "13" or interval "0" makes it invalid. Non-numeric text
        /// makes int.Parse throw, and btnOK_Click's catch reports that.
        /// </summary>
        void validateInput()
        {
            validInput = true;
            int minHourVal = 1;
            int maxHourVal = 12;
            int minMinVal = 0;
            int maxMinVal = 59;
            bool bIsAtleastOneSelected = false;
            

        
            for (int i = 0; i < InstChbList.Count; i++)
            {
                if (InstChbList[i].IsChecked == true)
                {
                    bIsAtleastOneSelected = true;
                }
            }
            if (strScheduleType.ToLower().Equals("logon"))
            {
                validInput = true;

            }
            else if (bIsAtleastOneSelected)
            {

                if ((timeHour.Text.Length == 0) || (timeMin.Text.Length == 0) || (weekOccurTxtBox.Text.Length == 0))
                {
                    validInput = false;
                }
                else if ((timeHour.Text.Length != 0) && (timeMin.Text.Length != 0) && (weekOccurTxtBox.Text.Length != 0))
                {
                    if ((int.Parse(timeHour.Text) < minHourVal) || (int.Parse(timeHour.Text) > maxHourVal))
                    {
                        validInput = false;
                    }
                    if ((int.Parse(timeMin.Text) < minMinVal) || (int.Parse(timeMin.Text) > maxMinVal))
                    {
                        validInput = false;
                    }
                    if ((int.Parse(weekOccurTxtBox.Text) <= 0) || (int.Parse(weekOccurTxtBox.Text) > 52))
                    {
                        validInput = false;
                    }
                    if (daysCheckedValues.Count == 0)
                    {
                        validInput = false;
                    }

                }
                else
                {
                    validInput = true;
                }
            }

            else
            {
                validInput = false;

            }

        }


        /// <summary>
        /// Marks the input valid and the settings changed when the text box holds only digits. For
        /// example, "15" passes, while "1a" matches the non-digit pattern and only clears
        /// validInput. validateInput recomputes validInput when OK is pressed.
        /// </summary>
        private void ValidateText(object sender, TextChangedEventArgs e)
        {
            Regex regex = new Regex("[^0-9]+");
            var tbox = sender as TextBox;
            if (!regex.IsMatch(tbox.Text))
            {
                validInput = true;
                bSettingsChanged = true;
            }
            else
            {
                validInput = false;
            }

        }

        /// <summary>
        /// Turns the 12-hour inputs into "HH:mm:00". In AM, 12 becomes "00" and single digits get a
        /// leading zero, so "7" and "30" give "07:30:00". In PM, 1 to 11 gain 12 and 12 stays 12,
        /// so "3" and "5" give "15:05:00". Minutes are padded only when they are one digit long.
        /// </summary>
        private void convertTime()
        {
            String temp;
            int tempVal, tempMin;
            if (inputTimeZone == "am")
            {
                temp = timeHour.Text;
                tempVal = int.Parse(temp);
                if ((temp.Trim().Length == 1) && (tempVal < 10))
                {
                    temp = "0" + temp;
                }

                if (tempVal == 12)
                {
                    temp = "00";
                }
                tempMin = int.Parse(timeMin.Text);
                if ((timeMin.Text.Trim().Length == 1) && (tempMin < 10))
                {
                    startTime = temp + ":0" + timeMin.Text + ":00";
                }
                else
                {
                    startTime = temp + ":" + timeMin.Text + ":00";
                }
            }
            else
            {
                tempVal = int.Parse(timeHour.Text);
                if ((tempVal > 0) && (tempVal < 12))
                {
                    tempVal = tempVal + 12;
                }
                temp = tempVal.ToString();
                if ((temp.Trim().Length == 1) && (tempVal < 10))
                {
                    temp = "0" + temp;
                }
                int tempMinutes = int.Parse(timeMin.Text);
                if ((timeMin.Text.Trim().Length == 1) && (tempMinutes < 10))
                {
                    startTime = temp + ":0" + timeMin.Text + ":00";
                }
                else
                {
                    startTime = temp + ":" + timeMin.Text + ":00";
                }



            }

        }




        /// <summary>
        /// Item 1 means AM and any other selection means PM.
        /// </summary>
        private void timeBoxSelectionChanged(Object sender, SelectionChangedEventArgs e)
        {

            if (TimeBoxItem1.IsSelected)
            {
                inputTimeZone = "am";
            }
            else
            {
                inputTimeZone = "pm";
            }
            if (bLoadingCompleted)
            {
                bSettingsChanged = true;
            }
        }

        /// <summary>
        /// SelectionChanged events from combo boxes inside the tabs bubble up to this handler.
        /// Checking that the source is the TabControl, and that the window is loaded, keeps only
        /// real tab switches. Opening Updates reselects the stored update mode, collects the texts
        /// of releases whose notify value is "1" and rebuilds the checkboxes. Leaving it clears the
        /// panel so the next rebuild does not add duplicates.
        /// </summary>
        private void PrefTab_Selection_Changed(object sender, SelectionChangedEventArgs e)
        {
            if (e.Source is TabControl && this.IsLoaded)
            {
                TabControl tabControl = sender as TabControl;
                TabItem item = tabControl.SelectedItem as TabItem;
                tabSelected = item.Header.ToString();
                if (tabSelected=="Updates")
                {
                    InstChbCheckedList.Clear();
                    getUpdateMode();
                    //Get a List of releases that are selected for auto update
                    String[] valueNames = dwmNotifyKey.GetValueNames();
                    foreach (String regName in valueNames)
                    {
                        String value = dwmNotifyKey.GetValue(regName, "").ToString();
                        if (value == "1")
                        {

                            int prefrelCount = PrefInstReleaseList.Count;
                            String checkedPkgName = "";
                            String checkedPkgGUID = "";
                            for (int i = 0; i < prefrelCount; i++)
                            {
                                ReleaseDataItem dataItem = PrefInstReleaseList[i];
                                checkedPkgGUID = dataItem.GUID;
                                if (checkedPkgGUID == regName)
                                {
                                    checkedPkgName = dataItem.PackageName;
                                    InstChbCheckedList.Add(checkedPkgName + " (" + dataItem.Version + ")");
                                    break;
                                }
                            }
                        }
                    }
                    //for installed list
                    GetInstalledReleases();
                    return;
                }
                else
                {
                    InstRelPanel.Children.Clear();
                    return;
                }


            }

        }

        /// <summary>
        /// Opens the notify key from the current user. Otherwise it tries the machine key with
        /// write access. A standard user gets a SecurityException and has its values copied into a
        /// new user key. If neither hive has the key, an empty user key is created. The final step
        /// ensures that every listed release has a GUID value.
        /// </summary>
        public void ReadNotifyFromRegistry()
        {


            dwmNotifyKey = Registry.CurrentUser.OpenSubKey(Constants.DWM_NOTIFY_KEY, true);

            if (dwmNotifyKey != null)
            {
                notifyRegistryFoundInCurrentUser = true;
            }
            else
            {
                try
                {
                    dwmNotifyKey = Registry.LocalMachine.OpenSubKey(Constants.DWM_NOTIFY_KEY, true);
                }
                catch (System.Security.SecurityException)
                {
                    // A standard user can not write the machine's key: its values are copied to the user's key, as the preferences are.
                    RegistryKey localMachine = Registry.LocalMachine.OpenSubKey(Constants.DWM_NOTIFY_KEY, false);
                    dwmNotifyKey = Registry.CurrentUser.CreateSubKey(Constants.DWM_NOTIFY_KEY);
                    foreach (String strName in localMachine.GetValueNames())
                    {
                        dwmNotifyKey.SetValue(strName, localMachine.GetValue(strName), localMachine.GetValueKind(strName));
                    }
                    localMachine.Close();
                }

                if (dwmNotifyKey != null)
                {
                    notifyRegistryFoundInLocalMachine = true;

                }
            }
            if (!notifyRegistryFoundInCurrentUser && !notifyRegistryFoundInLocalMachine)
            {
                Registry.CurrentUser.CreateSubKey(Constants.DWM_NOTIFY_KEY);
                notifyRegistryFoundInCurrentUser = true;
                dwmNotifyKey = Registry.CurrentUser.OpenSubKey(Constants.DWM_NOTIFY_KEY, true);

            }
            getNotifyValuesFromRegistry();
        }
        /// <summary>
        /// Creates a "0" value for each release GUID that has none, so the checkbox handlers, which
        /// only overwrite existing values, can later store the user's choice.
        /// </summary>
        private void getNotifyValuesFromRegistry()
        {
            int prefrelCount = PrefInstReleaseList.Count;
            String GUID = "";
            String Regist_notifyKey = "Notify";

            for (int i = 0; i < prefrelCount; i++)
            {
                ReleaseDataItem dataItem = PrefInstReleaseList[i];

                GUID = dataItem.GUID;

                GetOrCreateRegistryValue(GUID, "0", RegistryValueKind.String, Regist_notifyKey);

            }


        }


        /// <summary>
        /// Like UpdateRegistryValue, but for the notify key. A missing value is left missing.
        /// </summary>
        public void UpdateNotifyRegistryValue(String registryString, String newValue, RegistryValueKind objKind)
        {
            object objValue = dwmNotifyKey.GetValue(registryString);
            if (objValue != null)
            {
                dwmNotifyKey.SetValue(registryString, newValue, objKind);
            }
        }


        /// <summary>
        /// Maps the stored mode to a combo item. For Download and DownloadAndInstall, the
        /// InstallOnCompletion flag decides: "1" selects item 2 and "0" selects item 1. Selecting
        /// an item runs combo_select_change, which writes the mode back.
        /// </summary>
        private void getUpdateMode()
        {

            if ((Preferences.GetInstance().updateModeVal) == "Download" || (Preferences.GetInstance().updateModeVal) == "DownloadAndInstall")
            {
                if (Preferences.GetInstance().INSTALLONCOMPLETION == "1")
                {
                    updateModeItem2.IsSelected = true;
                }
                else if (Preferences.GetInstance().INSTALLONCOMPLETION == "0")
                {
                    updateModeItem1.IsSelected = true;
                }
            }
            if ((Preferences.GetInstance().updateModeVal) == "Notify")
            {
                updateModeItem3.IsSelected = true;
            }
            if ((Preferences.GetInstance().updateModeVal) == "DoNothing")
            {
                updateModeItem4.IsSelected = true;
            }


        }

        /// <summary>
        /// Rebuilds "Name (Version)" for each release and compares it with the given text, ignoring
        /// case. It returns the first matching GUID, or an empty string when none matches.
        /// </summary>
        private String getGuidfromProductName(String productName)
        {
            int prefrelCount = PrefInstReleaseList.Count;

            String strPackage;


            String sGUID = "";

            for (int i = 0; i < prefrelCount; i++)
            {
                ReleaseDataItem dataItem = PrefInstReleaseList[i];

                strPackage = dataItem.PackageName;
                strPackage = strPackage + " (" + dataItem.Version + ")";


                if ((productName.ToLower()).Equals(strPackage.ToLower()))
                {
                    sGUID = dataItem.GUID;
                    break;
                }
            }

            return sGUID;


        }
        /// <summary>
        /// The machine policy key takes precedence. The user key is only read when the machine key
        /// is missing, even if the machine key lacks the value. When DisableUpdateCheck is "1",
        /// children from the last one down to index 1 are disabled, child 0 keeps its state, and a
        /// red notice is shown.
        /// </summary>
        private void ConfigureAutoUpdateBasedOnGroupPolicy()
        {
            string updatePolicyValue = string.Empty;
            RegistryKey openlmregKey = Registry.LocalMachine.OpenSubKey(Constants.GROUP_POLICY_REG_KEY);
            if (openlmregKey != null)
            {
                updatePolicyValue = openlmregKey.GetValue("DisableUpdateCheck", "").ToString();
                openlmregKey.Close();
            }
            else
            {
                RegistryKey opencmregKey = Registry.CurrentUser.OpenSubKey(Constants.GROUP_POLICY_REG_KEY);
                if (opencmregKey != null)
                {
                    updatePolicyValue = opencmregKey.GetValue("DisableUpdateCheck", "").ToString();
                    opencmregKey.Close();
                }
            }
            if (updatePolicyValue == "1")
            {
                int childCount = ContentGrid.Children.Count-1;
                for (int i = childCount; i >0; i--)
                {
 
                    ContentGrid.Children[i].IsEnabled = false;
     
                }
                AdminSettingsLabel.Content = "Settings on this page have been disabled due to the group policy applied by your Administrator";
                AdminSettingsLabel.Foreground = new SolidColorBrush(Colors.Red);
            }


        }
        //Update Scheduler

        private void ScheduleTypeChangedEvent(object sender, SelectionChangedEventArgs e)
        {
            if (bLoadingCompleted)
            {
                bSettingsChanged = true;
            }
            // The combo can fire SelectionChanged while InitializeComponent is still building the
            // window, before GridWeeklySettings exists. The null check skips the schedule update
            // in that case.
            if(GridWeeklySettings!=null)
            if (ScheduleBox.SelectedIndex == 0)
            {
                strScheduleType = "weekly";
                GridWeeklySettings.Visibility = Visibility.Visible;

            }
            else if (ScheduleBox.SelectedIndex == 1)
            {
                strScheduleType = "logon";
                GridWeeklySettings.Visibility = Visibility.Hidden;
            }
        }
    }
}
