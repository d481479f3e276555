#pragma warning disable VSTHRD200

namespace DradaVia.VisualAssist.Classification
{
  /// <summary>
  /// The twelve levels take the values 0 to 11 in order.
  /// </summary>
  internal enum MarkerKind
  {
    Level0, Level1, Level2, Level3, Level4, Level5, Level6, Level7, Level8, Level9, Level10, Level11,
  }
}
