/*
 * Declares how a caller turns a completion item of any type into its display text.
 */
namespace DradaVia.VisualAssist
{
  public interface ICompletionHelper<TCompletion>
  {
    string GetDisplayText(TCompletion item);
  }
}
