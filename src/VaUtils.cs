using Microsoft.VisualStudio.Utilities;

namespace DradaVia.VisualAssist
{
    /// <summary>
    /// Content type rules that decide which buffers the providers attach to.
    /// </summary>
    internal static class VaUtils
    {
        /// <summary>
        /// The languages the native core parses: C/C++, C#, JavaScript, HTML/ASP and CSS.
        /// </summary>
        private static readonly string[] supportedContentTypes = { "C/C++", "CSharp", "JavaScript", "HTML", "HTMLX", "CSS" };

        /// <summary>
        /// The languages whose classifications ClassificationTagger re-colours.
        /// </summary>
        private static readonly string[] recolouredContentTypes = { "C/C++", "CSharp", "JavaScript" };

        internal static bool IsCodeBuffer(IContentType contentType)
        {
            return contentType != null && contentType.IsOfType("code");
        }

        /// <summary>
        /// Find-result and word highlights.
        /// </summary>
        internal static bool VaIsSupportedContentType(IContentType contentType)
        {
            return IsOfAnyType(contentType, supportedContentTypes);
        }

        /// <summary>
        /// Markers and squiggles reported by the native core.
        /// </summary>
        internal static bool IsIntellisenseContentType(IContentType contentType)
        {
            return IsOfAnyType(contentType, supportedContentTypes);
        }

        internal static bool j(IContentType contentType)
        {
            return IsOfAnyType(contentType, recolouredContentTypes);
        }

        private static bool IsOfAnyType(IContentType contentType, string[] typeNames)
        {
            if (contentType == null)
                return false;
            foreach (string typeName in typeNames)
            {
                if (contentType.IsOfType(typeName))
                    return true;
            }
            return false;
        }
    }
}
