/*
 * Declares the factory through which the extension builds tooltip content as untyped objects: text
 * runs go into classified text elements, and elements of any kind go into container elements.
 * EditorHost takes the exported implementation from the composition and builds QuickInfo content
 * with it: a bold run, then plain-text parts.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Text.Editor;

namespace DradaVia.VisualAssist.MEF
{
    /// <summary>
    /// Builds the editor's tooltip adornment elements for other parts of the extension, which
    /// import it through MEF.
    /// </summary>
    public interface IVaTextAdornmentElementFactory
    {
        object CreateThematicBreakElement();
        object CreateContainerElement(bool stacked, bool verticalPadding, IEnumerable<object> elements);
        object CreateClassifiedTextElement(IEnumerable<object> runs);
        object CreateClassifiedTextRun(string classificationTypeName, string text, Action navigationAction, string tooltip, bool bold, bool italic, bool underline, bool useClassificationFont, bool useClassificationStyle);
        object CreateHyperlinkElement(string text, string tooltip, Action navigationAction);
        object CreatePlainTextElement(string text);
        TView CreateViewElement<TView>(ITextView textView, object model) where TView : class;
        object CreateImageElement(Guid guid, int id);
    }
}
