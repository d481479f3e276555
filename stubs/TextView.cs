// Stand-in for Visual Studio's text editor (part 2 of 3): a text view with its roles, properties,
// text data model, caret, selection, visible lines (the whole buffer) and an identity buffer graph. It
// does the real work for the members that the project's code calls; the other members of the editor's
// interfaces throw NotSupportedException.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio.Text.Formatting;
using Microsoft.VisualStudio.Text.Projection;
using Microsoft.VisualStudio.Utilities;

namespace VaMef.Stubs
{
  public sealed class StubTextView : ITextView
  {
    public StubTextView(ITextBuffer buffer, params string[] roles)
    {
      TextBuffer = buffer;
      // LayoutChanged is never raised here, while the real view raises it after every layout, so
      // handlers that wait for a layout to refresh their state never run in this stub.
      Roles = new StubTextViewRoleSet(roles);
      Properties = new PropertyCollection();
      TextDataModel = new StubTextDataModel(buffer);
      BufferGraph = new StubBufferGraph(buffer);
      Caret = new StubTextCaret();
      Selection = new StubTextSelection(this);
    }

    public ITextBuffer TextBuffer { get; private set; }
    public ITextViewRoleSet Roles { get; private set; }
    public PropertyCollection Properties { get; private set; }
    public ITextDataModel TextDataModel { get; private set; }
    public IBufferGraph BufferGraph { get; private set; }
    public ITextCaret Caret { get; private set; }
    public ITextSelection Selection { get; private set; }
    /// <summary>
    /// Both snapshots are read live from the buffer's current snapshot, so they move at once on
    /// every edit. The real view reports the snapshot of its last layout, and takes its visual
    /// snapshot from its visual buffer.
    /// </summary>
    public ITextSnapshot TextSnapshot { get { return TextBuffer.CurrentSnapshot; } }
    public ITextSnapshot VisualSnapshot { get { return TextBuffer.CurrentSnapshot; } }
    /// <summary>
    /// The whole buffer is visible, and no layout is ever in progress.
    /// </summary>
    public ITextViewLineCollection TextViewLines { get { return new StubTextViewLineCollection(TextSnapshot); } }
    public bool InLayout { get { return false; } }
    public bool IsClosed { get; private set; }

    public event EventHandler Closed;
    /// <summary>
    /// LayoutChanged is never raised here, while the real view raises it after every layout, so
    /// handlers that wait for a layout never run in this stub.
    /// </summary>
    public event EventHandler<TextViewLayoutChangedEventArgs> LayoutChanged;

    /// <summary>
    /// Closing a second time sets the flag again and raises Closed again in this stub, whereas the
    /// real view throws InvalidOperationException when it is already closed.
    /// </summary>
    public void Close()
    {
      IsClosed = true;
      Closed?.Invoke(this, EventArgs.Empty);
    }

