/*
 * Highlights occurrences of a search string in the visible part of an editor view by creating
 * marker tags in the source buffer, and keeps those tags current as the text and the view change.
 * SetSearch stores the text and options, and HighlightVisibleMatches runs the search. Buffer edits
 * and layout changes remove stale tags and restart a 100 ms DispatcherTimer whose tick runs the
 * search again, so a burst of events leads to one refresh. The search runs over the view's visual
 * snapshot, cut off by LineRangeSnapshot after the last visible line, and each hit is mapped down
 * to the source buffer before it is tagged. highlightedSpan records the retained range between
 * runs, and closing the view calls Disconnect to detach the handlers.
 */
namespace DradaVia.VisualAssist.Classification
{
   using System;
   using System.Collections.Generic;
   using System.Linq;
   using System.Windows.Threading;
   using Microsoft.VisualStudio.Text;
   using Microsoft.VisualStudio.Text.Classification;
   using Microsoft.VisualStudio.Text.Editor;
   using Microsoft.VisualStudio.Text.Operations;
   using Microsoft.VisualStudio.Text.Tagging;
   using Microsoft.VisualStudio.Utilities;
   using DradaVia.VisualAssist.Interop;

   /// <summary>
   /// Subclasses call SetSearch and then either HighlightVisibleMatches or the refresh timer. They
   /// reach the view, buffer and timer through the getters, and can clear isEnabled to make the
   /// search and the event handlers return early.
   /// </summary>
   internal abstract class SearchHighlighterBase : IntersectingTagger<MarkerTag>
    {

        /// <summary>
        /// The buffer and layout handlers stop and restart this timer. It stops itself on its first
        /// tick and runs one search.
        /// </summary>
        private DispatcherTimer refreshTimer;
        private ITextView textView;
        private ITextBuffer textBuffer;

        /// <summary>
        /// Copied into the FindData of each search; it is set to None by ResetSearch.
        /// </summary>
        private FindOptions findOptions;
        private IClassificationType classificationType;
        private ITextSearchService textSearchService;
        /// <summary>
        /// Buffer range whose tags were last refreshed. It is empty until the first search and
        /// after ClearHighlights, and while it is empty OnLayoutChanged skips its intersection
        /// check.
        /// </summary>
        private SnapshotSpan highlightedSpan;
        protected bool isEnabled;

        /// <summary>
        /// Start positions of the first and last visible lines at the last layout that counted as a
        /// change. The initial -1 makes the first layout event count.
        /// </summary>
        private int lastFirstVisibleStart = -1;
        private int lastLastVisibleStart = -1;
        /// <summary>
        /// Null or empty text makes HighlightVisibleMatches return at once, so nothing is
        /// highlighted until SetSearch supplies text.
        /// </summary>
        private string searchText = "";

        protected SearchHighlighterBase(ITextView textView, ITextBuffer sourceBuffer, IClassificationType type, ITextSearchService textSearchService)
            : base(sourceBuffer)
        {
            this.textView = textView;
            this.textBuffer = sourceBuffer;

            this.textSearchService = textSearchService;
            this.classificationType = type;

            this.isEnabled = true;

            // These handlers stay attached until Disconnect, which runs when the view closes.
            this.textBuffer.Changed += this.OnBufferChanged;
            this.textView.Closed += this.OnViewClosed;
            this.textView.LayoutChanged += this.OnLayoutChanged;

            this.refreshTimer = new DispatcherTimer();
            // Events that arrive less than 100 ms apart keep restarting the timer and lead to a
            // single search.
            this.refreshTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            this.refreshTimer.Tick += this.OnRefreshTimerTick;
        }

