/*
 * Keeps a per-view tagger attached to primary and peek editor views, and a generic tagger that
 * stores tracking tag spans under a lock and answers tag queries against any snapshot. Each change
 * to the stored spans runs between BeginUpdate and EndUpdate. These widen one pending extent, so
 * nested changes, including those inside an Update() scope, raise a single TagsChanged covering
 * everything touched once the outermost update ends. Readers copy the list under the lock. They
 * then map each tracking span into the requested snapshot and return it whole or clipped through
 * the overridable GetTaggedIntersection.
 */
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Adornments;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio.Text.Tagging;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;


namespace DradaVia.VisualAssist.Classification
{
    /// <summary>
    /// The provider hands out one MarkerTagger per view; any failed check below returns null, so
    /// the editor gets no tagger for that view and buffer.
    /// </summary>
    [Microsoft.VisualStudio.Utilities.ContentType("any")]
    [TagType(typeof(MarkerTag))]
    [System.ComponentModel.Composition.Export(typeof(IViewTaggerProvider))]
    internal sealed class ClassificationTaggerProvider : IViewTaggerProvider
    {
        /// <summary>
        /// Filled in by MEF composition; while either import is still null, CreateTagger declines.
        /// </summary>
        [Import]
        internal Microsoft.VisualStudio.Text.Classification.IClassificationTypeRegistryService ClassificationRegistry = null;

        [Import]
        internal Microsoft.VisualStudio.Editor.IVsEditorAdaptersFactoryService AdaptersFactory = null;


        public ITagger<T> CreateTagger<T>(ITextView textView, ITextBuffer buffer) where T : ITag
        {
            if (null == textView || null == buffer || null == ClassificationRegistry || null == AdaptersFactory)
            {
                return null;
            }

            // A view needs at least one of these two roles; all other views are skipped.
            if (false == textView.Roles.Contains("PRIMARYDOCUMENT") && false == textView.Roles.Contains("EMBEDDED_PEEK_TEXT_VIEW"))
            {
                return null;
            }

            // Only the view's top-level buffer is tagged, so requests for any other buffer the
            // view holds are declined.
            if (textView.TextBuffer != buffer)
                return null;

            // The content type checked is that of the document buffer, not of the buffer being
            // tagged.
            if (false == VaUtils.IsIntellisenseContentType(textView.TextDataModel.DocumentBuffer.ContentType))
                return null;

            // The singleton is keyed on the view's property bag, so repeated requests for the same
            // view share one tagger; the 'as' cast gives null when T does not fit it.
            return textView.Properties.GetOrCreateSingletonProperty(
                () => new MarkerTagger(textView, buffer, ClassificationRegistry, AdaptersFactory)) as ITagger<T>;
        }
    }

    public class IntersectingTagger<T> : ITagger<T> where T : ITag
    {
        private ITextBuffer _buffer;
        /// <summary>
        /// Depth of nested updates; TagsChanged is held back until it falls back to zero.
        /// </summary>
        private int _updateCount;
        private SnapshotSpan _updateExtent;
        private bool _hasUpdateExtent;
        /// <summary>
        /// Spans are kept in insertion order, which t relies on to find the oldest.
        /// </summary>
        List<TrackingTagSpan<T>> _tagSpans = new List<TrackingTagSpan<T>>();        
        #region BufferedTagger<T> Implementation

        public IntersectingTagger(ITextBuffer buffer)
        {
            _buffer = buffer;
        }

        public event EventHandler<SnapshotSpanEventArgs> TagsChanged;

        private void BeginUpdate()
        {
            // The pending extent is reset only when the outermost update begins, so nested updates
            // add to the same extent.
            if (_updateCount == 0)
            {
                _hasUpdateExtent = false;
            }

            _updateCount++;
        }

        private void EndUpdate()
        {
            _updateCount--;

            // Inside an Update scope a CreateTagSpan takes the depth 1 to 2 to 1 and raises
            // nothing; disposing the scope takes it to 0 and raises one event for both.
            if (_updateCount == 0 && _hasUpdateExtent)
            {
                // Copying the handler to a local keeps it from changing between the null check and
                // the call.
                EventHandler<SnapshotSpanEventArgs> handler = TagsChanged;
                if (handler != null)
                    handler(this, new SnapshotSpanEventArgs(_updateExtent));
            }
        }

        /// <summary>
        /// Guards _tagSpans; every read and write of the list takes it.
        /// </summary>
        private readonly object _lockable = new object();

