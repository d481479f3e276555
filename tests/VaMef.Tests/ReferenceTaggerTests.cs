/*
 * Checks the word highlights of the host's ReferenceTagger. They are whole-word and
 * case-sensitive, and they go when find state is cleared or the SimpleWordHighlights setting is
 * turned off. It also checks which files and view roles get the word and find highlighters.
 */
using System.Linq;
using System.Reflection;
using DradaVia.VisualAssist.Classification;
using DradaVia.VisualAssist.Interop;
using Microsoft.VisualStudio.Text.Operations;
using VaMef.Example;
using VaMef.Stubs;
using Xunit;

namespace VaMef.Tests
{
  public class ReferenceTaggerTests
  {
    /// <summary>
    /// "count" occurs as a whole word at 1:5, 2:1 and 2:25. Count at 2:10 and counter at 2:16 must
    /// not match.
    /// </summary>
    private const string Code = "int count = 0;\ncount += Count(counter, count);\n";

    /// <summary>
    /// What the caret handler does once it has found the word at the caret (the handler itself
    /// reads WPF's Mouse, which is not here).
    /// </summary>
    private static void HighlightWordAtCaret(EditorHost host, string word)
    {
      object tagger = host.Taggers.Single(t => t.Key == "ReferenceTagger").Value;
      const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
      // Both members are non-public, so they are reached by reflection. The search must be set
      // before the visible matches are highlighted.
      typeof(SearchHighlighterBase).GetMethod("SetSearch", flags).Invoke(tagger, new object[] { word, FindOptions.MatchCase | FindOptions.WholeWord });
      typeof(SearchHighlighterBase).GetMethod("HighlightVisibleMatches", flags).Invoke(tagger, null);
    }

    [Fact]
    public void WordHighlightsAreWholeWordCaseSensitiveAndGoWithAClearedFindOrTheSetting()
    {
      var host = Editor.Open("a.cpp", Code);
      HighlightWordAtCaret(host, "count");
      Assert.Equal(new[] { "vax_type_find_ref 1:5 5 \"count\"", "vax_type_find_ref 2:1 5 \"count\"", "vax_type_find_ref 2:25 5 \"count\"" }, host.Tags("ReferenceTagger"));

      // A cleared find state, raised here for a different view, still removes the word highlights.
      VaManagedService.Get().RaiseFindStateCleared(new FindStateClearedEventArgs(new StubVsTextView()));
      Assert.Empty(host.Tags("ReferenceTagger"));

      HighlightWordAtCaret(host, "count");
      host.Set("SimpleWordHighlights", "false");
      Assert.Empty(host.Tags("ReferenceTagger"));
      // While the setting is off, highlighting again adds nothing.
      HighlightWordAtCaret(host, "count");
      Assert.Empty(host.Tags("ReferenceTagger"));
    }

    [Fact]
    public void OnlyDocumentViewsOfSupportedFilesGetWordAndFindHighlighters()
    {
      // A .txt file gets neither the word tagger nor the find tagger.
      Assert.DoesNotContain(Editor.Open("notes.txt", Code).Taggers, t => t.Key == "ReferenceTagger" || t.Key == "FindResultTagger");

      var host = Editor.Open("a.cs", Code);
      var provider = host.Exports<Microsoft.VisualStudio.Text.Tagging.IViewTaggerProvider>().OfType<ReferenceTaggerProvider>().Single();
      var buffer = new StubTextBuffer(host.Buffer.ContentType, Code);
      // Registering the second buffer as document b.cs lets the provider see a supported file, so
      // the view role alone decides the result.
      host.Export<Microsoft.VisualStudio.Text.ITextDocumentFactoryService>().CreateTextDocument(buffer, "/work/b.cs");
      // A view with the INTERACTIVE role gets no tagger, while EMBEDDED_PEEK_TEXT_VIEW gets one.
      Assert.Null(provider.CreateTagger<MarkerTag>(new StubTextView(buffer, "INTERACTIVE"), buffer));
      Assert.NotNull(provider.CreateTagger<MarkerTag>(new StubTextView(buffer, "EMBEDDED_PEEK_TEXT_VIEW"), buffer));
    }
  }
}