        /// <summary>
        /// Stops the timer, detaches the handlers and nulls the references. The other methods
        /// dereference these fields without null checks, so they are only meaningful before this
        /// runs.
        /// </summary>
        protected virtual void Disconnect()
        {
            // The timer is stopped before it is dropped so that a pending tick does not run the
            // search on the cleared fields.
            this.refreshTimer.Stop();
            this.refreshTimer = null;

            if (this.textBuffer != null)
            {
                this.textBuffer.Changed -= this.OnBufferChanged;
                this.textBuffer = null;
            }

            if (this.textView != null)
            {
                this.textView.Closed -= this.OnViewClosed;
                this.textView.LayoutChanged -= this.OnLayoutChanged;
                this.textView = null;
            }

            this.textSearchService = null;
            this.classificationType = null;
        }

        protected void HighlightVisibleMatches()
        {
            if (string.IsNullOrEmpty(this.searchText))
            {
                return;
            }

            // TextViewLines cannot be read during a layout pass. The layout handler restarts the
            // timer, so the search runs after the layout finishes.
            if (!this.isEnabled || this.textView.InLayout)
            {
                return;
            }

            // The visible lines are given as positions in the view's text. Both ends are mapped up
            // to the visual snapshot, the first point leaning backward and the last leaning
            // forward, so the mapped range covers both ends.
            SnapshotPoint firstVisiblePoint = this.textView.TextViewLines.FirstVisibleLine.Start;
            SnapshotPoint lastVisiblePoint = this.textView.TextViewLines.LastVisibleLine.End;

            SnapshotPoint? visualFirstPoint = this.textView.BufferGraph.MapUpToSnapshot(firstVisiblePoint, PointTrackingMode.Negative, PositionAffinity.Predecessor, this.textView.VisualSnapshot);
            SnapshotPoint? visualLastPoint = this.textView.BufferGraph.MapUpToSnapshot(lastVisiblePoint, PointTrackingMode.Positive, PositionAffinity.Successor, this.textView.VisualSnapshot);

            // If either end has no counterpart in the visual snapshot, nothing is searched and the
            // existing tags stay.
            if ((visualFirstPoint == null) || (visualLastPoint == null))
            {
                return;
            }

            SnapshotPoint? visibleStart;
            SnapshotPoint? visibleEnd;
            // When base.g() is above 200, the retained range is the visible lines plus a margin.
            // Otherwise it is the whole source buffer, so tags anywhere outside the visible text
            // are kept.
            if (base.g() > 200)
            {
                // Restrict the retained range to the visible lines plus a margin of twice their count on each side.
                int firstLine = visualFirstPoint.Value.GetContainingLine().LineNumber;
                int lastLine = visualLastPoint.Value.GetContainingLine().LineNumber;
                int visibleLineCount = lastLine - firstLine + 1;
                int margin = 2 * visibleLineCount;
                firstLine = Math.Max(0, firstLine - margin);
                lastLine = Math.Min(this.textView.VisualSnapshot.LineCount - 1, lastLine + margin);

                SnapshotPoint rangeStart = this.textView.VisualSnapshot.GetLineFromLineNumber(firstLine).Start;
                SnapshotPoint rangeEnd = this.textView.VisualSnapshot.GetLineFromLineNumber(lastLine).End;
                // Both ends are mapped down to the source buffer. If either has no position there,
                // the search is abandoned before any tag changes.
                visibleStart = this.textView.BufferGraph.MapDownToBuffer(rangeStart, PointTrackingMode.Negative, this.textBuffer, PositionAffinity.Predecessor);
                visibleEnd = this.textView.BufferGraph.MapDownToBuffer(rangeEnd, PointTrackingMode.Negative, this.textBuffer, PositionAffinity.Predecessor);
                if (!visibleStart.HasValue || !visibleEnd.HasValue)
                {
                    return;
                }
            }
            else
            {
                visibleStart = new SnapshotPoint(this.textBuffer.CurrentSnapshot, 0);
                visibleEnd = new SnapshotPoint(this.textBuffer.CurrentSnapshot, this.textBuffer.CurrentSnapshot.Length);
            }

            // The search snapshot ends after the line break of the line that holds the last
            // visible point. FindNext is called without wrapping, so no match is found beyond that
            // line.
            LineRangeSnapshot visibleSnapshot = new LineRangeSnapshot(this.textView.VisualSnapshot, visualLastPoint.Value);
            FindData findData = new FindData(this.searchText, visibleSnapshot);
            findData.FindOptions = this.findOptions;

            // All removals and additions below happen inside the base Update scope, which is
            // disposed even if the search throws.
            using (base.Update())
            {
                try
                {
                    // Built from the positions of the visible lines. Tags that intersect this span
                    // are removed and rebuilt by the search loop.
                    Span visibleTextSpan = new Span(firstVisiblePoint.Position, lastVisiblePoint.Position - firstVisiblePoint.Position);
                    ITextSnapshot targetSnapshot = this.textBuffer.CurrentSnapshot;

                    // Removes tags outside the retained range and tags in the visible text, so
                    // only margin tags that miss the visible text survive. For example, with a
                    // range of 0 to 5000 and visible text at 2000 to 3000, tags at 6000 and 2500
                    // go while a tag at 4000 stays.
                    this.RemoveTagSpans(delegate(TrackingTagSpan<MarkerTag> tagSpan)
                    {
                        SnapshotSpan tagSnapshotSpan = tagSpan.Span.GetSpan(targetSnapshot);
                        return (tagSnapshotSpan.End.Position < visibleStart.Value.Position)
                            || (tagSnapshotSpan.Start.Position > visibleEnd.Value.Position)
                            || tagSnapshotSpan.Span.IntersectsWith(visibleTextSpan);
                    });

                    // The search starts at the first visible point, not at the start of the
                    // retained range, so text in the margin is never searched; margin tags only
                    // survive from earlier runs.
                    int visualNextSearchPosition = visualFirstPoint.Value.Position;
                    while (true)
                    {
                        //Repeatedly search for the next instance of the text within the visible part of the visual snapshot.

                        SnapshotSpan? result = this.textSearchService.FindNext(visualNextSearchPosition, false, findData);
                        if (!result.HasValue)
                        {
                            break;
                        }

                        // FindNext returns a span on the LineRangeSnapshot. It is rebuilt with the
                        // same positions on the real visual snapshot before being mapped through
                        // the buffer graph.
                        SnapshotSpan resultSpan = new SnapshotSpan(this.textView.VisualSnapshot, result.Value.Span);

                        //Map all the spans down to the source buffer.
                        foreach (SnapshotSpan span in this.textView.BufferGraph.MapDownToBuffer(resultSpan, SpanTrackingMode.EdgeExclusive, this.textBuffer))
                        {
                            //Make sure the span is not empty.
                            if (span.Length > 0)
                            {
                                // A failure while tagging one span is logged and skipped, so the
                                // remaining hits are still tagged.
                                try
                                {
                                    ITrackingSpan trackingSpan = this.textBuffer.CurrentSnapshot.CreateTrackingSpan(span, SpanTrackingMode.EdgeExclusive);
                                    this.CreateTagSpan(trackingSpan, new MarkerTag(this.classificationType, (int)MarkerKind.FindResult, -1));
                                }
                                catch (Exception e)
                                {
                                    string infoError = "ERROR: VaMef Exception Caught (TVL):\n" + e.Message + "\nCallstack:\n" + e.StackTrace + "\n";
                                    VaManagedService.Get().WriteToLog(infoError);
                                }
                            }
                        }

                        // The next search begins at the end of this hit. A zero-length hit at the
                        // current position would leave the position unchanged, and the break keeps
                        // the loop from finding it again forever.
                        SnapshotPoint newPosition = resultSpan.Start + resultSpan.Length;
                        if (newPosition.Position == visualNextSearchPosition)
                        {
                            break;
                        }

                        visualNextSearchPosition = newPosition.Position;
                    }

                    this.t(1000);
                }
                catch (Exception)
                {
                }
            }

            // This is recorded even when the search threw, because the empty catch above swallows
            // the error. OnLayoutChanged compares later layouts against this range.
            this.highlightedSpan = new SnapshotSpan(visibleStart.Value, visibleEnd.Value);
        }

