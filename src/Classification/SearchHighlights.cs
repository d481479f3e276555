/*
 * Highlights the matches of the host's current find operation in editor views. The provider
 * applies the same view, buffer, content-type and document-path checks as the reference provider
 * and keeps one FindResultTagger per view. Each tagger listens to the shared service's find-state
 * and settings events. It ignores find events raised for other native views by comparing view
 * adapters, turns the find flags into FindOptions and hands the search to the base highlighter,
 * and resets it when the find is cleared or the extension is switched off.
 */
namespace DradaVia.VisualAssist.Classification
{
    using System.ComponentModel.Composition;
    using Microsoft.VisualStudio.Editor;
    using Microsoft.VisualStudio.Text;
    using Microsoft.VisualStudio.Text.Classification;
    using Microsoft.VisualStudio.Text.Editor;
    using Microsoft.VisualStudio.Text.Operations;
    using Microsoft.VisualStudio.Text.Tagging;
    using Microsoft.VisualStudio.Utilities;
    using Microsoft.VisualStudio.TextManager.Interop;
    using DradaVia.VisualAssist.Interop;

    [Export(typeof(IViewTaggerProvider))]
    [ContentType("any")]
    [TagType(typeof(MarkerTag))]
    internal sealed class FindResultTaggerProvider : IViewTaggerProvider
    {
        [Import]
        internal ITextSearchService TextSearchService;

        [Import]
        internal IClassificationTypeRegistryService ClassificationRegistry;

        [Import]
        internal IVsEditorAdaptersFactoryService EditorAdaptersFactory;

        [Import]
        internal ITextDocumentFactoryService TextDocumentFactory;

        private FindResultTaggerProvider()
        {
        }

        public ITagger<T> CreateTagger<T>(ITextView textView, ITextBuffer buffer) where T : ITag
        {
            if (textView == null || buffer == null || this.ClassificationRegistry == null || 
                this.EditorAdaptersFactory == null || this.TextSearchService == null || this.TextDocumentFactory == null)
                return null;

            if (!(textView.Roles.Contains(PredefinedTextViewRoles.PrimaryDocument) || textView.Roles.Contains("EMBEDDED_PEEK_TEXT_VIEW")))
                return null;

            if (textView.TextBuffer != buffer)
                return null;

            if (!VaUtils.VaIsSupportedContentType(textView.TextDataModel.DocumentBuffer.ContentType))
                return null;

            ITextDocument doc;
            this.TextDocumentFactory.TryGetTextDocument(textView.TextDataModel.DocumentBuffer, out doc);
            if (doc == null)
                return null;

            string fileName = doc.FilePath;
            if (string.IsNullOrWhiteSpace(fileName))
                return null;

            // Unlike the reference provider, no navigator is needed and the simple-highlight file
            // check is not applied here; the tagger checks basic-service attachment itself and
            // re-checks it when settings change.
            return textView.Properties.GetOrCreateSingletonProperty(() => new FindResultTagger(textView, buffer, fileName, this.ClassificationRegistry.GetClassificationType("vax_type_find_result"), TextSearchService, EditorAdaptersFactory)) as ITagger<T>;
        }
    }

    internal class FindResultTagger : SearchHighlighterBase
    {
        private string filePath;

        private IVsEditorAdaptersFactoryService _vsEditorAdaptersFactoryService;
        private IVsTextView _vsTextView;
        /// <summary>
        /// Resolves the native view adapter, records whether the extension and file allow
        /// highlighting, and subscribes to find and settings events; these subscriptions keep the
        /// tagger reachable from the shared service until Disconnect removes them.
        /// </summary>
        public FindResultTagger(ITextView textView, ITextBuffer buffer, string fileName, IClassificationType classificationType, ITextSearchService textSearchService, IVsEditorAdaptersFactoryService vsEditorAdaptersFactoryService)
            : base(textView, buffer, classificationType, textSearchService)
        {
            this._vsEditorAdaptersFactoryService = vsEditorAdaptersFactoryService;
            // If this yields null, both find handlers repeat the lookup before comparing views.
            this._vsTextView = vsEditorAdaptersFactoryService.GetViewAdapter(textView);
            this.filePath = fileName;

            if (!VaManagedService.Get().Settings.VaEnabled || !VaManagedService.Get().ShouldFileBeAttachedToForBasicServices(this.filePath))
                this.isEnabled = false;
            else
                this.isEnabled = true;

            VaManagedService.Get().FindStateUpdated += this.FindStateUpdated;
            VaManagedService.Get().FindStateCleared += findStateClearedEventHandler;
            VaManagedService.Get().Settings.OnSettingsChanged += this.OnSettingsChanged;
        }

        /// <summary>
        /// Drops the adapter references and unhooks all three handlers subscribed in the
        /// constructor before calling the base Disconnect.
        /// </summary>
        protected override void Disconnect()
        {
            this._vsEditorAdaptersFactoryService = null;
            this._vsTextView = null;
            VaManagedService.Get().FindStateUpdated -= this.FindStateUpdated;
            VaManagedService.Get().FindStateCleared -= findStateClearedEventHandler;
            VaManagedService.Get().Settings.OnSettingsChanged -= this.OnSettingsChanged;
            base.Disconnect();
        }

        private void FindStateUpdated(object sender, FindStateUpdatedEventArgs e)
        {
            if (this._vsTextView == null)
                this._vsTextView = this._vsEditorAdaptersFactoryService.GetViewAdapter(this.GetTextView());

            // Find events carry the native view they were raised for; every other view's tagger
            // returns here, so a find highlights only in its own view.
            if (this._vsTextView != e.VsTextView)
                return;

            // Any pending timed refresh is stopped, because the matches are highlighted
            // immediately below instead.
            this.GetRefreshTimer().Stop();

            // For example, a whole-word, case-sensitive find without regular expressions produces
            // WholeWord | MatchCase.
            FindOptions findOptions = FindOptions.None;
            if (e.WholeWord)
                findOptions |= FindOptions.WholeWord;

            if (e.MatchCase)
                findOptions |= FindOptions.MatchCase;

            if (e.RegExp)
                findOptions |= FindOptions.UseRegularExpressions;

            this.SetSearch(e.SearchText, findOptions);
            this.HighlightVisibleMatches();
        }

        /// <summary>
        /// Applies the same view filter as the update handler, then drops the current search for
        /// this view only.
        /// </summary>
        private void findStateClearedEventHandler(object sender, FindStateClearedEventArgs e)
        {
            if (this._vsTextView == null)
                this._vsTextView = this._vsEditorAdaptersFactoryService.GetViewAdapter(this.GetTextView());

            if (this._vsTextView != e.VsTextView)
                return;

            this.GetRefreshTimer().Stop();
            this.ResetSearch();
        }

        /// <summary>
        /// The sender is cast to VaSettings, which throws for any other sender. Turning the
        /// extension off or losing file attachment disables the tagger and clears its highlights;
        /// re-enabling only sets the flag, so matches reappear with the next find update.
        /// </summary>
        private void OnSettingsChanged(object sender, System.EventArgs e)
        {
            VaSettings settings = (VaSettings)sender;
            if (!settings.VaEnabled || !VaManagedService.Get().ShouldFileBeAttachedToForBasicServices(this.filePath))
            {
                this.isEnabled = false;
                this.GetRefreshTimer().Stop();
                this.ResetSearch();
            }
            else
                this.isEnabled = true;
        }
    }
}
