using System;
using Microsoft.VisualStudio.TextManager.Interop;

namespace DradaVia.VisualAssist.Interop
{
    /// <summary>
    /// The bridge between the editor parts and the extension's native core. The native core hands
    /// itself in through SetNativeCore at start-up and reports markers, find state and
    /// reclassify requests through the Raise methods; the parts subscribe to the events.
    /// </summary>
    public sealed class VaManagedService
    {
        private static readonly VaManagedService instance = new VaManagedService();

        private readonly VaSettings settings = new VaSettings();
        private IVaNativeCore nativeCore;

        private VaManagedService()
        {
        }

        public static VaManagedService Get()
        {
            return instance;
        }

        public VaSettings Settings
        {
            get { return settings; }
        }

        public event EventHandler<MarkerAddedEventArgs> MarkerAdded;
        public event EventHandler<MarkerRemovedEventArgs> MarkerRemoved;
        public event EventHandler<FindStateUpdatedEventArgs> FindStateUpdated;
        public event EventHandler<FindStateClearedEventArgs> FindStateCleared;
        public event EventHandler<ReclassifyEventArgs> OnReclassify;

        /// <summary>
        /// Called by the native core when it starts. Until then the questions below answer that
        /// there is nothing to colour or attach to.
        /// </summary>
        public void SetNativeCore(IVaNativeCore core)
        {
            nativeCore = core;
        }

        public void RaiseMarkerAdded(MarkerAddedEventArgs args)
        {
            MarkerAdded?.Invoke(this, args);
        }

        public void RaiseMarkerRemoved(MarkerRemovedEventArgs args)
        {
            MarkerRemoved?.Invoke(this, args);
        }

        public void RaiseFindStateUpdated(FindStateUpdatedEventArgs args)
        {
            FindStateUpdated?.Invoke(this, args);
        }

        public void RaiseFindStateCleared(FindStateClearedEventArgs args)
        {
            FindStateCleared?.Invoke(this, args);
        }

        public void RaiseReclassify(ReclassifyEventArgs args)
        {
            OnReclassify?.Invoke(this, args);
        }

        /// <summary>
        /// Returns the colour code that VAMEF_ColorAttribute decodes, 0 when nothing is known.
        /// </summary>
        public int GetSymbolColor(IVsTextBuffer buffer, string line, int linestart, int command, int context)
        {
            return nativeCore == null ? 0 : nativeCore.GetSymbolColor(buffer, line, linestart, command, context);
        }

        public bool ColourBuildOutputLine(string lineText, ref int start, ref int end, ref bool isBuildHeaderLine)
        {
            return nativeCore != null && nativeCore.ColourBuildOutputLine(lineText, ref start, ref end, ref isBuildHeaderLine);
        }

        /// <summary>
        /// 0: no colouring; 1: colour; 3: colour when the buffer is a code buffer.
        /// </summary>
        public int ShouldColor(string filePath)
        {
            return nativeCore == null ? 0 : nativeCore.ShouldColor(filePath);
        }

        public bool ShouldFileBeAttachedToForBasicServices(string filePath)
        {
            return nativeCore != null && nativeCore.ShouldFileBeAttachedToForBasicServices(filePath);
        }

        public bool ShouldFileBeAttachedToForSimpleHighlights(string filePath)
        {
            return nativeCore != null && nativeCore.ShouldFileBeAttachedToForSimpleHighlights(filePath);
        }

        public void WriteToLog(string message)
        {
            if (nativeCore != null)
                nativeCore.WriteToLog(message);
        }
    }
}
