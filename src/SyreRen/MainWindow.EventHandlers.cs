/*
 * Subscribes the main window's lifecycle events, its buttons, the release grid's events and the
 * filter and install controls to handler methods of this partial class. It also gives an ordered
 * shutdown sequence that saves state and clears the notification icon before ending the process. A
 * Dispatcher extension runs an action at once when already on the dispatcher's thread, or
 * otherwise queues it there.
 */
namespace SyreRen
{
    using Microsoft.Win32;
    using System;
    using System.Net.Cache;
    using System.ServiceModel.Channels;
    using Microsoft.CSharp.RuntimeBinder;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Forms;
    using System.Drawing.Imaging;
    using System.Security.Permissions;
    using System.Management;
    using System.Security.Principal;
    using System.Windows.Controls.Primitives;
    using System.ServiceModel;
    using System.Windows.Threading;

    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// Both locks are static, so one object of each is shared by every MainWindow instance and
        /// by any thread that locks on it.
        /// </summary>
        private static object lockObj = new object();
        private static object sourceLock = new object();
        /// <summary>
        /// Public and static, so any code can change it; it starts false for the whole process.
        /// </summary>
        public static bool isUserAuthenticated = false;

        /// <summary>
        /// Takes no arguments and returns nothing, so it can wrap any parameterless void method for
        /// a dispatcher call.
        /// </summary>
        private delegate void UpdatedFileDownloadStatus();

        private void ShutdownApplication()
        {
            // State is saved and the notification icon cleared first because Environment.Exit
            // below ends the process with code 0, and nothing after it runs.
            SaveStateBeforeExiting();
            NotifyIconHelper.GetInstance().ClearNotificationIcon();
            System.Windows.Application.Current.Shutdown();
            Environment.Exit(0);
        }

        /// <summary>
        /// Each += adds another subscription, so calling this twice would run every handler twice
        /// per event.
        /// </summary>
        private void AttachEventHandlers()
        {
            // In WPF, Initialized fires before Loaded and Loaded before ContentRendered; a handler
            // only runs if it is attached before its event fires.
            ContentRendered += MainWindow_Load;
            Loaded += MainForm_Loaded_1;
            Initialized += MainForm_Initialized_1;
            MouseLeftButtonDown += ClickInMainForm;

            ExitButton.Click += ExitButton_Click;
            Maximize_Btn.Click += Mainform_MaximizeBtn_Click;
            ChangeMode.Click += ChangeInstallationMode;
            ButtonViewLog.Click += ButtonViewLogFile_Click;
            ButtonRefreshWindow.Click += ButtonRefreshWindow_Click;
            bViewDownload.Click += ViewDownloadProgress_Click;
            BtnViewDownloadedReleases.Click += ShowAllDownloadedReleases_Click;

            ApplyBtn.Click += Apply_PopupBtn_Click;
            ClearBtn.Click += Clear_PopupBtn_Click;
            CancelBtn.Click += Cancel_PopupBtn_Click;

            ReleaseDataGridView.Loaded += BaseGridLoaded;
            ReleaseDataGridView.ContextMenuOpening += BaseReleaseDataGridView_ContextMenuOpening;
            ReleaseDataGridView.MouseDoubleClick += BaseReleaseDataGridView_MouseDoubleClick;
            ReleaseDataGridView.MouseRightButtonDown += BaseReleaseDataGridView_RMBClickSel;
            ReleaseDataGridView.ColumnReordering += ReleaseDataGrid_ColumnReordered;
            ReleaseDataGridView.Sorting += ReleaseDataGrid_Sorting;

            SelectAllCheckBox.Click += SelectAllCheckBoxClicked;
            PackageNameFilterBtn.Click += PackageNameFilter_Click;
            StatusFilterBtn.Click += StatusFilter_Click;
            VersionFilterBtn.Click += VersionFilter_Click;

            DownloadButton.Click += DownloadButton_Click;
            PopupCancelBtn.Click += CancelBtn_Click;
            InstallButton.Click += InstallButton_Click;
            DropdownButton.Click += load_install_dropdown;
            MultiInstallBtn.Click += BaseReleaseInstallContextMenuClick;
            MultiInstallSilentBtn.Click += BaseReleaseSilentInstallContextMenuClick;
        }
    }

    public static class DispatcherEx
    {
        /// <summary>
        /// On the dispatcher's own thread the action runs synchronously; otherwise BeginInvoke
        /// queues it at Normal priority and returns without waiting, so the caller cannot assume it
        /// has run and its exceptions surface on the dispatcher thread.
        /// </summary>
        public static void InvokeOrExecute(this Dispatcher dispatcher, Action action)
        {
            if (dispatcher.CheckAccess())
                action();
            else
                dispatcher.BeginInvoke(DispatcherPriority.Normal, action);
        }
    }
}
