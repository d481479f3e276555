using System;
using System.Collections.Generic;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.TextManager.Interop;
using DradaVia.VisualAssist.Interop;

namespace DradaVia.VisualAssist
{
    /// <summary>
    /// File and word rules of the classification tagger.
    /// </summary>
    internal static class CodeFileFilter
    {
        private static readonly Guid csharpLanguageServiceId = new Guid("694DD9B6-B865-4C5B-AD85-86356E9C88DC");

        /// <summary>
        /// Contextual keywords (lower case) and the classes behind the built-in type names (upper
        /// case) that the C# identifier pass colours.
        /// </summary>
        private static readonly HashSet<string> keywordsAndClasses = new HashSet<string>(StringComparer.Ordinal)
        {
            "var", "dynamic", "nameof", "value", "async", "await", "yield", "partial", "where", "global", "get", "set", "add", "remove", "when", "record", "init",
            "Object", "String", "Boolean", "Byte", "SByte", "Char", "Decimal", "Double", "Single", "Int16", "Int32", "Int64", "UInt16", "UInt32", "UInt64",
        };

        /// <summary>
        /// The undocumented double-underscore words, coloured as macros.
        /// </summary>
        private static readonly HashSet<string> macroWords = new HashSet<string>(StringComparer.Ordinal)
        {
            "__arglist", "__makeref", "__reftype", "__refvalue",
        };

        /// <summary>
        /// A file that holds macro definitions for the parser; it is always coloured.
        /// </summary>
        internal static bool IsMacroFilename(string path)
        {
            if (string.IsNullOrEmpty(path))
                return false;
            return string.Equals(path.Substring(path.LastIndexOfAny(new[] { '\\', '/' }) + 1), "va_stdafx.h", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// True for a buffer whose language service is C#'s.
        /// </summary>
        internal static bool p(IVsTextBuffer buffer)
        {
            Guid languageServiceId;
            return buffer != null && VSConstants.S_OK == buffer.GetLanguageServiceID(out languageServiceId) && languageServiceId == csharpLanguageServiceId;
        }

        internal static bool c()
        {
            return VaManagedService.Get().Settings.ColorCSharpIdentifiers;
        }

        internal static bool k(string word)
        {
            return keywordsAndClasses.Contains(word);
        }

        internal static bool l(string word)
        {
            return macroWords.Contains(word);
        }

        internal static bool b()
        {
            return VaManagedService.Get().Settings.GuessColorsFromSyntax;
        }
    }
}
