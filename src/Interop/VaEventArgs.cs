using System;
using Microsoft.VisualStudio.TextManager.Interop;

namespace DradaVia.VisualAssist.Interop
{
    /// <summary>
    /// A marker the native core reports for a view. Line is 1-based with Pos an offset into that
    /// line, or -1 with Pos an offset into the buffer.
    /// </summary>
    public sealed class MarkerAddedEventArgs : EventArgs
    {
        public MarkerAddedEventArgs(IVsTextView vsTextView, int markerType, int markerId, int line, int pos, int length)
        {
            VsTextView = vsTextView;
            MarkerType = markerType;
            MarkerId = markerId;
            Line = line;
            Pos = pos;
            Length = length;
        }

        public IVsTextView VsTextView { get; private set; }
        public int MarkerType { get; private set; }
        public int MarkerId { get; private set; }
        public int Line { get; private set; }
        public int Pos { get; private set; }
        public int Length { get; private set; }
    }

    /// <summary>
    /// Removal of markers: by MarkerId, else by the line range LineStart..LineEnd of MarkerType,
    /// else every marker of MarkerType. -1 means a value is not given.
    /// </summary>
    public sealed class MarkerRemovedEventArgs : EventArgs
    {
        public MarkerRemovedEventArgs(IVsTextView vsTextView, int markerType, int markerId, int lineStart, int lineEnd)
        {
            VsTextView = vsTextView;
            MarkerType = markerType;
            MarkerId = markerId;
            LineStart = lineStart;
            LineEnd = lineEnd;
        }

        public IVsTextView VsTextView { get; private set; }
        public int MarkerType { get; private set; }
        public int MarkerId { get; private set; }
        public int LineStart { get; private set; }
        public int LineEnd { get; private set; }
    }

    public sealed class FindStateUpdatedEventArgs : EventArgs
    {
        public FindStateUpdatedEventArgs(IVsTextView vsTextView, string searchText, bool matchCase, bool wholeWord, bool regExp)
        {
            VsTextView = vsTextView;
            SearchText = searchText;
            MatchCase = matchCase;
            WholeWord = wholeWord;
            RegExp = regExp;
        }

        public IVsTextView VsTextView { get; private set; }
        public string SearchText { get; private set; }
        public bool MatchCase { get; private set; }
        public bool WholeWord { get; private set; }
        public bool RegExp { get; private set; }
    }

    public sealed class FindStateClearedEventArgs : EventArgs
    {
        public FindStateClearedEventArgs(IVsTextView vsTextView)
        {
            VsTextView = vsTextView;
        }

        public IVsTextView VsTextView { get; private set; }
    }

    public sealed class ReclassifyEventArgs : EventArgs
    {
        public ReclassifyEventArgs(IVsTextBuffer vsTextBuffer)
        {
            VsTextBuffer = vsTextBuffer;
        }

        public IVsTextBuffer VsTextBuffer { get; private set; }
    }
}
