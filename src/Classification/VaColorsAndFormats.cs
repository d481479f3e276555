/*
 * Defines editor formats and a classifier base for Visual Assist colouring. The formats are
 * exported through MEF and attach colours or bold text to custom classification type names.
 * `VAMEF_ColorAttribute` packs a symbol colour code from the Visual Assist service and turns it
 * into a classification type, depending on the display context and the Visual Studio theme.
 * `VaClassifierBase` splits a line into identifier runs and separator runs, gets a colour
 * attribute for each identifier, and passes every span to a caller-supplied callback. Data moves
 * from `ClassifyText` to `ClassifyToken`, then to the attribute constructor, and ends at that
 * callback.
 */
using Microsoft.VisualStudio.Text.Classification;
using Microsoft.VisualStudio.Utilities;
using System.ComponentModel.Composition;
using System.Windows.Media;
using DradaVia.VisualAssist.Interop;

namespace DradaVia.VisualAssist.Classification {

    #region Custom build output classification type

    /// <summary>
    /// Fixed build-output format: background RGB (255, 255, 183) with a black foreground, ordered
    /// after the "MarkerPlaceholder" format.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_type_build_output")]
    [Name("VA Build Output")]
    [UserVisible(false)]
    [Order(After = "MarkerPlaceholder")]
    internal sealed class BuildOutputFormat : ClassificationFormatDefinition {
        internal BuildOutputFormat() {
            DisplayName = "VA Build Output";
            BackgroundColor = System.Windows.Media.Color.FromRgb(255, 255, 183);
            ForegroundColor = System.Windows.Media.Color.FromRgb(0, 0, 0);
        }
    }

    /// <summary>
    /// Sets only a background, so the foreground comes from whatever other formats apply to the
    /// span. It is ordered before the default priority.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_type_build_output_alt")]
    [Name("VA Build Output (alt)")]
    [UserVisible(false)]
    [Order(Before = Priority.Default)]
    internal sealed class BuildOutputAltFormat : ClassificationFormatDefinition {
        internal BuildOutputAltFormat() {
            DisplayName = "VA Build Output (alt)";
            BackgroundColor = System.Windows.Media.Color.FromRgb(80, 80, 32);
        }
    }

    /// <summary>
    /// The background comes from the user's Visual Assist setting rather than a constant, and it is
    /// read only once, in the constructor.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_type_build_output_custom")]
    [Name("VA Build Output (custom)")]
    [UserVisible(false)]
    [Order(Before = Priority.Default)]
    internal sealed class BuildOutputCustomFormat : ClassificationFormatDefinition {
        internal BuildOutputCustomFormat() {
            DisplayName = "VA Build Output (custom)";

            try {
                var visualAssist = VaManagedService.Get();
                var setting = visualAssist.Settings.ColorBuildOutputBg;
                // A setting of ~0 (-1) means no colour is chosen, so `BackgroundColor` stays
                // unset.
                if (setting != ~0) {
                    // The packed value holds red in the low byte, then green, then blue. For
                    // example, 0x00336699 gives R=0x99 (153), G=0x66 (102) and B=0x33 (51).
                    BackgroundColor = System.Windows.Media.Color.FromRgb((byte)(setting & 255), (byte)((setting >> 8) & 255), (byte)((setting >> 16) & 255));
                }
            } catch (System.Exception) { }
        }
    }

    #endregion Custom build output classification type

    #region FindResults classification types

