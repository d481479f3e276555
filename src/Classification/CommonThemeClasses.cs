/*
 * Two enums name editor theme variants and the contexts in which classification applies.
 */
namespace DradaVia.VisualAssist.Classification
{
  public enum VsVerTheme
  {
    vs10,
    vs11Light,
    vs11Blue,
    vs11Dark,
    vs14Light,
  }

  public enum ClassificationContext
  {
    /// <summary>
    /// Undefined is 0, so an unset ClassificationContext field reads as Undefined.
    /// </summary>
    Undefined,
    Editor,
    QuickInfo,
    ParamInfo,
    FindResults,
  }
}