        /// <summary>
        /// Null text makes later searches return early, and every tag is removed at once.
        /// </summary>
        protected void ResetSearch()
        {
            this.searchText = null;
            this.findOptions = FindOptions.None;
            this.ClearHighlights();
        }

        /// <summary>
        /// Stores the search without running it. Existing tags remain until the next
        /// HighlightVisibleMatches or ResetSearch.
        /// </summary>
        protected void SetSearch(string text, FindOptions options)
        {
            this.searchText = text;
            this.findOptions = options;
        }

        protected DispatcherTimer GetRefreshTimer()
        {
            return this.refreshTimer;
        }

        protected ITextView GetTextView()
        {
            return this.textView;
        }

        protected ITextBuffer GetTextBuffer()
        {
            return this.textBuffer;
        }

        /// <summary>
        /// Removes every tag and empties highlightedSpan, so OnLayoutChanged stops comparing
        /// against an old range.
        /// </summary>
        private void ClearHighlights()
        {
            this.highlightedSpan = new SnapshotSpan();

            this.RemoveTagSpans(delegate
            {
                return true;
            });
        }

        /// <summary>
        /// Tags touched by an edit are dropped immediately and the timer is restarted. Matches in
        /// the edited text are found again 100 ms after the last edit.
        /// </summary>
        private void OnBufferChanged(object sender, TextContentChangedEventArgs e)
        {
            if (!this.isEnabled)
            {
                return;
            }

            // Stopping first makes the Start below begin a full new interval instead of keeping
            // the old one.
            this.refreshTimer.Stop();

            using (base.Update())
            {
                foreach (ITextChange change in e.Changes)
                {
                    // OldSpan and each tag, translated to e.Before, are positions in the same
                    // pre-edit snapshot, so they can be compared directly.
                    Span span = change.OldSpan;
                    ITextSnapshot snapshot = e.Before;
                    // The predicate is true for a tag in the old snapshot when the change starts
                    // before its end and ends after its start. For example, an insertion at 12
                    // into a tag spanning 10 to 15 matches, but an insertion at 15 does not.
                    this.RemoveTagSpans(delegate(TrackingTagSpan<MarkerTag> tagSpan)
                    {
                        SnapshotSpan toBePurgedSpan = tagSpan.Span.GetSpan(snapshot);
                        return ((span.Start < toBePurgedSpan.End.Position) && (span.End > toBePurgedSpan.Start.Position));
                    });
                }
            }

            this.refreshTimer.Start();
        }


