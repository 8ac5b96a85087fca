namespace SyreRen
{
    /// <summary>
    /// Tooltip Strings.
    /// </summary>
    public static class ToolTipStrings
    {
        /// <summary> Settings tooltip. </summary>
        public static string SETTINGSTOOLTIP = "Change Preferences";

        /// <summary> Refresh tooltip. </summary>
        public static string REFRESHTOOLTIP = "Refresh";

        /// <summary> Download progress tooltip. </summary>
        public static string DOWNLOADPROGRESSTOOLTIP = "View current downloads";

        /// <summary> Internet radio button tooltip. </summary>
        public static string INTERNETRADIOTOOLTIP = "Set Internet mode for download/install";

        /// <summary> Local cache radio button tooltip. </summary>
        public static string LOCALCACHERADIOTOOLTIP = "Set Local Cache mode for download/install";
        
        /// <summary> Local Cache name tooltip. </summary>
        public static string LOCALCACHENAMETOOLTIP = "Display Local Cache folder";
        
        /// <summary> Download button tooltip. </summary>
        public static string DWNBUTTONTOOLTIP = "Download selected releases";
                
        /// <summary> Installbutton tooltip. </summary>
        public static string INSTALLBUTTONTOOLTIP = "Install selected release";
                
        /// <summary> Close button tooltip. </summary>
        public static string CLOSEBUTTTONTOOLTIP = "Exit application";
        
        /// <summary> Help tooltip. </summary>
        public static string HELPTOOLTIP = "Get help about SyreRen";

        /// <summary> All downloaded releases tooltip. </summary>
        public static string VIEW_ALL_DOWNLOADED_RELEASES = "View all downloaded releases in offline mode";

        /// <summary> Pause/resume button tooltip. </summary>
        public static string PAUSETOOLTIP = "Pause/resume download";

        /// <summary> Cancel button tooltip. </summary>
        public static string CANCELTOOLTIP = "Cancel download";

        /// <summary> Collapse panel tooltip. </summary>
        public static string COLLAPSETOOLTIP = "Collapse Panel";

        /// <summary> View log tooltip. </summary>
        public static string VIEWLOGTOOLTIP = "View Log";    

        /// <summary>
        /// These are static fields rather than const or readonly, so any code can reassign them at
        /// run time. Every later read, including code built against an older value, gets the new
        /// text.
        /// </summary>
        public static string OFFLINE = "Offline";
        /// <summary>
        /// Kept next to OFFLINE so the two mode labels are edited together and stay consistent in
        /// wording.
        /// </summary>
        public static string ONLINE = "Online";
    }
}