    /// <summary>
    /// Each of the seventeen dummy formats from here on makes its classification type bold. Each is
    /// hidden from users and ordered after the default priority.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_dummy1")]
    [Name("vax_format_dummy1")]
    [Order(After = Priority.Default)]
    [UserVisible(false)]
    internal sealed class DummyFormat1 : ClassificationFormatDefinition {
        internal DummyFormat1() {
            IsBold = true;
        }
    }

    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_dummy2")]
    [Name("vax_format_dummy2")]
    [Order(After = Priority.Default)]
    [UserVisible(false)]
    internal sealed class DummyFormat2 : ClassificationFormatDefinition {
        internal DummyFormat2() {
            IsBold = true;
        }
    }

    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_dummy3")]
    [Name("vax_format_dummy3")]
    [Order(After = Priority.Default)]
    [UserVisible(false)]
    internal sealed class DummyFormat3 : ClassificationFormatDefinition {
        internal DummyFormat3() {
            IsBold = true;
        }
    }

    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_dummy4")]
    [Name("vax_format_dummy4")]
    [Order(After = Priority.Default)]
    [UserVisible(false)]
    internal sealed class DummyFormat4 : ClassificationFormatDefinition {
        internal DummyFormat4() {
            IsBold = true;
        }
    }

    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_dummy5")]
    [Name("vax_format_dummy5")]
    [Order(After = Priority.Default)]
    [UserVisible(false)]
    internal sealed class DummyFormat5 : ClassificationFormatDefinition {
        internal DummyFormat5() {
            IsBold = true;
        }
    }

    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_dummy6")]
    [Name("vax_format_dummy6")]
    [Order(After = Priority.Default)]
    [UserVisible(false)]
    internal sealed class DummyFormat6 : ClassificationFormatDefinition {
        internal DummyFormat6() {
            IsBold = true;
        }
    }

    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_dummy7")]
    [Name("vax_format_dummy7")]
    [Order(After = Priority.Default)]
    [UserVisible(false)]
    internal sealed class DummyFormat7 : ClassificationFormatDefinition {
        internal DummyFormat7() {
            IsBold = true;
        }
    }

    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_dummy8")]
    [Name("vax_format_dummy8")]
    [Order(After = Priority.Default)]
    [UserVisible(false)]
    internal sealed class DummyFormat8 : ClassificationFormatDefinition {
        internal DummyFormat8() {
            IsBold = true;
        }
    }

    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_dummy9")]
    [Name("vax_format_dummy9")]
    [Order(After = Priority.Default)]
    [UserVisible(false)]
    internal sealed class DummyFormat9 : ClassificationFormatDefinition {
        internal DummyFormat9() {
            IsBold = true;
        }
    }

    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_dummy10")]
    [Name("vax_format_dummy10")]
    [Order(After = Priority.Default)]
    [UserVisible(false)]
    internal sealed class DummyFormat10 : ClassificationFormatDefinition {
        internal DummyFormat10() {
            IsBold = true;
        }
    }

    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_dummy11")]
    [Name("vax_format_dummy11")]
    [Order(After = Priority.Default)]
    [UserVisible(false)]
    internal sealed class DummyFormat11 : ClassificationFormatDefinition {
        internal DummyFormat11() {
            IsBold = true;
        }
    }

    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_dummy12")]
    [Name("vax_format_dummy12")]
    [Order(After = Priority.Default)]
    [UserVisible(false)]
    internal sealed class DummyFormat12 : ClassificationFormatDefinition {
        internal DummyFormat12() {
            IsBold = true;
        }
    }

    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_dummy13")]
    [Name("vax_format_dummy13")]
    [Order(After = Priority.Default)]
    [UserVisible(false)]
    internal sealed class DummyFormat13 : ClassificationFormatDefinition {
        internal DummyFormat13() {
            IsBold = true;
        }
    }

    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_dummy14")]
    [Name("vax_format_dummy14")]
    [Order(After = Priority.Default)]
    [UserVisible(false)]
    internal sealed class DummyFormat14 : ClassificationFormatDefinition {
        internal DummyFormat14() {
            IsBold = true;
        }
    }

    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_dummy15")]
    [Name("vax_format_dummy15")]
    [Order(After = Priority.Default)]
    [UserVisible(false)]
    internal sealed class DummyFormat15 : ClassificationFormatDefinition {
        internal DummyFormat15() {
            IsBold = true;
        }
    }

    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_dummy16")]
    [Name("vax_format_dummy16")]
    [Order(After = Priority.Default)]
    [UserVisible(false)]
    internal sealed class DummyFormat16 : ClassificationFormatDefinition {
        internal DummyFormat16() {
            IsBold = true;
        }
    }

    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_dummy17")]
    [Name("vax_format_dummy17")]
    [Order(After = Priority.Default)]
    [UserVisible(false)]
    internal sealed class DummyFormat17 : ClassificationFormatDefinition {
        internal DummyFormat17() {
            IsBold = true;
        }
    }

    #endregion FindResults classification types

    /// <summary>
    /// Wraps one packed int returned by `GetSymbolColor`. The low five bits are a colour index
    /// counted from `C_First`, bit 16 marks italic, and bit 17 marks bold.
    /// </summary>
    public struct VAMEF_ColorAttribute {
        internal VAMEF_ColorAttribute(
          Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer pBuffer,
          string line, int linestart, int command, int context) {
            // The service is asked only when `linestart` falls inside the line. Otherwise the
            // value is 0, which reads back as `C_First` with neither bold nor italic.
            if (line.Length > linestart) {
                var visualAssist = VaManagedService.Get();
                nCustomColor = visualAssist.GetSymbolColor(pBuffer, line, linestart, command, context);
            } else {
                nCustomColor = 0;
            }
        }

