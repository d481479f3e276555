/*
 * Exports two editor error types through MEF so that tags can mark text as VA syntax or spelling
 * errors.
 */
using System.ComponentModel.Composition;
using Microsoft.VisualStudio.Text.Adornments;
using Microsoft.VisualStudio.Utilities;

#pragma warning disable 649

namespace DradaVia.VisualAssist
{
  static class VaErrorTypes
  {
    /// <summary>
    /// The fields stay unassigned, with warning 649 turned off, because MEF reads only the
    /// attributes. The Name string is what an error tag gives as its type.
    /// </summary>
    [Export(typeof(ErrorTypeDefinition))]
    [Name("VA Syntax Error")]
    [DisplayName("VA Syntax Error")]
    [Order(Before = "End", After = "syntax error")]
    internal static ErrorTypeDefinition VaSyntaxErrorType;

    [Export(typeof(ErrorTypeDefinition))]
    [Name("VA Spelling Error")]
    [DisplayName("VA Spelling Error")]
    [Order(Before = "End", After = "syntax error")]
    internal static ErrorTypeDefinition VaSpellingErrorType;
  }
}
