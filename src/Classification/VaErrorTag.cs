using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio.Text.Tagging;
using System;


// This is the tagger for A) Squiggly Errors (Compiler Errors) and B) Spell Check Stuff

namespace DradaVia.VisualAssist.Classification
{
    /// <summary>
    /// Tagger for compiler-error squiggles and misspelled words on one text view. Tags come from
    /// markers the host service reports for this view and are dropped when the marker is removed or
    /// the user types into it.
    /// </summary>
    internal sealed class ErrorTagger : SimpleTagger<VaErrorTag>
    {
        private ITextView mView;
        private Microsoft.VisualStudio.TextManager.Interop.IVsTextView mVsTextView;
        private ITextBuffer mSourceBuffer;
        private Microsoft.VisualStudio.Editor.IVsEditorAdaptersFactoryService mEditorAdapters;


        #region internal

        /// <summary>
        /// Subscribes to the view, the host service and the buffer; each subscription is undone in
        /// Disconnect when the view closes.
        /// </summary>
        internal ErrorTagger(ITextView view, ITextBuffer buffer, Microsoft.VisualStudio.Editor.IVsEditorAdaptersFactoryService editorAdapters)
            : base(buffer)
        {
            mView = view;
            mView.Closed += OnViewClosed;

            mEditorAdapters = editorAdapters;
            mVsTextView = editorAdapters.GetViewAdapter(view);

            mSourceBuffer = buffer;

            Interop.VaManagedService.Get().MarkerAdded += OnMarkerAdded;
            Interop.VaManagedService.Get().MarkerRemoved += OnMarkerRemoved;

            // Watch for squigglies being typed over by users and remove the squigglies
            mSourceBuffer.Changed += BufferChangedHandler;
        }

        #endregion

        #region Private
        private void OnViewClosed(object sender, EventArgs e)
        {
            Disconnect();
        }


        /// <summary>
        /// Unhooks every handler attached in the constructor so the tagger stops receiving events
        /// after its view is closed. The buffer and view checks let a second call do nothing for
        /// those two.
        /// </summary>
        void Disconnect()
        {
            if (mSourceBuffer != null)
            {
                mSourceBuffer.Changed -= BufferChangedHandler;
                mSourceBuffer = null;
            }

            Interop.VaManagedService.Get().MarkerAdded -= OnMarkerAdded;
            Interop.VaManagedService.Get().MarkerRemoved -= OnMarkerRemoved;

            if (mView != null)
            {
                mView.Closed -= OnViewClosed;
                mView = null;
            }

            mVsTextView = null;
            mEditorAdapters = null;
        }

        /// <summary>
        /// Spans are resolved against e.Before because OldSpan is a position in the snapshot before
        /// the edit.
        /// </summary>
        void BufferChangedHandler(object sender, TextContentChangedEventArgs e)
        {
            foreach (var change in e.Changes)
            {
                var changedSpan = change.OldSpan;
                var snapshot = e.Before;

                this.RemoveTagSpans(
                   tagTracker =>
                   {
                       var trackedSpan = tagTracker.Span.GetSpan(snapshot);

                       // A tag is removed when an edit overlaps it, e.g. a tag over 10..15 is
                       // cleared by an edit at 12 or one over 8..12, but kept for one starting at
                       // 15 or ending at 10.
                       var result = changedSpan.Start < trackedSpan.End &&
                           changedSpan.End > trackedSpan.Start;

                       return result;
                   }
                );
            }
        }

        /// <summary>
        /// Markers carry the native view they belong to, so events for other views are ignored. The
        /// adapter may not exist when the tagger is built, so it is fetched again lazily.
        /// </summary>
        void OnMarkerRemoved(object sender, Interop.MarkerRemovedEventArgs markerArgs)
        {
            if (null == mVsTextView)
            {
                mVsTextView = mEditorAdapters.GetViewAdapter(mView);
            }

            if (markerArgs.VsTextView != mVsTextView)
                return;

            // A marker id of -1 matches no single tag, so nothing is removed for it.
            if (markerArgs.MarkerId != -1)
                RemoveTagSpans(tag => tag.Tag.MarkerId == markerArgs.MarkerId);
        }

