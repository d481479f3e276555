using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Threading;
using DradaVia.VisualAssist;
using DradaVia.VisualAssist.Classification;
using DradaVia.VisualAssist.Interop;
using DradaVia.VisualAssist.MEF;
using Microsoft.VisualStudio.Editor;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Classification;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio.Text.Tagging;
using Microsoft.VisualStudio.TextManager.Interop;
using VaMef.Stubs;

namespace VaMef.Example
{
  /// <summary>
  /// Does the editor's part: composes the project's parts that run here with the editor
  /// stand-ins, starts the native-core stand-in, opens a file in a view and asks every tagger
  /// provider for a tagger. Execute carries out one command of what the native core reports or
  /// the user does.
  /// </summary>
  public sealed class EditorHost
  {
    private static readonly Type[] partTypes =
    {
      typeof(ClassificationTaggerProvider), typeof(ErrorTaggerProvider), typeof(FindResultTaggerProvider), typeof(ReferenceTaggerProvider),
      typeof(VsQIContentHelper.VaTextAdornmentElementFactory), typeof(ClassificationTypeDefinitions),
      typeof(StubClassificationTypeRegistry), typeof(StubTextDocumentFactory), typeof(StubEditorAdapters), typeof(StubTextSearchService), typeof(StubTextStructureNavigatorSelector),
    };

    private readonly CompositionContainer container = new CompositionContainer(new TypeCatalog(partTypes));
    private readonly List<KeyValuePair<string, ITagger<ITag>>> taggers = new List<KeyValuePair<string, ITagger<ITag>>>();

    public EditorHost()
    {
      // The C++ package is loaded in the IDE; its strings label parts of the QuickInfo content.
      Assembly.Load("Microsoft.VisualStudio.VC");
      NativeCore = new StubNativeCore();
      NativeCore.Start(VaManagedService.Get());
    }

    public StubNativeCore NativeCore { get; private set; }
    public ITextView View { get; private set; }
    public ITextBuffer Buffer { get; private set; }
    public IEnumerable<KeyValuePair<string, ITagger<ITag>>> Taggers { get { return taggers; } }
    public IVsTextView VsTextView { get { return Export<IVsEditorAdaptersFactoryService>().GetViewAdapter(View); } }

    public T Export<T>()
    {
      return container.GetExportedValue<T>();
    }

    public IEnumerable<T> Exports<T>()
    {
      return container.GetExportedValues<T>();
    }

    /// <summary>
    /// Opens the text as the file filePath in a document view, with the content type of the file's
    /// extension, and asks every IViewTaggerProvider for a tagger.
    /// </summary>
    public void Open(string filePath, string text)
    {
      Buffer = new StubTextBuffer(StubContentType.ForExtension(Path.GetExtension(filePath)), text);
      Export<ITextDocumentFactoryService>().CreateTextDocument(Buffer, filePath);
      View = new StubTextView(Buffer, PredefinedTextViewRoles.PrimaryDocument, PredefinedTextViewRoles.Document, PredefinedTextViewRoles.Editable, PredefinedTextViewRoles.Interactive);
      foreach (IViewTaggerProvider provider in Exports<IViewTaggerProvider>())
      {
        ITagger<ITag> tagger = provider.CreateTagger<ITag>(View, Buffer);
        if (tagger != null)
          taggers.Add(new KeyValuePair<string, ITagger<ITag>>(tagger.GetType().Name, tagger));
      }
    }

    /// <summary>
    /// Every tag of every tagger over the whole buffer, one line each: tagger, classification or
    /// error type, line:column (both 1-based), length and covered text.
    /// </summary>
    public IEnumerable<string> DescribeTags()
    {
      var spans = new NormalizedSnapshotSpanCollection(new SnapshotSpan(Buffer.CurrentSnapshot, 0, Buffer.CurrentSnapshot.Length));
      foreach (var tagger in taggers)
      {
        foreach (ITagSpan<ITag> tagSpan in tagger.Value.GetTags(spans))
        {
          SnapshotSpan span = tagSpan.Span;
          ITextSnapshotLine line = span.Start.GetContainingLine();
          string type = tagSpan.Tag is IClassificationTag ? ((IClassificationTag)tagSpan.Tag).ClassificationType.Classification : ((IErrorTag)tagSpan.Tag).ErrorType;
          yield return string.Format("{0} {1} {2}:{3} {4} \"{5}\"", tagger.Key, type, line.LineNumber + 1, span.Start.Position - line.Start.Position + 1, span.Length, span.GetText());
        }
      }
    }

