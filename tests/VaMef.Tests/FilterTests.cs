/*
 * Checks the predicates of CodeFileFilter and VaUtils on buffers, file names, words, host settings
 * and content types given by file extension. The buffers come from the example host or from stub
 * buffers made outside it.
 */
using DradaVia.VisualAssist;
using DradaVia.VisualAssist.Interop;
using Microsoft.VisualStudio.Editor;
using VaMef.Stubs;
using Xunit;

namespace VaMef.Tests
{
  public class FilterTests
  {
    [Fact]
    public void WordAndContentTypeRules()
    {
      // Buffer adapters are obtained from the host's exported adapter factory, so the first buffer
      // is the one the host opened.
      var host = Editor.Open("a.cs", "");
      var adapters = host.Export<IVsEditorAdaptersFactoryService>();
      Assert.True(CodeFileFilter.p(adapters.GetBufferAdapter(host.Buffer)));
      // This .cpp buffer was never opened through the host.
      Assert.False(CodeFileFilter.p(adapters.GetBufferAdapter(new StubTextBuffer(StubContentType.ForExtension(".cpp"), ""))));
      Assert.False(CodeFileFilter.p(null));

      // The macro-file match accepts a Windows path with spaces and rejects a plain stdafx.h.
      Assert.True(CodeFileFilter.IsMacroFilename(@"C:\Program Files\Misc\VA_StdAfx.h"));
      Assert.False(CodeFileFilter.IsMacroFilename("/src/stdafx.h"));
      Assert.True(CodeFileFilter.k("var") && CodeFileFilter.k("String"));
      Assert.False(CodeFileFilter.k("string") || CodeFileFilter.k("Var"));
      Assert.True(CodeFileFilter.l("__arglist"));
      Assert.False(CodeFileFilter.l("arglist"));
      Assert.True(CodeFileFilter.c() && CodeFileFilter.b());
      // Changing this host setting flips the result checked just before, so that earlier result
      // depends on the setting's default.
      host.Set("GuessColorsFromSyntax", "false");
      Assert.False(CodeFileFilter.b());

      // A .css buffer counts as code but fails the last check, while .js and .cs pass it. A .txt
      // buffer fails every content-type check.
      Assert.True(VaUtils.IsCodeBuffer(StubContentType.ForExtension(".css")));
      Assert.False(VaUtils.IsCodeBuffer(StubContentType.ForExtension(".txt")));
      Assert.True(VaUtils.VaIsSupportedContentType(StubContentType.ForExtension(".aspx")) && VaUtils.IsIntellisenseContentType(StubContentType.ForExtension(".h")));
      Assert.False(VaUtils.VaIsSupportedContentType(StubContentType.ForExtension(".txt")) || VaUtils.IsIntellisenseContentType(StubContentType.ForExtension(".txt")));
      Assert.True(VaUtils.j(StubContentType.ForExtension(".js")) && VaUtils.j(StubContentType.ForExtension(".cs")));
      Assert.False(VaUtils.j(StubContentType.ForExtension(".css")));
    }
  }
}
