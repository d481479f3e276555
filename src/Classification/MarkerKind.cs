#pragma warning disable VSTHRD200

namespace DradaVia.VisualAssist.Classification
{
  /// <summary>
  /// The twelve levels take the values 0 to 11 in order.
  /// </summary>
  internal enum MarkerKind
  {
    Level0, Level1, Level2, Level3, Level4, Level5, Level6, Level7, Level8, Level9, Level10, Level11,

    BraceMatching = Level0,
    BraceError = Level1,
    FindReference = Level2,
    FindReferenceModified = Level3,
    FindReferenceAlt = Level4,
    FindReferenceModifiedAlt = Level5,
    /// <summary>The syntax-error squiggle: ErrorTagger tags it, MarkerTagger skips it.</summary>
    Ignored = Level6,
    Underline_Spell = Level7,
    IgnoredSecond = Level8,
    FindResult = Level9,
    Hashtag = Level10,
    IgnoredThird = Level11,
  }
}
