/*
 * Supplies each editor view with one reference-highlight tagger, but only when a chain of checks
 * passes: every imported service is present, the view is a primary document or peek view, the
 * request is for the view's own top buffer, the content type is supported, the document has a
 * non-blank path that the shared service accepts for simple highlights, and a word navigator
 * exists for the buffer. Any failed check returns null, so that view gets no tagger.
 */
namespace DradaVia.VisualAssist.Classification
{
    using System.ComponentModel.Composition;
    using Microsoft.VisualStudio.Text;
    using Microsoft.VisualStudio.Text.Classification;
    using Microsoft.VisualStudio.Text.Editor;
    using Microsoft.VisualStudio.Text.Operations;
    using Microsoft.VisualStudio.Text.Tagging;
    using Microsoft.VisualStudio.Utilities;
    using DradaVia.VisualAssist.Interop;

    [Export(typeof(IViewTaggerProvider))]
    [ContentType("any")]
    [TagType(typeof(MarkerTag))]
    internal sealed class ReferenceTaggerProvider : IViewTaggerProvider
    {
        [Import]
        internal ITextSearchService TextSearchService;

        [Import]
        internal IClassificationTypeRegistryService ClassificationRegistry;

        [Import]
        internal ITextStructureNavigatorSelectorService NavigatorSelector;

        [Import]
        internal ITextDocumentFactoryService TextDocumentFactory;

        public ITagger<T> CreateTagger<T>(ITextView textView, ITextBuffer buffer) where T : ITag
        {
            if (textView == null || buffer == null || this.ClassificationRegistry == null || this.TextSearchService == null || this.NavigatorSelector == null || this.TextDocumentFactory == null)
                return null;

            // Peek views are recognised by the role name string and accepted alongside primary
            // document views; views with neither role get no tagger.
            if (!(textView.Roles.Contains(PredefinedTextViewRoles.PrimaryDocument) || textView.Roles.Contains("EMBEDDED_PEEK_TEXT_VIEW")))
                return null;

            // Requests for any other buffer in the view are refused, so the tagger is built only
            // against the view's top buffer.
            if (textView.TextBuffer != buffer)
                return null;

            if (!VaUtils.VaIsSupportedContentType(textView.TextDataModel.DocumentBuffer.ContentType))
                return null;

            ITextDocument doc;
            // The return value is ignored; when no document is found, doc stays null and the next
            // check returns.
            this.TextDocumentFactory.TryGetTextDocument(textView.TextDataModel.DocumentBuffer, out doc);
            if (doc == null)
                return null;

            string fileName = doc.FilePath;
            if (string.IsNullOrWhiteSpace(fileName))
                return null;

            if (!VaManagedService.Get().ShouldFileBeAttachedToForSimpleHighlights(fileName))
                return null;

            var textStructureNavigator = this.NavigatorSelector.GetTextStructureNavigator(buffer);
            if (textStructureNavigator == null)
                return null;

            // GetOrCreateSingletonProperty keys the tagger by its type in the view's property bag,
            // so repeated requests for the same view share one ReferenceTagger; the as cast yields
            // null when the tagger does not implement ITagger<T>.
            return textView.Properties.GetOrCreateSingletonProperty(() => new ReferenceTagger(textView, buffer, fileName, this.ClassificationRegistry.GetClassificationType("vax_type_find_ref"), TextSearchService, textStructureNavigator)) as ITagger<T>;
        }
    }
}
