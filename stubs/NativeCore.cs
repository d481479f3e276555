// Stand-in for the extension's native core (not in this repository). It answers the questions that
// VaManagedService puts to the native side: symbol colours from a table of names, which files to
// colour or attach to (code files, by the content type of their extension), which build output
// lines are headers, and the log.
using System;
using System.Collections.Generic;
using System.IO;
using DradaVia.VisualAssist.Classification;
using DradaVia.VisualAssist.Interop;
using Microsoft.VisualStudio.TextManager.Interop;

namespace VaMef.Stubs
{
  public sealed class StubNativeCore : IVaNativeCore
  {
    private readonly Dictionary<string, int> symbolColors = new Dictionary<string, int>(StringComparer.Ordinal);

    /// <summary>
    /// Sets the settings as the native core does at start-up and hands itself to the service.
    /// </summary>
    public void Start(VaManagedService service)
    {
      VaSettings settings = service.Settings;
      settings.IdeVersion = 17;
      settings.VaEnabled = true;
      settings.ColorBuildOutput = true;
      settings.ActiveSyntaxColoring = true;
      settings.ColorSourceWindows = true;
      settings.MaxLineClassifyLength = 1048;
      settings.SimpleWordHighlights = true;
      settings.ColorCSharpIdentifiers = true;
      settings.GuessColorsFromSyntax = true;
      service.SetNativeCore(this);
    }

    /// <summary>
    /// Reads a symbol table: one "name kind [bold] [italic]" a line, kind a VAColors name.
    /// </summary>
    public void LoadSymbols(TextReader reader)
    {
      string line;
      while ((line = reader.ReadLine()) != null)
      {
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
          continue;
        VAColors kind;
        if (words.Length < 2 || !Enum.TryParse(words[1], out kind) || !Enum.IsDefined(typeof(VAColors), kind))
          throw new FormatException("symbol line needs 'name kind [bold] [italic]' with a VAColors kind: " + line);
        int color = (int)kind - (int)VAColors.C_First;
        for (int i = 2; i < words.Length; ++i)
        {
          if (words[i] == "bold")
            color |= 1 << 17;
          else if (words[i] == "italic")
            color |= 1 << 16;
          else
            throw new FormatException("unknown symbol flag '" + words[i] + "': " + line);
        }
        symbolColors[words[0]] = color;
      }
    }

    /// <summary>
    /// The colour code of the identifier that starts at linestart, 0 for an unknown one.
    /// </summary>
    public int GetSymbolColor(IVsTextBuffer buffer, string line, int linestart, int command, int context)
    {
      int end = linestart;
      while (end < line.Length && (char.IsLetterOrDigit(line[end]) || line[end] == '_'))
        ++end;
      int color;
      return symbolColors.TryGetValue(line.Substring(linestart, end - linestart), out color) ? color : 0;
    }

    /// <summary>
    /// A header line starts and ends with a run of '-' or '=', as "------ Build started ------"; its
    /// span is the whole line.
    /// </summary>
    public bool ColourBuildOutputLine(string lineText, ref int start, ref int end, ref bool isBuildHeaderLine)
    {
      string text = lineText.TrimEnd('\r', '\n');
      isBuildHeaderLine = text.Length > 1 && (text[0] == '-' || text[0] == '=') && text[text.Length - 1] == text[0];
      start = 0;
      end = text.Length;
      return isBuildHeaderLine;
    }

    public int ShouldColor(string filePath)
    {
      return IsCodeFile(filePath) ? 1 : 0;
    }

    public bool ShouldFileBeAttachedToForBasicServices(string filePath)
    {
      return IsCodeFile(filePath);
    }

    public bool ShouldFileBeAttachedToForSimpleHighlights(string filePath)
    {
      return IsCodeFile(filePath);
    }

    public void WriteToLog(string message)
    {
      Console.Error.WriteLine(message);
    }

    private static bool IsCodeFile(string filePath)
    {
      return StubContentType.ForExtension(Path.GetExtension(filePath ?? "")).IsOfType("code");
    }
  }
}
