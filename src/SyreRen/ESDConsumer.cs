/*
 * Talks to two parallel entitlement services, a main one and a backup one, through generated
 * service clients, and carries download completion details for event handlers. Each consumer is a
 * lazily created singleton; callers get it with GetInstance, call CheckForAuthentication to open a
 * session, then call GetEncryptedURLForAFolder, which reuses the stored session token and client.
 * The URL request sends the folder path with a length parameter equal to the path length plus the
 * service URL length plus one. Connection failures are written to the log, while URL failures are
 * shown to the user through DMMessageBox.
 */
using downloadManager.ESDBackupService;
using downloadManager.ESDRegService;
using System;
using System.IO;


namespace SyreRen
{
    /// <summary>
    /// Immutable after construction: every property has a private setter and is set once in the
    /// constructor.
    /// </summary>
    public class DownloadCompletedEventArgs : EventArgs
    {
        public string Path { get; private set; }
        public DownloadCompletedType DownloadCompleted { get; private set; }
        public string MediaPath { get; private set; }

        /// <summary>
        /// Nullable so a handler can tell an unset choice apart from an explicit true or false.
        /// </summary>
        public bool? InstallAfterDownload { get; private set; }

        public bool? AutoInstallHotfixWithBase { get; private set; }

        public ReleaseType? MediaRelType { get; private set; }

        public DownloadCompletedEventArgs(string path, DownloadCompletedType downloadCompleted, string argMediaPath, bool? bArgInstallAfterDownload, bool? argAutoInstallHotfixWithBase, ReleaseType? argRelType)
        {
            Path = path;
            DownloadCompleted = downloadCompleted;
            MediaPath = argMediaPath;
            InstallAfterDownload = bArgInstallAfterDownload;
            AutoInstallHotfixWithBase = argAutoInstallHotfixWithBase;
            MediaRelType = argRelType;
        }
    }

    internal class ESDConsumer
    {
        /// <summary>
        /// Created on the first GetInstance call and reused afterwards.
        /// </summary>
        private static ESDConsumer instance;
        /// <summary>
        /// Client stored by CheckForAuthentication and reused by GetEncryptedURLForAFolder, so
        /// authentication must run first.
        /// </summary>
        private downloadManager.ESDRegService.ESDEntitlementServiceAPI objServiceAPI;
        private downloadManager.ESDRegService.createAppSessionResponse objSessionResponse;
        private downloadManager.ESDRegService.createAppSessionRequest objSessionRequest;
        /// <summary>
        /// Length of the main service URL plus one; CreateUrlInfo adds it to the folder path
        /// length.
        /// </summary>
        private int hostNameLength = 0;

        public downloadManager.ESDRegService.createAppSessionResponse SESSIONRESPONSE
        {
            get { return objSessionResponse; }
        }

        private ESDConsumer()
        {
            // The extra one counts the slash joining the service URL and the folder path.
            hostNameLength = Constants.MAIN_SVC_ENCRYPT_URL.Length + 1; //Added + 1 for counting slash separator.
        }

        /// <summary>
        /// Lazy creation with no locking; the first call builds the instance.
        /// </summary>
        public static ESDConsumer GetInstance()
        {
            if (instance == null)
            {
                instance = new ESDConsumer();
            }
            return instance;
        }

