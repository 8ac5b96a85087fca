/*
 * Appends timestamped text entries to a per-user log file under APPDATA and falls back to the temp
 * folder when that directory is not writable. It records the chosen path in
 * GlobalVariables.LOG_FILE_LOC. It also holds two plain data types: installer details and a
 * URL/checksum pair that is read-only from outside.
 */
using System;
using System.IO;

namespace SyreRen
{
    class Logger
    {
        /// <summary>
        /// Shared by every WriteToLog call so that concurrent appends to the file do not
        /// interleave; path selection and directory creation happen outside it.
        /// </summary>
        public static readonly object LogWriteLock = new object();

        #region Write To Log
        /// <summary>
        /// Recomputes the path on each call, so a change to bLaunchedThroughWrapper takes effect on
        /// the next entry. Any exception, including a failed write, is swallowed and the entry is
        /// lost.
        /// </summary>
        public static void WriteToLog(string textToWrite)
        {

            try
            {

                string strLogFilePath = string.Empty;

                if (GlobalVariables.bLaunchedThroughWrapper)
                {
                    strLogFilePath = Path.Combine(Path.Combine(System.Environment.GetEnvironmentVariable("APPDATA"), Constants.LOCAL_REP_DEFAULT_PATH_WRAPPER), Constants.LOG_FILE_NAME);
                }
                else
                {
                    strLogFilePath = Path.Combine(Path.Combine(System.Environment.GetEnvironmentVariable("APPDATA"), Constants.LOCAL_REP_DEFAULT_PATH), Constants.LOG_FILE_NAME);
                }

                if (!Directory.Exists(Path.GetDirectoryName(strLogFilePath)))
                {
                    try
                    {
                        // A failure here is ignored; the permission check below then decides
                        // whether to fall back to temp.
                        Directory.CreateDirectory(Path.GetDirectoryName(strLogFilePath));
                    }
                    catch (Exception)
                    {
                    }
                }

                if (!Utilities.CheckIfUserHasWritePermissions(Utilities.GetDirectoryFromFilePath(strLogFilePath)))
                {
                    strLogFilePath = Path.Combine(System.Environment.GetEnvironmentVariable("temp"), Constants.LOG_FILE_NAME);
                }

                lock (LogWriteLock)
                {

                    using (StreamWriter streamWriter = File.AppendText(strLogFilePath))
                    {
                        // Each entry starts with a line break followed by time, date, a colon and
                        // the text, so the file begins with an empty line.
                        streamWriter.Write("\r\n{0} {1} : {2}", DateTime.Now.ToLongTimeString(),
                             DateTime.Now.ToLongDateString(), textToWrite);
                        streamWriter.Flush();
                    }
                }

                // Set only after a successful write, so it keeps its previous value if the append
                // throws.
                GlobalVariables.LOG_FILE_LOC = strLogFilePath;
            }
            catch (Exception)
            {
            }


        }
        #endregion

        /// <summary>
        /// Reads the whole file into memory, then logs a heading, a separator, the content and
        /// another separator, each as its own timestamped entry. Unlike WriteToLog, a missing or
        /// unreadable file throws to the caller.
        /// </summary>
        public static void DumpXMLToLogFile(string xmlFilePath)
        {
            using (StreamReader sr = new StreamReader(xmlFilePath))
            {
                String line = sr.ReadToEnd();

                WriteToLog("XML Content is as follows: ");
                WriteToLog("===================================================================================================");
                WriteToLog(line);
                WriteToLog("===================================================================================================");
            }
         }

    }

    class InstallerDetails
    {
        public string installerLocation;
        public InstallationSource installSrc;
        public bool isInstallCompleted;
        public string installGuid;
        public string installFileName;
		public string installMessage;
		public ReleaseType installType;
        /// <summary>
        /// Nullable, so it can hold true, false or no value.
        /// </summary>
        public bool? bHotFixWithBase;
        public string installVersion;

        public InstallerDetails(string argInstallerLoc, InstallationSource argInstallSource, bool argIsCompleted, string argInstallGuid, string argInstallFileName, string argMessage,ReleaseType argRelType,bool? argHotFixWithBase,string argInstallVersion)
        {
            installerLocation = argInstallerLoc;
            installSrc = argInstallSource;
            isInstallCompleted = argIsCompleted;
            installGuid = argInstallGuid;
            installFileName = argInstallFileName;
            installMessage = argMessage;
			installType = argRelType;
            bHotFixWithBase = argHotFixWithBase;
            installVersion = argInstallVersion;
		}
    }


    #region FileUrlAndChecksum
    /// <summary>
    /// Its fields are set only by the constructor and exposed through getters, so the pair cannot
    /// be changed from outside the class.
    /// </summary>
    public class FileUrlAndChecksum
    {
        private string fileUrl;
        private string fileChecksum;

        public string FILEURL
        {
            get
            {
                return fileUrl;
            }
        }
        public string FILECHECKSUM
        {
            get
            {
                return fileChecksum;
            }
        }

        public FileUrlAndChecksum(string argFileUrl, string argFileChecksum)
        {
            fileUrl = argFileUrl;
            fileChecksum = argFileChecksum;
        }
    }
    #endregion

}