    // Not called by the project: not part of this stand-in.
    void ITextView.DisplayTextLineContainingBufferPosition(SnapshotPoint bufferPosition, double verticalDistance, ViewRelativePosition relativeTo) { throw new NotSupportedException(); }
    void ITextView.DisplayTextLineContainingBufferPosition(SnapshotPoint bufferPosition, double verticalDistance, ViewRelativePosition relativeTo, double? viewportWidthOverride, double? viewportHeightOverride) { throw new NotSupportedException(); }
    SnapshotSpan ITextView.GetTextElementSpan(SnapshotPoint point) { throw new NotSupportedException(); }
    void ITextView.QueueSpaceReservationStackRefresh() { throw new NotSupportedException(); }
    ITextViewLine ITextView.GetTextViewLineContainingBufferPosition(SnapshotPoint bufferPosition) { throw new NotSupportedException(); }
    IViewScroller ITextView.ViewScroller { get { throw new NotSupportedException(); } }
    ITrackingSpan ITextView.ProvisionalTextHighlight { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
    ITextViewModel ITextView.TextViewModel { get { throw new NotSupportedException(); } }
    double ITextView.MaxTextRightCoordinate { get { throw new NotSupportedException(); } }
    double ITextView.ViewportLeft { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
    double ITextView.ViewportTop { get { throw new NotSupportedException(); } }
    double ITextView.ViewportRight { get { throw new NotSupportedException(); } }
    double ITextView.ViewportBottom { get { throw new NotSupportedException(); } }
    double ITextView.ViewportWidth { get { throw new NotSupportedException(); } }
    double ITextView.ViewportHeight { get { throw new NotSupportedException(); } }
    double ITextView.LineHeight { get { throw new NotSupportedException(); } }
    IEditorOptions ITextView.Options { get { throw new NotSupportedException(); } }
    bool ITextView.IsMouseOverViewOrAdornments { get { throw new NotSupportedException(); } }
    bool ITextView.HasAggregateFocus { get { throw new NotSupportedException(); } }
    event EventHandler ITextView.ViewportLeftChanged { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
    event EventHandler ITextView.ViewportHeightChanged { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
    event EventHandler ITextView.ViewportWidthChanged { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
    event EventHandler<MouseHoverEventArgs> ITextView.MouseHover { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
    event EventHandler ITextView.LostAggregateFocus { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
    event EventHandler ITextView.GotAggregateFocus { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
  }

  public sealed class StubTextViewRoleSet : ITextViewRoleSet
  {
    private readonly HashSet<string> roles;

    public StubTextViewRoleSet(IEnumerable<string> roles)
    {
      this.roles = new HashSet<string>(roles, StringComparer.OrdinalIgnoreCase);
    }

    public bool Contains(string textViewRole) { return roles.Contains(textViewRole); }
    public IEnumerator<string> GetEnumerator() { return roles.GetEnumerator(); }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

    // Not called by the project: not part of this stand-in.
    bool ITextViewRoleSet.ContainsAll(IEnumerable<string> textViewRoles) { throw new NotSupportedException(); }
    bool ITextViewRoleSet.ContainsAny(IEnumerable<string> textViewRoles) { throw new NotSupportedException(); }
    ITextViewRoleSet ITextViewRoleSet.UnionWith(ITextViewRoleSet roleSet) { throw new NotSupportedException(); }
  }

  public sealed class StubTextDataModel : ITextDataModel
  {
    public StubTextDataModel(ITextBuffer buffer)
    {
      DocumentBuffer = buffer;
    }

    public ITextBuffer DocumentBuffer { get; private set; }
    public ITextBuffer DataBuffer { get { return DocumentBuffer; } }
    public IContentType ContentType { get { return DocumentBuffer.ContentType; } }

    // Not called by the project: not part of this stand-in.
    event EventHandler<TextDataModelContentTypeChangedEventArgs> ITextDataModel.ContentTypeChanged { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
  }

  public sealed class StubTextCaret : ITextCaret
  {
    /// <summary>
    /// Never raised: the caret does not move in this stand-in.
    /// </summary>
    public event EventHandler<CaretPositionChangedEventArgs> PositionChanged;

    // Not called by the project: not part of this stand-in.
    void ITextCaret.EnsureVisible() { throw new NotSupportedException(); }
    CaretPosition ITextCaret.MoveTo(ITextViewLine textLine, double xCoordinate) { throw new NotSupportedException(); }
    CaretPosition ITextCaret.MoveTo(ITextViewLine textLine, double xCoordinate, bool captureHorizontalPosition) { throw new NotSupportedException(); }
    CaretPosition ITextCaret.MoveTo(ITextViewLine textLine) { throw new NotSupportedException(); }
    CaretPosition ITextCaret.MoveTo(SnapshotPoint bufferPosition) { throw new NotSupportedException(); }
    CaretPosition ITextCaret.MoveTo(SnapshotPoint bufferPosition, PositionAffinity caretAffinity) { throw new NotSupportedException(); }
    CaretPosition ITextCaret.MoveTo(SnapshotPoint bufferPosition, PositionAffinity caretAffinity, bool captureHorizontalPosition) { throw new NotSupportedException(); }
    CaretPosition ITextCaret.MoveTo(VirtualSnapshotPoint bufferPosition) { throw new NotSupportedException(); }
    CaretPosition ITextCaret.MoveTo(VirtualSnapshotPoint bufferPosition, PositionAffinity caretAffinity) { throw new NotSupportedException(); }
    CaretPosition ITextCaret.MoveTo(VirtualSnapshotPoint bufferPosition, PositionAffinity caretAffinity, bool captureHorizontalPosition) { throw new NotSupportedException(); }
    CaretPosition ITextCaret.MoveToPreferredCoordinates() { throw new NotSupportedException(); }
    CaretPosition ITextCaret.MoveToNextCaretPosition() { throw new NotSupportedException(); }
    CaretPosition ITextCaret.MoveToPreviousCaretPosition() { throw new NotSupportedException(); }
    ITextViewLine ITextCaret.ContainingTextViewLine { get { throw new NotSupportedException(); } }
    double ITextCaret.Left { get { throw new NotSupportedException(); } }
    double ITextCaret.Width { get { throw new NotSupportedException(); } }
    double ITextCaret.Right { get { throw new NotSupportedException(); } }
    double ITextCaret.Top { get { throw new NotSupportedException(); } }
    double ITextCaret.Height { get { throw new NotSupportedException(); } }
    double ITextCaret.Bottom { get { throw new NotSupportedException(); } }
    CaretPosition ITextCaret.Position { get { throw new NotSupportedException(); } }
    bool ITextCaret.OverwriteMode { get { throw new NotSupportedException(); } }
    bool ITextCaret.InVirtualSpace { get { throw new NotSupportedException(); } }
    bool ITextCaret.IsHidden { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
  }

  public sealed class StubTextSelection : ITextSelection
  {
    public StubTextSelection(ITextView textView)
    {
      TextView = textView;
    }

    /// <summary>
    /// Nothing is ever selected.
    /// </summary>
    public ITextView TextView { get; private set; }
    public bool IsEmpty { get { return true; } }
    /// <summary>
    /// The span is always empty and sits at position 0 of the current snapshot, whereas the real
    /// selection's span sits at the caret and covers whatever is selected.
    /// </summary>
    public VirtualSnapshotSpan StreamSelectionSpan { get { return new VirtualSnapshotSpan(new SnapshotSpan(TextView.TextSnapshot, 0, 0)); } }

    // Not called by the project: not part of this stand-in.
    void ITextSelection.Select(SnapshotSpan selectionSpan, bool isReversed) { throw new NotSupportedException(); }
    void ITextSelection.Select(VirtualSnapshotPoint anchorPoint, VirtualSnapshotPoint activePoint) { throw new NotSupportedException(); }
    VirtualSnapshotSpan? ITextSelection.GetSelectionOnTextViewLine(ITextViewLine line) { throw new NotSupportedException(); }
    void ITextSelection.Clear() { throw new NotSupportedException(); }
    NormalizedSnapshotSpanCollection ITextSelection.SelectedSpans { get { throw new NotSupportedException(); } }
    ReadOnlyCollection<VirtualSnapshotSpan> ITextSelection.VirtualSelectedSpans { get { throw new NotSupportedException(); } }
    TextSelectionMode ITextSelection.Mode { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
    bool ITextSelection.IsReversed { get { throw new NotSupportedException(); } }
    bool ITextSelection.IsActive { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
    bool ITextSelection.ActivationTracksFocus { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
    VirtualSnapshotPoint ITextSelection.ActivePoint { get { throw new NotSupportedException(); } }
    VirtualSnapshotPoint ITextSelection.AnchorPoint { get { throw new NotSupportedException(); } }
    VirtualSnapshotPoint ITextSelection.Start { get { throw new NotSupportedException(); } }
    VirtualSnapshotPoint ITextSelection.End { get { throw new NotSupportedException(); } }
    event EventHandler ITextSelection.SelectionChanged { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
  }

  public sealed class StubBufferGraph : IBufferGraph
  {
    public StubBufferGraph(ITextBuffer buffer)
    {
      TopBuffer = buffer;
    }

    /// <summary>
    /// The view shows its one buffer, so mapping up or down only moves a point or span to the
    /// wanted snapshot of that buffer.
    /// </summary>
    public ITextBuffer TopBuffer { get; private set; }

    public SnapshotPoint? MapUpToSnapshot(SnapshotPoint point, PointTrackingMode trackingMode, PositionAffinity affinity, ITextSnapshot targetSnapshot)
    {
      // The affinity argument is ignored, and so is any projection. A point from another buffer
      // gives null, and a point from this buffer is only translated to the target snapshot with
      // the given tracking mode.
      if (point.Snapshot.TextBuffer != targetSnapshot.TextBuffer)
        return null;
      return point.TranslateTo(targetSnapshot, trackingMode);
    }

    public SnapshotPoint? MapDownToBuffer(SnapshotPoint position, PointTrackingMode trackingMode, ITextBuffer targetBuffer, PositionAffinity affinity)
    {
      if (position.Snapshot.TextBuffer != targetBuffer)
        return null;
      // The result is always on the buffer's current snapshot. A point already on that snapshot
      // comes back unchanged.
      return position.TranslateTo(targetBuffer.CurrentSnapshot, trackingMode);
    }

    public NormalizedSnapshotSpanCollection MapDownToBuffer(SnapshotSpan span, SpanTrackingMode trackingMode, ITextBuffer targetBuffer)
    {
      // A span from any other buffer yields an empty collection rather than null, so callers see
      // "no match" as zero spans.
      if (span.Snapshot.TextBuffer != targetBuffer)
        return new NormalizedSnapshotSpanCollection();
      return new NormalizedSnapshotSpanCollection(span.TranslateTo(targetBuffer.CurrentSnapshot, trackingMode));
    }

    // Not called by the project: not part of this stand-in.
    Collection<ITextBuffer> IBufferGraph.GetTextBuffers(System.Predicate<ITextBuffer> match) { throw new NotSupportedException(); }
    IMappingPoint IBufferGraph.CreateMappingPoint(SnapshotPoint point, PointTrackingMode trackingMode) { throw new NotSupportedException(); }
    IMappingSpan IBufferGraph.CreateMappingSpan(SnapshotSpan span, SpanTrackingMode trackingMode) { throw new NotSupportedException(); }
    SnapshotPoint? IBufferGraph.MapDownToSnapshot(SnapshotPoint position, PointTrackingMode trackingMode, ITextSnapshot targetSnapshot, PositionAffinity affinity) { throw new NotSupportedException(); }
    SnapshotPoint? IBufferGraph.MapDownToFirstMatch(SnapshotPoint position, PointTrackingMode trackingMode, System.Predicate<ITextSnapshot> match, PositionAffinity affinity) { throw new NotSupportedException(); }
    SnapshotPoint? IBufferGraph.MapDownToInsertionPoint(SnapshotPoint position, PointTrackingMode trackingMode, System.Predicate<ITextSnapshot> match) { throw new NotSupportedException(); }
    NormalizedSnapshotSpanCollection IBufferGraph.MapDownToSnapshot(SnapshotSpan span, SpanTrackingMode trackingMode, ITextSnapshot targetSnapshot) { throw new NotSupportedException(); }
    NormalizedSnapshotSpanCollection IBufferGraph.MapDownToFirstMatch(SnapshotSpan span, SpanTrackingMode trackingMode, System.Predicate<ITextSnapshot> match) { throw new NotSupportedException(); }
    SnapshotPoint? IBufferGraph.MapUpToBuffer(SnapshotPoint point, PointTrackingMode trackingMode, PositionAffinity affinity, ITextBuffer targetBuffer) { throw new NotSupportedException(); }
    SnapshotPoint? IBufferGraph.MapUpToFirstMatch(SnapshotPoint point, PointTrackingMode trackingMode, System.Predicate<ITextSnapshot> match, PositionAffinity affinity) { throw new NotSupportedException(); }
    NormalizedSnapshotSpanCollection IBufferGraph.MapUpToBuffer(SnapshotSpan span, SpanTrackingMode trackingMode, ITextBuffer targetBuffer) { throw new NotSupportedException(); }
    NormalizedSnapshotSpanCollection IBufferGraph.MapUpToSnapshot(SnapshotSpan span, SpanTrackingMode trackingMode, ITextSnapshot targetSnapshot) { throw new NotSupportedException(); }
    NormalizedSnapshotSpanCollection IBufferGraph.MapUpToFirstMatch(SnapshotSpan span, SpanTrackingMode trackingMode, System.Predicate<ITextSnapshot> match) { throw new NotSupportedException(); }
    event EventHandler<GraphBuffersChangedEventArgs> IBufferGraph.GraphBuffersChanged { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
    event EventHandler<GraphBufferContentTypeChangedEventArgs> IBufferGraph.GraphBufferContentTypeChanged { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
  }

  public sealed class StubTextViewLineCollection : ITextViewLineCollection
  {
    private readonly ITextSnapshot snapshot;

    public StubTextViewLineCollection(ITextSnapshot snapshot)
    {
      this.snapshot = snapshot;
    }

    public ITextViewLine FirstVisibleLine { get { return new StubTextViewLine(snapshot.GetLineFromLineNumber(0)); } }
    /// <summary>
    /// A snapshot always has at least one line, even an empty one, so LineCount - 1 is never
    /// negative here.
    /// </summary>
    public ITextViewLine LastVisibleLine { get { return new StubTextViewLine(snapshot.GetLineFromLineNumber(snapshot.LineCount - 1)); } }

    // Not called by the project: not part of this stand-in.
    bool ITextViewLineCollection.ContainsBufferPosition(SnapshotPoint bufferPosition) { throw new NotSupportedException(); }
    bool ITextViewLineCollection.IntersectsBufferSpan(SnapshotSpan bufferSpan) { throw new NotSupportedException(); }
    ITextViewLine ITextViewLineCollection.GetTextViewLineContainingBufferPosition(SnapshotPoint bufferPosition) { throw new NotSupportedException(); }
    ITextViewLine ITextViewLineCollection.GetTextViewLineContainingYCoordinate(double y) { throw new NotSupportedException(); }
    Collection<ITextViewLine> ITextViewLineCollection.GetTextViewLinesIntersectingSpan(SnapshotSpan bufferSpan) { throw new NotSupportedException(); }
    SnapshotSpan ITextViewLineCollection.GetTextElementSpan(SnapshotPoint bufferPosition) { throw new NotSupportedException(); }
    TextBounds ITextViewLineCollection.GetCharacterBounds(SnapshotPoint bufferPosition) { throw new NotSupportedException(); }
    Collection<TextBounds> ITextViewLineCollection.GetNormalizedTextBounds(SnapshotSpan bufferSpan) { throw new NotSupportedException(); }
    int ITextViewLineCollection.GetIndexOfTextLine(ITextViewLine textLine) { throw new NotSupportedException(); }
    SnapshotSpan ITextViewLineCollection.FormattedSpan { get { throw new NotSupportedException(); } }
    bool ITextViewLineCollection.IsValid { get { throw new NotSupportedException(); } }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { throw new NotSupportedException(); }
    IEnumerator<ITextViewLine> IEnumerable<ITextViewLine>.GetEnumerator() { throw new NotSupportedException(); }
    int IList<ITextViewLine>.IndexOf(ITextViewLine item) { throw new NotSupportedException(); }
    void IList<ITextViewLine>.Insert(int index, ITextViewLine item) { throw new NotSupportedException(); }
    void IList<ITextViewLine>.RemoveAt(int index) { throw new NotSupportedException(); }
    ITextViewLine IList<ITextViewLine>.this[int index] { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
    void ICollection<ITextViewLine>.Add(ITextViewLine item) { throw new NotSupportedException(); }
    void ICollection<ITextViewLine>.Clear() { throw new NotSupportedException(); }
    bool ICollection<ITextViewLine>.Contains(ITextViewLine item) { throw new NotSupportedException(); }
    void ICollection<ITextViewLine>.CopyTo(ITextViewLine[] array, int arrayIndex) { throw new NotSupportedException(); }
    bool ICollection<ITextViewLine>.Remove(ITextViewLine item) { throw new NotSupportedException(); }
    int ICollection<ITextViewLine>.Count { get { throw new NotSupportedException(); } }
    bool ICollection<ITextViewLine>.IsReadOnly { get { throw new NotSupportedException(); } }
  }

  public sealed class StubTextViewLine : ITextViewLine
  {
    private readonly ITextSnapshotLine line;

    public StubTextViewLine(ITextSnapshotLine line)
    {
      this.line = line;
    }

    public ITextSnapshot Snapshot { get { return line.Snapshot; } }
    /// <summary>
    /// Each view line here is exactly one snapshot line. In the real editor, word wrap can split a
    /// snapshot line into several view lines, each with its own Start and End.
    /// </summary>
    public SnapshotPoint Start { get { return line.Start; } }
    public SnapshotPoint End { get { return line.End; } }

    // Not called by the project: not part of this stand-in.
    SnapshotPoint? ITextViewLine.GetBufferPositionFromXCoordinate(double xCoordinate, bool textOnly) { throw new NotSupportedException(); }
    SnapshotPoint? ITextViewLine.GetBufferPositionFromXCoordinate(double xCoordinate) { throw new NotSupportedException(); }
    VirtualSnapshotPoint ITextViewLine.GetVirtualBufferPositionFromXCoordinate(double xCoordinate) { throw new NotSupportedException(); }
    VirtualSnapshotPoint ITextViewLine.GetInsertionBufferPositionFromXCoordinate(double xCoordinate) { throw new NotSupportedException(); }
    bool ITextViewLine.ContainsBufferPosition(SnapshotPoint bufferPosition) { throw new NotSupportedException(); }
    SnapshotSpan ITextViewLine.GetTextElementSpan(SnapshotPoint bufferPosition) { throw new NotSupportedException(); }
    TextBounds ITextViewLine.GetCharacterBounds(SnapshotPoint bufferPosition) { throw new NotSupportedException(); }
    TextBounds ITextViewLine.GetCharacterBounds(VirtualSnapshotPoint bufferPosition) { throw new NotSupportedException(); }
    TextBounds ITextViewLine.GetExtendedCharacterBounds(SnapshotPoint bufferPosition) { throw new NotSupportedException(); }
    TextBounds ITextViewLine.GetExtendedCharacterBounds(VirtualSnapshotPoint bufferPosition) { throw new NotSupportedException(); }
    TextBounds? ITextViewLine.GetAdornmentBounds(object identityTag) { throw new NotSupportedException(); }
    Collection<TextBounds> ITextViewLine.GetNormalizedTextBounds(SnapshotSpan bufferSpan) { throw new NotSupportedException(); }
    bool ITextViewLine.IntersectsBufferSpan(SnapshotSpan bufferSpan) { throw new NotSupportedException(); }
    ReadOnlyCollection<object> ITextViewLine.GetAdornmentTags(object providerTag) { throw new NotSupportedException(); }
    object ITextViewLine.IdentityTag { get { throw new NotSupportedException(); } }
    bool ITextViewLine.IsFirstTextViewLineForSnapshotLine { get { throw new NotSupportedException(); } }
    bool ITextViewLine.IsLastTextViewLineForSnapshotLine { get { throw new NotSupportedException(); } }
    double ITextViewLine.Baseline { get { throw new NotSupportedException(); } }
    SnapshotSpan ITextViewLine.Extent { get { throw new NotSupportedException(); } }
    IMappingSpan ITextViewLine.ExtentAsMappingSpan { get { throw new NotSupportedException(); } }
    SnapshotSpan ITextViewLine.ExtentIncludingLineBreak { get { throw new NotSupportedException(); } }
    IMappingSpan ITextViewLine.ExtentIncludingLineBreakAsMappingSpan { get { throw new NotSupportedException(); } }
    int ITextViewLine.Length { get { throw new NotSupportedException(); } }
    int ITextViewLine.LengthIncludingLineBreak { get { throw new NotSupportedException(); } }
    SnapshotPoint ITextViewLine.EndIncludingLineBreak { get { throw new NotSupportedException(); } }
    int ITextViewLine.LineBreakLength { get { throw new NotSupportedException(); } }
    double ITextViewLine.Left { get { throw new NotSupportedException(); } }
    double ITextViewLine.Top { get { throw new NotSupportedException(); } }
    double ITextViewLine.Height { get { throw new NotSupportedException(); } }
    double ITextViewLine.TextTop { get { throw new NotSupportedException(); } }
    double ITextViewLine.TextBottom { get { throw new NotSupportedException(); } }
    double ITextViewLine.TextHeight { get { throw new NotSupportedException(); } }
    double ITextViewLine.TextLeft { get { throw new NotSupportedException(); } }
    double ITextViewLine.TextRight { get { throw new NotSupportedException(); } }
    double ITextViewLine.TextWidth { get { throw new NotSupportedException(); } }
    double ITextViewLine.Width { get { throw new NotSupportedException(); } }
    double ITextViewLine.Bottom { get { throw new NotSupportedException(); } }
    double ITextViewLine.Right { get { throw new NotSupportedException(); } }
    double ITextViewLine.EndOfLineWidth { get { throw new NotSupportedException(); } }
    double ITextViewLine.VirtualSpaceWidth { get { throw new NotSupportedException(); } }
    bool ITextViewLine.IsValid { get { throw new NotSupportedException(); } }
    LineTransform ITextViewLine.LineTransform { get { throw new NotSupportedException(); } }
    LineTransform ITextViewLine.DefaultLineTransform { get { throw new NotSupportedException(); } }
    VisibilityState ITextViewLine.VisibilityState { get { throw new NotSupportedException(); } }
    double ITextViewLine.DeltaY { get { throw new NotSupportedException(); } }
    TextViewLineChange ITextViewLine.Change { get { throw new NotSupportedException(); } }
  }
}