        /// <summary>
        /// Wraps a value that is already packed, with no call to the service.
        /// </summary>
        internal VAMEF_ColorAttribute(int nCustomColor_) {
            nCustomColor = nCustomColor_;
        }

        private enum ColorFlags {
            Italic2 = (1 << 16),
            Bold2 = (1 << 17),
        };

        public VAColors ColorID {
            get {
                // Masks the low five bits and adds them to `C_First`. For example, 0x20003 keeps
                // 3, giving `C_First` + 3, and bit 17 is set, so `Bold` is also true.
                return (VAColors)((int)VAColors.C_First + (nCustomColor & ((1 << 5) - 1)));
            }
        }

        public bool Bold {
            get {
                return (nCustomColor & (int)ColorFlags.Bold2) != 0;
            }
        }

        public bool Italic {
            get {
                return (nCustomColor & (int)ColorFlags.Italic2) != 0;
            }
        }

        /// <summary>
        /// Maps the colour to a classification type name. Built-in kinds such as keyword and string
        /// keep `allow_bold_or_italic`, while Visual Assist symbol kinds clear it. Colours not
        /// listed return null.
        /// </summary>
        internal Microsoft.VisualStudio.Text.Classification.IClassificationType ResolveClassificationType(
              Microsoft.VisualStudio.Text.Classification.IClassificationTypeRegistryService registry,
              ClassificationContext ctxID, VsVerTheme theme) {

            string szColor = "";
            bool allow_bold_or_italic = true;
            switch (this.ColorID) {
                case VAColors.C_Keyword: szColor = "keyword"; break;
                case VAColors.C_Number: szColor = "number"; break;
                case VAColors.C_Operator: szColor = "operator"; break;
                case VAColors.C_String: szColor = "string"; break;
                case VAColors.C_Text: szColor = "text"; break;
                case VAColors.C_Comment: szColor = "comment"; break;
                case VAColors.C_Variable: allow_bold_or_italic = false; szColor = "vax_type_var"; break;
                case VAColors.C_Class: allow_bold_or_italic = false; szColor = "vax_type_class"; break;
                case VAColors.C_Function: allow_bold_or_italic = false; szColor = "vax_type_method"; break;
                case VAColors.C_Macro: allow_bold_or_italic = false; szColor = "vax_type_macro"; break;
                case VAColors.C_EnumMember: allow_bold_or_italic = false; szColor = "vax_type_enum_member"; break;
                case VAColors.C_Namespace: allow_bold_or_italic = false; szColor = "vax_type_namespace"; break;
                default: return null;
            }

            // Built-in kinds return null in the `Editor` context, leaving those spans to the
            // editor's own classifiers. In the three tooltip-like contexts, the `vs11Dark` theme
            // also clears the flag for them.
            if (allow_bold_or_italic) {
                switch (ctxID) {
                    case ClassificationContext.Editor: return null;
                    case ClassificationContext.ParamInfo:
                    case ClassificationContext.QuickInfo:
                    case ClassificationContext.FindResults:
                        if (VsVerTheme.vs11Dark == theme)
                            allow_bold_or_italic = false;
                        break;
                    default: break;
                }
            }

            if (szColor.Length < 1) {
                return null;
            }

            // Only in `ParamInfo`, `QuickInfo` and `FindResults`, and only when the flag is
            // cleared, is a theme suffix added. For example, `C_Class` in `QuickInfo` with
            // `vs14Light` becomes "vax_type_class_tt_11l". `C_Keyword` there with `vs11Dark`
            // becomes "keyword_tt_11d", but with `vs11Light` it stays "keyword".
            if (ClassificationContext.ParamInfo == ctxID
              || ClassificationContext.QuickInfo == ctxID
              || ClassificationContext.FindResults == ctxID) {

                if (!allow_bold_or_italic) {
                    switch (theme) {
                        case VsVerTheme.vs11Light:
                        case VsVerTheme.vs14Light:
                            szColor += "_tt_11l";
                            break;

                        case VsVerTheme.vs11Dark:
                            szColor += "_tt_11d";
                            break;

                        // Themes other than the listed light and dark ones get the plain "_tt"
                        // suffix.
                        default:
                            szColor += "_tt";
                            break;
                    }
                }
            }

            // Names from other contexts, and those not suffixed, are looked up unchanged.
            return registry.GetClassificationType(szColor);
        }

        /// <summary>
        /// The packed colour and flag bits. A default-constructed struct holds 0.
        /// </summary>
        private int nCustomColor;
    };

