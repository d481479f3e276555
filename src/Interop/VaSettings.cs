using System;

namespace DradaVia.VisualAssist.Interop
{
    /// <summary>
    /// Settings of the extension. The native core sets the values and then calls
    /// RaiseSettingsChanged, whose sender is this object.
    /// </summary>
    public sealed class VaSettings
    {
        /// <summary>
        /// The IDE's major version; 10 is the 2010 release.
        /// </summary>
        public int IdeVersion { get; set; }
        public bool VaEnabled { get; set; }
        public bool ColorBuildOutput { get; set; }
        /// <summary>
        /// -1 (~0) when no colour is chosen, else 0x00BBGGRR.
        /// </summary>
        public int ColorBuildOutputBg { get; set; } = -1;
        public bool ActiveSyntaxColoring { get; set; }
        public bool ColorSourceWindows { get; set; }
        public int MaxLineClassifyLength { get; set; }
        public bool SimpleWordHighlights { get; set; }
        /// <summary>
        /// Switches the C#-only identifier pass of the classification tagger (CodeFileFilter.c).
        /// </summary>
        public bool ColorCSharpIdentifiers { get; set; }
        /// <summary>
        /// Switches the syntax guesses of that pass (CodeFileFilter.b).
        /// </summary>
        public bool GuessColorsFromSyntax { get; set; }

        public event EventHandler OnSettingsChanged;

        public void RaiseSettingsChanged()
        {
            OnSettingsChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
