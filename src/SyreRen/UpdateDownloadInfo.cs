using System;

namespace SyreRen
{
    /// <summary>
    /// Contains information regarding updates available
    /// </summary>
    internal class UpdateDownloadInfo
    {
        /// <summary>
        /// Plain holder: every field starts null and no setter validates, so readers must allow
        /// null for any property not yet set.
        /// </summary>
        private string _downloadLocation;
        private string _installGuid;
        private string _setupExeName;
        private string _installMessage;
        private string _installVersion;

        /// <summary>
        /// Contains Location of download
        /// </summary>
        public string DownloadLocation
        {
            get { return _downloadLocation; }
            set { _downloadLocation = value; }
        }

        /// <summary>
        /// Contains product version
        /// </summary>
        public string InstallerVersion
        {
            // The version is kept as text, so ordering two versions needs parsing; an ordinal text
            // comparison puts 10.0 before 9.0.
            get { return _installVersion; }
            set { _installVersion = value; }
        }

        /// <summary>
        /// Contains Product Guid
        /// </summary>
        public string InstallGuid
        {
            get { return _installGuid; }
            set { _installGuid = value; }
        }

        /// <summary>
        /// Contains Product Setup File Name
        /// </summary>
        public string SetupExeName
        {
            get { return _setupExeName; }
            set { _setupExeName = value; }
        }

        /// <summary>
        /// Contains Installation Message
        /// </summary>
        public string InstallMessage
        {
            get { return _installMessage; }
            set { _installMessage = value; }
        }
    }
}
