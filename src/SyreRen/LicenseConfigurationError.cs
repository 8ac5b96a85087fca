namespace SyreRen
{
    /// <summary>
    /// This class contains the error strings about license config
    /// </summary>
    public static class LicenseConfigurationError
    {
        /// <summary>
        /// Success
        /// </summary>
        public static string ERR_LICENSE_CONFIG_SUCCESS = "License Server successfully configured.";

        /// <summary>
        /// Error string
        /// </summary>
        public static string ERR_LICENSE_FILE_NOT_FOUND = "Cannot configure License Server because license file does not exist. Ensure the license file is available at the specified location and run LicenseServerConfiguration again in the batch mode.";

        /// <summary>
        /// Error string
        /// </summary>
        public static string ERR_LICENSE_COULD_NOT_OPEN = "Cannot open license file. Ensure the license file is readable and run LicenseServerConfiguration again in the batch mode.";

        /// <summary>
        /// Error string
        /// </summary>
        public static string ERR_LICENSE_UNKNOWN_HOST = "Cannot identify host. Ensure the license server is installed and running at the specified hostname and run LicenseServerConfiguration again in the batch mode.";

        /// <summary>
        /// Error string
        /// </summary>
        public static string ERR_LICENSE_TRIAD_FOUND = "Cannot configure License Server in the batch mode because a triad license exists. Run LicenseServerConfiguration without any parameters to launch the interactive GUI mode.";

        /// <summary>
        /// Error string
        /// </summary>
        public static string ERR_LICENSE_FILE_INVALID = "Cannot configure License Server because license file is not a valid Minelix license. Ensure the license file is valid and run LicenseServerConfiguration again in the batch mode.";

        /// <summary>
        /// Error string
        /// </summary>
        public static string ERR_LICENSE_VENDOR_DAEMON_INVALID = "Cannot configure License Server because the vendor daemon running at port is not valid. Ensure that a supported daemon is running and run LicenseServerConfiguration again in the batch mode.";

        /// <summary>
        /// Error string
        /// </summary>
        public static string ERR_LICENSE_UPDATE_FAILED = "Unable to proceed with configuration because cannot update the license file. Ensure the license file is not write protected and run LicenseServerConfiguration again in the batch mode.";

        /// <summary>
        /// Error string
        /// </summary>
        public static string ERR_LICENSE_SERVER_START_FAILED = "Unable to complete configuration because cannot start license server. Ensure the system is connected and the license server is accessible.";
        
        /// <summary>
        /// Failed dongle driver installation.
        /// </summary>
        public static string ERR_LICENSE_FAILED_DONGLE_DRIVER = "Unable to complete configuration because required dongle driver cannot be installed.";
        
        /// <summary>
        /// Failed environment variable colfiguration
        /// </summary>
        public static string ERR_LICENSE_FAILED_CDS_LIC_FILE = "Unable to complete configuration because cannot set CDS_LIC_FILE environment variable.";
        
        /// <summary>
        /// Error string
        /// </summary>
        public static string ERR_DEFAULT_LIC_CONFIG = "Failed to configure License Server with the given license file.";

        /// <summary> Message displayed when the dongle is not attached  </summary>
        public static string ERR_LICENSE_DONGLE_NOT_DETECTED = "Unable to detect dongle in first attempt.";

        /// <summary> Message displayed when the dongle is not attached  </summary>
        public static string ERR_LICENSE_DONGLE_NOT_DETECTED_TWO = "Unable to detect dongle in second attempt";
        /// <summary> Message displayed when the dongle is not attached  </summary>
        public static string ERR_LICENSE_DONGLE_ID_HOST_MISMATCH = "Dongle-ID in the license file doesn’t macth the one connected to the host";
        
        /// <summary> Message displayed when the dongle is not attached  </summary>
        public static string ERR_LICENSE_DONGLE_INSTALL_TIMEOUT = "Dongle driver installation timed out.";
    }
}