        /// <summary>
        /// Stopping here makes one tick give one search. The timer starts again only when a handler
        /// restarts it.
        /// </summary>
        private void OnRefreshTimerTick(object sender, EventArgs e)
        {
            this.refreshTimer.Stop();

            this.HighlightVisibleMatches();
        }


        /// <summary>
        /// A change in the start of the first or the last visible line triggers a refresh. Layouts
        /// that leave both unchanged do nothing.
        /// </summary>
        private void OnLayoutChanged(object sender, TextViewLayoutChangedEventArgs e)
        {
            if (!this.isEnabled)
            {
                return;
            }

            int firstVisibleStart = this.textView.TextViewLines.FirstVisibleLine.Start.Position;
            int lastVisibleStart = this.textView.TextViewLines.LastVisibleLine.Start.Position;

            if ((firstVisibleStart != this.lastFirstVisibleStart) || (lastVisibleStart != this.lastLastVisibleStart))
            {
                this.lastFirstVisibleStart = firstVisibleStart;
                this.lastLastVisibleStart = lastVisibleStart;

                // The old highlighted range is translated to the new snapshot. If the layout
                // produced new or reformatted lines and none of them touch that range, all tags
                // are cleared before the refresh.
                if (!this.highlightedSpan.IsEmpty && (e.NewSnapshot.TextBuffer == this.highlightedSpan.Snapshot.TextBuffer))
                {
                    SnapshotSpan previousSpan = this.highlightedSpan.TranslateTo(e.NewSnapshot, SpanTrackingMode.EdgeInclusive);
                    if (e.NewOrReformattedSpans.Any() && !e.NewOrReformattedSpans.IntersectsWith(new NormalizedSnapshotSpanCollection(previousSpan)))
                    {
                        this.ClearHighlights();
                    }
                }

                // Stop followed by Start restarts the full 100 ms interval.
                this.refreshTimer.Stop();
                this.refreshTimer.Start();
            }
        }

