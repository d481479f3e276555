using Microsoft.VisualStudio.Text.Editor;

namespace DradaVia.VisualAssist.Interop
{
  /// <summary>
  ///   VA wrapper for class contained in VS 15.8 and above. Encapsulates all of the new Editor features that VA may want
  ///   to use.
  /// </summary>
  public interface ITextViewShim15_8
  {
    /// <summary>
    /// Called once per view before the other members, with the view whose selections are queried.
    /// </summary>
    void Init( IWpfTextView wpfTxtView );

    /// <summary>
    /// Returns an int, not a bool, so callers must test the value rather than treat it as a flag.
    /// </summary>
    int TextViewHasMultipleSelections( );

    /// <summary>
    /// Ends use of the view passed to Init; no other member should be called after this.
    /// </summary>
    void TextViewClosed( );
  }
}
