/*
 * Registers named classification types with the Visual Studio editor through MEF. Each static
 * field carries an Export of ClassificationTypeDefinition and a Name attribute, and composition
 * discovers these when the assembly's parts are loaded. The fields stay null because only the Name
 * metadata is read, so the class holds no runtime state and has no methods or call order to
 * respect. Code that uses one of these types looks it up by its exact name string. None of the
 * exports has a BaseDefinition attribute, so each of the seventy-nine types stands alone without a
 * parent classification.
 */
using System.ComponentModel.Composition;
using Microsoft.VisualStudio.Text.Classification;
using Microsoft.VisualStudio.Utilities;

namespace DradaVia.VisualAssist.Classification
{
  /// <summary>
  /// Export a <see cref="ClassificationTypeDefinition"/> object and give it a
  /// name that will be used to reference the protential classification formats
  /// this classification might have (e.g. in the Fonts and Colors dialog or the
  /// Visual Studio theme files).
  /// </summary>
  internal static class ClassificationTypeDefinitions
  {
    /// <summary>
    /// The null initializer is the usual pattern here: the editor takes the type's identity from
    /// the Name metadata, not from the field's value. Changing the string therefore breaks every
    /// lookup, format definition or other reference that uses the old name, even though the project
    /// still compiles.
    /// </summary>
    [Export(typeof(ClassificationTypeDefinition))]
    [Name( "vax_type_italic" )]
    internal static ClassificationTypeDefinition ItalicType = null;

    /// <summary>
    /// The italic names follow a fixed pattern of a stem plus an optional suffix: extralight,
    /// light, semibold or semilight. This block uses the stem vax_type_italic_cascadia_mono, and
    /// its unsuffixed name comes first, followed by the four suffixed ones.
    /// </summary>
    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_italic_cascadia_mono")]
    internal static ClassificationTypeDefinition ItalicCascadiaMonoType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_italic_cascadia_mono_extralight")]
    internal static ClassificationTypeDefinition ItalicCascadiaMonoExtraLightType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_italic_cascadia_mono_light")]
    internal static ClassificationTypeDefinition ItalicCascadiaMonoLightType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_italic_cascadia_mono_semibold")]
    internal static ClassificationTypeDefinition ItalicCascadiaMonoSemiBoldType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_italic_cascadia_mono_semilight")]
    internal static ClassificationTypeDefinition ItalicCascadiaMonoSemiLightType = null;

    /// <summary>
    /// This block uses the same five-name pattern and suffix order with the stem
    /// vax_type_italic_cascadia_code. Keeping the order the same in every block makes a missing or
    /// misspelled entry easy to spot.
    /// </summary>
    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_italic_cascadia_code")]
    internal static ClassificationTypeDefinition ItalicCascadiaCodeType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_italic_cascadia_code_extralight")]
    internal static ClassificationTypeDefinition ItalicCascadiaCodeExtraLightType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_italic_cascadia_code_light")]
    internal static ClassificationTypeDefinition ItalicCascadiaCodeLightType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_italic_cascadia_code_semibold")]
    internal static ClassificationTypeDefinition ItalicCascadiaCodeSemiBoldType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_italic_cascadia_code_semilight")]
    internal static ClassificationTypeDefinition ItalicCascadiaCodeSemiLightType = null;

    /// <summary>
    /// The _pl blocks repeat the two stems above with _pl inserted before the suffix, for example
    /// vax_type_italic_cascadia_mono_pl_light. That gives four blocks of five, or twenty names,
    /// alongside the plain vax_type_italic.
    /// </summary>
    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_italic_cascadia_mono_pl")]
    internal static ClassificationTypeDefinition ItalicCascadiaMonoPlType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_italic_cascadia_mono_pl_extralight")]
    internal static ClassificationTypeDefinition ItalicCascadiaMonoPlExtraLightType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_italic_cascadia_mono_pl_light")]
    internal static ClassificationTypeDefinition ItalicCascadiaMonoPlLightType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_italic_cascadia_mono_pl_semibold")]
    internal static ClassificationTypeDefinition ItalicCascadiaMonoPlSemiBoldType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_italic_cascadia_mono_pl_semilight")]
    internal static ClassificationTypeDefinition ItalicCascadiaMonoPlSemiLightType = null;

    /// <summary>
    /// This is the fourth and last italic block, with the stem vax_type_italic_cascadia_code_pl; it
    /// follows the same order as the other three.
    /// </summary>
    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_italic_cascadia_code_pl")]
    internal static ClassificationTypeDefinition ItalicCascadiaCodePlType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_italic_cascadia_code_pl_extralight")]
    internal static ClassificationTypeDefinition ItalicCascadiaCodePlExtraLightType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_italic_cascadia_code_pl_light")]
    internal static ClassificationTypeDefinition ItalicCascadiaCodePlLightType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_italic_cascadia_code_pl_semibold")]
    internal static ClassificationTypeDefinition ItalicCascadiaCodePlSemiBoldType = null;