        /// <summary>
        /// Fills only index zero of the caller's array, so the array needs at least one slot; an
        /// empty array throws inside the try and an error box is shown instead.
        /// </summary>
        private void CreateUrlInfo(string argParamName, string argFolderPath, downloadManager.ESDRegService.URLInfo[] argUrlinfoArray)
        {
            try
            {
                downloadManager.ESDRegService.paramInfo lengthParam = new downloadManager.ESDRegService.paramInfo();
                downloadManager.ESDRegService.paramInfo httpsParam = new downloadManager.ESDRegService.paramInfo();
                downloadManager.ESDRegService.paramInfo[] paramList = new downloadManager.ESDRegService.paramInfo[2];

                // Example: a 30-character service URL gives hostNameLength 31, and a folder path
                // of 12 characters gives p = 43.
                int nUrlLength = argFolderPath.Length + hostNameLength;

                lengthParam.paramName = "p";
                lengthParam.paramValue = nUrlLength.ToString();
                lengthParam.hashedSpecified = true;
                lengthParam.hashed = true;
                paramList[Constants.ZERO] = lengthParam;

                httpsParam.paramName = "https";
                httpsParam.paramValue = "true";
                httpsParam.hashed = true;
                paramList[Constants.ONE] = httpsParam;

                downloadManager.ESDRegService.URLInfo objUrlInfo = new downloadManager.ESDRegService.URLInfo();
                objUrlInfo.url = argFolderPath;
                objUrlInfo.paramList = paramList;
                // Sent as a string; the backup consumer sends a different literal.
                objUrlInfo.timeToLive = "1200000";
                argUrlinfoArray[Constants.ZERO] = objUrlInfo;
            }
            catch (Exception ex)
            {
                DMMessageBox.Show(ex.Message, Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Opens a new session with the given credentials and returns the response, or null when
        /// the call threw; the response is also kept for GetEncryptedURLForAFolder.
        /// </summary>
        public downloadManager.ESDRegService.createAppSessionResponse CheckForAuthentication(string argUsername, string argPassword)
        {
            int nCounter = Constants.ZERO;
            // Aborts any earlier client so its channel is dropped before a fresh one replaces it.
            if (objServiceAPI != null)
            {
                ((System.ServiceModel.ICommunicationObject)objServiceAPI).Abort();
            }
            // Clearing the stored state means a failed attempt leaves a null session instead of a
            // previous user's session.
            objServiceAPI = null;
            objSessionResponse = null;
            objSessionRequest = null;

            do
            {
                try
                {
                    Logger.WriteToLog("Connecting to Reg service ");
                    // The string names the endpoint configuration the client is built from.
                    objServiceAPI = new downloadManager.ESDRegService.ESDEntitlementServiceAPIClient("ESDEntitlementServiceAPI");
                    objSessionRequest = new downloadManager.ESDRegService.createAppSessionRequest(argUsername, argPassword);
                    objSessionResponse = objServiceAPI.createAppSession(objSessionRequest);
                    // A response that arrives with success false is kept and returned; only its
                    // error code and message are logged here.
                    if (objSessionResponse != null && !objSessionResponse.success)
                    {
                        Logger.WriteToLog("Session Response Error code : " + objSessionResponse.errCode);
                        Logger.WriteToLog("Session Response Message : " + objSessionResponse.message);
                    }
                }
                catch (System.ServiceModel.EndpointNotFoundException exception)
                {
                    Logger.WriteToLog("Error connecting to Main Service");
                    Logger.WriteToLog("Details of exception are: " + exception.Message);
                }
                catch (Exception exception)
                {
                    Logger.WriteToLog("Error connecting to Main Service");
                    Logger.WriteToLog("Details of exception are: " + exception.Message);
                }
                // The loop condition stops at one, so exactly one attempt is made, whether or not
                // it succeeds.
                nCounter++;

                if (objSessionResponse != null && objSessionResponse.success)
                {
                    break;
                }
            } while (nCounter < 1);

            return objSessionResponse;
        }

        /// <summary>
        /// Requests an encrypted URL for one folder path, trying up to three times while the result
        /// stays empty; returns an empty string if all attempts fail.
        /// </summary>
        public string GetEncryptedURLForAFolder(downloadManager.ESDRegService.URLInfo[] argUrlInfoArray, string argParamName, string argFolderPath)
        {
            string strFileToDL = string.Empty;
            int retryCounter = Constants.ZERO;

            do
            {
                try
                {
                    // Reading the token requires a stored session; if CheckForAuthentication has
                    // not produced one, this throws and the catch shows an error box on each
                    // attempt.
                    string authenticationToken = objSessionResponse.authenticationToken;
                    CreateUrlInfo(argParamName, argFolderPath, argUrlInfoArray);
                    downloadManager.ESDRegService.getURLEncryptionRequest objEncryptionRequest = new downloadManager.ESDRegService.getURLEncryptionRequest(authenticationToken.ToString(), argUrlInfoArray);
                    if (objEncryptionRequest != null)
                    {
                        // Uses the client created during authentication, so the request goes to
                        // the same endpoint that issued the token.
                        downloadManager.ESDRegService.getURLEncryptionResponse objEncryptionResponse = objServiceAPI.getURLEncryption(objEncryptionRequest);
                        // Only the first returned URL is read, matching the single URLInfo placed
                        // at index zero.
                        if (objEncryptionResponse.success)
                        { strFileToDL = objEncryptionResponse.urlList[Constants.ZERO].encrpytedUrl.ToString(); }
                    }
                }
                catch (Exception ex)
                {
                    // Each failed attempt shows a blocking error box before the next retry, so up
                    // to three boxes can appear.
                    DMMessageBox.Show(ex.Message, Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error);
                }
                retryCounter++;
            } while (strFileToDL == string.Empty && retryCounter < 3);
            return strFileToDL;
        }
    }

    /// <summary>
    /// Mirrors ESDConsumer against the backup service, using its own endpoint configuration and URL
    /// length.
    /// </summary>
    internal class ESDConsumerBackup
    {
        private static ESDConsumerBackup instance;
        private downloadManager.ESDBackupService.ESDEntitlementServiceAPI objServiceAPI;
        private downloadManager.ESDBackupService.createAppSessionResponse objSessionResponse;
        private downloadManager.ESDBackupService.createAppSessionRequest objSessionRequest;
        /// <summary>
        /// Backup service URL length plus one, added to the folder path length in CreateUrlInfo.
        /// </summary>
        private int hostNameLength = 0;

        public downloadManager.ESDBackupService.createAppSessionResponse SESSIONRESPONSE
        {
            get { return objSessionResponse; }
        }

        private ESDConsumerBackup()
        {
            // The extra one counts the slash between the backup service URL and the folder path.
            hostNameLength = Constants.BKUP_SVC_ENCRYPT_URL.Length + 1; //Added + 1 for counting slash separator.
        }

        public static ESDConsumerBackup GetInstance()
        {
            if (instance == null)
            {
                instance = new ESDConsumerBackup();
            }
            return instance;
        }

        /// <summary>
        /// Writes a single URLInfo into index zero of the caller's array; an empty array throws and
        /// the catch shows an error box.
        /// </summary>
        private void CreateUrlInfo(string argParamName, string argFolderPath, downloadManager.ESDBackupService.URLInfo[] argUrlinfoArray)
        {
            try
            {
                downloadManager.ESDBackupService.paramInfo lengthParam = new downloadManager.ESDBackupService.paramInfo();
                downloadManager.ESDBackupService.paramInfo httpsParam = new downloadManager.ESDBackupService.paramInfo();
                downloadManager.ESDBackupService.paramInfo[] paramList = new downloadManager.ESDBackupService.paramInfo[2];

                // Example: a 25-character backup URL gives hostNameLength 26, so a 10-character
                // folder path yields p = 36.
                int nUrlLength = argFolderPath.Length + hostNameLength;

                lengthParam.paramName = "p";
                lengthParam.paramValue = nUrlLength.ToString();
                lengthParam.hashedSpecified = true;
                lengthParam.hashed = true;
                paramList[Constants.ZERO] = lengthParam;

                httpsParam.paramName = "https";
                httpsParam.paramValue = "true";
                httpsParam.hashed = true;
                paramList[Constants.ONE] = httpsParam;

                downloadManager.ESDBackupService.URLInfo objUrlInfo = new downloadManager.ESDBackupService.URLInfo();
                objUrlInfo.url = argFolderPath;
                objUrlInfo.paramList = paramList;
                objUrlInfo.timeToLive = "120000";
                argUrlinfoArray[Constants.ZERO] = objUrlInfo;
            }
            catch (Exception ex)
            {
                DMMessageBox.Show(ex.Message, Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Starts a new backup session with the credentials, keeping and returning the response,
        /// which is null when the call threw.
        /// </summary>
        public downloadManager.ESDBackupService.createAppSessionResponse CheckForAuthentication(string argUsername, string argPassword)
        {
            int nCounter = Constants.ZERO;
            // Any earlier client is aborted so its channel is dropped before a new one is built.
            if (objServiceAPI != null)
            {
                ((System.ServiceModel.ICommunicationObject)objServiceAPI).Abort();
            }
            objServiceAPI = null;
            objSessionResponse = null;
            objSessionRequest = null;

            do
            {
                try
                {
                    Logger.WriteToLog("Connecting to Prod service " );
                    // The endpoint configuration name differs from the main consumer's, so this
                    // client reaches the backup service.
                    objServiceAPI = new downloadManager.ESDBackupService.ESDEntitlementServiceAPIClient("ESDEntitlementServiceAPI1");
                    objSessionRequest = new downloadManager.ESDBackupService.createAppSessionRequest(argUsername, argPassword);
                    objSessionResponse = objServiceAPI.createAppSession(objSessionRequest);
                    if (objSessionResponse != null && !objSessionResponse.success)
                    {
                        Logger.WriteToLog("Session Response Error code : " + objSessionResponse.errCode);
                        Logger.WriteToLog("Session Response Message : " + objSessionResponse.message);
                    }
                }
                catch (System.ServiceModel.EndpointNotFoundException exception)
                {
                    Logger.WriteToLog("Error connecting to Backup Service");
                    Logger.WriteToLog("Details of exception are: " + exception.Message);
                }
                catch (Exception exception)
                {
                    Logger.WriteToLog("Error connecting to Backup Service");
                    Logger.WriteToLog("Details of exception are: " + exception.Message);
                }
                // With the limit at one, the loop makes a single attempt regardless of outcome.
                nCounter++;

                if (objSessionResponse != null && objSessionResponse.success)
                {
                    break;
                }
            } while (nCounter < 1);

            return objSessionResponse;
        }

        /// <summary>
        /// Same contract as the main consumer: up to three attempts, an empty string when none
        /// yields a URL, and a stored session required beforehand.
        /// </summary>
        public string GetEncryptedURLForAFolder(downloadManager.ESDBackupService.URLInfo[] argUrlInfoArray, string argParamName, string argFolderPath)
        {
            string strFileToDL = string.Empty;
            int retryCounter = Constants.ZERO;

            do
            {
                try
                {
                    // Throws when no session is stored, which the catch turns into an error box
                    // for that attempt.
                    string authenticationToken = objSessionResponse.authenticationToken;
                    CreateUrlInfo(argParamName, argFolderPath, argUrlInfoArray);
                    downloadManager.ESDBackupService.getURLEncryptionRequest objEncryptionRequest = new downloadManager.ESDBackupService.getURLEncryptionRequest(authenticationToken.ToString(), argUrlInfoArray);
                    if (objEncryptionRequest != null)
                    {
                        downloadManager.ESDBackupService.getURLEncryptionResponse objEncryptionResponse = objServiceAPI.getURLEncryption(objEncryptionRequest);
                        // Only the first URL in the reply is used, matching the single entry sent.
                        if (objEncryptionResponse.success)
                        { strFileToDL = objEncryptionResponse.urlList[Constants.ZERO].encrpytedUrl.ToString(); }
                    }
                }
                catch (Exception ex)
                {
                    DMMessageBox.Show(ex.Message, Constants.MESSAGEBOX_TITLE, DMMessageBoxButton.OK, DMMessageBoxImage.Error);
                }
                // Counting after each pass caps the loop at three tries even when every try
                // throws.
                retryCounter++;
            } while (strFileToDL == string.Empty && retryCounter < 3);
            return strFileToDL;
        }
    }
}
