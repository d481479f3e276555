using System;
using System.IO;

namespace VaMef.Example
{
  /// <summary>
  /// ExampleHost FILE [--symbols SYMBOLS] &lt; COMMANDS: opens FILE, prints its tags, then carries out
  /// one command a line from standard input and prints what it computed.
  /// </summary>
  public static class Program
  {
    public static int Main(string[] args)
    {
      string file = null;
      string symbols = null;
      for (int i = 0; i < args.Length; ++i)
      {
        if (args[i] == "--symbols" && i + 1 < args.Length)
          symbols = args[++i];
        else if (file == null)
          file = args[i];
        else
          return Usage();
      }
      if (file == null)
        return Usage();

      var host = new EditorHost();
      if (symbols != null)
      {
        using (var reader = File.OpenText(symbols))
          host.NativeCore.LoadSymbols(reader);
      }
      host.Open(Path.GetFullPath(file), File.ReadAllText(file));
      foreach (string tag in host.DescribeTags())
        Console.WriteLine(tag);

      string line;
      while ((line = Console.In.ReadLine()) != null)
      {
        Console.WriteLine("> " + line);
        host.Execute(line, Console.Out);
      }
      return 0;
    }

    private static int Usage()
    {
      Console.Error.WriteLine("usage: ExampleHost FILE [--symbols SYMBOLS] < COMMANDS");
      return 2;
    }
  }
}
