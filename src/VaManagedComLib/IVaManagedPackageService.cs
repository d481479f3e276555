/*
 * Declares the IUnknown COM interface through which managed code calls a native package service
 * for shutdown, workspace and project queries, and raw pointers. The vtable layout follows the
 * member order, so members must not be reordered.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace VaManagedComLib
{
  [Guid("ED5358ED-B415-4BC5-AA68-7702BB3B8918")]
  [TypeIdentifier]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [ComImport]
  public interface IVaManagedPackageService
  {
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    void OnShutdown();

    /// <summary>
    /// collectSourceFiles is an int, not a bool. The path is passed in as a UTF-16 string pointer,
    /// and requestId is forwarded as given.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    void CollectWorkspaceInfoAsync(int requestId,
      [In] [MarshalAs(UnmanagedType.LPWStr)] string workspaceFileOrFolder, int collectSourceFiles);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    long GetProjectContext(int requestId,
      [In] [MarshalAs(UnmanagedType.LPWStr)] string projectFilePath);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    void ForceJtfInit();

    /// <summary>
    /// The pointer comes back as a 64-bit long, so it keeps its full width in a 64-bit process.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    long GetVaMefServiceIUnkPtr();
  }
}
