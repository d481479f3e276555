/*
 * Names two property kinds: VCSources as 0 and Symbol as 1.
 */
namespace DradaVia.VisualAssist
{
  public enum VaQIProperty
  {
    VCSources,
    Symbol,
  };
}