    /// <summary>
    /// This closes the italic set. If a new suffix is added, each of the four stems needs its own
    /// entry for the blocks to stay parallel.
    /// </summary>
    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_italic_cascadia_code_pl_semilight")]
    internal static ClassificationTypeDefinition ItalicCascadiaCodePlSemiLightType = null;

    /// <summary>
    /// vax_type_bold and vax_type_transparent each stand alone; unlike the italic names, neither
    /// has stem or suffix variants.
    /// </summary>
    [Export(typeof(ClassificationTypeDefinition))]
    [Name( "vax_type_bold" )]
    internal static ClassificationTypeDefinition BoldType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_transparent")]
    internal static ClassificationTypeDefinition TransparentType = null;

    /// <summary>
    /// This starts the six per-kind names: class, var, macro, method, enum_member and namespace.
    /// The _tt, _tt_11l and _tt_11d groups below list exactly these six kinds in the same order,
    /// each with its own suffix.
    /// </summary>
    [Export(typeof(ClassificationTypeDefinition))]
    [Name( "vax_type_class" )]
    internal static ClassificationTypeDefinition ClassType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name( "vax_type_var" )]
    internal static ClassificationTypeDefinition VarType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name( "vax_type_macro" )]
    internal static ClassificationTypeDefinition MacroType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_method")]
    internal static ClassificationTypeDefinition MethodType = null;

    /// <summary>
    /// The kind is spelled enum_member with an underscore, and every suffixed variant keeps that
    /// spelling. A lookup must use the string exactly as written here.
    /// </summary>
    [Export( typeof( ClassificationTypeDefinition ) )]
    [Name("vax_type_enum_member")]
    internal static ClassificationTypeDefinition EnumMemberType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_namespace")]
    internal static ClassificationTypeDefinition NamespaceType = null;

    /// <summary>
    /// The _tt group starts here. Each name is the per-kind name above with _tt appended, for
    /// example vax_type_class becomes vax_type_class_tt.
    /// </summary>
    [Export(typeof(ClassificationTypeDefinition))]
    [Name( "vax_type_class_tt" )]
    internal static ClassificationTypeDefinition ClassTooltipType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name( "vax_type_var_tt" )]
    internal static ClassificationTypeDefinition VarTooltipType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name( "vax_type_macro_tt" )]
    internal static ClassificationTypeDefinition MacroTooltipType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_method_tt")]
    internal static ClassificationTypeDefinition MethodTooltipType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_enum_member_tt")]
    internal static ClassificationTypeDefinition EnumMemberTooltipType = null;

    /// <summary>
    /// This is the sixth and last _tt entry, which matches the order of the plain per-kind block.
    /// </summary>
    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_namespace_tt")]
    internal static ClassificationTypeDefinition NamespaceTooltipType = null;

    /// <summary>
    /// The _11l group mirrors the _tt group.
    /// </summary>
    [Export(typeof(ClassificationTypeDefinition))]
    [Name( "vax_type_class_tt_11l" )]
    internal static ClassificationTypeDefinition ClassTooltip11LType = null;

    /// <summary>
    /// Names in this group are the _tt names with _11l appended, for example vax_type_var_tt
    /// becomes vax_type_var_tt_11l. This group contains six names in all.
    /// </summary>
    [Export(typeof(ClassificationTypeDefinition))]
    [Name( "vax_type_var_tt_11l" )]
    internal static ClassificationTypeDefinition VarTooltip11LType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_macro_tt_11l")]
    internal static ClassificationTypeDefinition MacroTooltip11LType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_method_tt_11l")]
    internal static ClassificationTypeDefinition MethodTooltip11LType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_enum_member_tt_11l")]
    internal static ClassificationTypeDefinition EnumMemberTooltip11LType = null;

    /// <summary>
    /// This ends the _11l group. It has no counterparts for the keyword, number and other extra
    /// types that the _11d group adds.
    /// </summary>
    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_namespace_tt_11l")]
    internal static ClassificationTypeDefinition NamespaceTooltip11LType = null;

    /// <summary>
    /// The _11d group mirrors the _tt group and adds the keyword, number, operator, string, text
    /// and comment types below.
    /// </summary>
    [Export(typeof(ClassificationTypeDefinition))]
    [Name( "vax_type_class_tt_11d" )]
    internal static ClassificationTypeDefinition ClassTooltip11DType = null;

    /// <summary>
    /// The names here are the _tt names with _11d appended, so this group's first six entries keep
    /// the same kind order as the _tt and _11l groups.
    /// </summary>
    [Export(typeof(ClassificationTypeDefinition))]
    [Name( "vax_type_var_tt_11d" )]
    internal static ClassificationTypeDefinition VarTooltip11DType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_macro_tt_11d")]
    internal static ClassificationTypeDefinition MacroTooltip11DType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_method_tt_11d")]
    internal static ClassificationTypeDefinition MethodTooltip11DType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_enum_member_tt_11d")]
    internal static ClassificationTypeDefinition EnumMemberTooltip11DType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_namespace_tt_11d")]
    internal static ClassificationTypeDefinition NamespaceTooltip11DType = null;

    /// <summary>
    /// keyword_tt_11d and the five names after it drop the vax_type_ prefix that every other name
    /// in this class carries. References must use these bare strings as written.
    /// </summary>
    [Export( typeof( ClassificationTypeDefinition ) )]
    [Name( "keyword_tt_11d" )]
    internal static ClassificationTypeDefinition KeywordTooltip11DType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name( "number_tt_11d" )]
    internal static ClassificationTypeDefinition NumberTooltip11DType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("operator_tt_11d")]
    internal static ClassificationTypeDefinition OperatorTooltip11DType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name( "string_tt_11d" )]
    internal static ClassificationTypeDefinition StringTooltip11DType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("text_tt_11d")]
    internal static ClassificationTypeDefinition TextTooltip11DType = null;

    /// <summary>
    /// comment_tt_11d closes the _11d group, which has twelve names: the six kinds plus keyword,
    /// number, operator, string, text and comment.
    /// </summary>
    [Export(typeof(ClassificationTypeDefinition))]
    [Name( "comment_tt_11d" )]
    internal static ClassificationTypeDefinition CommentTooltip11DType = null;

    /// <summary>
    /// The brace names come as a pair, vax_type_brace_matching and vax_type_brace_error. Each is
    /// registered separately, so they can be referred to independently of each other.
    /// </summary>
    [Export(typeof(ClassificationTypeDefinition))]
    [Name( "vax_type_brace_matching" )]
    internal static ClassificationTypeDefinition BraceMatchingType = null;

    [Export( typeof( ClassificationTypeDefinition ) )]
    [Name( "vax_type_brace_error" )]
    internal static ClassificationTypeDefinition BraceErrorType = null;

    /// <summary>
    /// vax_type_find_ref, vax_type_find_ref_modified and vax_type_find_result are three separate
    /// names. Code that refers to one of them does not pick up the others, because the name strings
    /// are matched exactly.
    /// </summary>
    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_find_ref")]
    internal static ClassificationTypeDefinition FindRefType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_find_ref_modified")]
    internal static ClassificationTypeDefinition FindRefModifiedType = null;

    [Export( typeof( ClassificationTypeDefinition ) )]
    [Name( "vax_type_find_result" )]
    internal static ClassificationTypeDefinition FindResultType = null;

    /// <summary>
    /// The build output names are a base name plus _alt and _custom variants, three names in total.
    /// </summary>
    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_build_output")]
    internal static ClassificationTypeDefinition BuildOutputType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_build_output_alt")]
    internal static ClassificationTypeDefinition BuildOutputAltType = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_build_output_custom")]
    internal static ClassificationTypeDefinition BuildOutputCustomType = null;

    /// <summary>
    /// vax_type_hashtag is the last named kind before the numbered series.
    /// </summary>
    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_type_hashtag")]
    internal static ClassificationTypeDefinition HashtagType = null;

    /// <summary>
    /// This starts seventeen numbered names, vax_dummy1 through vax_dummy17, registered in the same
    /// way as the rest. The number is part of the string, so vax_dummy1 and vax_dummy10 are
    /// distinct names.
    /// </summary>
    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_dummy1")]
    internal static ClassificationTypeDefinition PlaceholderType1 = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_dummy2")]
    internal static ClassificationTypeDefinition PlaceholderType2 = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_dummy3")]
    internal static ClassificationTypeDefinition PlaceholderType3 = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_dummy4")]
    internal static ClassificationTypeDefinition PlaceholderType4 = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_dummy5")]
    internal static ClassificationTypeDefinition PlaceholderType5 = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_dummy6")]
    internal static ClassificationTypeDefinition PlaceholderType6 = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_dummy7")]
    internal static ClassificationTypeDefinition PlaceholderType7 = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_dummy8")]
    internal static ClassificationTypeDefinition PlaceholderType8 = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_dummy9")]
    internal static ClassificationTypeDefinition PlaceholderType9 = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_dummy10")]
    internal static ClassificationTypeDefinition PlaceholderType10 = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_dummy11")]
    internal static ClassificationTypeDefinition PlaceholderType11 = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_dummy12")]
    internal static ClassificationTypeDefinition PlaceholderType12 = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_dummy13")]
    internal static ClassificationTypeDefinition PlaceholderType13 = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_dummy14")]
    internal static ClassificationTypeDefinition PlaceholderType14 = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_dummy15")]
    internal static ClassificationTypeDefinition PlaceholderType15 = null;

    [Export(typeof(ClassificationTypeDefinition))]
    [Name("vax_dummy16")]
    internal static ClassificationTypeDefinition PlaceholderType16 = null;

    /// <summary>
    /// This is the last export. The field names PlaceholderType1 to PlaceholderType17 pair
    /// one-to-one with vax_dummy1 to vax_dummy17, and only the Name string identifies each type.
    /// </summary>
    [Export( typeof( ClassificationTypeDefinition ) )]
    [Name( "vax_dummy17" )]
    internal static ClassificationTypeDefinition PlaceholderType17 = null;
  }
}
