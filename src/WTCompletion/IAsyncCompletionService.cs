/*
 * Declares a single-method contract for attaching to a WPF text view, with a service provider
 * supplied for any services the implementation needs.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;

using Microsoft.VisualStudio.ComponentModelHost;
using Microsoft.VisualStudio.Language.Intellisense;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Classification;
using Microsoft.VisualStudio.Text.Tagging;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Threading;
using Microsoft.VisualStudio.Utilities;

using VsTextView = Microsoft.VisualStudio.TextManager.Interop.IVsTextView;

namespace DradaVia.VisualAssist.WTCompletion
{
  public interface IAsyncCompletionService
  {
    /// <summary>
    /// The bool result lets the caller tell whether attaching succeeded; the interface defines no
    /// matching detach call.
    /// </summary>
    bool Attach( IWpfTextView view, IServiceProvider serviceProvider );
  }
}
