// Stand-in for Visual Studio's text editor (part 1 of 3): content types, text buffers, snapshots,
// lines, versions and tracking spans. It does the real work for the members that the project's code
// calls; the other members of the editor's interfaces throw NotSupportedException.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Utilities;

namespace VaMef.Stubs
{
  public sealed class StubContentType : IContentType
  {
    private static readonly StubContentType text = new StubContentType("text");
    private static readonly StubContentType code = new StubContentType("code", text);
    private static readonly StubContentType cpp = new StubContentType("C/C++", code);
    private static readonly StubContentType csharp = new StubContentType("CSharp", code);
    private static readonly StubContentType javascript = new StubContentType("JavaScript", code);
    private static readonly StubContentType html = new StubContentType("HTML", code);
    private static readonly StubContentType htmlx = new StubContentType("HTMLX", html);
    private static readonly StubContentType css = new StubContentType("CSS", code);
    private static readonly StubContentType plainText = new StubContentType("plaintext", text);

    public StubContentType(string typeName, params IContentType[] baseTypes)
    {
      TypeName = typeName;
      BaseTypes = baseTypes;
    }

    public string TypeName { get; private set; }
    public string DisplayName { get { return TypeName; } }
    public IEnumerable<IContentType> BaseTypes { get; private set; }

    /// <summary>
    /// Content type names compare without case, as the editor's do.
    /// </summary>
    public bool IsOfType(string type)
    {
      return string.Equals(TypeName, type, StringComparison.OrdinalIgnoreCase) || BaseTypes.Any(b => b.IsOfType(type));
    }

    /// <summary>
    /// The content type the editor gives a file of this extension ("plaintext" for unknown ones).
    /// </summary>
    public static StubContentType ForExtension(string extension)
    {
      switch ((extension ?? "").ToLowerInvariant())
      {
        case ".c": case ".cc": case ".cpp": case ".cxx": case ".h": case ".hh": case ".hpp": case ".hxx": case ".inl":
          return cpp;
        case ".cs":
          return csharp;
        case ".js":
          return javascript;
        case ".htm": case ".html":
          return html;
        case ".asp": case ".aspx":
          return htmlx;
        case ".css":
          return css;
        default:
          return plainText;
      }
    }
  }

  public sealed class StubTextBuffer : ITextBuffer
  {
    private StubTextSnapshot current;

    public StubTextBuffer(IContentType contentType, string text)
    {
      ContentType = contentType;
      Properties = new PropertyCollection();
      current = new StubTextSnapshot(this, new StubTextVersion(this, 0, text.Length), text);
    }

    public IContentType ContentType { get; private set; }
    public PropertyCollection Properties { get; private set; }
    public ITextSnapshot CurrentSnapshot { get { return current; } }

    public event EventHandler<TextContentChangedEventArgs> Changed;
    public event EventHandler<ContentTypeChangedEventArgs> ContentTypeChanged;

    /// <summary>
    /// Makes a new snapshot with the text of replaceSpan replaced, and raises Changed with the
    /// snapshots before and after.
    /// </summary>
    public ITextSnapshot Replace(Span replaceSpan, string replaceWith)
    {
      StubTextSnapshot before = current;
      string oldText = before.GetText(replaceSpan);
      var change = new StubTextChange(replaceSpan.Start, oldText, replaceWith);
      StubTextVersion nextVersion = before.StubVersion.CreateNext(change);
      current = new StubTextSnapshot(this, nextVersion, before.GetText().Remove(replaceSpan.Start, replaceSpan.Length).Insert(replaceSpan.Start, replaceWith));
      // Only Changed is raised here, with a null edit tag, and nothing checks for read-only
      // regions or an edit in progress; the editor's buffer also raises Changing before an edit
      // and ChangedHighPriority, ChangedLowPriority and PostChanged around Changed, while in this
      // stub adding a handler to those throws.
      Changed?.Invoke(this, new TextContentChangedEventArgs(before, current, EditOptions.None, null));
      return current;
    }

    public ITextSnapshot Insert(int position, string text)
    {
      return Replace(new Span(position, 0), text);
    }

    public ITextSnapshot Delete(Span deleteSpan)
    {
      return Replace(deleteSpan, "");
    }

