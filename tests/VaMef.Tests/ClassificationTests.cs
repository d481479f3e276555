/*
 * Checks how a line of tooltip text is split into classified runs and how a colour code turns into
 * a classification type name for each display context and theme. Each test starts from an example
 * editor host whose native core has been given a small symbol table, and the classifier looks
 * types up through the host's exported classification registry.
 */
using System.IO;
using System.Linq;
using DradaVia.VisualAssist.Classification;
using Microsoft.VisualStudio.Text.Classification;
using VaMef.Example;
using Xunit;

namespace VaMef.Tests
{
  public class ClassificationTests
  {
    private static EditorHost Start()
    {
      var host = Editor.Open("a.cpp", "");
      // Three symbols, one per line: Widget is a class, int is a keyword, and Count is a function
      // with a trailing bold flag.
      host.NativeCore.LoadSymbols(new StringReader("Widget C_Class\nCount C_Function bold\nint C_Keyword\n"));
      return host;
    }

    [Fact]
    public void TooltipLineIsSplitIntoRunsColouredByTheService()
    {
      var host = Start();
      // Each run pairs a span of the input with a classification type, or null for text that is
      // not a known symbol. In the expected list, " ", "::" and "()" print as nothing after the
      // bar. Count is a C_Function symbol, yet it comes out as a method type with the light-theme
      // tooltip suffix.
      var runs = new TooltipClassifier(host.Export<IClassificationTypeRegistryService>()).Classify("int Widget::Count()", ClassificationContext.QuickInfo, VsVerTheme.vs11Light);
      Assert.Equal(new[] { "int|keyword", " |", "Widget|vax_type_class_tt_11l", "::|", "Count|vax_type_method_tt_11l", "()|" },
        runs.Select(r => "int Widget::Count()".Substring(r.Key.Start, r.Key.Length) + "|" + r.Value?.Classification));
    }

    [Fact]
    public void TokensPastTheLengthLimitAreSkippedOutsideTheEditor()
    {
      var host = Start();
      var classifier = new TooltipClassifier(host.Export<IClassificationTypeRegistryService>());
      // The symbol starts 1049 characters into the line. The find-results context leaves every run
      // unclassified, while the editor context still classifies the last run.
      string line = new string(' ', 1049) + "Widget";
      Assert.DoesNotContain(classifier.Classify(line, ClassificationContext.FindResults, VsVerTheme.vs10), r => r.Value != null);
      Assert.Equal("vax_type_class", classifier.Classify(line, ClassificationContext.Editor, VsVerTheme.vs10).Last().Value.Classification);
    }

    [Fact]
    public void ClassificationTypeFollowsContextAndTheme()
    {
      var registry = Start().Export<IClassificationTypeRegistryService>();
      // The attribute takes the colour as an offset from C_First, as ColorAttributeTests shows.
      // The null-conditional turns "no type" into a null name.
      System.Func<VAColors, ClassificationContext, VsVerTheme, string> resolve = (color, context, theme) =>
        new VAMEF_ColorAttribute(color - VAColors.C_First).ResolveClassificationType(registry, context, theme)?.Classification;

      // In the editor a keyword gets no type at all, and a variable gets the plain name even under
      // the dark theme.
      Assert.Null(resolve(VAColors.C_Keyword, ClassificationContext.Editor, VsVerTheme.vs11Light));
      Assert.Equal("vax_type_var", resolve(VAColors.C_Variable, ClassificationContext.Editor, VsVerTheme.vs11Dark));
      Assert.Equal("keyword", resolve(VAColors.C_Keyword, ClassificationContext.ParamInfo, VsVerTheme.vs11Light));
      Assert.Equal("keyword_tt_11d", resolve(VAColors.C_Keyword, ClassificationContext.QuickInfo, VsVerTheme.vs11Dark));
      // vs10 gets a bare _tt suffix, and vs14Light resolves the same way as vs11Light.
      Assert.Equal("vax_type_var_tt", resolve(VAColors.C_Variable, ClassificationContext.FindResults, VsVerTheme.vs10));
      Assert.Equal("vax_type_var_tt_11l", resolve(VAColors.C_Variable, ClassificationContext.QuickInfo, VsVerTheme.vs14Light));
      Assert.Equal("vax_type_namespace_tt_11d", resolve(VAColors.C_Namespace, ClassificationContext.ParamInfo, VsVerTheme.vs11Dark));
      Assert.Equal("vax_type_macro_tt_11l", resolve(VAColors.C_Macro, ClassificationContext.QuickInfo, VsVerTheme.vs11Light));
      Assert.Null(resolve(VAColors.C_Undefined, ClassificationContext.QuickInfo, VsVerTheme.vs10));
    }
  }
}