        private void OnViewClosed(object sender, EventArgs e)
        {
            this.Disconnect();
        }

        /// <summary>
        /// Snapshot cut off at the end of one line. Length, LineCount, Lines and the line lookups
        /// are limited to the kept lines. Reads of text and characters go straight to the source
        /// snapshot without truncation, and creating tracking points or spans throws.
        /// </summary>
        private class LineRangeSnapshot : ITextSnapshot
        {
            private readonly ITextSnapshot sourceSnapshot;
            private readonly int length;
            private readonly int lineCount;

            public LineRangeSnapshot(ITextSnapshot textSnapshot, SnapshotPoint point)
            {
                this.sourceSnapshot = textSnapshot;

                ITextSnapshotLine line = point.GetContainingLine();
                this.lineCount = line.LineNumber + 1;
                this.length = line.EndIncludingLineBreak.Position;
            }

            public IContentType ContentType
            {
                get
                {
                    return this.sourceSnapshot.ContentType;
                }

            }

            public void CopyTo(int sourceIndex, char[] destination, int destinationIndex, int count)
            {
                this.sourceSnapshot.CopyTo(sourceIndex, destination, destinationIndex, count);
            }

            public ITrackingPoint CreateTrackingPoint(int position, PointTrackingMode trackingMode, TrackingFidelityMode trackingFidelity)
            {
                throw new NotSupportedException();
            }

            public ITrackingPoint CreateTrackingPoint(int position, PointTrackingMode trackingMode)
            {
                throw new NotSupportedException();
            }

            public ITrackingSpan CreateTrackingSpan(int start, int length, SpanTrackingMode trackingMode, TrackingFidelityMode trackingFidelity)
            {
                throw new NotSupportedException();
            }

            public ITrackingSpan CreateTrackingSpan(int start, int length, SpanTrackingMode trackingMode)
            {
                throw new NotSupportedException();
            }

            public ITrackingSpan CreateTrackingSpan(Span span, SpanTrackingMode trackingMode, TrackingFidelityMode trackingFidelity)
            {
                throw new NotSupportedException();
            }

            public ITrackingSpan CreateTrackingSpan(Span span, SpanTrackingMode trackingMode)
            {
                throw new NotSupportedException();
            }

            public ITextSnapshotLine GetLineFromLineNumber(int lineNumber)
            {
                if ((lineNumber < 0) || (lineNumber >= this.lineCount))
                {
                    throw new ArgumentOutOfRangeException("lineNumber");
                }

                return new MappedSnapshotLine(this, this.sourceSnapshot.GetLineFromLineNumber(lineNumber));
            }

            /// <summary>
            /// A position equal to Length is moved back one place, so the end of the range maps to
            /// the last kept line rather than the line after it. With Length 400, position 400
            /// looks up position 399.
            /// </summary>
            public ITextSnapshotLine GetLineFromPosition(int position)
            {
                if ((position < 0) || (position > this.length))
                {
                    throw new ArgumentOutOfRangeException("position");
                }

                if (position == this.length)
                {
                    position--;
                }

                return new MappedSnapshotLine(this, this.sourceSnapshot.GetLineFromPosition(position));
            }

            public int GetLineNumberFromPosition(int position)
            {
                return this.sourceSnapshot.GetLineNumberFromPosition(position);
            }

