/*
 * Declares the void callback signatures shared by the installer wrapper, the main window and the
 * tray icon; all take no arguments except the context menu one, which takes a bool.
 */
namespace SyreRen
{
    // Installer wrapper events.
    public delegate void DrataTiaMediaDownloaded();
    public delegate void OrCADMediaDownloaded();
    public delegate void onInstallationCompleted();
    public delegate void onInstallationCancelled();

    // Main window and tray icon events.
    public delegate void SyncCompletedReloadUIDelegate();
    public delegate void NotifyIconContextMenuHandler(bool bVisible);
    public delegate void NotifyIconExitMenuHandler();
    public delegate void NotifyIconClosedDelegate();
}
