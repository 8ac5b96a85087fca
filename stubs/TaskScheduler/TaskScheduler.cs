// Stand-in for the interop assembly that tlbimp makes from Windows' Task Scheduler 2.0 type library
// (taskschd.dll, "TaskScheduler 1.1 Type Library"): the .NET SDK on Linux cannot import a COM reference.
// These are real COM interop declarations, with the type library's identifiers, for the members the
// Preferences window calls. The interfaces are dual: the members are declared in their vtable order, up to
// the last one called, so each keeps its slot.
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.CustomMarshalers;

namespace TaskScheduler
{
    [ComImport]
    [Guid("2FABA4C7-4DA9-4013-9697-20CC3FD40F85")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(4160)]
    public interface ITaskService
    {
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITaskFolder GetFolder([In, MarshalAs(UnmanagedType.BStr)] string Path);

        /// <summary>
        /// Typed object here, whereas the tlbimp assembly returns IRunningTaskCollection; the
        /// vtable slot is unchanged, but callers get no typed members.
        /// </summary>
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        object GetRunningTasks([In] int flags);

        /// <summary>
        /// Typed object here, whereas the tlbimp assembly returns ITaskDefinition.
        /// </summary>
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        object NewTask([In] uint flags);

        [DispId(4)]
        void Connect([In, Optional, MarshalAs(UnmanagedType.Struct)] object serverName,
                     [In, Optional, MarshalAs(UnmanagedType.Struct)] object user,
                     [In, Optional, MarshalAs(UnmanagedType.Struct)] object domain,
                     [In, Optional, MarshalAs(UnmanagedType.Struct)] object password);
    }

    [ComImport]
    [Guid("2FABA4C7-4DA9-4013-9697-20CC3FD40F85")]
    [CoClass(typeof(TaskSchedulerClass))]
    public interface TaskScheduler : ITaskService
    {
    }

    /// <summary>
    /// Empty here, whereas the tlbimp class implements ITaskService and TaskScheduler with their
    /// members. Only new TaskScheduler(), through the CoClass attribute, gives a usable object.
    /// </summary>
    [ComImport]
    [Guid("0F87369F-A4E5-4CFC-BD3E-73E6154572DD")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(2)]
    public class TaskSchedulerClass
    {
    }

    [ComImport]
    [Guid("8CFAC062-A080-4C15-9A88-AA7C2AF80DFC")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(4160)]
    public interface ITaskFolder
    {
        [DispId(1)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(0)]
        string Path { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITaskFolder GetFolder([MarshalAs(UnmanagedType.BStr)] string Path);

        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITaskFolderCollection GetFolders(int flags);

        [DispId(5)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ITaskFolder CreateFolder([In, MarshalAs(UnmanagedType.BStr)] string subFolderName, [In, Optional, MarshalAs(UnmanagedType.Struct)] object sddl);

        [DispId(6)]
        void DeleteFolder([MarshalAs(UnmanagedType.BStr)] string subFolderName, [In] int flags);

        [DispId(7)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IRegisteredTask GetTask([MarshalAs(UnmanagedType.BStr)] string Path);

        [DispId(8)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IRegisteredTaskCollection GetTasks(int flags);
    }

    [ComImport]
    [Guid("79184A66-8664-423F-97F1-637356A5D812")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(4160)]
    public interface ITaskFolderCollection : IEnumerable
    {
        [DispId(1610743808)]
        int Count { get; }

        [DispId(0)]
        ITaskFolder this[[In, MarshalAs(UnmanagedType.Struct)] object index] { [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(EnumeratorToEnumVariantMarshaler))]
        new IEnumerator GetEnumerator();
    }

    [ComImport]
    [Guid("9C86F320-DEE3-4DD1-B972-A303F26B061E")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(4160)]
    public interface IRegisteredTask
    {
        [DispId(1)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    [ComImport]
    [Guid("86627EB4-42A7-41E4-A4D9-AC33A72F2D52")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(4160)]
    public interface IRegisteredTaskCollection : IEnumerable
    {
        [DispId(1610743808)]
        int Count { get; }

        [DispId(0)]
        IRegisteredTask this[[In, MarshalAs(UnmanagedType.Struct)] object index] { [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(EnumeratorToEnumVariantMarshaler))]
        new IEnumerator GetEnumerator();
    }
}
