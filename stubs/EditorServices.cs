// Stand-in for Visual Studio's text editor (part 3 of 3): the services the project imports through
// MEF (classification type registry, text documents, editor adapters, text search, text structure
// navigation), exported as the editor exports them. They do the real work for the members that the
// project's code calls; the other members of the editor's interfaces throw NotSupportedException.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.VisualStudio.Editor;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Classification;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio.Text.Operations;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Utilities;

namespace VaMef.Stubs
{
  public sealed class StubClassificationType : IClassificationType
  {
    public StubClassificationType(string classification)
    {
      Classification = classification;
    }

    public string Classification { get; private set; }
    public IEnumerable<IClassificationType> BaseTypes { get { return Enumerable.Empty<IClassificationType>(); } }
    /// <summary>
    /// BaseTypes is empty here, so IsOfType matches only the type's own name; the editor's
    /// classification types also match the names of every type they derive from.
    /// </summary>
    public bool IsOfType(string type) { return string.Equals(Classification, type, StringComparison.OrdinalIgnoreCase); }
  }

  [Export(typeof(IClassificationTypeRegistryService))]
  public sealed class StubClassificationTypeRegistry : IClassificationTypeRegistryService
  {
    /// <summary>
    /// The editor's standard classification types.
    /// </summary>
    private static readonly string[] standardNames = { "text", "keyword", "comment", "identifier", "literal", "number", "operator", "string", "other", "natural language", "formal language", "excluded code", "preprocessor keyword", "symbol definition", "symbol reference" };

    private readonly Dictionary<string, IClassificationType> types = new Dictionary<string, IClassificationType>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Holds the standard names and every ClassificationTypeDefinition exported to the composition.
    /// </summary>
    [ImportingConstructor]
    public StubClassificationTypeRegistry([ImportMany(typeof(ClassificationTypeDefinition))] IEnumerable<Lazy<ClassificationTypeDefinition, IDictionary<string, object>>> definitions)
    {
      // Only each definition's Name metadata is read and its BaseDefinition is ignored, so no type
      // made here derives from another, unlike the editor's registry, which links each type to its
      // bases.
      var names = standardNames.Concat(definitions.Select(d => d.Metadata["Name"] as string));
      foreach (string name in names)
        types[name] = new StubClassificationType(name);
    }

    /// <summary>
    /// Null for a name that no definition holds.
    /// </summary>
    public IClassificationType GetClassificationType(string type)
    {
      IClassificationType classificationType;
      return types.TryGetValue(type, out classificationType) ? classificationType : null;
    }

    // Not called by the project: not part of this stand-in.
    IClassificationType IClassificationTypeRegistryService.CreateClassificationType(string type, IEnumerable<IClassificationType> baseTypes) { throw new NotSupportedException(); }
    IClassificationType IClassificationTypeRegistryService.CreateTransientClassificationType(IEnumerable<IClassificationType> baseTypes) { throw new NotSupportedException(); }
    IClassificationType IClassificationTypeRegistryService.CreateTransientClassificationType(params IClassificationType[] baseTypes) { throw new NotSupportedException(); }
    ILayeredClassificationType IClassificationTypeRegistryService.GetClassificationType(ClassificationLayer layer, string type) { throw new NotSupportedException(); }
    ILayeredClassificationType IClassificationTypeRegistryService.CreateClassificationType(ClassificationLayer layer, string type, IEnumerable<IClassificationType> baseTypes) { throw new NotSupportedException(); }
  }

  [Export(typeof(ITextDocumentFactoryService))]
  public sealed class StubTextDocumentFactory : ITextDocumentFactoryService
  {
    /// <summary>
    /// The document is kept in the buffer's properties, where TryGetTextDocument finds it.
    /// </summary>
    public ITextDocument CreateTextDocument(ITextBuffer textBuffer, string filePath)
    {
      var document = new StubTextDocument(textBuffer, filePath);
      textBuffer.Properties.AddProperty(typeof(ITextDocument), document);
      return document;
    }

    public bool TryGetTextDocument(ITextBuffer textBuffer, out ITextDocument textDocument)
    {
      return textBuffer.Properties.TryGetProperty(typeof(ITextDocument), out textDocument);
    }

