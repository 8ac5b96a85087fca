using System.Runtime.InteropServices;
using System.Text;

namespace DownloadManager
{
    /// <summary>
    /// Turns a path on a mapped network drive into its UNC path.
    /// </summary>
    static class MappedDriveResolver
    {
        private const int NO_ERROR = 0;

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetGetConnection(string localName, StringBuilder remoteName, ref int length);

        /// <summary>
        /// "Z:\dir" on \\server\share becomes "\\server\share\dir"; other paths come back unchanged.
        /// </summary>
        public static string ResolveToUNC(string path)
        {
            // Only drive-letter paths can be mapped; "C" or "\\server\share" come back as given.
            if (string.IsNullOrEmpty(path) || path.Length < 2 || path[1] != ':')
            {
                return path;
            }
            // Buffer size in characters; a remote name that does not fit makes the call fail, and
            // the path comes back unchanged.
            int length = 512;
            StringBuilder remoteName = new StringBuilder(length);
            if (WNetGetConnection(path.Substring(0, 2), remoteName, ref length) != NO_ERROR)
            {
                return path;
            }
            // TrimEnd stops a doubled separator when the remote name ends in a backslash.
            return remoteName.ToString().TrimEnd('\\') + path.Substring(2);
        }
    }
}
