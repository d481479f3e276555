/*
 * Declares a COM interface, identified by its GUID, that gives managed code access to a native
 * text view's geometry, zoom, scrolling, caret and state queries. As an IUnknown interface, each
 * method maps to a vtable slot in declaration order, so adding, removing or reordering members
 * breaks calls into the native object. TypeIdentifier lets the runtime treat this copy as
 * equivalent to any other copy with the same GUID.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace VaManagedComLib
{
  [Guid("0ab1a0c1-ae9e-4422-bdd2-6baf82697536")]
  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [TypeIdentifier]
  public interface IVaManagedComTextView
  {
    /// <summary>
    /// Because every member is PreserveSig, the declared return type is the native one: int results
    /// arrive raw and are never turned into exceptions, so callers check them themselves.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    void GetWindowRect(out int top, out int left, out int bottom, out int right);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    double GetViewZoomFactor();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    void CaretScreenPos(out int top, out int left);

    /// <summary>
    /// The int result is the raw native status, and the screen point for the line and column comes
    /// back through top and left.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    int GetPointOfLineColumn(int iLine, int iCol, out int top, out int left);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    int GetCaretTextLineHeight();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    int GetVisibleLines(out int first, out int last);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    void ReserveSpace(int top, int left, int height, int width);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    void ResetZoomFactor();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    void SetViewZoomFactor(double factor);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    int DisplayLineOnTop(int line, double vertical_distance);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    int DisplayLineOnBottom(int line, double vertical_distance);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    int LineNumberFromBufferPosition(int pos);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    int ZoomToEnsureLinesVisible(int first, int last);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    int ScrollToEnsureLinesVisible(int first, int last);

    /// <summary>
    /// marginName is marshalled in only, as a null-terminated UTF-16 string pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    int GetMarginWidth([In] [MarshalAs(UnmanagedType.LPWStr)] string marginName);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    int MoveCaretToScreenPos(int top, int left);

    /// <summary>
    /// This query and the ones after it return int, not bool, so the native value passes through
    /// unconverted.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    int IsMouseOver();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    int IsQuickInfoActive();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    int HasBlockOrMultiSelection();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    int IsKeyboardFocusWithin();
  }
}
