using System;
using DradaVia.VisualAssist.Interop;

namespace DradaVia.VisualAssist
{
    internal static class VaQuickInfoUtils
    {
        /// <summary>
        /// The IDE's version, from the major version the native core sets in the settings.
        /// </summary>
        internal static Version IdeVersion
        {
            get { return new Version(VaManagedService.Get().Settings.IdeVersion, 0); }
        }
    }
}
