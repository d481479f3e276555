#pragma warning disable VSTHRD200

namespace DradaVia.VisualAssist.Classification
{
  /// <summary>
  /// The twelve kinds take the values 0 to 11 in order.
  /// </summary>
  internal enum MarkerKind
  {
    BraceMatching,
    BraceError,
    FindReference,
    FindReferenceModified,
    FindReferenceAlt,
    FindReferenceModifiedAlt,
    /// <summary>The syntax-error squiggle: ErrorTagger tags it, MarkerTagger skips it.</summary>
    SyntaxError,
    Underline_Spell,
    IgnoredSecond,
    FindResult,
    Hashtag,
    IgnoredThird,
  }
}
