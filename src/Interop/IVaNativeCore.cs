using Microsoft.VisualStudio.TextManager.Interop;

namespace DradaVia.VisualAssist.Interop
{
    /// <summary>
    /// The questions that only the extension's native core can answer. The native side hands an
    /// implementation to VaManagedService.SetNativeCore when it starts.
    /// </summary>
    public interface IVaNativeCore
    {
        int GetSymbolColor(IVsTextBuffer buffer, string line, int linestart, int command, int context);

        bool ColourBuildOutputLine(string lineText, ref int start, ref int end, ref bool isBuildHeaderLine);

        int ShouldColor(string filePath);

        bool ShouldFileBeAttachedToForBasicServices(string filePath);

        bool ShouldFileBeAttachedToForSimpleHighlights(string filePath);

        void WriteToLog(string message);
    }
}
