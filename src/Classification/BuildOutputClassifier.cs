/*
 * Colours build-header lines in the output window's build pane: the provider attaches one
 * classifier to each buffer, and for each line the classifier asks the shared VaManagedService
 * whether it is a header and which range to mark. A user-set background selects the custom type;
 * otherwise the theme's plain-text background picks the normal or alternate type. That background
 * is read from the font and colour storage at most once per 5000 ms of tick count and reused in
 * between.
 */
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Classification;
using Microsoft.VisualStudio.Text.Tagging;
using Microsoft.VisualStudio.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using DradaVia.VisualAssist.Interop;

namespace DradaVia.VisualAssist.Classification {
    /// <summary>
    /// Gives each buffer of the output window's build pane one BuildOutputClassifier.
    /// </summary>
    [Export(typeof(IClassifierProvider))]
    [ContentType("BuildOutput")]
    internal sealed class BuildOutputClassifierProvider : IClassifierProvider {
        [Import]
        internal IClassificationTypeRegistryService classificationRegistry = null;

        public IClassifier GetClassifier(ITextBuffer buffer) {
            // Keeping the classifier in the buffer's property bag gives every request for the same
            // buffer the same instance, and with it the same colour cache.
            return buffer.Properties.GetOrCreateSingletonProperty(() => new BuildOutputClassifier(classificationRegistry));
        }
    }

    internal sealed class BuildOutputClassifier : IClassifier {
        private uint? cachedEnvColor;
        private int cachedEnvColorTickCount;

        private IClassificationType classification;
        private IClassificationType classificationAlt;
        private IClassificationType classificationCustom;

        /// <summary>
        /// Set only in the constructor; while true, GetClassificationSpans returns an empty list
        /// for every line.
        /// </summary>
        private bool vsipLogTextEdit;

        internal BuildOutputClassifier(IClassificationTypeRegistryService registry) {
            classification = registry.GetClassificationType("vax_type_build_output");
            classificationAlt = registry.GetClassificationType("vax_type_build_output_alt");
            classificationCustom = registry.GetClassificationType("vax_type_build_output_custom");

            // Colouring is switched off only when a "LogCustom1" type is registered and the IDE
            // version setting is 10; a missing service leaves it on.
            if (registry.GetClassificationType("LogCustom1") != null) {
                VaManagedService service = VaManagedService.Get();
                if (service != null && service.Settings.IdeVersion == 10) {//COMPAT_2010
                    vsipLogTextEdit = true;
                }
            }
        }

        /// <summary>
        /// Yields at most one span per line, and an empty list when colouring is off, the service
        /// is missing, or the line is not a build header.
        /// </summary>
        public IList<ClassificationSpan> GetClassificationSpans(SnapshotSpan lineSpan) {
            ThreadHelper.ThrowIfNotOnUIThread("GetClassificationSpans");

            List<ClassificationSpan> classifications = new List<ClassificationSpan>();

            if (vsipLogTextEdit == true)
                return classifications;

            VaManagedService service = VaManagedService.Get();
            if (service == null)
                return classifications;

            VaSettings settings = service.Settings;
            if (settings.VaEnabled == false || settings.ColorBuildOutput == false)
                return classifications;

            int start = 0, end = 0;
            bool bBuildHeaderLine = false;

            // Start and end come back as offsets from the line's start: start 0 and end 12 on a
            // line beginning at snapshot position 400 give the span 400 to 412.
            bool ret = service.ColourBuildOutputLine(lineSpan.GetText(), ref start, ref end, ref bBuildHeaderLine);

            if (ret == true) {
                if (bBuildHeaderLine == true) {
                    IClassificationType useClass = GetCurrentClassification();

                    classifications.Add(new ClassificationSpan(new SnapshotSpan(lineSpan.Start + start, lineSpan.Start + end), useClass));
                }
            }

            return classifications;
        }

        private IClassificationType GetCurrentClassification() {
            ThreadHelper.ThrowIfNotOnUIThread("GetCurrentClassification");

            VaManagedService service = VaManagedService.Get();
            // Any value other than -1 counts as a chosen background and wins over the theme check
            // and the cache.
            if (service.Settings.ColorBuildOutputBg != -1)
                return classificationCustom;

            uint? envColor = null;

            // Every time we see a line to be coloured, querying from VS is expensive.
            // Using a tick counter to reuse the cached colour for a while.
            if (cachedEnvColorTickCount != 0 && Environment.TickCount - cachedEnvColorTickCount <= 5000) {
                envColor = cachedEnvColor;
            } else {
                // Get the current environment colour for this theme, check if black or not

                try {
                    IVsFontAndColorStorage storage = (IVsFontAndColorStorage)Package.GetGlobalService(typeof(SVsFontAndColorStorage));
                    Guid categoryId = new Guid("9973EFDF-317D-431c-8BC1-5E88CBFD4F7F");
                    storage.OpenCategory(ref categoryId, (uint)(__FCSTORAGEFLAGS.FCSF_READONLY | __FCSTORAGEFLAGS.FCSF_LOADDEFAULTS | __FCSTORAGEFLAGS.FCSF_NOAUTOCOLORS));

                    ColorableItemInfo[] values = new ColorableItemInfo[1];
                    storage.GetItem("Plain Text", values);

                    // If storage throws, envColor stays null and the earlier cached value is kept;
                    // a null colour selects the normal type below.
                    envColor = values[0].crBackground;

                    storage.CloseCategory();

                    cachedEnvColor = envColor;
                } catch (Exception) {
                }

                // The timestamp is set on each lookup, failed ones included, not on cache hits,
                // so the cached value is asked for again at most 5000 ms after it was read.
                cachedEnvColorTickCount = Environment.TickCount;
            }

            if (envColor.HasValue == false || IsBgColourBlack(envColor.Value) == false) {
                return classification; // Not black, don't need the work around
            }

            return classificationAlt;
        }

        private static bool IsBgColourBlack(uint nColour) {
            // Only the low 24 bits are kept, so alpha becomes 0; since all three channels face the
            // same limit, it does not matter which byte lands in R and which in B.
            System.Drawing.Color color = System.Drawing.Color.FromArgb((int)(nColour & 0x00ffffff));

            // Each channel must be below 64: 0x1E1E1E (30 in each) counts as black and selects the
            // alternate type, while 0x404040 (64 in each) does not.
            return (color.R < 64 && color.G < 64 && color.B < 64);
        }

        // COMPAT_2010
#pragma warning disable 1691, 67
        public event EventHandler<ClassificationChangedEventArgs> ClassificationChanged;
#pragma warning restore
    }
}