    // Not called by the project: not part of this stand-in.
    ITextEdit ITextBuffer.CreateEdit(EditOptions options, int? reiteratedVersionNumber, object editTag) { throw new NotSupportedException(); }
    ITextEdit ITextBuffer.CreateEdit() { throw new NotSupportedException(); }
    IReadOnlyRegionEdit ITextBuffer.CreateReadOnlyRegionEdit() { throw new NotSupportedException(); }
    void ITextBuffer.TakeThreadOwnership() { throw new NotSupportedException(); }
    bool ITextBuffer.CheckEditAccess() { throw new NotSupportedException(); }
    void ITextBuffer.ChangeContentType(IContentType newContentType, object editTag) { throw new NotSupportedException(); }
    bool ITextBuffer.IsReadOnly(int position) { throw new NotSupportedException(); }
    bool ITextBuffer.IsReadOnly(int position, bool isEdit) { throw new NotSupportedException(); }
    bool ITextBuffer.IsReadOnly(Span span) { throw new NotSupportedException(); }
    bool ITextBuffer.IsReadOnly(Span span, bool isEdit) { throw new NotSupportedException(); }
    NormalizedSpanCollection ITextBuffer.GetReadOnlyExtents(Span span) { throw new NotSupportedException(); }
    bool ITextBuffer.EditInProgress { get { throw new NotSupportedException(); } }
    event EventHandler<SnapshotSpanEventArgs> ITextBuffer.ReadOnlyRegionsChanged { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
    event EventHandler<TextContentChangedEventArgs> ITextBuffer.ChangedLowPriority { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
    event EventHandler<TextContentChangedEventArgs> ITextBuffer.ChangedHighPriority { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
    event EventHandler<TextContentChangingEventArgs> ITextBuffer.Changing { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
    event EventHandler ITextBuffer.PostChanged { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
  }

  public sealed class StubTextVersion : ITextVersion
  {
    public StubTextVersion(ITextBuffer buffer, int versionNumber, int length)
    {
      TextBuffer = buffer;
      VersionNumber = versionNumber;
      Length = length;
    }

    public ITextBuffer TextBuffer { get; private set; }
    public int VersionNumber { get; private set; }
    public int ReiteratedVersionNumber { get { return VersionNumber; } }
    public int Length { get; private set; }
    /// <summary>
    /// The version that the changes below lead to; null for the current version.
    /// </summary>
    public ITextVersion Next { get; private set; }
    public INormalizedTextChangeCollection Changes { get; private set; }

    internal StubTextVersion CreateNext(StubTextChange change)
    {
      var next = new StubTextVersion(TextBuffer, VersionNumber + 1, Length + change.Delta);
      Changes = new StubTextChangeCollection(change);
      Next = next;
      return next;
    }

    // Not called by the project: not part of this stand-in.
    ITrackingPoint ITextVersion.CreateTrackingPoint(int position, PointTrackingMode trackingMode) { throw new NotSupportedException(); }
    ITrackingPoint ITextVersion.CreateTrackingPoint(int position, PointTrackingMode trackingMode, TrackingFidelityMode trackingFidelity) { throw new NotSupportedException(); }
    ITrackingSpan ITextVersion.CreateTrackingSpan(Span span, SpanTrackingMode trackingMode) { throw new NotSupportedException(); }
    ITrackingSpan ITextVersion.CreateTrackingSpan(Span span, SpanTrackingMode trackingMode, TrackingFidelityMode trackingFidelity) { throw new NotSupportedException(); }
    ITrackingSpan ITextVersion.CreateTrackingSpan(int start, int length, SpanTrackingMode trackingMode) { throw new NotSupportedException(); }
    ITrackingSpan ITextVersion.CreateTrackingSpan(int start, int length, SpanTrackingMode trackingMode, TrackingFidelityMode trackingFidelity) { throw new NotSupportedException(); }
    ITrackingSpan ITextVersion.CreateCustomTrackingSpan(Span span, TrackingFidelityMode trackingFidelity, object customState, CustomTrackToVersion behavior) { throw new NotSupportedException(); }
  }

  public sealed class StubTextChange : ITextChange
  {
    public StubTextChange(int position, string oldText, string newText)
    {
      OldPosition = position;
      NewPosition = position;
      OldText = oldText;
      NewText = newText;
    }

    public int OldPosition { get; private set; }
    public int NewPosition { get; private set; }
    public string OldText { get; private set; }
    public string NewText { get; private set; }
    public int OldLength { get { return OldText.Length; } }
    public int NewLength { get { return NewText.Length; } }
    public int OldEnd { get { return OldPosition + OldLength; } }
    public int NewEnd { get { return NewPosition + NewLength; } }
    public Span OldSpan { get { return new Span(OldPosition, OldLength); } }
    public Span NewSpan { get { return new Span(NewPosition, NewLength); } }
    public int Delta { get { return NewLength - OldLength; } }
    /// <summary>
    /// Only '\n' is counted, so an edit that adds or removes a lone "\r" reports no line change
    /// here, though the snapshot splits lines at it; the editor counts every kind of line break.
    /// </summary>
    public int LineCountDelta { get { return NewText.Count(c => c == '\n') - OldText.Count(c => c == '\n'); } }
  }

  public sealed class StubTextChangeCollection : ReadOnlyCollection<ITextChange>, INormalizedTextChangeCollection
  {
    public StubTextChangeCollection(params ITextChange[] changes)
      : base(changes)
    {
    }

    public bool IncludesLineChanges { get { return this.Any(c => c.LineCountDelta != 0); } }
  }

  public sealed class StubTextSnapshot : ITextSnapshot
  {
    private readonly string text;
    private readonly List<StubTextSnapshotLine> lines = new List<StubTextSnapshotLine>();

    public StubTextSnapshot(ITextBuffer buffer, StubTextVersion version, string text)
    {
      TextBuffer = buffer;
      StubVersion = version;
      this.text = text;
      // A line ends at "\r\n", "\r" or "\n"; the last line has no line break.
      int start = 0;
      for (int i = 0; i < text.Length; ++i)
      {
        // Only "\r\n", "\r" and "\n" end a line in this stub; the editor also breaks lines at
        // U+0085, U+2028 and U+2029, so text holding those gives fewer lines here than in the
        // editor.
        if (text[i] == '\r' || text[i] == '\n')
        {
          int breakLength = (text[i] == '\r' && i + 1 < text.Length && text[i + 1] == '\n') ? 2 : 1;
          lines.Add(new StubTextSnapshotLine(this, lines.Count, start, i - start, breakLength));
          i += breakLength - 1;
          start = i + 1;
        }
      }
      lines.Add(new StubTextSnapshotLine(this, lines.Count, start, text.Length - start, 0));
    }

    internal StubTextVersion StubVersion { get; private set; }
    public ITextVersion Version { get { return StubVersion; } }
    public ITextBuffer TextBuffer { get; private set; }
    public IContentType ContentType { get { return TextBuffer.ContentType; } }
    public int Length { get { return text.Length; } }
    public int LineCount { get { return lines.Count; } }
    public IEnumerable<ITextSnapshotLine> Lines { get { return lines; } }
    public char this[int position] { get { return text[position]; } }

    public string GetText() { return text; }
    public string GetText(int startIndex, int length) { return text.Substring(startIndex, length); }
    public string GetText(Span span) { return GetText(span.Start, span.Length); }
    public char[] ToCharArray(int startIndex, int length) { return text.ToCharArray(startIndex, length); }
    public void CopyTo(int sourceIndex, char[] destination, int destinationIndex, int count) { text.CopyTo(sourceIndex, destination, destinationIndex, count); }
    public void Write(System.IO.TextWriter writer) { writer.Write(text); }
    public void Write(System.IO.TextWriter writer, Span span) { writer.Write(GetText(span)); }

    public ITextSnapshotLine GetLineFromLineNumber(int lineNumber)
    {
      if (lineNumber < 0 || lineNumber >= lines.Count)
        throw new ArgumentOutOfRangeException("lineNumber");
      return lines[lineNumber];
    }

    public ITextSnapshotLine GetLineFromPosition(int position)
    {
      return lines[GetLineNumberFromPosition(position)];
    }

    public int GetLineNumberFromPosition(int position)
    {
      if (position < 0 || position > text.Length)
        throw new ArgumentOutOfRangeException("position");
      int lineNumber = 0;
      while (lineNumber + 1 < lines.Count && lines[lineNumber + 1].Start.Position <= position)
        ++lineNumber;
      return lineNumber;
    }

    public ITrackingSpan CreateTrackingSpan(Span span, SpanTrackingMode trackingMode)
    {
      if (span.End > text.Length)
        throw new ArgumentOutOfRangeException("span");
      return new StubTrackingSpan(StubVersion, span, trackingMode);
    }

    /// <summary>
    /// The fidelity argument is ignored: every span made here reports Forward fidelity, where the
    /// editor keeps the mode asked for, such as UndoRedo.
    /// </summary>
    public ITrackingSpan CreateTrackingSpan(Span span, SpanTrackingMode trackingMode, TrackingFidelityMode trackingFidelity) { return CreateTrackingSpan(span, trackingMode); }
    public ITrackingSpan CreateTrackingSpan(int start, int length, SpanTrackingMode trackingMode) { return CreateTrackingSpan(new Span(start, length), trackingMode); }
    public ITrackingSpan CreateTrackingSpan(int start, int length, SpanTrackingMode trackingMode, TrackingFidelityMode trackingFidelity) { return CreateTrackingSpan(new Span(start, length), trackingMode); }

    // Not called by the project: not part of this stand-in.
    ITrackingPoint ITextSnapshot.CreateTrackingPoint(int position, PointTrackingMode trackingMode) { throw new NotSupportedException(); }
    ITrackingPoint ITextSnapshot.CreateTrackingPoint(int position, PointTrackingMode trackingMode, TrackingFidelityMode trackingFidelity) { throw new NotSupportedException(); }
  }

  public sealed class StubTextSnapshotLine : ITextSnapshotLine
  {
    private readonly int start;

    public StubTextSnapshotLine(ITextSnapshot snapshot, int lineNumber, int start, int length, int lineBreakLength)
    {
      Snapshot = snapshot;
      LineNumber = lineNumber;
      this.start = start;
      Length = length;
      LineBreakLength = lineBreakLength;
    }

    public ITextSnapshot Snapshot { get; private set; }
    public int LineNumber { get; private set; }
    public int Length { get; private set; }
    public int LineBreakLength { get; private set; }
    public int LengthIncludingLineBreak { get { return Length + LineBreakLength; } }
    public SnapshotPoint Start { get { return new SnapshotPoint(Snapshot, start); } }
    public SnapshotPoint End { get { return new SnapshotPoint(Snapshot, start + Length); } }
    public SnapshotPoint EndIncludingLineBreak { get { return new SnapshotPoint(Snapshot, start + LengthIncludingLineBreak); } }
    public SnapshotSpan Extent { get { return new SnapshotSpan(Snapshot, start, Length); } }
    public SnapshotSpan ExtentIncludingLineBreak { get { return new SnapshotSpan(Snapshot, start, LengthIncludingLineBreak); } }
    public string GetText() { return Extent.GetText(); }
    public string GetTextIncludingLineBreak() { return ExtentIncludingLineBreak.GetText(); }
    public string GetLineBreakText() { return Snapshot.GetText(start + Length, LineBreakLength); }
  }

  public sealed class StubTrackingSpan : ITrackingSpan
  {
    private readonly ITextVersion version;
    private readonly Span span;

    public StubTrackingSpan(ITextVersion version, Span span, SpanTrackingMode trackingMode)
    {
      this.version = version;
      this.span = span;
      TrackingMode = trackingMode;
    }

    public ITextBuffer TextBuffer { get { return version.TextBuffer; } }
    public SpanTrackingMode TrackingMode { get; private set; }
    public TrackingFidelityMode TrackingFidelity { get { return TrackingFidelityMode.Forward; } }

    /// <summary>
    /// The span moved through the edits between its version and the given one, by the editor's own
    /// tracking rules.
    /// </summary>
    public Span GetSpan(ITextVersion targetVersion)
    {
      // Nothing checks that targetVersion belongs to this span's buffer; the editor throws
      // ArgumentException for a version of another buffer.
      if (targetVersion.VersionNumber >= version.VersionNumber)
        return Tracking.TrackSpanForwardInTime(TrackingMode, span, version, targetVersion);
      return Tracking.TrackSpanBackwardInTime(TrackingMode, span, version, targetVersion);
    }

    public SnapshotSpan GetSpan(ITextSnapshot snapshot) { return new SnapshotSpan(snapshot, GetSpan(snapshot.Version)); }
    public string GetText(ITextSnapshot snapshot) { return GetSpan(snapshot).GetText(); }
    public SnapshotPoint GetStartPoint(ITextSnapshot snapshot) { return GetSpan(snapshot).Start; }
    public SnapshotPoint GetEndPoint(ITextSnapshot snapshot) { return GetSpan(snapshot).End; }
  }
}
