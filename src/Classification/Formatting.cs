/*
 * Defines the default appearance for editor classifications: foreground or background colour, and
 * boldness for some. The Visual Studio editor finds each definition through its MEF export and
 * applies it to text spans that carry the matching classification type name. Each class stands
 * alone. Its attributes bind it to one classification type, give it a format name, place it in the
 * editor's format priority order and decide whether users can restyle it in Fonts and Colors. Its
 * constructor supplies the defaults. Nothing here calls these types or shares state; whichever
 * classifier tags spans with these type names decides which formats appear. Most groups have four
 * entries: a visible editor format plus plain, 11l and 11d tooltip variants that are ordered
 * before the default priority and hidden from the options dialog.
 */
using System.ComponentModel.Composition;
using Microsoft.VisualStudio.Language.Intellisense;
using Microsoft.VisualStudio.Text.Adornments;
using Microsoft.VisualStudio.Text.Classification;
using Microsoft.VisualStudio.Utilities;
using System.Windows.Media;

namespace DradaVia.VisualAssist.Classification
{
    #region 11l variable tooltip format

    /// <summary>
    /// UserVisible(false) keeps this entry out of Fonts and Colors, so the colour set in the
    /// constructor is the only appearance this classification gets. Order(Before = "Default
    /// Priority") ranks it below the standard formats, so an overlapping classification ordered
    /// later wins wherever both set the same property.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_type_var_tt_11l")]
    [Name("VA Variable (tooltip 11l)"), Order(Before = "Default Priority"), UserVisible(false)]
    internal sealed class VariableTooltipNavyFormat : ClassificationFormatDefinition
    {
        internal VariableTooltipNavyFormat()
        {
            DisplayName = "VA Variable (tooltip 11l)";
            // Color.FromRgb produces an opaque colour (alpha 255). Only the foreground is set, so
            // the background, font and weight come from lower-ranked formats or the view defaults.
            ForegroundColor = Color.FromRgb(0x00, 0x00, 0x80);
        }
    }

    #endregion

    #region 11d variable tooltip format

    /// <summary>
    /// This is the 11d counterpart of the entry above. It has the same ordering and hidden status
    /// and differs only in classification type name, format name and colour.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_type_var_tt_11d")]
    [Name("VA Variable (tooltip 11d)"), Order(Before = "Default Priority"), UserVisible(false)]
    internal sealed class VariableTooltipKhakiFormat : ClassificationFormatDefinition
    {
        internal VariableTooltipKhakiFormat()
        {
            DisplayName = "VA Variable (tooltip 11d)";
            ForegroundColor = Color.FromRgb(0xbd, 0xb7, 0x6b);
        }
    }

    #endregion

    #region C++ Option

    #region Method

    /// <summary>
    /// The visible method format sits after the formal-language priority and before
    /// MarkerPlaceholder. It therefore overrides language-service colouring on the same span, while
    /// formats ordered after MarkerPlaceholder still take precedence. Because UserVisible is true,
    /// the DisplayName appears in Fonts and Colors, and a colour the user saves there replaces the
    /// default set below.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_type_method")]
    [Name("VA Method"), Order(After = "Formal Language Priority", Before = "MarkerPlaceholder"), UserVisible(true)]
    internal sealed class MethodFormat : ClassificationFormatDefinition
    {
        internal MethodFormat()
        {
            DisplayName = "VA Method";
            // The plain and 11l method tooltip formats repeat this RGB literal instead of
            // referring to it. Changing the method colour here therefore leaves the tooltips
            // unchanged until each definition is edited separately.
            ForegroundColor = Color.FromRgb(0x88, 0x00, 0x00);
        }
    }

    #endregion

    #region Method (tooltip)

    /// <summary>
    /// This is the tooltip counterpart of the method format, hidden from the options dialog. Format
    /// names identify entries in the editor's format map, so this export keeps a name distinct from
    /// "VA Method" even though the colours match.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_type_method_tt")]
    [Name("VA Method (tooltip)"), Order(Before = "Default Priority"), UserVisible(false)]
    internal sealed class MethodTooltipFormat : ClassificationFormatDefinition
    {
        internal MethodTooltipFormat()
        {
            DisplayName = "VA Method (tooltip)";
            ForegroundColor = Color.FromRgb(0x88, 0x00, 0x00);
        }
    }

    #endregion

    #region Method (tooltip) 11l