        /// <summary>
        /// Grows the pending extent to the union of its bounds with the span, gaps included: a
        /// pending 10..20 plus 5..12 becomes 5..20, and plus 30..35 becomes 10..35.
        /// </summary>
        private void UpdateExtent(SnapshotSpan span)
        {
            SnapshotPoint extentStart = span.Start;
            SnapshotPoint extentEnd = span.End;

            if (!this._hasUpdateExtent)
            {
                this._hasUpdateExtent = true;
            }
            else
            {
                if (_updateExtent.Start < extentStart)
                    extentStart = _updateExtent.Start;

                if (_updateExtent.End > extentEnd)
                    extentEnd = _updateExtent.End;
            }

            this._updateExtent = new SnapshotSpan(extentStart, extentEnd);
        }

        public TrackingTagSpan<T> CreateTagSpan(ITrackingSpan span, T tag)
        {
            if (span == null)
                throw new ArgumentNullException("span");
            if (tag == null)
                throw new ArgumentNullException("tag");

            TrackingTagSpan<T> tagSpan = new TrackingTagSpan<T>(span, tag);

            // Begun before the try so that the finally always balances it, even when the add
            // throws.
            BeginUpdate();

            try
            {
                lock (_lockable)
                {
                    _tagSpans.Add(tagSpan);

                    UpdateExtent(tagSpan.Span.GetSpan(_buffer.CurrentSnapshot));
                }
            }
            catch (Exception ex)
            {
                string exceptionErr = "ERROR: VaMef Exception Caught (IntersectingTagger:CTS):\n" + ex.Message + "\nCallstack:\n" + ex.StackTrace + "\n";
                Interop.VaManagedService.Get().WriteToLog(exceptionErr);
            }
            finally
            {
                this.EndUpdate();
            }

            return tagSpan;
        }

        public bool RemoveTagSpan(TrackingTagSpan<T> tagSpan)
        {
            if (tagSpan == null)
                throw new ArgumentNullException("tagSpan");

            bool wasRemoved = false;

            this.BeginUpdate();

            try
            {
                lock (this._lockable)
                {
                    wasRemoved = this._tagSpans.Remove(tagSpan);

                    // The extent grows only when a span was really removed, so a missed remove
                    // raises no event.
                    if (wasRemoved)
                        this.UpdateExtent(tagSpan.Span.GetSpan(this._buffer.CurrentSnapshot));
                }
            }
            catch (Exception ex)
            {
                string exceptionErr = "ERROR: VaMef Exception Caught (IntersectingTagger:RTS):\n" + ex.Message + "\nCallstack:\n" + ex.StackTrace + "\n";
                Interop.VaManagedService.Get().WriteToLog(exceptionErr);
            }
            finally
            {
                this.EndUpdate();
            }

            return wasRemoved;
        }

        public int RemoveTagSpans(Predicate<TrackingTagSpan<T>> match)
        {
            if (match == null)
                throw new ArgumentNullException("match");

            int numRemoved = 0;

            this.BeginUpdate();

            try
            {
                lock (this._lockable)
                {
                    // RemoveAll calls the predicate once per stored span; each span it removes
                    // widens the extent in the snapshot current at that time.
                    numRemoved = this._tagSpans.RemoveAll(tagSpan =>
                    {
                        bool result = match(tagSpan);

                        if (result)
                            this.UpdateExtent(tagSpan.Span.GetSpan(this._buffer.CurrentSnapshot));
                        
                        return result;
                    });
                }                
            }
            catch (Exception ex)
            {
                string exceptionErr = "ERROR: VaMef Exception Caught (IntersectingTagger:RTSs):\n" + ex.Message + "\nCallstack:\n" + ex.StackTrace + "\n";
                Interop.VaManagedService.Get().WriteToLog(exceptionErr);
            }
            finally
            {
                this.EndUpdate();
            }

            return numRemoved;
        }

        /// <summary>
        /// By default this is the plain overlap; a subclass can return null to drop partly
        /// overlapping tags or reshape their clipped span.
        /// </summary>
        protected virtual SnapshotSpan? GetTaggedIntersection(SnapshotSpan span, SnapshotSpan tag_span, T tag)
        {
            return span.Intersection(tag_span);
        }

