/*
 * Supplies a classification tagger to code buffers, reusing one already stored in the buffer's
 * properties or building one when the buffer's document should be coloured. Each time a tagger is
 * returned its reference count goes up by one, so a shared tagger is counted once per request.
 * Null is returned when an imported service is missing, the stored tagger is suspended, the buffer
 * is not its document's own text buffer, or it is a CSS buffer inside an HTML or ASP page.
 */
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Classification;
using Microsoft.VisualStudio.Utilities;
using System;
using System.ComponentModel.Composition;
using DradaVia.VisualAssist.Interop;

namespace DradaVia.VisualAssist.Classification {
    [Microsoft.VisualStudio.Text.Tagging.TagTypeAttribute(typeof(SpanClassificationTag))]
    [Export(typeof(Microsoft.VisualStudio.Text.Tagging.ITaggerProvider))]
    [ContentType("code")]
    internal sealed class BuildOutputTaggerProvider : Microsoft.VisualStudio.Text.Tagging.ITaggerProvider {
#pragma warning disable 649

        /// <summary>
        /// These fields are set by MEF composition; CreateTagger returns no tagger if any of them
        /// is still null.
        /// </summary>
        [Import]
        internal Microsoft.VisualStudio.Text.ITextDocumentFactoryService textDocumentFactory;

        [Import]
        internal Microsoft.VisualStudio.Text.Classification.IClassificationTypeRegistryService classificationRegistry;

        [Import]
        internal Microsoft.VisualStudio.Text.Tagging.IBufferTagAggregatorFactoryService bufferTagAggregatorFactory;

        [Import]
        internal Microsoft.VisualStudio.Editor.IVsEditorAdaptersFactoryService editorAdaptersFactory;

#pragma warning restore 649 

        public Microsoft.VisualStudio.Text.Tagging.ITagger<T> CreateTagger<T>(ITextBuffer buffer) where T : Microsoft.VisualStudio.Text.Tagging.ITag {
            if (buffer == null || textDocumentFactory == null || classificationRegistry == null || bufferTagAggregatorFactory == null || editorAdaptersFactory == null)
                return null;

            ClassificationTagger tagger = null;
            // The property bag, keyed by the tagger type, is where a tagger created by an earlier
            // call is found.
            if (buffer.Properties.ContainsProperty(typeof(ClassificationTagger))) {
                tagger = buffer.Properties.GetProperty(typeof(ClassificationTagger)) as ClassificationTagger;

                // A suspended tagger is neither returned nor has its count raised.
                if (tagger != null && tagger.GetIsSuspended() == true)
                    return null;
            }

            if (tagger == null && VaUtils.IsCodeBuffer(buffer.ContentType) == true) {
                Microsoft.VisualStudio.Text.ITextDocument document = null;
                textDocumentFactory.TryGetTextDocument(buffer, out document);
                if (document != null) {
                    if (document.TextBuffer != buffer)
                        return null; // Only want at most one instance of a ITagger per buffer.

                    int colourise = 0;
                    // Macro files are coloured without asking the service; for other files only a
                    // result of 1, or 3 on a code buffer, leads to a new tagger.
                    if (CodeFileFilter.IsMacroFilename(document.FilePath) == true) {
                        colourise = 1;
                    } else {
                        VaManagedService service = VaManagedService.Get();
                        colourise = service.ShouldColor(document.FilePath);
                    }

                    if (colourise == 1 || (colourise == 3 && buffer != null && VaUtils.IsCodeBuffer(buffer.ContentType) == true)) {
                        int maxBufferLength = 0;
                        // Inside .htm or .asp files, CSS buffers get no tagger and JavaScript
                        // buffers are tagged up to 30720 characters; a match at index 0 is not
                        // counted.
                        if (document.FilePath.IndexOf(".htm", StringComparison.InvariantCultureIgnoreCase) > 0 || document.FilePath.IndexOf(".asp", StringComparison.InvariantCultureIgnoreCase) > 0) {
                            if (buffer.ContentType.TypeName.Equals("CSS", StringComparison.InvariantCultureIgnoreCase) == true)
                                return null;
                            else if (buffer.ContentType.TypeName.Equals("javascript", StringComparison.InvariantCultureIgnoreCase) == true)
                                maxBufferLength = 30720;
                        }

                        tagger = new ClassificationTagger(buffer, classificationRegistry, editorAdaptersFactory, maxBufferLength);
                        // Stored before the aggregator factory is set, so later calls for this
                        // buffer find this instance instead of building another.
                        buffer.Properties.AddProperty(typeof(ClassificationTagger), tagger);

                        tagger.SetAggregatorFactory(bufferTagAggregatorFactory);
                    }
                }
            }

            if (tagger != null) {
                // New and reused taggers are both counted here, so a new tagger leaves this method
                // one above its starting count.
                tagger.SetReferenceCount(tagger.GetReferenceCount() + 1);
            }

            // The as cast gives null when the tagger does not implement ITagger for the requested
            // tag type T.
            return tagger as Microsoft.VisualStudio.Text.Tagging.ITagger<T>;
        }
    }
}