    /// <summary>
    /// The 11l method tooltip reuses the method colour, unlike the 11l entries for class, macro and
    /// namespace, which each have their own colour. Enum member is the other group whose 11l entry
    /// repeats the base colour.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_type_method_tt_11l")]
    [Name("VA Method (tooltip 11l)"), Order(Before = "Default Priority"), UserVisible(false)]
    internal sealed class MethodTooltipAltFormat : ClassificationFormatDefinition
    {
        internal MethodTooltipAltFormat()
        {
            DisplayName = "VA Method (tooltip 11l)";
            ForegroundColor = Color.FromRgb(0x88, 0x00, 0x00);
        }
    }

    #endregion

    #region Method (tooltip) 11d

    /// <summary>
    /// The 11d entry is the only method definition whose colour departs from the value shared by
    /// the other three method entries.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_type_method_tt_11d")]
    [Name("VA Method (tooltip 11d)"), Order(Before = "Default Priority"), UserVisible(false)]
    internal sealed class MethodTooltipOrangeFormat : ClassificationFormatDefinition
    {
        internal MethodTooltipOrangeFormat()
        {
            DisplayName = "VA Method (tooltip 11d)";
            ForegroundColor = Color.FromRgb(0xff, 0x80, 0x00);
        }
    }

    #endregion

    #endregion

    #region C++ Class

    #region Class

    /// <summary>
    /// The class and namespace editor formats ship with identical RGB defaults, so the two kinds
    /// look the same until a user restyles one in Fonts and Colors. The Order bounds match those of
    /// the method, macro, enum member, namespace and find-reference formats.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_type_class")]
    [Name("VA Class"), Order(After = "Formal Language Priority", Before = "MarkerPlaceholder"), UserVisible(true)]
    internal sealed class ClassFormat : ClassificationFormatDefinition
    {
        internal ClassFormat()
        {
            DisplayName = "VA Class";
            ForegroundColor = Color.FromRgb(0x00, 0x00, 0xff);
        }
    }

    #endregion

    #region Class (tooltip)

    /// <summary>
    /// The plain class tooltip repeats the editor format's colour literal, so the two must be
    /// edited together to stay in step.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_type_class_tt")]
    [Name("VA Class (tooltip)"), Order(Before = "Default Priority"), UserVisible(false)]
    internal sealed class ClassTooltipFormat : ClassificationFormatDefinition
    {
        internal ClassTooltipFormat()
        {
            DisplayName = "VA Class (tooltip)";
            ForegroundColor = Color.FromRgb(0x00, 0x00, 0xff);
        }
    }

    #endregion

    #region Class (tooltip) 11l

    /// <summary>
    /// The 11l class tooltip uses the same RGB value as the 11l namespace tooltip, so under this
    /// variant class and namespace names get one colour.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_type_class_tt_11l")]
    [Name("VA Class (tooltip 11l)"), Order(Before = "Default Priority"), UserVisible(false)]
    internal sealed class ClassTooltipTealFormat : ClassificationFormatDefinition
    {
        internal ClassTooltipTealFormat()
        {
            DisplayName = "VA Class (tooltip 11l)";
            ForegroundColor = Color.FromRgb(0x21, 0x6F, 0x85);
        }
    }

    #endregion

    #region Class (tooltip) 11d

    /// <summary>
    /// The 11d class tooltip colour appears in no other definition in this file.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_type_class_tt_11d")]
    [Name("VA Class (tooltip 11d)"), Order(Before = "Default Priority"), UserVisible(false)]
    internal sealed class ClassTooltipGoldFormat : ClassificationFormatDefinition
    {
        internal ClassTooltipGoldFormat()
        {
            DisplayName = "VA Class (tooltip 11d)";
            ForegroundColor = Color.FromRgb(0xff, 0xd7, 0x00);
        }
    }

    #endregion

    #endregion

    #region C++ Macro

    #region Macro

    /// <summary>
    /// This is the visible macro format, with the same Order bounds as the other symbol formats.
    /// The plain macro tooltip below repeats its colour as a separate literal.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_type_macro")]
    [Name("VA Macro"), Order(After = "Formal Language Priority", Before = "MarkerPlaceholder"), UserVisible(true)]
    internal sealed class MacroFormat : ClassificationFormatDefinition
    {
        internal MacroFormat()
        {
            DisplayName = "VA Macro";
            ForegroundColor = Color.FromRgb(0xA0, 0x00, 0xA0);
        }
    }

    #endregion

    #region Macro (tooltip)

    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_type_macro_tt")]
    [Name("VA Macro (tooltip)"), Order(Before = "Default Priority"), UserVisible(false)]
    internal sealed class MacroTooltipFormat : ClassificationFormatDefinition
    {
        internal MacroTooltipFormat()
        {
            DisplayName = "VA Macro (tooltip)";
            ForegroundColor = Color.FromRgb(0xA0, 0x00, 0xA0);
        }
    }

