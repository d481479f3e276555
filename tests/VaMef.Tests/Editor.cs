using System.Collections.Generic;
using System.Linq;
using DradaVia.VisualAssist.Classification;
using DradaVia.VisualAssist.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using VaMef.Example;

namespace VaMef.Tests
{
  /// <summary>
  /// Opens a file in the example host and raises events through the service as the native core
  /// does.
  /// </summary>
  internal static class Editor
  {
    internal static EditorHost Open(string fileName, string text)
    {
      var host = new EditorHost();
      host.Open("/work/" + fileName, text);
      return host;
    }

    internal static void Marker(this EditorHost host, MarkerKind kind, int line, int pos, int length, int id, IVsTextView view = null)
    {
      VaManagedService.Get().RaiseMarkerAdded(new MarkerAddedEventArgs(view ?? host.VsTextView, (int)kind, id, line, pos, length));
    }

    internal static void Unmarker(this EditorHost host, MarkerKind kind, int id, int lineStart = -1, int lineEnd = -1)
    {
      VaManagedService.Get().RaiseMarkerRemoved(new MarkerRemovedEventArgs(host.VsTextView, (int)kind, id, lineStart, lineEnd));
    }

    internal static void Find(this EditorHost host, string text, bool matchCase = false, bool wholeWord = false, bool regExp = false, IVsTextView view = null)
    {
      VaManagedService.Get().RaiseFindStateUpdated(new FindStateUpdatedEventArgs(view ?? host.VsTextView, text, matchCase, wholeWord, regExp));
    }

    /// <summary>
    /// The tags of one tagger as the host prints them, without the tagger's name.
    /// </summary>
    internal static List<string> Tags(this EditorHost host, string tagger)
    {
      return host.DescribeTags().Where(t => t.StartsWith(tagger + " ")).Select(t => t.Substring(tagger.Length + 1)).ToList();
    }
  }
}