        void OnMarkerAdded(object sender, Interop.MarkerAddedEventArgs addedMarkerArgs)
        {
            if (null == mVsTextView)
            {
                mVsTextView = mEditorAdapters.GetViewAdapter(mView);
            }

            if (addedMarkerArgs.VsTextView != mVsTextView)
                return;


            // Only syntax-error and spelling markers become tags; every other kind is
            // dropped.
            MarkerKind markerType = (MarkerKind)addedMarkerArgs.MarkerType;
            if (markerType != MarkerKind.SyntaxError && markerType != MarkerKind.Underline_Spell)
            {
                return;
            }

            int pos = addedMarkerArgs.Pos;
            // When a line is given, Pos is an offset within that line. Line is 1-based, e.g. Line
            // 3 with Pos 4 and line 3 starting at 80 gives position 84.
            if (-1 != addedMarkerArgs.Line) // We have a line value
            {
                try
                {
                    // Get the current buffer's position of the starting line of interest by determining how many characters precede said line
                    // Add that count to whatever the current buffered position is
                    int linePos = mSourceBuffer.CurrentSnapshot.GetLineFromLineNumber(addedMarkerArgs.Line - 1).Start.Position;
                    pos += linePos;
                }
                catch (Exception)
                {
                    // If we have moved to a whole different buffer that is not long enough for the added markers, just bail out for now
                    return;
                }
            }

            // The marker must end within the snapshot; one ending exactly at its end is tagged.
            if (mSourceBuffer.CurrentSnapshot.Length >= (pos + addedMarkerArgs.Length))  // Sanity Check
            {
                try
                {
                    Span span = new Span(pos, addedMarkerArgs.Length);
                    // Edge-exclusive tracking keeps text typed right at either end out of the tag.
                    ITrackingSpan trackingSpan = mSourceBuffer.CurrentSnapshot.CreateTrackingSpan(span, SpanTrackingMode.EdgeExclusive);

                    if (MarkerKind.SyntaxError == markerType)
                    {
                        this.CreateTagSpan(trackingSpan, new VaSyntaxErrorTag(addedMarkerArgs.MarkerId));
                    }
                    else
                    {
                        // The misspelled word is captured from the current text when the marker
                        // arrives.
                        String wordText = mSourceBuffer.CurrentSnapshot.GetText(span);
                        this.CreateTagSpan(trackingSpan, new VaSpellingErrorTag(addedMarkerArgs.MarkerId, wordText));
                    }
                }
                catch (Exception ex)
                {
                    string exceptionErr = "ERROR: VaMef Exception Caught (ErrTag:OMA):\n" + ex.Message + "\nCallstack:\n" + ex.StackTrace + "\n";
                    Interop.VaManagedService.Get().WriteToLog(exceptionErr);
                }
            }
        }

        #endregion
    }


    /// <summary>
    /// A squiggle for one marker of the native core; the error type is one of the names that
    /// VaErrorTypes exports.
    /// </summary>
    internal class VaErrorTag : ErrorTag
    {
        internal VaErrorTag(string errorType, int markerId, object toolTipContent)
            : base(errorType, toolTipContent)
        {
            MarkerId = markerId;
        }

        internal int MarkerId { get; private set; }
    }

    internal sealed class VaSyntaxErrorTag : VaErrorTag
    {
        internal VaSyntaxErrorTag(int markerId)
            : base("VA Syntax Error", markerId, null)
        {
        }
    }

    /// <summary>
    /// The misspelled word is the tag's tooltip content.
    /// </summary>
    internal sealed class VaSpellingErrorTag : VaErrorTag
    {
        internal VaSpellingErrorTag(int markerId, string word)
            : base("VA Spelling Error", markerId, word)
        {
        }
    }


    [Microsoft.VisualStudio.Utilities.ContentType("any")]
    [System.ComponentModel.Composition.Export(typeof(IViewTaggerProvider))]
    [TagType(typeof(VaErrorTag))]
    internal sealed class ErrorTaggerProvider : IViewTaggerProvider
    {
        [System.ComponentModel.Composition.Import]
        internal Microsoft.VisualStudio.Editor.IVsEditorAdaptersFactoryService AdaptersFactory = null;

        public ITagger<T> CreateTagger<T>(ITextView textView, ITextBuffer buffer) where T : ITag
        {
            if (null == textView || null == buffer || null == AdaptersFactory)
                return null;

            // Only primary document views and embedded peek views get a tagger.
            if (false == textView.Roles.Contains("PRIMARYDOCUMENT") && false == textView.Roles.Contains("EMBEDDED_PEEK_TEXT_VIEW"))
            {
                return null;
            }

            if (textView.TextBuffer != buffer)
                return null;

            if (false == VaUtils.IsIntellisenseContentType(textView.TextDataModel.DocumentBuffer.ContentType))
                return null;

            // One tagger per view, shared by every request for this view.
            return textView.Properties.GetOrCreateSingletonProperty(
                () => new ErrorTagger(textView, buffer, AdaptersFactory)) as ITagger<T>;
        }
    }
}