    #endregion

    #region Macro (tooltip) 11l

    /// <summary>
    /// The 11l macro tooltip has its own colour, distinct from both the macro editor format and the
    /// 11d variant.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_type_macro_tt_11l")]
    [Name("VA Macro (tooltip 11l)"), Order(Before = "Default Priority"), UserVisible(false)]
    internal sealed class MacroTooltipPurpleFormat : ClassificationFormatDefinition
    {
        internal MacroTooltipPurpleFormat()
        {
            DisplayName = "VA Macro (tooltip 11l)";
            ForegroundColor = Color.FromRgb(0x6f, 0x00, 0x8a);
        }
    }

    #endregion

    #region Macro (tooltip) 11d

    /// <summary>
    /// The 11d macro tooltip likewise uses a colour shared with no other definition here.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_type_macro_tt_11d")]
    [Name("VA Macro (tooltip 11d)"), Order(Before = "Default Priority"), UserVisible(false)]
    internal sealed class MacroTooltipOrchidFormat : ClassificationFormatDefinition
    {
        internal MacroTooltipOrchidFormat()
        {
            DisplayName = "VA Macro (tooltip 11d)";
            ForegroundColor = Color.FromRgb(0xbd, 0x63, 0xc5);
        }
    }

    #endregion

    #endregion

    #region C++ Enum Member

    #region Enum Member

    /// <summary>
    /// The enum member editor format, plain tooltip and 11l tooltip all use one RGB value; only the
    /// 11d entry below differs. Changing the shared colour means editing three separate literals.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_type_enum_member")]
    [Name("VA Enum Member"), Order(After = "Formal Language Priority", Before = "MarkerPlaceholder"), UserVisible(true)]
    internal sealed class EnumMemberFormat : ClassificationFormatDefinition
    {
        internal EnumMemberFormat()
        {
            DisplayName = "VA Enum Member";
            ForegroundColor = Color.FromRgb(0x2f, 0x4f, 0x4f);
        }
    }

    #endregion

    #region Enum Member (tooltip)

    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_type_enum_member_tt")]
    [Name("VA Enum Member (tooltip)"), Order(Before = "Default Priority"), UserVisible(false)]
    internal sealed class EnumMemberTooltipFormat : ClassificationFormatDefinition
    {
        internal EnumMemberTooltipFormat()
        {
            DisplayName = "VA Enum Member (tooltip)";
            ForegroundColor = Color.FromRgb(0x2f, 0x4f, 0x4f);
        }
    }

    #endregion

    #region Enum Member (tooltip) 11l

    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_type_enum_member_tt_11l")]
    [Name("VA Enum Member (tooltip 11l)"), Order(Before = "Default Priority"), UserVisible(false)]
    internal sealed class EnumMemberTooltipSlateFormat : ClassificationFormatDefinition
    {
        internal EnumMemberTooltipSlateFormat()
        {
            DisplayName = "VA Enum Member (tooltip 11l)";
            // This is the same literal as the enum member editor format and plain tooltip, so the
            // 11l variant gives enum members no distinct look.
            ForegroundColor = Color.FromRgb(0x2f, 0x4f, 0x4f);
        }
    }

    #endregion

    #region Enum Member (tooltip) 11d

    /// <summary>
    /// The 11d enum member tooltip is the only entry in its group with a different colour.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_type_enum_member_tt_11d")]
    [Name("VA Enum Member (tooltip 11d)"), Order(Before = "Default Priority"), UserVisible(false)]
    internal sealed class EnumMemberTooltipBronzeFormat : ClassificationFormatDefinition
    {
        internal EnumMemberTooltipBronzeFormat()
        {
            DisplayName = "VA Enum Member (tooltip 11d)";
            ForegroundColor = Color.FromRgb(0xB9, 0x77, 0x1E);
        }
    }

    #endregion

    #endregion

    #region C++ Namespace 

    #region Namespace

    /// <summary>
    /// The namespace editor format defaults to the same colour as the class format; only user
    /// settings or the 11l/11d tooltip variants tell them apart by colour.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_type_namespace")]
    [Name("VA Namespace"), Order(After = "Formal Language Priority", Before = "MarkerPlaceholder"), UserVisible(true)]
    internal sealed class NamespaceFormat : ClassificationFormatDefinition
    {
        internal NamespaceFormat()
        {
            DisplayName = "VA Namespace";
            ForegroundColor = Color.FromRgb(0x00, 0x00, 0xff);
        }
    }

