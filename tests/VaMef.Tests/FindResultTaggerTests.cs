/*
 * Checks the find-result highlighting that follows the find state raised through the service.
 * Matches are recomputed after edits and removed by the clearfind command or by switching VA off.
 * Case, whole-word and regex options apply, and find state from another view is ignored.
 */
using System.Linq;
using System.Text;
using VaMef.Stubs;
using Xunit;

namespace VaMef.Tests
{
  public class FindResultTaggerTests
  {
    /// <summary>
    /// Case-insensitive "count" matches five times: Count, count, the start of counter, count and
    /// Count.
    /// </summary>
    private const string Code = "Count count;\ncounter = count + Count;\n";

    [Fact]
    public void FindStateHighlightsEveryMatchUntilClearedOrSwitchedOff()
    {
      var host = Editor.Open("a.cpp", Code);
      host.Find("count");
      Assert.Equal(5, host.Tags("FindResultTagger").Count);

      // The inserted word makes a sixth match, so matches are recomputed after an edit.
      host.Edit(0, 0, "count ");
      Assert.Equal(6, host.Tags("FindResultTagger").Count);

      host.Execute("clearfind", System.IO.TextWriter.Null);
      Assert.Empty(host.Tags("FindResultTagger"));

      host.Find("count");
      host.Set("VaEnabled", "false");
      Assert.Empty(host.Tags("FindResultTagger"));
    }

    [Fact]
    public void MatchCaseWholeWordAndRegexOptionsAndOtherViewsAreHonoured()
    {
      var host = Editor.Open("a.cpp", Code);
      // Matching case leaves the two lower-case words plus the "count" inside counter at 2:1.
      host.Find("count", matchCase: true);
      Assert.Equal(new[] { "vax_type_find_result 1:7 5 \"count\"", "vax_type_find_result 2:1 5 \"count\"", "vax_type_find_result 2:11 5 \"count\"" }, host.Tags("FindResultTagger"));

      // Whole word, still ignoring case, keeps Count and count on both lines but drops counter.
      host.Find("count", wholeWord: true);
      Assert.Equal(4, host.Tags("FindResultTagger").Count);
      Assert.DoesNotContain(host.Tags("FindResultTagger"), t => t.Contains("\"counter\"") || t.Contains(" 2:1 "));

      host.Find("c[a-z]+r", matchCase: true, regExp: true);
      Assert.Equal(new[] { "vax_type_find_result 2:1 7 \"counter\"" }, host.Tags("FindResultTagger"));

      // Find state from a different view leaves this view's regex result in place.
      host.Find("Count", view: new StubVsTextView());
      Assert.Equal(new[] { "vax_type_find_result 2:1 7 \"counter\"" }, host.Tags("FindResultTagger"));
    }

    [Fact]
    public void AtMostAThousandMatchesAreKept()
    {
      var text = new StringBuilder();
      // 1200 lines with two whole-word matches each make 2400 matches, of which 1000 are kept.
      for (int i = 0; i < 1200; ++i)
        text.Append("x x\n");
      var host = Editor.Open("a.cpp", text.ToString());
      host.Find("x", wholeWord: true);
      Assert.Equal(1000, host.Tags("FindResultTagger").Count);
    }
  }
}
