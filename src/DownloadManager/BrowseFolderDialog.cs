/*
 * Wraps the shell's SHBrowseForFolder call so a caller can pick a folder, or type one into an edit
 * box even when it does not exist yet. ShowDialog builds a BROWSEINFO from the public properties.
 * While the dialog is open the shell calls OnBrowseEvent: on start it preselects initialPath, on
 * each selection change it can copy the full path into the edit box, and on a typed entry that
 * fails validation it stores that entry. SelectedPath is shared between the callback and
 * ShowDialog, which resets it before the dialog opens and reads it after the dialog closes.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace DownloadManager
{
    /// <summary>
    /// Folder picker of the shell (SHBrowseForFolder) with an edit box, in which the user may also type
    /// a folder that does not exist yet.
    /// </summary>
    class BrowseFolderDialog
    {
        /// <summary>
        /// Bits for BROWSEINFO.ulFlags, combined in ShowDialog from the public properties.
        /// </summary>
        private const uint BIF_RETURNONLYFSDIRS = 0x0001;
        private const uint BIF_EDITBOX = 0x0010;
        private const uint BIF_VALIDATE = 0x0020;
        private const uint BIF_NEWDIALOGSTYLE = 0x0040;
        private const uint BIF_NONEWFOLDERBUTTON = 0x0200;

        /// <summary>
        /// Message codes the shell passes to OnBrowseEvent, plus one it accepts through
        /// SendMessage; 0x0400 is WM_USER, so BFFM_SETSELECTIONW is 0x0467.
        /// </summary>
        private const int BFFM_INITIALIZED = 1;
        private const int BFFM_SELCHANGED = 2;
        private const int BFFM_VALIDATEFAILEDW = 4;
        private const int BFFM_SETSELECTIONW = 0x0400 + 103;
        /// <summary>
        /// Control id that GetDlgItem uses to find the edit box inside the dialog window.
        /// </summary>
        private const int EDIT_BOX_ID = 0x3744;
        private const int MAX_PATH = 260;

        /// <summary>
        /// Signature the shell calls back with; OnBrowseEvent returns something other than 0 only
        /// for the validate-failed message.
        /// </summary>
        private delegate int BrowseCallbackProc(IntPtr hwnd, int msg, IntPtr lParam, IntPtr lpData);

        /// <summary>
        /// Field order and types mirror the native BROWSEINFO structure, so marshalling lays it out
        /// the way the shell reads it; reordering the fields breaks the call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct BROWSEINFO
        {
            public IntPtr hwndOwner;
            public IntPtr pidlRoot;
            public IntPtr pszDisplayName;
            public string lpszTitle;
            public uint ulFlags;
            public BrowseCallbackProc lpfn;
            public IntPtr lParam;
            public int iImage;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SHBrowseForFolder(ref BROWSEINFO browseInfo);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern bool SHGetPathFromIDList(IntPtr pidl, StringBuilder path);

        [DllImport("shell32.dll")]
        private static extern int SHGetSpecialFolderLocation(IntPtr hwndOwner, int folder, out IntPtr pidl);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, string lParam);

        [DllImport("user32.dll")]
        private static extern IntPtr GetDlgItem(IntPtr hDlg, int id);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern bool SetWindowText(IntPtr hWnd, string text);

        [DllImport("user32.dll")]
        private static extern IntPtr GetActiveWindow();

        private string initialPath;

        public string Description { get; set; }
        public bool ShowNewFolderButton { get; set; }
        public bool ShowEditBox { get; set; }
        public bool ShowFullPathInEditBox { get; set; }
        public Environment.SpecialFolder RootFolder { get; set; }
        public string SelectedPath { get; private set; }

        public BrowseFolderDialog(string argInitialPath)
        {
            initialPath = argInitialPath;
            RootFolder = Environment.SpecialFolder.Desktop;
        }

        public DialogResult ShowDialog()
        {
            BROWSEINFO browseInfo = new BROWSEINFO();
            browseInfo.hwndOwner = GetActiveWindow();
            browseInfo.lpszTitle = Description;
            // BIF_VALIDATE makes the shell send BFFM_VALIDATEFAILEDW for edit box text that names
            // no existing item, which is how a new folder name reaches OnBrowseEvent.
            browseInfo.ulFlags = BIF_RETURNONLYFSDIRS | BIF_NEWDIALOGSTYLE | BIF_VALIDATE;
            if (ShowEditBox)
            {
                browseInfo.ulFlags |= BIF_EDITBOX;
            }
            if (!ShowNewFolderButton)
            {
                browseInfo.ulFlags |= BIF_NONEWFOLDERBUTTON;
            }
            browseInfo.lpfn = OnBrowseEvent;
            // Buffer the shell fills with the display name: MAX_PATH UTF-16 characters at two
            // bytes each, 260 * 2 = 520 bytes, freed in the finally block.
            browseInfo.pszDisplayName = Marshal.AllocHGlobal(MAX_PATH * 2);

            IntPtr pidlRoot;
            // The root item comes from RootFolder, which is Desktop unless the caller changes it;
            // pidlRoot is freed after the dialog closes.
            SHGetSpecialFolderLocation(IntPtr.Zero, (int)RootFolder, out pidlRoot);
            browseInfo.pidlRoot = pidlRoot;

            // Cleared so that a path from an earlier call cannot survive a cancel; the
            // validate-failed callback may set it again while the dialog is open.
            SelectedPath = null;
            try
            {
                // Blocks until the dialog closes. A non-zero result is an item list that must be
                // freed with the COM task allocator, which happens after the path is read.
                IntPtr pidl = SHBrowseForFolder(ref browseInfo);
                if (pidl != IntPtr.Zero)
                {
                    StringBuilder path = new StringBuilder(MAX_PATH);
                    // Items that are not file-system folders give false here, and SelectedPath
                    // then keeps whatever the callback set, or null.
                    if (SHGetPathFromIDList(pidl, path))
                    {
                        SelectedPath = path.ToString();
                    }
                    Marshal.FreeCoTaskMem(pidl);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(browseInfo.pszDisplayName);
                if (pidlRoot != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(pidlRoot);
                }
            }
            // A null or empty path, which includes a cancelled dialog, is reported as Cancel.
            return string.IsNullOrEmpty(SelectedPath) ? DialogResult.Cancel : DialogResult.OK;
        }

        private int OnBrowseEvent(IntPtr hwnd, int msg, IntPtr lParam, IntPtr lpData)
        {
            switch (msg)
            {
                case BFFM_INITIALIZED:
                    if (!string.IsNullOrEmpty(initialPath))
                    {
                        // wParam 1 tells the shell that lParam is a path string rather than an
                        // item list.
                        SendMessage(hwnd, BFFM_SETSELECTIONW, new IntPtr(1), initialPath);
                    }
                    break;
                case BFFM_SELCHANGED:
                    if (ShowEditBox && ShowFullPathInEditBox)
                    {
                        StringBuilder path = new StringBuilder(MAX_PATH);
                        // lParam is the shell's item list for the new selection; it belongs to the
                        // shell and is not freed here.
                        if (SHGetPathFromIDList(lParam, path))
                        {
                            SetWindowText(GetDlgItem(hwnd, EDIT_BOX_ID), path.ToString());
                        }
                    }
                    break;
                case BFFM_VALIDATEFAILEDW:
                    // The edit box holds a folder that does not exist: it is the selection, the caller creates it.
                    // A name that can not be a path keeps the dialog open.
                    try
                    {
                        // lParam points to the typed text as UTF-16. GetFullPath makes a relative
                        // entry absolute against the process's current directory, so "new" becomes
                        // that directory plus "\new".
                        SelectedPath = Path.GetFullPath(Marshal.PtrToStringUni(lParam));
                    }
                    catch (Exception)
                    {
                        return 1;
                    }
                    // Returning zero closes the dialog. ShowDialog keeps this path unless the
                    // shell also returns a file-system item, whose path then replaces it.
                    return 0;
            }
            return 0;
        }
    }
}