    /// <summary>
    /// `CSPAN` is whatever span representation the derived classifier builds inside its finalize
    /// callback. This base only produces text spans and colour attributes.
    /// </summary>
    public abstract class VaClassifierBase<CSPAN> {
        /// <summary>
        /// Hook run before classifying in tooltip and find contexts, so an override can refresh the
        /// theme its results depend on.
        /// </summary>
        protected virtual void UpdateTheme() { }

        /// <summary>
        /// Checks only ASCII letters, digits and underscore, so non-ASCII letters act as separators
        /// and split identifiers.
        /// </summary>
        protected static bool IsCSym(char c) {
            if (c >= 'A' && c <= 'Z') return true;
            if (c >= 'a' && c <= 'z') return true;
            if (c >= '0' && c <= '9') return true;
            if (c == '_') return true;
            return false;
        }

        /// <summary>
        /// Walks `[startIdx, stopIdx)` of `lineText`, alternating maximal identifier runs and
        /// separator runs. For example, "foo(bar)" over its whole length gives tokens [0,3) and
        /// [4,7) and separators [3,4) and [7,8). Spans are offsets into `lineText`.
        /// </summary>
        protected void ClassifyText(
          System.Collections.Generic.IList<CSPAN> vaClassifications,
          string lineText,
          int startIdx,
          int stopIdx,
          ClassificationContext context,
          System.Action<
            System.Collections.Generic.IList<CSPAN>,
            VAMEF_ColorAttribute?,
            Microsoft.VisualStudio.Text.Span,
            ClassificationContext> finalize_classify_token,
          bool include_unclassified = false,
          int max_length = 0) {

            if (ClassificationContext.ParamInfo == context
              || ClassificationContext.QuickInfo == context
              || ClassificationContext.FindResults == context) {

                // The theme is refreshed before any callback might resolve attributes against it.
                UpdateTheme();
            }

            // Only the outer bounds are clamped. If `startIdx` ends up at or past `stopIdx`, the
            // loop below does nothing and no callback runs.
            if (startIdx < 0) {
                startIdx = 0;
            }

            if (stopIdx > lineText.Length) {
                stopIdx = lineText.Length;
            }

            int i = startIdx;
            // Each pass consumes at least one character, so the loop always ends. The runs cover
            // the range with no gaps.
            while (i < stopIdx) {
                if (IsCSym(lineText[i])) {
                    int csymStart = i++;
                    // Extends the identifier run up to the next separator or `stopIdx`, so a token
                    // never crosses the requested end.
                    for (/**/; i < stopIdx && IsCSym(lineText[i]); ++i) {
                    }

                    ClassifyToken(vaClassifications, lineText, Microsoft.VisualStudio.Text.Span.FromBounds(csymStart, i), context, finalize_classify_token, max_length);
                } else {
                    int unclassifiedStart = i++;
                    for (/**/; i < stopIdx && !IsCSym(lineText[i]); ++i) {
                    }

                    // Separator runs reach the callback only when requested, and they carry a null
                    // attribute instead of a colour.
                    if (include_unclassified) {
                        finalize_classify_token(vaClassifications, null, Microsoft.VisualStudio.Text.Span.FromBounds(unclassifiedStart, i), context);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the colour attribute for one identifier span and hands it to the callback, unless
        /// the token starts too far along the line.
        /// </summary>
        protected void ClassifyToken(
          System.Collections.Generic.IList<CSPAN> vaClassifications,
          string lineText,
          Microsoft.VisualStudio.Text.Span tokenSpan,
          ClassificationContext context,
          System.Action<
            System.Collections.Generic.IList<CSPAN>,
            VAMEF_ColorAttribute?,
            Microsoft.VisualStudio.Text.Span,
            ClassificationContext> finalize_classify_token,
          int max_length) {

            var linestart = tokenSpan.Start;
            // Outside the `Editor` context, tokens starting past `max_length` are dropped, or past
            // 1048 when `max_length` is zero or less. For example, with `max_length` 0 a token at
            // offset 1100 in `QuickInfo` is skipped, while the same token in `Editor` is still
            // classified.
            if (linestart > (max_length > 0 ? max_length : 1048) && ClassificationContext.Editor != context) {
                return;
            }

            // Passes no text buffer and command 0, with the context as an int. A token's start
            // always lies inside the line, so the service is always called here.
            var detail = new VAMEF_ColorAttribute(null, lineText, linestart, 0, (int)context);
            finalize_classify_token(vaClassifications, detail, tokenSpan, context);
        }
    }
} // DradaVia.VisualAssist.Classification
