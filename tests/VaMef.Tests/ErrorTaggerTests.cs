/*
 * Checks that syntax and spelling markers raised through the service become squiggle tags on the
 * host's ErrorTagger. Other marker kinds add no error tags there. Tags are dropped by an edit
 * inside them or by removal by marker id.
 */
using System.Linq;
using DradaVia.VisualAssist.Classification;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Tagging;
using Xunit;

namespace VaMef.Tests
{
  public class ErrorTaggerTests
  {
    /// <summary>
    /// Lines start at offsets 0, 11, 13 and 25, so "main" spans 4–7, "retrun" 15–20 and "}" is at
    /// 25.
    /// </summary>
    private const string Code = "int main()\n{\n  retrun 0;\n}";

    [Fact]
    public void SyntaxAndSpellingMarkersBecomeSquigglesThatTypingRemoves()
    {
      var host = Editor.Open("a.cpp", Code);
      host.Marker(MarkerKind.SyntaxError, 1, 4, 4, 1);
      host.Marker(MarkerKind.Underline_Spell, 3, 2, 6, 2);
      Assert.Equal(new[] { "VA Syntax Error 1:5 4 \"main\"", "VA Spelling Error 3:3 6 \"retrun\"" }, host.Tags("ErrorTagger"));

      // Offset 15 is the "r" that starts "retrun", so deleting it drops only the spelling tag.
      host.Edit(15, 1, "");
      Assert.Equal(new[] { "VA Syntax Error 1:5 4 \"main\"" }, host.Tags("ErrorTagger"));
    }

    [Fact]
    public void TagsCarryTheirErrorTypeAndMisspelledWordAndGoByMarkerId()
    {
      var host = Editor.Open("a.cpp", Code);
      host.Marker(MarkerKind.SyntaxError, 1, 4, 4, 7);
      // With line -1, pos is an absolute offset: 15 is "retrun".
      host.Marker(MarkerKind.Underline_Spell, -1, 15, 6, 8);
      host.Marker(MarkerKind.Underline_Spell, 4, 0, 1, 9);
      // Neither the BraceError nor the FindResult marker becomes an error tag, which is why only
      // ids 7, 8 and 9 come back.
      host.Marker(MarkerKind.BraceError, 2, 0, 1, 10);
      host.Marker(MarkerKind.FindResult, 2, 0, 1, 11);

      var tagger = host.Taggers.Single(t => t.Key == "ErrorTagger").Value;
      var snapshot = host.Buffer.CurrentSnapshot;
      var tags = tagger.GetTags(new NormalizedSnapshotSpanCollection(new SnapshotSpan(snapshot, 0, snapshot.Length))).Select(t => (VaErrorTag)t.Tag).ToList();
      Assert.Equal(new[] { 7, 8, 9 }, tags.Select(t => t.MarkerId));
      Assert.IsType<VaSyntaxErrorTag>(tags[0]);
      Assert.IsType<VaSpellingErrorTag>(tags[1]);
      // The tooltip content is the text the marker covers.
      Assert.Equal("retrun", tags[1].ToolTipContent);
      Assert.Equal("}", tags[2].ToolTipContent);

      // Id -1 with no line range removes nothing here, and all three tags remain.
      host.Unmarker(MarkerKind.SyntaxError, -1);
      Assert.Equal(3, host.Tags("ErrorTagger").Count);
      host.Unmarker(MarkerKind.Underline_Spell, 8);
      Assert.Equal(new[] { "VA Syntax Error 1:5 4 \"main\"", "VA Spelling Error 4:1 1 \"}\"" }, host.Tags("ErrorTagger"));
    }
  }
}
