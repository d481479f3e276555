/*
 * Declares a completion set that extends IVsCompletionSet and is configured through a single Init
 * call taking editor completion objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

using Microsoft.VisualStudio.Language.Intellisense;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Classification;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Utilities;

namespace DradaVia.VisualAssist.WTCompletion
{
  public interface IVaProxyCompletionSet : IVsCompletionSet
  {
    /// <summary>
    /// Init receives the session, the CompletionSet passed as baseSet, and a list of tooltip
    /// providers that build UI elements per Completion; its bool reports success.
    /// </summary>
    bool Init( IServiceProvider serviceProvider, ICompletionSession completionSession, CompletionSet baseSet, List<IUIElementProvider<Completion, ICompletionSession>> tooltipProviders );
  }
}