    // Not called by the project: not part of this stand-in.
    ITextDocument ITextDocumentFactoryService.CreateAndLoadTextDocument(string filePath, IContentType contentType) { throw new NotSupportedException(); }
    ITextDocument ITextDocumentFactoryService.CreateAndLoadTextDocument(string filePath, IContentType contentType, System.Text.Encoding encoding, out bool characterSubstitutionsOccurred) { throw new NotSupportedException(); }
    ITextDocument ITextDocumentFactoryService.CreateAndLoadTextDocument(string filePath, IContentType contentType, bool attemptUtf8Detection, out bool characterSubstitutionsOccurred) { throw new NotSupportedException(); }
    event EventHandler<TextDocumentEventArgs> ITextDocumentFactoryService.TextDocumentCreated { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
    event EventHandler<TextDocumentEventArgs> ITextDocumentFactoryService.TextDocumentDisposed { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
  }

  public sealed class StubTextDocument : ITextDocument
  {
    public StubTextDocument(ITextBuffer textBuffer, string filePath)
    {
      TextBuffer = textBuffer;
      FilePath = filePath;
    }

    public ITextBuffer TextBuffer { get; private set; }
    public string FilePath { get; private set; }

    // Not called by the project: not part of this stand-in.
    void ITextDocument.SetEncoderFallback(System.Text.EncoderFallback fallback) { throw new NotSupportedException(); }
    void ITextDocument.Rename(string newFilePath) { throw new NotSupportedException(); }
    ReloadResult ITextDocument.Reload() { throw new NotSupportedException(); }
    ReloadResult ITextDocument.Reload(EditOptions options) { throw new NotSupportedException(); }
    void ITextDocument.Save() { throw new NotSupportedException(); }
    void ITextDocument.SaveAs(string filePath, bool overwrite) { throw new NotSupportedException(); }
    void ITextDocument.SaveAs(string filePath, bool overwrite, bool createFolder) { throw new NotSupportedException(); }
    void ITextDocument.SaveAs(string filePath, bool overwrite, IContentType newContentType) { throw new NotSupportedException(); }
    void ITextDocument.SaveAs(string filePath, bool overwrite, bool createFolder, IContentType newContentType) { throw new NotSupportedException(); }
    void ITextDocument.SaveCopy(string filePath, bool overwrite) { throw new NotSupportedException(); }
    void ITextDocument.SaveCopy(string filePath, bool overwrite, bool createFolder) { throw new NotSupportedException(); }
    void ITextDocument.UpdateDirtyState(bool isDirty, System.DateTime lastContentModifiedTime) { throw new NotSupportedException(); }
    bool ITextDocument.IsDirty { get { throw new NotSupportedException(); } }
    System.DateTime ITextDocument.LastSavedTime { get { throw new NotSupportedException(); } }
    System.DateTime ITextDocument.LastContentModifiedTime { get { throw new NotSupportedException(); } }
    System.Text.Encoding ITextDocument.Encoding { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
    bool ITextDocument.IsReloading { get { throw new NotSupportedException(); } }
    event EventHandler<EncodingChangedEventArgs> ITextDocument.EncodingChanged { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
    event EventHandler<TextDocumentFileActionEventArgs> ITextDocument.FileActionOccurred { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
    event EventHandler ITextDocument.DirtyStateChanged { add { throw new NotSupportedException(); } remove { throw new NotSupportedException(); } }
    void System.IDisposable.Dispose() { throw new NotSupportedException(); }
  }

  [Export(typeof(IVsEditorAdaptersFactoryService))]
  public sealed class StubEditorAdapters : IVsEditorAdaptersFactoryService
  {
    /// <summary>
    /// One adapter per view, kept in the view's properties.
    /// </summary>
    public IVsTextView GetViewAdapter(ITextView textView)
    {
      // A view adapter is created on first request here; the editor's service returns the adapter
      // the view was created through, and null for a view made without one.
      return textView.Properties.GetOrCreateSingletonProperty(typeof(IVsTextView), () => new StubVsTextView());
    }

    /// <summary>
    /// One adapter per buffer, kept in the buffer's properties.
    /// </summary>
    public IVsTextBuffer GetBufferAdapter(ITextBuffer textBuffer)
    {
      // A buffer adapter is likewise made on demand here, where the editor's service gives null
      // for a buffer that has none.
      return textBuffer.Properties.GetOrCreateSingletonProperty(typeof(IVsTextBuffer), () => new StubVsTextBuffer(textBuffer));
    }

    // Not called by the project: not part of this stand-in.
    IVsTextBuffer Microsoft.VisualStudio.Editor.IVsEditorAdaptersFactoryService.CreateVsTextBufferAdapter(Microsoft.VisualStudio.OLE.Interop.IServiceProvider serviceProvider) { throw new NotSupportedException(); }
    IVsTextBuffer Microsoft.VisualStudio.Editor.IVsEditorAdaptersFactoryService.CreateVsTextBufferAdapter(Microsoft.VisualStudio.OLE.Interop.IServiceProvider serviceProvider, IContentType contentType) { throw new NotSupportedException(); }
    IVsTextBuffer Microsoft.VisualStudio.Editor.IVsEditorAdaptersFactoryService.CreateVsTextBufferAdapterForSecondaryBuffer(Microsoft.VisualStudio.OLE.Interop.IServiceProvider serviceProvider, ITextBuffer secondaryBuffer) { throw new NotSupportedException(); }
    IVsTextView Microsoft.VisualStudio.Editor.IVsEditorAdaptersFactoryService.CreateVsTextViewAdapter(Microsoft.VisualStudio.OLE.Interop.IServiceProvider serviceProvider) { throw new NotSupportedException(); }
    IVsTextView Microsoft.VisualStudio.Editor.IVsEditorAdaptersFactoryService.CreateVsTextViewAdapter(Microsoft.VisualStudio.OLE.Interop.IServiceProvider serviceProvider, ITextViewRoleSet roles) { throw new NotSupportedException(); }
    IVsCodeWindow Microsoft.VisualStudio.Editor.IVsEditorAdaptersFactoryService.CreateVsCodeWindowAdapter(Microsoft.VisualStudio.OLE.Interop.IServiceProvider serviceProvider) { throw new NotSupportedException(); }
    IVsTextBufferCoordinator Microsoft.VisualStudio.Editor.IVsEditorAdaptersFactoryService.CreateVsTextBufferCoordinatorAdapter() { throw new NotSupportedException(); }
    ITextBuffer Microsoft.VisualStudio.Editor.IVsEditorAdaptersFactoryService.GetDataBuffer(IVsTextBuffer bufferAdapter) { throw new NotSupportedException(); }
    ITextBuffer Microsoft.VisualStudio.Editor.IVsEditorAdaptersFactoryService.GetDocumentBuffer(IVsTextBuffer bufferAdapter) { throw new NotSupportedException(); }
    IWpfTextView Microsoft.VisualStudio.Editor.IVsEditorAdaptersFactoryService.GetWpfTextView(IVsTextView viewAdapter) { throw new NotSupportedException(); }
    IWpfTextViewHost Microsoft.VisualStudio.Editor.IVsEditorAdaptersFactoryService.GetWpfTextViewHost(IVsTextView viewAdapter) { throw new NotSupportedException(); }
    void Microsoft.VisualStudio.Editor.IVsEditorAdaptersFactoryService.SetDataBuffer(IVsTextBuffer bufferAdapter, ITextBuffer dataBuffer) { throw new NotSupportedException(); }
  }

  public sealed class StubVsTextView : IVsTextView
  {
    // The project only compares view adapters; it calls none of their members.

    // Not called by the project: not part of this stand-in.
    int IVsTextView.Initialize(IVsTextLines pBuffer, System.IntPtr hwndParent, uint InitFlags, INITVIEW[] pInitView) { throw new NotSupportedException(); }
    int IVsTextView.CloseView() { throw new NotSupportedException(); }
    int IVsTextView.GetCaretPos(out int piLine, out int piColumn) { throw new NotSupportedException(); }
    int IVsTextView.SetCaretPos(int iLine, int iColumn) { throw new NotSupportedException(); }
    int IVsTextView.GetSelectionSpan(TextSpan[] pSpan) { throw new NotSupportedException(); }
    int IVsTextView.GetSelection(out int piAnchorLine, out int piAnchorCol, out int piEndLine, out int piEndCol) { throw new NotSupportedException(); }
    int IVsTextView.SetSelection(int iAnchorLine, int iAnchorCol, int iEndLine, int iEndCol) { throw new NotSupportedException(); }
    TextSelMode IVsTextView.GetSelectionMode() { throw new NotSupportedException(); }
    int IVsTextView.SetSelectionMode(TextSelMode iSelMode) { throw new NotSupportedException(); }
    int IVsTextView.ClearSelection(int fMoveToAnchor) { throw new NotSupportedException(); }
    int IVsTextView.CenterLines(int iTopLine, int iCount) { throw new NotSupportedException(); }
    int IVsTextView.GetSelectedText(out string pbstrText) { throw new NotSupportedException(); }
    int IVsTextView.GetSelectionDataObject(out Microsoft.VisualStudio.OLE.Interop.IDataObject ppIDataObject) { throw new NotSupportedException(); }
    int IVsTextView.GetTextStream(int iTopLine, int iTopCol, int iBottomLine, int iBottomCol, out string pbstrText) { throw new NotSupportedException(); }
    int IVsTextView.GetBuffer(out IVsTextLines ppBuffer) { throw new NotSupportedException(); }
    int IVsTextView.SetBuffer(IVsTextLines pBuffer) { throw new NotSupportedException(); }
    System.IntPtr IVsTextView.GetWindowHandle() { throw new NotSupportedException(); }
    int IVsTextView.GetScrollInfo(int iBar, out int piMinUnit, out int piMaxUnit, out int piVisibleUnits, out int piFirstVisibleUnit) { throw new NotSupportedException(); }
    int IVsTextView.SetScrollPosition(int iBar, int iFirstVisibleUnit) { throw new NotSupportedException(); }
    int IVsTextView.AddCommandFilter(Microsoft.VisualStudio.OLE.Interop.IOleCommandTarget pNewCmdTarg, out Microsoft.VisualStudio.OLE.Interop.IOleCommandTarget ppNextCmdTarg) { throw new NotSupportedException(); }
    int IVsTextView.RemoveCommandFilter(Microsoft.VisualStudio.OLE.Interop.IOleCommandTarget pCmdTarg) { throw new NotSupportedException(); }
    int IVsTextView.UpdateCompletionStatus(IVsCompletionSet pCompSet, uint dwFlags) { throw new NotSupportedException(); }
    int IVsTextView.UpdateTipWindow(IVsTipWindow pTipWindow, uint dwFlags) { throw new NotSupportedException(); }
    int IVsTextView.GetWordExtent(int iLine, int iCol, uint dwFlags, TextSpan[] pSpan) { throw new NotSupportedException(); }
    int IVsTextView.RestrictViewRange(int iMinLine, int iMaxLine, IVsViewRangeClient pClient) { throw new NotSupportedException(); }
    int IVsTextView.ReplaceTextOnLine(int iLine, int iStartCol, int iCharsToReplace, string pszNewText, int iNewLen) { throw new NotSupportedException(); }
    int IVsTextView.GetLineAndColumn(int iPos, out int piLine, out int piIndex) { throw new NotSupportedException(); }
    int IVsTextView.GetNearestPosition(int iLine, int iCol, out int piPos, out int piVirtualSpaces) { throw new NotSupportedException(); }
    int IVsTextView.UpdateViewFrameCaption() { throw new NotSupportedException(); }
    int IVsTextView.CenterColumns(int iLine, int iLeftCol, int iColCount) { throw new NotSupportedException(); }
    int IVsTextView.EnsureSpanVisible(TextSpan span) { throw new NotSupportedException(); }
    int IVsTextView.PositionCaretForEditing(int iLine, int cIndentLevels) { throw new NotSupportedException(); }
    int IVsTextView.GetPointOfLineColumn(int iLine, int iCol, Microsoft.VisualStudio.OLE.Interop.POINT[] ppt) { throw new NotSupportedException(); }
    int IVsTextView.GetLineHeight(out int piLineHeight) { throw new NotSupportedException(); }
    int IVsTextView.HighlightMatchingBrace(uint dwFlags, uint cSpans, TextSpan[] rgBaseSpans) { throw new NotSupportedException(); }
    int IVsTextView.SendExplicitFocus() { throw new NotSupportedException(); }
    int IVsTextView.SetTopLine(int iBaseLine) { throw new NotSupportedException(); }
  }

  public sealed class StubVsTextBuffer : IVsTextBuffer
  {
    private static readonly Guid csharpLanguageService = new Guid("694DD9B6-B865-4C5B-AD85-86356E9C88DC");
    private static readonly Guid cppLanguageService = new Guid("B2F072B0-ABC1-11D0-9D62-00C04FD9DFD9");
    private readonly ITextBuffer textBuffer;

    public StubVsTextBuffer(ITextBuffer textBuffer)
    {
      this.textBuffer = textBuffer;
    }

    /// <summary>
    /// The language service follows the buffer's content type; E_FAIL when none is known.
    /// </summary>
    public int GetLanguageServiceID(out Guid pguidLangService)
    {
      pguidLangService = Guid.Empty;
      // Only C# and C/C++ buffers get a language service id here, so any other content type gives
      // E_FAIL even where Visual Studio has a language service for it.
      if (textBuffer.ContentType.IsOfType("CSharp"))
        pguidLangService = csharpLanguageService;
      else if (textBuffer.ContentType.IsOfType("C/C++"))
        pguidLangService = cppLanguageService;
      return pguidLangService == Guid.Empty ? unchecked((int)0x80004005) : 0;
    }

    // Not called by the project: not part of this stand-in.
    int IVsTextBuffer.LockBuffer() { throw new NotSupportedException(); }
    int IVsTextBuffer.UnlockBuffer() { throw new NotSupportedException(); }
    int IVsTextBuffer.InitializeContent(string pszText, int iLength) { throw new NotSupportedException(); }
    int IVsTextBuffer.GetStateFlags(out uint pdwReadOnlyFlags) { throw new NotSupportedException(); }
    int IVsTextBuffer.SetStateFlags(uint dwReadOnlyFlags) { throw new NotSupportedException(); }
    int IVsTextBuffer.GetPositionOfLine(int iLine, out int piPosition) { throw new NotSupportedException(); }
    int IVsTextBuffer.GetPositionOfLineIndex(int iLine, int iIndex, out int piPosition) { throw new NotSupportedException(); }
    int IVsTextBuffer.GetLineIndexOfPosition(int iPosition, out int piLine, out int piColumn) { throw new NotSupportedException(); }
    int IVsTextBuffer.GetLengthOfLine(int iLine, out int piLength) { throw new NotSupportedException(); }
    int IVsTextBuffer.GetLineCount(out int piLineCount) { throw new NotSupportedException(); }
    int IVsTextBuffer.GetSize(out int piLength) { throw new NotSupportedException(); }
    int IVsTextBuffer.SetLanguageServiceID(ref Guid guidLangService) { throw new NotSupportedException(); }
    int IVsTextBuffer.GetUndoManager(out Microsoft.VisualStudio.OLE.Interop.IOleUndoManager ppUndoManager) { throw new NotSupportedException(); }
    int IVsTextBuffer.Reserved1() { throw new NotSupportedException(); }
    int IVsTextBuffer.Reserved2() { throw new NotSupportedException(); }
    int IVsTextBuffer.Reserved3() { throw new NotSupportedException(); }
    int IVsTextBuffer.Reserved4() { throw new NotSupportedException(); }
    int IVsTextBuffer.Reload(int fUndoable) { throw new NotSupportedException(); }
    int IVsTextBuffer.LockBufferEx(uint dwFlags) { throw new NotSupportedException(); }
    int IVsTextBuffer.UnlockBufferEx(uint dwFlags) { throw new NotSupportedException(); }
    int IVsTextBuffer.GetLastLineIndex(out int piLine, out int piIndex) { throw new NotSupportedException(); }
    int IVsTextBuffer.Reserved5() { throw new NotSupportedException(); }
    int IVsTextBuffer.Reserved6() { throw new NotSupportedException(); }
    int IVsTextBuffer.Reserved7() { throw new NotSupportedException(); }
    int IVsTextBuffer.Reserved8() { throw new NotSupportedException(); }
    int IVsTextBuffer.Reserved9() { throw new NotSupportedException(); }
    int IVsTextBuffer.Reserved10() { throw new NotSupportedException(); }
  }

  [Export(typeof(ITextSearchService))]
  public sealed class StubTextSearchService : ITextSearchService
  {
    /// <summary>
    /// The first match at or after startIndex in the snapshot that findData names, honouring match
    /// case, whole word and regular expressions; no wrap-around.
    /// </summary>
    public SnapshotSpan? FindNext(int startIndex, bool wraparound, FindData findData)
    {
      // The wraparound argument and the SearchReverse option are ignored here: the search only
      // runs forward from startIndex and gives null after the last match, whereas the editor's
      // service searches backward for SearchReverse and wraps to the other end when wraparound is
      // true.
      ITextSnapshot snapshot = findData.TextSnapshotToSearch;
      FindOptions options = findData.FindOptions;
      string pattern = (options & FindOptions.UseRegularExpressions) != 0 ? findData.SearchString : Regex.Escape(findData.SearchString);
      if ((options & FindOptions.WholeWord) != 0)
        pattern = @"(?<!\w)(?:" + pattern + @")(?!\w)";
      var regex = new Regex(pattern, (options & FindOptions.MatchCase) != 0 ? RegexOptions.None : RegexOptions.IgnoreCase);
      if (startIndex > snapshot.Length)
        return null;
      Match match = regex.Match(snapshot.GetText(0, snapshot.Length), startIndex);
      if (!match.Success)
        return null;
      return new SnapshotSpan(snapshot, match.Index, match.Length);
    }

    // Not called by the project: not part of this stand-in.
    Collection<SnapshotSpan> ITextSearchService.FindAll(FindData findData) { throw new NotSupportedException(); }
  }

  [Export(typeof(ITextStructureNavigatorSelectorService))]
  public sealed class StubTextStructureNavigatorSelector : ITextStructureNavigatorSelectorService
  {
    public ITextStructureNavigator GetTextStructureNavigator(ITextBuffer textBuffer)
    {
      // Every content type gets the same word rules here, while the editor picks a navigator
      // exported for the buffer's content type.
      return new StubTextStructureNavigator(textBuffer.ContentType);
    }

    // Not called by the project: not part of this stand-in.
    ITextStructureNavigator ITextStructureNavigatorSelectorService.CreateTextStructureNavigator(ITextBuffer textBuffer, IContentType contentType) { throw new NotSupportedException(); }
  }

  public sealed class StubTextStructureNavigator : ITextStructureNavigator
  {
    public StubTextStructureNavigator(IContentType contentType)
    {
      ContentType = contentType;
    }

    public IContentType ContentType { get; private set; }

    /// <summary>
    /// A run of letters, digits and underscores is a significant word; any other character is an
    /// extent of its own that is not significant.
    /// </summary>
    public TextExtent GetExtentOfWord(SnapshotPoint currentPosition)
    {
      ITextSnapshotLine line = currentPosition.GetContainingLine();
      int position = currentPosition.Position;
      // White space is not grouped here: each non-word character is an extent of one character,
      // whereas the editor's default navigator returns a whole run of white space as one extent.
      if (position == line.End.Position || !IsWordChar(currentPosition.GetChar()))
        return new TextExtent(new SnapshotSpan(currentPosition, position < line.End.Position ? 1 : 0), false);
      int start = position;
      while (start > line.Start.Position && IsWordChar(currentPosition.Snapshot[start - 1]))
        --start;
      int end = position;
      while (end < line.End.Position && IsWordChar(currentPosition.Snapshot[end]))
        ++end;
      return new TextExtent(new SnapshotSpan(currentPosition.Snapshot, start, end - start), true);
    }

    private static bool IsWordChar(char c)
    {
      return char.IsLetterOrDigit(c) || c == '_';
    }

    // Not called by the project: not part of this stand-in.
    SnapshotSpan ITextStructureNavigator.GetSpanOfEnclosing(SnapshotSpan activeSpan) { throw new NotSupportedException(); }
    SnapshotSpan ITextStructureNavigator.GetSpanOfFirstChild(SnapshotSpan activeSpan) { throw new NotSupportedException(); }
    SnapshotSpan ITextStructureNavigator.GetSpanOfNextSibling(SnapshotSpan activeSpan) { throw new NotSupportedException(); }
    SnapshotSpan ITextStructureNavigator.GetSpanOfPreviousSibling(SnapshotSpan activeSpan) { throw new NotSupportedException(); }
  }
}
