using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Interop;
using System.Windows;
using System.Xml;

namespace SyreRen
{
    /// <summary>
    /// Sequential layout keeps the field order matching the Win32 structure passed to user32.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    [Serializable]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public RECT(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    [Serializable]
    public struct POINT
    {
        public int X;

        public int Y;

        public POINT(int x, int y)
        {
            X = x;
            Y = y;
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    [Serializable]
    public struct WINDOWPLACEMENT
    {
        public int length;
        public int flags;
        public int showCmd;
        public POINT minPosition;
        public POINT maxPosition;
        public RECT normalPosition;
    }

    public static class WindowPlacement
    {
        private const int SW_SHOWNORMAL = 1;
        private const int SW_SHOWMINIMIZED = 2;

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetWindowPlacement(
            IntPtr hWnd, [In] ref WINDOWPLACEMENT lpwndpl);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetWindowPlacement(
            IntPtr hWnd, out WINDOWPLACEMENT lpwndpl);

        private static Encoding encoding = new UTF8Encoding();
        /// <summary>
        /// One serializer is shared, since building an XmlSerializer for a type is costly.
        /// </summary>
        private static XmlSerializer serializer =
            new XmlSerializer(typeof(WINDOWPLACEMENT));

        public static void SetPlacement(IntPtr windowHandle, string placementXml)
        {
            // No stored placement leaves the window where it is.
            if (string.IsNullOrEmpty(placementXml))
            {
                return;
            }

            byte[] xmlBytes = encoding.GetBytes(placementXml);

            // XmlSerializer reports malformed XML as InvalidOperationException, so bad stored text
            // leaves the window unchanged; other exceptions still propagate.
            try
            {
                WINDOWPLACEMENT placement;
                using (MemoryStream memoryStream = new MemoryStream(xmlBytes))
                {
                    placement = (WINDOWPLACEMENT)serializer.Deserialize(memoryStream);
                }

                // Win32 requires length to equal the structure size, so it is set here instead of
                // trusting the stored value.
                placement.length = Marshal.SizeOf(typeof(WINDOWPLACEMENT));
                // Stored flags are discarded so no saved placement flags are applied on restore.
                placement.flags = 0;
                // A window saved while minimized reopens in its normal state instead of minimized.
                placement.showCmd = (placement.showCmd == SW_SHOWMINIMIZED ? SW_SHOWNORMAL : placement.showCmd);
                SetWindowPlacement(windowHandle, ref placement);
            }
            catch (InvalidOperationException)
            {
                // Parsing placement XML failed. Fail silently.
            }
        }

        public static string GetPlacement(IntPtr windowHandle)
        {
            WINDOWPLACEMENT placement;
            GetWindowPlacement(windowHandle, out placement);

            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8))
                {
                    serializer.Serialize(xmlTextWriter, placement);
                    byte[] xmlBytes = memoryStream.ToArray();
                    return encoding.GetString(xmlBytes);
                }
            }
        }
    }
}