    #endregion

    #region Namespace (tooltip)

    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_type_namespace_tt")]
    [Name("VA Namespace (tooltip)"), Order(Before = "Default Priority"), UserVisible(false)]
    internal sealed class NamespaceTooltipFormat : ClassificationFormatDefinition
    {
        internal NamespaceTooltipFormat()
        {
            DisplayName = "VA Namespace (tooltip)";
            ForegroundColor = Color.FromRgb(0x00, 0x00, 0xff);
        }
    }

    #endregion

    #region Namespace (tooltip) 11l

    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_type_namespace_tt_11l")]
    [Name("VA Namespace (tooltip 11l)"), Order(Before = "Default Priority"), UserVisible(false)]
    internal sealed class NamespaceTooltipTealFormat : ClassificationFormatDefinition
    {
        internal NamespaceTooltipTealFormat()
        {
            DisplayName = "VA Namespace (tooltip 11l)";
            // This is the same RGB value as the 11l class tooltip.
            ForegroundColor = Color.FromRgb(0x21, 0x6F, 0x85);
        }
    }

    #endregion

    #region Namespace (tooltip) 11d

    /// <summary>
    /// The 11d namespace tooltip colour differs from the 11d class tooltip, so class and namespace
    /// names are told apart under this variant but not under 11l.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_type_namespace_tt_11d")]
    [Name("VA Namespace (tooltip 11d)"), Order(Before = "Default Priority"), UserVisible(false)]
    internal sealed class NamespaceTooltipSageFormat : ClassificationFormatDefinition
    {
        internal NamespaceTooltipSageFormat()
        {
            DisplayName = "VA Namespace (tooltip 11d)";
            ForegroundColor = Color.FromRgb(0xb8, 0xd7, 0xa3);
        }
    }

    #endregion

    #endregion

    #region Default tooltip format override

    /// <summary>
    /// These six entries (keyword, number, operator, string, text, comment) cover general token
    /// kinds and drop the vax_type_ prefix. Each defines only the 11d variant. The classification
    /// type name is matched exactly, so a span tagged keyword_tt_11d takes this colour while the
    /// ordinary keyword classification's format is untouched.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "keyword_tt_11d")]
    [Name("keyword (tooltip 11d)"), Order(Before = "Default Priority"), UserVisible(false)]
    internal sealed class KeywordTooltipFormat : ClassificationFormatDefinition
    {
        internal KeywordTooltipFormat()
        {
            DisplayName = "keyword (tooltip 11d)";
            ForegroundColor = Color.FromRgb(0x56, 0x9c, 0xd6);
        }
    }

