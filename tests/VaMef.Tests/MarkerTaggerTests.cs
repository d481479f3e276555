/*
 * Checks that markers the native core reports through the service become highlight tags on the
 * host's MarkerTagger. It covers how a marker's position is worked out, which markers are dropped,
 * and three ways of removing them. It also shows how edits drop highlights.
 */
using DradaVia.VisualAssist.Classification;
using VaMef.Stubs;
using Xunit;

namespace VaMef.Tests
{
  public class MarkerTaggerTests
  {
    // Lines start at 0, 11, 13 and 24.
    private const string Code = "int main()\n{\n  call(x);\n}\n";

    [Fact]
    public void ReportedMarkersBecomeHighlightsThatEditsAndRemovalsDrop()
    {
      var host = Editor.Open("a.cpp", Code);
      host.Marker(MarkerKind.BraceMatching, 2, 0, 1, 1);
      host.Marker(MarkerKind.FindReference, 3, 2, 4, 2);
      Assert.Equal(new[] { "vax_type_brace_matching 2:1 1 \"{\"", "vax_type_find_ref 3:3 4 \"call\"" }, host.Tags("MarkerTagger"));

      // Inserting at 16 lands inside "call" (15–18) and drops that highlight, and removal by id 1
      // takes the brace.
      host.Edit(16, 0, "x");
      host.Unmarker(MarkerKind.BraceMatching, 1);
      Assert.Empty(host.Tags("MarkerTagger"));
    }

    [Fact]
    public void PositionIsLineStartPlusPosOrTheOffsetAndMarkersPastTheEndAreDropped()
    {
      var host = Editor.Open("a.cpp", Code);
      host.Marker(MarkerKind.FindReferenceModified, -1, 15, 4, 1);
      host.Marker(MarkerKind.Hashtag, 4, 0, 1, 2);
      host.Marker(MarkerKind.BraceError, -1, 24, 3, 3);
      host.Marker(MarkerKind.BraceError, 9, 0, 1, 4);
      host.Marker(MarkerKind.SyntaxError, 1, 0, 3, 5);
      host.Marker(MarkerKind.BraceError, 1, 0, 3, 6, new StubVsTextView());
      Assert.Equal(new[] { "vax_type_find_ref_modified 3:3 4 \"call\"", "vax_type_hashtag 4:1 1 \"}\"" }, host.Tags("MarkerTagger"));
    }

    [Fact]
    public void RemovalIsByIdElseByLineRangeOfOneKindElseByKind()
    {
      var host = Editor.Open("a.cpp", Code);
      host.Marker(MarkerKind.FindReference, 1, 4, 4, 1);
      host.Marker(MarkerKind.FindReference, 3, 2, 4, 2);
      host.Marker(MarkerKind.FindReferenceAlt, 3, 7, 1, 3);
      host.Marker(MarkerKind.BraceMatching, 2, 0, 1, 4);
      host.Marker(MarkerKind.BraceMatching, 4, 0, 1, 5);

      // Id 4 names no marker, so all four remain.
      host.Unmarker(MarkerKind.BraceMatching, 4);
      Assert.Equal(4, host.Tags("MarkerTagger").Count);
      host.Unmarker(MarkerKind.FindReference, -1, 2, 2);
      Assert.Equal(new[] { "vax_type_find_ref 1:5 4 \"main\"", "vax_type_find_ref 3:8 1 \"x\"", "vax_type_brace_matching 4:1 1 \"}\"" }, host.Tags("MarkerTagger"));
      // Id -1 with no range removes every FindReference marker and leaves the other kinds.
      host.Unmarker(MarkerKind.FindReference, -1);
      Assert.Equal(new[] { "vax_type_find_ref 3:8 1 \"x\"", "vax_type_brace_matching 4:1 1 \"}\"" }, host.Tags("MarkerTagger"));
    }

    [Fact]
    public void AnEditStartingInsideAMarkerDropsItExceptFindResultsAndHashtags()
    {
      var host = Editor.Open("a.cpp", Code);
      host.Marker(MarkerKind.FindReference, 1, 4, 4, 1);
      host.Marker(MarkerKind.FindResult, 3, 2, 4, 2);
      host.Marker(MarkerKind.Hashtag, 3, 2, 4, 3);
      host.Marker(MarkerKind.BraceMatching, 2, 0, 1, 4);

      // Replacing "{" at 11 drops the brace marker.
      host.Edit(11, 1, "(");
      // Deleting the "a" at 16 shrinks the find result and hashtag from "call" to "cll", and the
      // edit at 5 inside "main" drops the reference.
      host.Edit(16, 1, "");
      host.Edit(5, 1, "A");
      Assert.Equal(new[] { "vax_type_find_result 3:3 3 \"cll\"", "vax_type_hashtag 3:3 3 \"cll\"" }, host.Tags("MarkerTagger"));
    }
  }
}