        public IEnumerable<TrackingTagSpan<T>> GetTaggedSpans(SnapshotSpan span)
        {
            // Iterate over a copy of the list so it can be modified as we're iterating
            // This may behoove me to find a better way to perform the iteration but things will do fine for now
            // It is possible that tags that overlap are added/removed during iteration that could hinder performance
            // However, since we are iterating over a copy, at least the program is not liable to crash
            IList<TrackingTagSpan<T>> tagSpansCopy;

            lock (_lockable)
            {
                tagSpansCopy = new List<TrackingTagSpan<T>>(_tagSpans);
            }

            foreach (var tag_span in tagSpansCopy)
            {
                // Tracking spans are mapped into the caller's snapshot, so tags keep their place
                // after edits.
                var ss = tag_span.Span.GetSpan(span.Snapshot);

                if (!span.IntersectsWith(ss))
                {
                    continue;
                }

                // A tag fully inside the query span is returned as the stored object. One that
                // only overlaps it gets a new tracking span over the clipped range, with the same
                // tracking mode and fidelity.
                if (span.Contains(ss))
                {
                    yield return tag_span;
                }
                else
                {
                    var intersection = this.GetTaggedIntersection(span, ss, tag_span.Tag);

                    if (intersection != null)
                    {
                        ITrackingSpan its = span.Snapshot.CreateTrackingSpan(intersection.Value, tag_span.Span.TrackingMode, tag_span.Span.TrackingFidelity);
                        yield return new TrackingTagSpan<T>(its, tag_span.Tag);
                    }
                }
            }
        }


        /// <summary>
        /// Disposing the returned scope ends the update, so changes made inside a using block raise
        /// a single TagsChanged.
        /// </summary>
        public IDisposable Update()
        {
            return new UpdateScope(this);
        }

        /// <summary>
        /// The number of tag spans held.
        /// </summary>
        public int g()
        {
            lock (_lockable)
            {
                return _tagSpans.Count;
            }
        }

        /// <summary>
        /// Keeps at most maxCount tag spans, dropping the oldest; TagsChanged covers what is
        /// dropped.
        /// </summary>
        public void t(int maxCount)
        {
            // With 7 spans and maxCount 5, excess is 2: spans 0 and 1 widen the extent and are
            // removed. When maxCount is at least the count, excess is zero or less and nothing
            // changes. Unlike the other mutators it logs nothing, so an exception propagates after
            // EndUpdate.
            this.BeginUpdate();

            try
            {
                lock (this._lockable)
                {
                    int excess = this._tagSpans.Count - maxCount;
                    for (int i = 0; i < excess; ++i)
                        this.UpdateExtent(this._tagSpans[i].Span.GetSpan(this._buffer.CurrentSnapshot));
                    if (excess > 0)
                        this._tagSpans.RemoveRange(0, excess);
                }
            }
            finally
            {
                this.EndUpdate();
            }
        }

        #region UpdateScope Class

        /// <summary>
        /// Holds the tagger in a begun update from construction until Dispose.
        /// </summary>
        private class UpdateScope : IDisposable
        {
            private IntersectingTagger<T> _tagger;

            internal UpdateScope(IntersectingTagger<T> tagger)
            {
                if (tagger == null)
                    throw new ArgumentNullException("tagger");

                this._tagger = tagger;
                this._tagger.BeginUpdate();
            }

            public void Dispose()
            {
                this._tagger.EndUpdate();
                this._tagger = null;
                GC.SuppressFinalize(this);
            }
        }

        #endregion
        #endregion

        #region ITagger<ClassificationTag> Members

        public IEnumerable<ITagSpan<T>> GetTags(NormalizedSnapshotSpanCollection spans)
        {
            // An empty request yields nothing, which also keeps spans[0] below from being read.
            if (spans.Count == 0)
                yield break;

            // Iterate over a copy of the list so it can be modified as we're iterating
            // This may behoove me to find a better way to perform the iteration but things will do fine for now
            // It is possible that tags that overlap are added/removed during iteration that could hinder performance
            // However, since we are iterating over a copy, at least the program is not liable to crash
            IList<TrackingTagSpan<T>> tagSpansCopy;

            lock (this._lockable)
            {
                tagSpansCopy = new List<TrackingTagSpan<T>>(this._tagSpans);
            }

            // Only the snapshot of this span is used below, to map every stored tag span once
            // before it is tested against each requested span.
            SnapshotSpan entire = new SnapshotSpan(spans[0].Snapshot, 0, spans[spans.Count - 1].End.Position);

            foreach (var tag_span in tagSpansCopy)
            {
                var ss = tag_span.Span.GetSpan(entire.Snapshot);

                // A tag inside one requested span is yielded whole; a tag crossing requested
                // spans is yielded once for each of them, clipped to it.
                foreach (var span in spans)
                {                    
                    if (span.Contains(ss))
                    {
                        yield return new TagSpan<T>(ss, tag_span.Tag);
                        break;
                    }

                    // For a requested span the tag does not reach, the default intersection is
                    // null and nothing is yielded for that span.
                    var intersection = this.GetTaggedIntersection(span, ss, tag_span.Tag);
                    if (intersection != null)
                    {
                        yield return new TagSpan<T>(intersection.Value, tag_span.Tag);
                    }
                }
            }
        }

        #endregion
    }
}//namespace