    /// <summary>
    /// Number, operator, string, text and comment follow the keyword pattern: hidden, ordered
    /// before the default priority, and foreground only.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "number_tt_11d")]
    [Name("number (tooltip 11d)"), Order(Before = "Default Priority"), UserVisible(false)]
    internal sealed class NumberTooltipFormat : ClassificationFormatDefinition
    {
        internal NumberTooltipFormat()
        {
            DisplayName = "number (tooltip 11d)";
            ForegroundColor = Color.FromRgb(0xb5, 0xce, 0xa8);
        }
    }

    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "operator_tt_11d")]
    [Name("operator (tooltip 11d)"), Order(Before = "Default Priority"), UserVisible(false)]
    internal sealed class OperatorTooltipFormat : ClassificationFormatDefinition
    {
        internal OperatorTooltipFormat()
        {
            DisplayName = "operator (tooltip 11d)";
            ForegroundColor = Color.FromRgb(0xb4, 0xb4, 0xb4);
        }
    }

    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "string_tt_11d")]
    [Name("string (tooltip 11d)"), Order(Before = "Default Priority"), UserVisible(false)]
    internal sealed class StringTooltipFormat : ClassificationFormatDefinition
    {
        internal StringTooltipFormat()
        {
            DisplayName = "string (tooltip 11d)";
            ForegroundColor = Color.FromRgb(0xd6, 0x9d, 0x85);
        }
    }

    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "text_tt_11d")]
    [Name("text (tooltip 11d)"), Order(Before = "Default Priority"), UserVisible(false)]
    internal sealed class TextTooltipFormat : ClassificationFormatDefinition
    {
        internal TextTooltipFormat()
        {
            DisplayName = "text (tooltip 11d)";
            ForegroundColor = Color.FromRgb(0xdc, 0xdc, 0xdc);
        }
    }

    /// <summary>
    /// The comment tooltip format, like the others in this group, sets no italic or weight, so
    /// those properties come from lower-ranked formats.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "comment_tt_11d")]
    [Name("comment (tooltip 11d)"), Order(Before = "Default Priority"), UserVisible(false)]
    internal sealed class CommentTooltipFormat : ClassificationFormatDefinition
    {
        internal CommentTooltipFormat()
        {
            DisplayName = "comment (tooltip 11d)";
            ForegroundColor = Color.FromRgb(0x60, 0x8b, 0x4e);
        }
    }

    #endregion

    #region Brace Matching

    /// <summary>
    /// The brace formats are ordered after High Priority, later than the symbol and tooltip
    /// formats. Where a brace span overlaps a symbol span, the bold black foreground set here wins.
    /// The find-reference formats set only a background, so both effects can show on the same text.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_type_brace_matching")]
    [Name("VA Brace Matching"), Order(After = "High Priority"), UserVisible(true)]
    internal sealed class BraceMatchingFormat : ClassificationFormatDefinition
    {
        internal BraceMatchingFormat()
        {
            DisplayName = "VA Brace Matching";
            // IsBold is set explicitly; without it the weight would come from whatever
            // lower-ranked format covers the span.
            IsBold = true;
            ForegroundColor = Colors.Black;
        }
    }

    /// <summary>
    /// The error format has the same ordering as brace matching and differs only in colour. Which
    /// one a brace receives depends solely on the classification type assigned to its span.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_type_brace_error")]
    [Name("VA Brace Error"), Order(After = "High Priority"), UserVisible(true)]
    internal sealed class BraceErrorFormat : ClassificationFormatDefinition
    {
        internal BraceErrorFormat()
        {
            DisplayName = "VA Brace Error";
            IsBold = true;
            ForegroundColor = Colors.Red;
        }
    }
    #endregion

    #region Find Reference Formatting

    /// <summary>
    /// The find-reference formats set only BackgroundColor and leave ForegroundColor unset. The
    /// symbol colours defined above can therefore still show on a highlighted reference.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_type_find_ref")]
    [Name("VA Find Reference"), Order(After = "Formal Language Priority", Before = "MarkerPlaceholder"), UserVisible(true)]
    internal sealed class FindReferenceFormat : ClassificationFormatDefinition
    {
        internal FindReferenceFormat()
        {
            DisplayName = "VA Find Reference";
            BackgroundColor = Color.FromRgb(0xe0, 0xff, 0xff); //#E0FFFF
        }
    }

    /// <summary>
    /// The modified variant has the same Order bounds as the plain find-reference format and
    /// changes only the background colour.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_type_find_ref_modified")]
    [Name("VA Find Reference (Modified)"), Order(After = "Formal Language Priority", Before = "MarkerPlaceholder"), UserVisible(true)]
    internal sealed class FindReferenceModifiedFormat : ClassificationFormatDefinition
    {
        internal FindReferenceModifiedFormat()
        {
            DisplayName = "VA Find Reference (Modified)";
            BackgroundColor = Color.FromRgb(0xff, 0xe4, 0xe1); //#FFE4E1
        }
    }

    /// <summary>
    /// Find result uses Default Priority as its lower bound instead of the Formal Language Priority
    /// used by the two find-reference formats, so it is ranked differently relative to them and to
    /// language colouring.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_type_find_result")]
    [Name("VA Find Result"), Order(After = "Default Priority", Before = "MarkerPlaceholder"), UserVisible(true)]
    internal sealed class FindResultFormat : ClassificationFormatDefinition
    {
        internal FindResultFormat()
        {
            DisplayName = "VA Find Result";
            BackgroundColor = Color.FromRgb(0xFF, 0xFF, 0xb7); //#FFFFB7
        }
    }

    #endregion

    #region Hashtag Formatting

    /// <summary>
    /// The hashtag format shares the High Priority placement with the brace formats and is also
    /// bold. The fully qualified Colors below names the same System.Windows.Media type imported at
    /// the top of the file.
    /// </summary>
    [Export(typeof(EditorFormatDefinition))]
    [ClassificationType(ClassificationTypeNames = "vax_type_hashtag")]
    [Name("VA Hashtag"), Order(After = "High Priority"), UserVisible(true)]
    internal sealed class HashtagFormat : ClassificationFormatDefinition
    {
        internal HashtagFormat()
        {
            DisplayName = "VA Hashtag";
            ForegroundColor = System.Windows.Media.Colors.Green;
            IsBold = true;
        }
    }
    #endregion

}