    /// <summary>
    /// Carries out one command line and writes what it computed, then every tag. A wrong command
    /// or argument writes one line that says what is wrong.
    /// </summary>
    public void Execute(string commandLine, TextWriter output)
    {
      string[] words = commandLine.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
      if (words.Length == 0 || words[0].StartsWith("#"))
        return;
      try
      {
        switch (words[0])
        {
          case "marker":
            Need(words, 6, "marker KIND LINE POS LEN ID");
            VaManagedService.Get().RaiseMarkerAdded(new MarkerAddedEventArgs(VsTextView, Kind(words[1]), Int(words[5]), Int(words[2]), Int(words[3]), Int(words[4])));
            break;
          case "unmarker":
            Need(words, 3, "unmarker KIND ID [LINESTART LINEEND]");
            bool range = words.Length >= 5;
            VaManagedService.Get().RaiseMarkerRemoved(new MarkerRemovedEventArgs(VsTextView, Kind(words[1]), Int(words[2]), range ? Int(words[3]) : -1, range ? Int(words[4]) : -1));
            break;
          case "find":
            Need(words, 2, "find TEXT [case] [word] [regex]");
            VaManagedService.Get().RaiseFindStateUpdated(new FindStateUpdatedEventArgs(VsTextView, words[1], words.Contains("case"), words.Contains("word"), words.Contains("regex")));
            break;
          case "clearfind":
            VaManagedService.Get().RaiseFindStateCleared(new FindStateClearedEventArgs(VsTextView));
            break;
          case "edit":
            Need(words, 3, "edit POS DELETELENGTH TEXT");
            string[] editWords = commandLine.Trim().Split(new[] { ' ' }, 4);
            string text = editWords.Length > 3 ? editWords[3].Replace("\\n", "\n").Replace("\\t", "\t") : "";
            Edit(Int(words[1]), Int(words[2]), text);
            break;
          case "set":
            Need(words, 3, "set SETTING VALUE");
            Set(words[1], words[2]);
            break;
          case "quickinfo":
            Need(words, 2, "quickinfo PART|PART|...");
            object content = QuickInfo(commandLine.Trim().Substring("quickinfo".Length).Trim().Split('|'));
            output.WriteLine("plain text: " + VsQIContentHelper.ToPlainText(content).Replace(Environment.NewLine, "\\n"));
            output.WriteLine("comment lines: " + VsQIContentHelper.CountLines(content));
            break;
          case "classify":
            Need(words, 4, "classify CONTEXT THEME TEXT");
            string line = commandLine.Trim().Split(new[] { ' ' }, 4)[3];
            foreach (var run in new TooltipClassifier(Export<IClassificationTypeRegistryService>()).Classify(line, Parse<ClassificationContext>(words[1]), Parse<VsVerTheme>(words[2])))
              output.WriteLine(string.Format("\"{0}\" {1}", line.Substring(run.Key.Start, run.Key.Length), run.Value == null ? "(none)" : run.Value.Classification));
            break;
          default:
            throw new ArgumentException("unknown command '" + words[0] + "'");
        }
      }
      catch (Exception ex) when (ex is ArgumentException || ex is FormatException)
      {
        output.WriteLine("error: " + ex.Message);
        return;
      }
      foreach (string tag in DescribeTags())
        output.WriteLine(tag);
    }

    /// <summary>
    /// Replaces text as typing would, then lets the dispatcher run long enough for the find
    /// highlighter's refresh timer to fire.
    /// </summary>
    public void Edit(int position, int deleteLength, string text)
    {
      if (position < 0 || deleteLength < 0 || position + deleteLength > Buffer.CurrentSnapshot.Length)
        throw new ArgumentException("edit is outside the buffer");
      Buffer.Replace(new Span(position, deleteLength), text);
      var frame = new DispatcherFrame();
      var wait = new DispatcherTimer();
      wait.Interval = TimeSpan.FromMilliseconds(300);
      wait.Tick += (s, e) => { wait.Stop(); frame.Continue = false; };
      wait.Start();
      Dispatcher.PushFrame(frame);
    }

    /// <summary>
    /// Changes one VaSettings value and raises OnSettingsChanged, as the native core does.
    /// </summary>
    public void Set(string name, string value)
    {
      VaSettings settings = VaManagedService.Get().Settings;
      PropertyInfo property = typeof(VaSettings).GetProperty(name);
      if (property == null || !property.CanWrite)
        throw new ArgumentException("unknown setting '" + name + "'");
      property.SetValue(settings, property.PropertyType == typeof(bool) ? (object)bool.Parse(value) : Int(value));
      settings.RaiseSettingsChanged();
    }

    /// <summary>
    /// Tooltip content through the exported factory: a stacked container whose first part is a
    /// bold run and whose further parts are plain-text elements.
    /// </summary>
    public object QuickInfo(params string[] parts)
    {
      var factory = Export<IVaTextAdornmentElementFactory>();
      var elements = new List<object>();
      elements.Add(factory.CreateClassifiedTextElement(new[] { factory.CreateClassifiedTextRun("text", parts[0], null, null, true, false, false, false, false) }));
      elements.AddRange(parts.Skip(1).Select(factory.CreatePlainTextElement));
      return factory.CreateContainerElement(true, false, elements);
    }

    private static void Need(string[] words, int count, string usage)
    {
      if (words.Length < count)
        throw new ArgumentException("usage: " + usage);
    }

    private static int Int(string word)
    {
      int value;
      if (!int.TryParse(word, out value))
        throw new FormatException("'" + word + "' is not a number");
      return value;
    }

    private static int Kind(string word)
    {
      MarkerKind kind;
      if (!Enum.TryParse(word, out kind))
        throw new ArgumentException("'" + word + "' is not a marker kind");
      return (int)kind;
    }

    private static T Parse<T>(string word) where T : struct
    {
      T value;
      if (!Enum.TryParse(word, out value) || !Enum.IsDefined(typeof(T), value))
        throw new ArgumentException("'" + word + "' is not a " + typeof(T).Name);
      return value;
    }
  }

  /// <summary>
  /// The smallest tooltip classifier: splits a line into runs through VaClassifierBase and gives
  /// each identifier run the classification type that its colour resolves to.
  /// </summary>
  public sealed class TooltipClassifier : VaClassifierBase<KeyValuePair<Span, IClassificationType>>
  {
    private readonly IClassificationTypeRegistryService registry;

    public TooltipClassifier(IClassificationTypeRegistryService registry)
    {
      this.registry = registry;
    }

    public IList<KeyValuePair<Span, IClassificationType>> Classify(string line, ClassificationContext context, VsVerTheme theme)
    {
      var runs = new List<KeyValuePair<Span, IClassificationType>>();
      ClassifyText(runs, line, 0, line.Length, context,
        (list, color, span, ctx) => list.Add(new KeyValuePair<Span, IClassificationType>(span, color.HasValue ? color.Value.ResolveClassificationType(registry, ctx, theme) : null)),
        true);
      return runs;
    }
  }
}