            public string GetText()
            {
                return this.sourceSnapshot.GetText();
            }

            public string GetText(int startIndex, int length)
            {
                return this.sourceSnapshot.GetText(startIndex, length);
            }

            public string GetText(Span span)
            {
                return this.sourceSnapshot.GetText(span);
            }

            public int Length
            {
                get
                {
                    return this.length;
                }

            }

            public int LineCount
            {
                get
                {
                    return this.lineCount;
                }
            }

            /// <summary>
            /// Yields source lines wrapped as MappedSnapshotLine and stops after lineCount of them.
            /// </summary>
            public IEnumerable<ITextSnapshotLine> Lines
            {
                get
                {
                    int l = 0;
                    foreach (ITextSnapshotLine line in this.sourceSnapshot.Lines)
                    {
                        if (l == this.lineCount)
                        {
                            break;
                        }

                        yield return new MappedSnapshotLine(this, line);
                        ++l;
                    }
                }
            }

            public ITextBuffer TextBuffer
            {
                get
                {
                    return this.sourceSnapshot.TextBuffer;
                }
            }

            public char[] ToCharArray(int startIndex, int length)
            {
                return this.sourceSnapshot.ToCharArray(startIndex, length);
            }

            public ITextVersion Version
            {
                get { return this.sourceSnapshot.Version; }
            }

            public void Write(System.IO.TextWriter writer)
            {
                this.sourceSnapshot.Write(writer);
            }

            public void Write(System.IO.TextWriter writer, Span span)
            {
                this.sourceSnapshot.Write(writer, span);
            }

            public char this[int position]
            {
                get
                {
                    return this.sourceSnapshot[position];
                }
            }
        }

        /// <summary>
        /// Wraps a source line so that the points and spans it returns belong to the
        /// LineRangeSnapshot. Positions are kept unchanged, since both snapshots start at position
        /// 0.
        /// </summary>
        private class MappedSnapshotLine : ITextSnapshotLine
        {
            private readonly ITextSnapshotLine line;
            private readonly LineRangeSnapshot snapshot;

            public MappedSnapshotLine(LineRangeSnapshot newSnapshot, ITextSnapshotLine line)
            {
                this.snapshot = newSnapshot;
                this.line = line;
            }

            private SnapshotSpan MapSpan(SnapshotSpan oldSpan)
            {
                return new SnapshotSpan(this.snapshot, oldSpan);
            }

            private SnapshotPoint MapPoint(SnapshotPoint oldPoint)
            {
                return new SnapshotPoint(this.snapshot, oldPoint.Position);
            }

            public SnapshotPoint End
            {
                get
                {
                    return this.MapPoint(this.line.End);
                }
            }

            public SnapshotPoint EndIncludingLineBreak
            {
                get
                {
                    return this.MapPoint(this.line.EndIncludingLineBreak);
                }
            }

            public SnapshotSpan Extent
            {
                get { return this.MapSpan(this.line.Extent); }
            }

            public SnapshotSpan ExtentIncludingLineBreak
            {
                get { return this.MapSpan(this.line.ExtentIncludingLineBreak); }
            }

            public string GetLineBreakText()
            {
                return this.line.GetLineBreakText();
            }

            public string GetText()
            {
                return this.line.GetText();
            }

            public string GetTextIncludingLineBreak()
            {
                return this.line.GetTextIncludingLineBreak();
            }

            public int Length
            {
                get { return this.line.Length; }
            }

            public int LengthIncludingLineBreak
            {
                get { return this.line.LengthIncludingLineBreak; }
            }

            public int LineBreakLength
            {
                get { return this.line.LineBreakLength; }
            }

            public int LineNumber
            {
                get { return this.line.LineNumber; }
            }

            public ITextSnapshot Snapshot
            {
                get { return this.snapshot; }
            }

            public SnapshotPoint Start
            {
                get
                {
                    return this.MapPoint(this.line.Start);
                }
            }
        }
    }
}
