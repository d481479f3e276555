namespace DradaVia.VisualAssist.Classification
{
  /// <summary>
  /// Colour ids the native core reports. A colour code holds the offset from C_First in its low 5
  /// bits, so there are at most 32 of them.
  /// </summary>
  public enum VAColors
  {
    C_First = 1,
    C_Undefined = C_First,
    C_Text,
    C_Keyword,
    C_Number,
    C_Operator,
    C_String,
    C_Comment,
    C_Variable,
    C_Class,
    C_Function,
    C_Macro,
    C_EnumMember,
    C_Namespace,
  }
}
