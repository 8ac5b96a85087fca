namespace SyreRen
{
    /// <summary>
    /// Answer to the "already downloaded: download again?" question.
    /// </summary>
    public enum ConfirmationResponse
    {
        /// <summary>
        /// FileDownloader treats None like Yes and YesToAll: an existing file that matches its
        /// checksum is deleted and downloaded again. No, NoToAll and Cancel keep it and skip the
        /// download.
        /// </summary>
        None,
        Yes,
        No,
        YesToAll,
        NoToAll,
        Cancel
    }

    /// <summary>
    /// Where releases are listed and installed from. Names are stored in the registry as they are.
    /// </summary>
    public enum InstallationSource
    {
        /// <summary>
        /// Renaming a member changes the text written to the registry, so values already stored
        /// would no longer match.
        /// </summary>
        local,
        server
    }

    /// <summary>
    /// Release type. Names are the TYPE values of the release xml.
    /// </summary>
    public enum ReleaseType
    {
        /// <summary>
        /// Must match the TYPE text of the release xml exactly.
        /// </summary>
        BASE,
        HOTFIX
    }

    /// <summary>
    /// What a download completion event reports.
    /// </summary>
    public enum DownloadCompletedType
    {
        File,
        Media,
        AllMedia
    }

    /// <summary>
    /// Update mode of the preferences. Names are stored in the registry as they are.
    /// </summary>
    public enum UpdateMode
    {
        Download,
        DownloadAndInstall,
        Notify,
        DoNothing,
        NODOWNLOAD
    }

    /// <summary>
    /// Grid column a search runs on.
    /// </summary>
    public enum SearchItemType
    {
        PACKAGE_NAME,
        STATUS,
        VERSION
    }

    /// <summary>
    /// Installation mode of the product: for the current user or for all users.
    /// </summary>
    public enum SPB174InstallationMode
    {
        PerUser,
        AllUser
    }

    /// <summary>
    /// Maintenance mode of an existing installation.
    /// </summary>
    public enum SPB174MaintenanceMode
    {
        Modify,
        UNINSTALL
    }

    public enum DMMessageBoxButton
    {
        OK,
        OKCancel,
        YesNo,
        YesNoCancel
    }

    public enum DMMessageBoxImage
    {
        Error,
        Information,
        Question,
        Warning
    }

    public enum DMMessageBoxButtonNS
    {
        OK,
        OKCancel,
        YesNo,
        YesNoCancel
    }

    public enum DMMessageBoxImageNS
    {
        Error,
        Information,
        Question,
        Warning
    }

    /// <summary>
    /// MonitorFromWindow flags.
    /// </summary>
    public enum MonitorOptions
    {
        /// <summary>
        /// Must keep the Win32 value of this flag, because it is passed to MonitorFromWindow.
        /// </summary>
        MONITOR_DEFAULTTONEAREST = 2
    }
}
