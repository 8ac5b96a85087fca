using System;

namespace SyreRen
{
    /// <summary>
    /// Class containing information about availability of updates
    /// </summary>
    internal class UpdateInfo
    {
        /// <summary>
        /// Strings start null and both flags start false. Nothing here keeps ISUPDATEAVAILABLE or
        /// ISDOWNLOADED consistent with the version strings, so callers set each one.
        /// </summary>
        string strInstallerGuid;
        string strInstalledVersion;
        string strVersionOnServer;
        string strDisplayName;
        bool isUpdateAvailable;
        bool isDownloaded;

        /// <summary>
        /// Contains PRODUCT GUID for update available product
        /// </summary>
        public string INSTALLERGUID
        {
            get { return strInstallerGuid; }
            set { strInstallerGuid = value; }
        }

        /// <summary>
        /// Contains Installed version for product
        /// </summary>
        public string INSTALLEDVERSION
        {
            get { return strInstalledVersion; }
            set { strInstalledVersion = value; }
        }

        /// <summary>
        /// Contains Version on download server for product
        /// </summary>
        public string SERVERUPDATEVERSION
        {
            // This is held as text, like INSTALLEDVERSION. For example, 1.10 and 1.9 must be
            // parsed as versions before deciding which is newer.
            get { return strVersionOnServer; }
            set { strVersionOnServer = value; }
        }

        /// <summary>
        /// Contains Availability of update
        /// </summary>
        public bool ISUPDATEAVAILABLE
        {
            get { return isUpdateAvailable; }
            set { isUpdateAvailable = value; }
        }

        /// <summary>
        /// Contains Product Display Name
        /// </summary>
        public string DISPLAYNAME
        {
            get { return strDisplayName; }
            set { strDisplayName = value; }
        }

        /// <summary>
        /// Contains Is update for this is product already downloaded
        /// </summary>
        public bool ISDOWNLOADED
        {
            get { return isDownloaded; }
            set { isDownloaded = value; }
        }
    }
}
