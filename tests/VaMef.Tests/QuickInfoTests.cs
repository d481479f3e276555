/*
 * Checks the Quick Info content made by the host's exported element factory against
 * VsQIContentHelper. The helper reads the content back as plain text and as a flat list of element
 * infos, optionally filtered by element type. The second test shows which elements count as lines.
 */
using System;
using System.Linq;
using DradaVia.VisualAssist;
using DradaVia.VisualAssist.MEF;
using Xunit;

namespace VaMef.Tests
{
  public class QuickInfoTests
  {
    [Fact]
    public void ExportedFactoryBuildsContentThatTheHelperReadsBack()
    {
      var host = Editor.Open("a.cpp", "");
      object content = host.QuickInfo("int Count(int limit)", "Counts the steps.", "Up to limit.");

      // Plain text joins the three lines with Environment.NewLine.
      Assert.Equal("int Count(int limit)" + Environment.NewLine + "Counts the steps." + Environment.NewLine + "Up to limit.", VsQIContentHelper.ToPlainText(content));
      Assert.Equal(3, VsQIContentHelper.CountLines(content));
      var infos = VsQIContentHelper.GetElementInfos(content).ToList();
      // The list is flattened with the outer container first.
      Assert.Equal(VsQIContentHelper.ElementTypes.Container, infos[0].TypeFlags);
      Assert.Equal(new[] { "int Count(int limit)", "Counts the steps.", "Up to limit." }, VsQIContentHelper.GetElementInfos(content, VsQIContentHelper.ElementTypes.TextElement).Select(i => i.Text));
      Assert.Equal("Bold", infos[2].Style);
    }

    [Fact]
    public void CountLinesSkipsEverythingButCommentLines()
    {
      var host = Editor.Open("a.cpp", "");
      var factory = host.Export<IVaTextAdornmentElementFactory>();
      // Builds a one-run classified text element with the given type, bold and italic flags, and
      // the other flags false.
      Func<string, bool, bool, string, object> text = (s, bold, italic, type) =>
        factory.CreateClassifiedTextElement(new[] { factory.CreateClassifiedTextRun(type, s, null, null, bold, italic, false, false, false) });
      // The keyword run sets the last flag, and "Expands to:", "Search documentation" and "+2
      // overloads" equal the localized C++ Strings entries. The hyperlink, image and break carry
      // no text lines.
      object content = factory.CreateContainerElement(true, false, new[]
      {
        factory.CreateClassifiedTextElement(new[] { factory.CreateClassifiedTextRun("keyword", "int", null, null, false, false, false, false, true) }),
        text("Expands to:", true, false, "text"),
        factory.CreatePlainTextElement("A comment line."),
        factory.CreateHyperlinkElement("Search documentation", null, () => { }),
        factory.CreateImageElement(Guid.NewGuid(), 3),
        factory.CreateThematicBreakElement(),
        text("+2 overloads", false, true, "other"),
        "Two\n\nlines",
      });
      // Only the plain comment line and the two non-blank lines of the final string count.
      Assert.Equal(3, VsQIContentHelper.CountLines(content));
      // A blank line is not counted.
      Assert.Equal(2, VsQIContentHelper.CountLines("One\n\nTwo"));
    }
  }
}
