namespace DradaVia.VisualAssist.Classification
{
  /// <summary>
  /// Colour ids the native core reports. A colour code holds the offset from C_First in its low 5
  /// bits, so there are at most 32 of them. C_Var, C_Type and C_Function are read by
  /// ResolveClassificationType under the names that ClassificationTagger reads as C_Variable,
  /// C_Class and C_FunctionDecl.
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
    C_Var,
    C_Type,
    C_Function,
    C_Macro,
    C_EnumMember,
    C_Namespace,
    C_Variable = C_Var,
    C_Class = C_Type,
    C_FunctionDecl = C_Function,
  }
}
