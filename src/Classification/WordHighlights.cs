/*
 * Highlights every occurrence of the word under the caret. MarkerTag is the tag type the providers
 * declare, and it exposes its range start and end through b and a. ReferenceTagger reacts to caret
 * moves by finding the word at or just before the caret with the text structure navigator. It
 * passes that word to the base highlighter as a case-sensitive whole-word search and starts the
 * base's refresh timer. Settings changes and find-cleared events can disable the tagger or drop
 * its search, and Disconnect unhooks the caret, settings and find handlers.
 */
namespace DradaVia.VisualAssist.Classification
{
    using System;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using Microsoft.VisualStudio.Language.Intellisense;
    using Microsoft.VisualStudio.Text;
    using Microsoft.VisualStudio.Text.Classification;
    using Microsoft.VisualStudio.Text.Editor;
    using Microsoft.VisualStudio.Text.Operations;
    using Microsoft.VisualStudio.Text.Tagging;
    using DradaVia.VisualAssist.Interop;
    using Microsoft.VisualStudio.Utilities;

    /// <summary>
    /// The start and end indexes passed to the base constructor are the values read back by b and
    /// a.
    /// </summary>
    internal class MarkerTag : SpanClassificationTag
    {
        public MarkerTag(IClassificationType type, int startIndex, int endIndex) : base(type, startIndex, endIndex)
        {
        }

        /// <summary>
        /// The marker id, held as the range end.
        /// </summary>
        public int a()
        {
            return GetRangeEnd();
        }

        /// <summary>
        /// The marker kind, held as the range start.
        /// </summary>
        public int b()
        {
            return GetRangeStart();
        }
    }

    internal class ReferenceTagger : SearchHighlighterBase
    {
        /// <summary>
        /// The last word searched; each caret move compares against it so that highlights are reset
        /// only when the word actually changes.
        /// </summary>
        private string m_currentWord;
        private string filePath;

        private ITextStructureNavigator m_textStructureNavigator;

        /// <summary>
        /// Highlighting starts enabled only when the extension is on, simple word highlights are
        /// on, and the file accepts basic services.
        /// </summary>
        public ReferenceTagger(ITextView textView, ITextBuffer buffer, string fileName, IClassificationType classificationType, ITextSearchService textSearchService, ITextStructureNavigator textStructureNavigator) : base(textView, buffer, classificationType, textSearchService)
        {
            this.m_textStructureNavigator = textStructureNavigator;

            this.filePath = fileName;

            if (!VaManagedService.Get().Settings.VaEnabled || !VaManagedService.Get().Settings.SimpleWordHighlights || !VaManagedService.Get().ShouldFileBeAttachedToForBasicServices(this.filePath))
                this.isEnabled = false;
            else
                this.isEnabled = true;

            if (this.GetTextView() != null)
                this.GetTextView().Caret.PositionChanged += this.CaretPositionChanged;

            VaManagedService.Get().Settings.OnSettingsChanged += this.OnSettingsChanged;
            VaManagedService.Get().FindStateCleared += findStateClearedEventHandler;
        }

        protected override void Disconnect()
        {
            if (this.GetTextView() != null)
                this.GetTextView().Caret.PositionChanged -= this.CaretPositionChanged;

            this.m_textStructureNavigator = null;

            VaManagedService.Get().Settings.OnSettingsChanged -= this.OnSettingsChanged;
            VaManagedService.Get().FindStateCleared -= findStateClearedEventHandler;
            base.Disconnect();
        }

        /// <summary>
        /// Unlike the find-result tagger, this reset is not filtered by view, so clearing a find in
        /// any view drops the word highlights in every ReferenceTagger.
        /// </summary>
        private void findStateClearedEventHandler(object sender, FindStateClearedEventArgs e)
        {
            this.ResetSearch();
        }

        /// <summary>
        /// Re-applies the constructor's three-part enable rule, reading the settings object that
        /// raised the event; disabling also stops the timer and clears highlights.
        /// </summary>
        private void OnSettingsChanged(object sender, System.EventArgs e)
        {
            VaSettings settings = (VaSettings)sender;
            if (!settings.VaEnabled || !settings.SimpleWordHighlights || !VaManagedService.Get().ShouldFileBeAttachedToForBasicServices(this.filePath))
            {
                this.isEnabled = false;
                this.GetRefreshTimer().Stop();
                this.ResetSearch();
            }
            else
                this.isEnabled = true;
        }

        void CaretPositionChanged(object sender, CaretPositionChangedEventArgs e)
        {
            if (!isEnabled)
                return;

            // Every caret move cancels the pending refresh first, so a refresh scheduled for an
            // earlier position never runs when this move finds no word.
            this.GetRefreshTimer().Stop();
            if (this.GetTextView().Caret.IsHidden)
                return;

            // While the left button is held with a non-empty selection, a selection is being
            // dragged, so no word is looked up.
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                if (this.GetTextView().Selection.StreamSelectionSpan.Length > 0)
                    return;
            }

            CaretPosition caretPosition = e.NewPosition;
            if (caretPosition.BufferPosition == 0)
                return;

            // Maps the caret into this tagger's buffer; no value means the caret has no position
            // in that buffer.
            var snapshotPoint = caretPosition.Point.GetPoint(this.GetTextBuffer(), caretPosition.Affinity);
            if (!snapshotPoint.HasValue)
                return;

            var currentPosition = snapshotPoint.Value;
            TextExtent wordExtent;
            try
            {
                // The navigator can throw ArgumentException, in which case this move is ignored.
                wordExtent = this.m_textStructureNavigator.GetExtentOfWord(currentPosition);
            }
            catch (ArgumentException)
            {
                return;
            }

            bool foundWord = true;
            // When the extent at the caret is not a word, the caret may sit just after one, as in
            // foo|) where the extent is the ) starting at the caret. If that extent starts at the
            // caret, the caret is not at line start and the previous character is not whitespace,
            // the word at currentPosition - 1 is tried instead, giving foo.
            if (!IsWordExtentValid(currentPosition, wordExtent))
            {
                var span = wordExtent.Span;
                if (span.Start != currentPosition || currentPosition == currentPosition.GetContainingLine().Start || Char.IsWhiteSpace((currentPosition - 1).GetChar()))
                    foundWord = false;
                else
                {
                    wordExtent = this.m_textStructureNavigator.GetExtentOfWord(currentPosition - 1);
                    if (!IsWordExtentValid(currentPosition, wordExtent))
                        foundWord = false;
                }
            }

            if (foundWord)
            {
                SnapshotSpan currentWord = wordExtent.Span;
                string word = currentWord.GetText();
                // A different word clears the old highlights before the new search is set; the
                // same word keeps them and only restarts the timer. When no word is found, the
                // existing search is left as it is.
                if (this.m_currentWord != word)
                {
                    this.ResetSearch();
                    this.m_currentWord = word;
                }

                this.SetSearch(word, FindOptions.MatchCase | FindOptions.WholeWord);
                this.GetRefreshTimer().Start();
            }
        }

        /// <summary>
        /// A usable extent must be significant and contain at least one letter, so 123 is rejected
        /// while x1 is accepted.
        /// </summary>
        private static bool IsWordExtentValid(SnapshotPoint currentPosition, TextExtent wordExtent)
        {
            return wordExtent.IsSignificant && currentPosition.Snapshot.GetText(wordExtent.Span).Any(c => Char.IsLetter(c));
        }
    }
}
