using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel.Composition;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.ComponentModelHost;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Adornments;
using Microsoft.VisualStudio.Text.Classification;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio.Text.Operations;
using Microsoft.VisualStudio.Language.Intellisense;
using Microsoft.VisualStudio.Text.Tagging;
using DradaVia.VisualAssist.MEF;
using DradaVia.VisualAssist.Interop;


namespace DradaVia.VisualAssist
{
    internal class VsQIContentHelper
    {
        #region VaTextAdornmentElementFactory Implementation ***************************************

        [Export(typeof(IVaTextAdornmentElementFactory))]
        sealed internal class VaTextAdornmentElementFactory : IVaTextAdornmentElementFactory
        {
            /// <summary>
            /// Represents a thematic break (horizontal line, e.g., <hr />) in a text flow.
            /// Thematic breaks do not show a tooltip, raise clicked events, or have child elements.
            /// </summary>
            public object CreateThematicBreakElement()
            {
                return VsQIContentHelper.CreateThematicBreak();
            }
            /// <summary>
            /// Represents a container of child UI elements. Container elements may or may not support
            /// tooltips, raise clicked events, etc., depending on their child elements.
            /// </summary>
            /// <param name="stacked">
            /// True if the child elements should be stacked instead of wrapped.
            /// </param>
            /// <param name="verticalPadding">
            /// True if the container should pad child elements vertically.
            /// </param>
            /// <param name="elements">The child elements of the container.</param>
            public object CreateContainerElement(bool stacked, bool verticalPadding, IEnumerable<object> elements)
            {
                return VsQIContentHelper.CreateStyledContainer(stacked, verticalPadding, elements);
            }
            /// <summary>
            /// Represents a block of classified text with optional tooltip and click event.
            /// </summary>
            /// <param name="runs">
            /// Segments of text in the block that may have different classifications,
            /// tooltips, and/or click events.
            /// </param>
            public object CreateClassifiedTextElement(IEnumerable<object> runs)
            {
                return VsQIContentHelper.CreateClassifiedTextFromObjects(runs);
            }
            /// <summary>
            /// Represents a segment of classified text, with optional tooltip and click event.
            /// </summary>
            /// <param name="classificationTypeName">
            /// The name of a classification type, which will be used to classify this segment of text.
            /// </param>
            /// <param name="text">The text to use for this segment of the run.</param>
            /// <param name="navigationAction">
            /// Null, or an action to perform when the run is clicked.
            /// </param>
            /// <param name="tooltip">
            /// Null, or a tooltip to display when the mouse hovers over the run. XAML
            /// is accepted; for example, a tooltip value of "<i>foo</i>" will render "foo"
            /// in italics.
            /// </param>
            /// <param name="bold">True if the text should be displayed in bold.</param>
            /// <param name="italic">True if the text should be displayed in italics.</param>
            /// <param name="underline">True if the text should be underlined.</param>
            /// <param name="useClassificationFont">
            /// False to use Visual Studio's default editor font; true to use the font assigned to
            /// the specified classification type in Fonts and Colors Options.
            /// </param>
            /// <param name="useClassificationStyle">
            /// False, or true to use any styling (currently bold/italics) specified by the
            /// classification type, rather than the styling specified via the other parameters to
            /// this method.
            /// </param>
            public object CreateClassifiedTextRun(string classificationTypeName, string text, Action navigationAction, string tooltip, bool bold, bool italic, bool underline, bool useClassificationFont, bool useClassificationStyle)
            {
                return VsQIContentHelper.CreateClassifiedRun(classificationTypeName, text, navigationAction, tooltip, bold, italic, underline, useClassificationFont, useClassificationStyle);
            }
            /// <summary>
            /// Represents a hyperlink (with optional tooltip), which raises an event when clicked.
            /// </summary>
            /// <param name="text">The text to display in the hyperlink.</param>
            /// <param name="tooltip">
            /// Null, or a tooltip to display when the mouse hovers over the hyperlink. XAML
            /// is accepted; for example, a tooltip value of "<i>foo</i>" will render "foo"
            /// in italics.
            /// </param>
            /// <param name="navigationAction">Null, or an action to perform when the run is clicked.</param>
            public object CreateHyperlinkElement(string text, string tooltip, Action navigationAction)
            {
                return VsQIContentHelper.CreateHyperlink(text, tooltip, navigationAction);
            }
            /// <summary>
            /// Represents a block of plain text.
            /// </summary>
            /// <param name="text">The text to display.</param>
            public object CreatePlainTextElement(string text)
            {
                return VsQIContentHelper.CreatePlainText(text);
            }
            /// <summary>
            /// Attempts to look up a view element factory for the provided text view and
            /// model using the Managed Extensibility Framework (MEF), and use that
            /// view element factory to create a text view element for the provided
            /// model. Returns null on failure.
            /// </summary>
            /// <typeparam name="TView">
            /// The type of text view element expected to be present in the provided host
            /// text view.
            /// </typeparam>
            /// <param name="textView">The text view that will parent the created text view element.</param>
            /// <param name="model">The model for the view.</param>
            public TView CreateViewElement<TView>(ITextView textView, object model) where TView : class
            {
                return VsQIContentHelper.CreateView<TView>(textView, model);
            }
            /// <summary>
            /// Represents an image in an IntelliSense tooltip.
            /// </summary>
            /// <param name="guid">The guid of the image source.</param>
            /// <param name="id">The id of the image within the image source.</param>
            public object CreateImageElement(Guid guid, int id)
            {
                return VsQIContentHelper.CreateImage(new ImageId(guid, id));
            }
        }

        #endregion

        #region Element Creation                                                          Methods

        /// <summary>
        /// Wrapper objects are replaced by their underlying adornment object, so callers always
        /// receive the host's own types. Values that are not wrappers pass through unchanged.
        /// </summary>
        internal static object UnwrapReflected<T>(T value)
        {
            var reflected = value as IReflected;
            if (reflected != null)
                return reflected.ReflectedObject;
            return value;
        }
        internal static object CreateThematicBreak()
        {
            return UnwrapReflected(new ThematicBreakElement());
        }
        internal static object CreateContainer(ContainerElementStyle style, IEnumerable<object> elements)
        {
            return UnwrapReflected(new ContainerElement(style, elements));
        }
        internal static object CreateStyledContainer(bool stacked, bool verticalPadding, IEnumerable<object> elements)
        {
            // Wrapped is 0, so it only means the absence of the Stacked flag and adds nothing when
            // combined with others.
            var style = ContainerElementStyle.Wrapped;
            if (stacked)
                style |= ContainerElementStyle.Stacked;
            if (verticalPadding)
                style |= ContainerElementStyle.VerticalPadding;
            return UnwrapReflected(new ContainerElement(style, elements));
        }
        internal static object CreateContainerWithElements(ContainerElementStyle style, params object[] elements)
        {
            return UnwrapReflected(new ContainerElement(style, elements));
        }
        internal static object CreateClassifiedText(IEnumerable<ClassifiedTextRun> runs)
        {
            return UnwrapReflected(new ClassifiedTextElement(runs));
        }
        internal static object CreateClassifiedTextFromObjects(IEnumerable<object> runs)
        {
            var runsList = new List<ClassifiedTextRun>();
            foreach (var run in runs)
            {
                runsList.Add(new ClassifiedTextRun(run));
            }
            return UnwrapReflected(new ClassifiedTextElement(runsList));
        }
        internal static object CreateClassifiedTextFromRuns(params ClassifiedTextRun[] runs)
        {
            return UnwrapReflected(new ClassifiedTextElement(runs));
        }
        internal static object CreateClassifiedRun(string classificationTypeName, string text, Action navigationAction, string tooltip, bool bold, bool italic, bool underline, bool useClassificationFont, bool useClassificationStyle)
        {
            // Each flag is added independently. For example, bold together with underline gives
            // 1|4 = 5.
            var style = ClassifiedTextRunStyle.Plain;
            if (bold)
                style |= ClassifiedTextRunStyle.Bold;
            if (italic)
                style |= ClassifiedTextRunStyle.Italic;
            if (underline)
                style |= ClassifiedTextRunStyle.Underline;
            if (useClassificationFont)
                style |= ClassifiedTextRunStyle.UseClassificationFont;
            if (useClassificationStyle)
                style |= ClassifiedTextRunStyle.UseClassificationStyle;
            return CreateClassifiedRunWithStyle(classificationTypeName, text, navigationAction, tooltip, style);
        }
        internal static object CreateClassifiedRunWithStyle(string classificationTypeName, string text, Action navigationAction, string tooltip = null, ClassifiedTextRunStyle style = ClassifiedTextRunStyle.Plain)
        {
            return UnwrapReflected(new ClassifiedTextRun(classificationTypeName, text, navigationAction, tooltip, style));
        }
        internal static object CreateStyledRun(string classificationTypeName, string text, ClassifiedTextRunStyle style)
        {
            return UnwrapReflected(new ClassifiedTextRun(classificationTypeName, text, style));
        }
        internal static object CreateHyperlink(string text, string tooltip, Action navigationAction)
        {
            return UnwrapReflected(ClassifiedTextElement.CreateHyperlink(text, tooltip, navigationAction));
        }
        internal static object CreatePlainText(string text)
        {
            return UnwrapReflected(ClassifiedTextElement.CreatePlainText(text));
        }
        internal static object CreateImage(ImageId imageId)
        {
            return UnwrapReflected(new ImageElement(imageId));
        }

        #endregion

        #region Public                                                                    Properties

        internal static bool IsQIUsingAdornments
        {
            get
            {
                try
                {
                    // Adornment-based quick info is assumed from major version 15 on. Any failure
                    // in reading the version is treated as false.
                    if (VaQuickInfoUtils.IdeVersion.Major >= 15) // 15 = VS 2017
                        return true;
                }
                catch { }
                return false;
            }
        }

        #endregion

        #region Public                                                                     Methods

        /// <summary>
        /// Attempts to look up a view element factory for the provided text view and
        /// model using the Managed Extensibility Framework (MEF), and use that
        /// view element factory to create a text view element for the provided
        /// model. Returns false on failure.
        /// </summary>
        /// <typeparam name="TView">
        /// The type of text view element expected to be present in the provided host
        /// text view.
        /// </typeparam>
        /// <param name="hostTextView">
        /// The text view object in which the text view element will be parented.
        /// </param>
        /// <param name="model">
        /// The model for the text view element.
        /// </param>
        internal static bool TryCreateView<TView>(ITextView hostTextView, object model, out TView textViewElement) where TView : class
        {
            textViewElement = CreateView<TView>(hostTextView, model);
            return textViewElement != null;
        }
        /// <summary>
        /// Attempts to look up a view element factory for the provided text view and
        /// model using the Managed Extensibility Framework (MEF), and use that
        /// view element factory to create a text view element for the provided
        /// model. Returns null on failure.
        /// </summary>
        /// <typeparam name="TView">
        /// The type of text view element expected to be present in the provided host
        /// text view.
        /// </typeparam>
        /// <param name="hostTextView">
        /// The text view object in which the text view element will be parented.
        /// </param>
        /// <param name="model">
        /// The model for the text view element.
        /// </param>
        internal static TView CreateView<TView>(ITextView hostTextView, object model) where TView : class
        {
            // This throws when called off the UI thread, before any reflection is attempted.
            ThreadHelper.ThrowIfNotOnUIThread("CreateViewElement");

            // Any reflection or invocation failure is swallowed, and null is returned.
            try
            {
                if (QIContentReflection.isReflectionAvailable)
                    return QIContentReflection.CreateViewReflected<TView>(hostTextView, model);
            }
            catch { }

            return null;
        }
        public static Type GetElementType(ElementTypes elementFlag)
        {
            if (QIContentReflection.isReflectionAvailable)
                return QIContentReflection.GetTypeForElement(elementFlag);
            return null;
        }
        internal static bool IsElementOfType(ElementTypes elementFlag, Type elementType)
        {
            Type type = GetElementType(elementFlag);
            // An unknown flag or an unavailable type yields false rather than null.
            return type?.IsAssignableFrom(elementType) ?? false;
        }
        internal static bool IsAdornmentType(Type type = null)
        {
            if (!QIContentReflection.isReflectionAvailable)
                return false;
            if (type == null)
                return false;
            // Only the namespace prefix is compared, so any type in the Adornments namespace
            // qualifies, whether or not it is handled here.
            return type.FullName.StartsWith("Microsoft.VisualStudio.Text.Adornments.");
        }

        #endregion

        #region Internal                                                               Methods

        internal static bool TryGetContainer(object element, out ContainerElement containerElement)
        {
            return QIContentReflection.TryWrapContainer(element, out containerElement);
        }
        internal static bool TryGetClassifiedText(object element, out ClassifiedTextElement classifiedTextElement)
        {
            return QIContentReflection.TryWrapClassifiedText(element, out classifiedTextElement);
        }
        internal static bool TryGetClassifiedRun(object element, out ClassifiedTextRun classifiedTextRun)
        {
            return QIContentReflection.TryWrapClassifiedRun(element, out classifiedTextRun);
        }
        internal static bool IsThematicBreak(object element)
        {
            // This uses IsAssignableFrom and not the exact type match the TryGet methods use, so
            // subclasses also count.
            return element != null && (QIContentReflection.GetTypeForElement(ElementTypes.ThematicBreakElement)?.IsAssignableFrom(element.GetType()) ?? false);
        }
        internal static bool TryGetImage(object element, out ImageElement imageElement)
        {
            return QIContentReflection.TryWrapImage(element, out imageElement);
        }

        #endregion

        #region Classes                                                               Definitions

        /// <summary>
        /// Empty is the default struct, with a zero guid and id 0. ReadImageId returns it when the
        /// image id cannot be read.
        /// </summary>
        public struct ImageId
        {
            public readonly Guid guid;
            public readonly int id;
            public ImageId(Guid guid, int id) { this.guid = guid; this.id = id; }
            public static ImageId Empty { get { return new ImageId(); } }
        }
        /// <summary>
        /// Represents an image in an IntelliSense tooltip.
        /// </summary>
        sealed public class ImageElement : IReflected
        {
            private object _element = null;
            /// <summary>
            /// Represents an image in an IntelliSense tooltip.
            /// </summary>
            /// <param name="element">
            /// An Microsoft.VisualStudio.Text.Adornments.ImageElement object.
            /// </param>
            public ImageElement(object element) { ReflectedObject = element; }
            /// <summary>
            /// Represents an image in an IntelliSense tooltip.
            /// </summary>
            /// <param name="imageId">The id of the image.</param>
            public ImageElement(ImageId imageId) : this(QIContentReflection.CreateImageReflected(imageId)) { }
            /// <summary>
            /// An Microsoft.VisualStudio.Text.Adornments.ImageElement object,
            /// which is only used for reflection.
            /// </summary>
            public object ReflectedObject { get { return _element; } private set { _element = value; } }

            public ImageId ImageId { get { return QIContentReflection.ReadImageId(ReflectedObject); } }
        }
        /// <summary>
        /// Represents an block of classified text UI element in an IntelliSense tooltip.
        /// </summary>
        sealed public class ClassifiedTextElement : IReflected
        {
            private object _element = null;
            /// <summary>
            /// Represents an block of classified text UI element in an IntelliSense tooltip.
            /// </summary>
            /// <param name="element">
            /// An Microsoft.VisualStudio.Text.Adornments.ClassifiedTextElement object.
            /// </param>
            public ClassifiedTextElement(object element) { ReflectedObject = element; }
            /// <summary>
            /// Represents an block of classified text UI element in an IntelliSense tooltip.
            /// </summary>
            /// <param name="runs">
            /// Segments of text in the block that may have different classifications,
            /// tooltips, and/or click events.
            /// </param>
            public ClassifiedTextElement(IEnumerable<ClassifiedTextRun> runs) : this(QIContentReflection.CreateClassifiedTextReflected(runs)) { }
            /// <summary>
            /// Represents an block of classified text UI element in an IntelliSense tooltip.
            /// </summary>
            /// <param name="runs">
            /// Segments of text in the block that may have different classifications,
            /// tooltips, and/or click events.
            /// </param>
            public ClassifiedTextElement(params ClassifiedTextRun[] runs) : this(QIContentReflection.CreateClassifiedTextReflected(runs)) { }
            /// <summary>
            /// An Microsoft.VisualStudio.Text.Adornments.ClassifiedTextElement object,
            /// which is only used for reflection.
            /// </summary>
            public object ReflectedObject { get { return _element; } private set { _element = value; } }

            /// <summary>
            /// Segments of text in the block that may have different classifications,
            /// tooltips, and/or click events.
            /// </summary>
            public IEnumerable<ClassifiedTextRun> Runs
            {
                // Each read builds a new list of wrappers around the host's runs.
                get
                {
                    var runObjects = QIContentReflection.ReadRuns(ReflectedObject);
                    var runsList = new List<ClassifiedTextRun>();
                    foreach (var run in runObjects)
                    {
                        runsList.Add(new ClassifiedTextRun(run));
                    }
                    return runsList;
                }
            }

            public static ClassifiedTextElement CreateHyperlink(string text, string tooltip, Action navigationAction)
            {
                // A hyperlink is a single plain "text" run carrying the action. IsHyperlinkRun
                // relies on this classification.
                return new ClassifiedTextElement(new ClassifiedTextRun[] { new ClassifiedTextRun("text", text, navigationAction, tooltip, ClassifiedTextRunStyle.Plain) });
            }
            public static ClassifiedTextElement CreatePlainText(string text)
            {
                return new ClassifiedTextElement(new ClassifiedTextRun[] { new ClassifiedTextRun("text", text, ClassifiedTextRunStyle.Plain) });
            }
        }
        /// <summary>
        /// Represents a segment of classified text with optional tooltip and click event.
        /// </summary>
        sealed public class ClassifiedTextRun : IReflected
        {
            private readonly Lazy<GetTextDelegate> _getText;
            private readonly Lazy<GetActionDelegate> _getAction;
            private delegate string GetTextDelegate();
            private delegate Action GetActionDelegate();

            /// <summary>
            /// Represents a segment of classified text with optional tooltip and click event.
            /// </summary>
            /// <param name="element">
            /// An Microsoft.VisualStudio.Text.Adornments.ClassifiedTextRun object.
            /// </param>
            public ClassifiedTextRun(object element)
            {
                ReflectedObject = element;
                // The getter delegates are bound lazily to the wrapped object. An invalid or null
                // target only fails on first read of Text or NavigationAction.
                _getText = new Lazy<GetTextDelegate>(()
                    => Delegate.CreateDelegate(typeof(GetTextDelegate), element, QIContentReflection.runTextMethod) as GetTextDelegate);
                _getAction = new Lazy<GetActionDelegate>(()
                    => Delegate.CreateDelegate(typeof(GetActionDelegate), element, QIContentReflection.runNavigationMethod) as GetActionDelegate);
            }
            /// <summary>
            /// Represents a segment of classified text with optional tooltip and click event.
            /// </summary>
            /// <param name="classificationTypeName">
            /// The name of a classification type, which will be used to classify this segment of text.
            /// </param>
            /// <param name="text">The text to use for this segment of the run.</param>
            /// <param name="navigationAction">
            /// Null, or an action to perform when the run is clicked.
            /// </param>
            /// <param name="tooltip">
            /// Null, or a tooltip to display when the mouse hovers over the run. XAML
            /// is accepted; for example, a tooltip value of "<i>foo</i>" will render "foo"
            /// in italics.
            /// </param>
            /// <param name="style">
            /// Bold, Italic, and Underline, or ClassicationFont and ClassificationStyle.
            /// </param>
            public ClassifiedTextRun(string classificationTypeName, string text, Action navigationAction, string tooltip = null, ClassifiedTextRunStyle style = ClassifiedTextRunStyle.Plain) : this(QIContentReflection.CreateRunReflected(classificationTypeName, text, navigationAction, tooltip, style)) { }
            /// <summary>
            /// Represents a segment of classified text with optional tooltip and click event.
            /// </summary>
            /// <param name="classificationTypeName">
            /// The name of a classification type, which will be used to classify this segment of text.
            /// </param>
            /// <param name="text">The text to use for this segment of the run.</param>
            /// <param name="style">
            /// Bold, Italic, and Underline, or ClassicationFont and ClassificationStyle.
            /// </param>
            public ClassifiedTextRun(string classificationTypeName, string text, ClassifiedTextRunStyle style) : this(QIContentReflection.CreateRunReflected(classificationTypeName, text, null, null, style)) { }
            /// <summary>
            /// An Microsoft.VisualStudio.Text.Adornments.ClassifiedTextRun object,
            /// which is only used for reflection.
            /// </summary>
            public object ReflectedObject { get; private set; } = null;

            /// <summary>
            /// The name of a classification type, which will be used to classify this segment of text.
            /// </summary>
            public string ClassificationTypeName { get { return QIContentReflection.ReadClassificationTypeName(ReflectedObject); } }
            /// <summary>
            /// The text to display for this segment of the run.
            /// </summary>
            public string Text { get { return _getText.Value(); } }
            /// <summary>
            /// The ClassifiedTextRunStyle (Bold, Italic, and Underline, or
            /// ClassicationFont and ClassificationStyle) for this segment of the run.
            /// </summary>
            public ClassifiedTextRunStyle Style { get { return QIContentReflection.ReadRunStyle(ReflectedObject); } }
            /// <summary>
            /// Null, or an action to perform when the run is clicked.
            /// </summary>
            public Action NavigationAction { get { return _getAction.Value(); } }
            /// <summary>
            /// Null, or a tooltip to display when the mouse hovers over the run. XAML
            /// is accepted; for example, a tooltip value of "<i>foo</i>" will render "foo"
            /// in italics.
            /// </summary>
            public string Tooltip { get { return QIContentReflection.ReadTooltip(ReflectedObject); } }
        }
        /// <summary>
        /// Represents a container of child UI elements. Container elements may or may not support
        /// tooltips, raise clicked events, etc., depending on their child elements.
        /// </summary>
        public class ContainerElement : IReflected
        {
            private object _element = null;
            private readonly System.Lazy<GetElementsDelegate> _getElements;

            private delegate IEnumerable<object> GetElementsDelegate();

            /// <summary>
            /// Represents a container of child UI elements. Container elements may or may not support
            /// tooltips, raise clicked events, etc., depending on their child elements.
            /// </summary>
            /// <param name="element">
            /// An Microsoft.VisualStudio.Text.Adornments.ContainerElement object.
            /// </param>
            public ContainerElement(object element)
            {
                ReflectedObject = element;
                // This binds lazily. The delegate is created when Elements is first read.
                _getElements = new Lazy<GetElementsDelegate>(() => Delegate.CreateDelegate(typeof(GetElementsDelegate), element, QIContentReflection.containerElementsMethod) as GetElementsDelegate);
            }
            /// <summary>
            /// Represents a container of child UI elements. Container elements may or may not support
            /// tooltips, raise clicked events, etc., depending on their child elements.
            /// </summary>
            /// <param name="style">
            /// Indicates whether the container should wrap (new lines between child elements are
            /// ignored), and whether the container should pad child elements vertically.
            /// </param>
            /// <param name="elements">The child elements of the container.</param>
            public ContainerElement(ContainerElementStyle style, IEnumerable<object> elements) : this(QIContentReflection.CreateContainerReflected(style, elements)) { }
            /// <summary>
            /// Represents a container of child UI elements. Container elements may or may not support
            /// tooltips, raise clicked events, etc., depending on their child elements.
            /// </summary>
            /// <param name="style">
            /// Indicates whether the container should wrap (new lines between child elements are
            /// ignored), and whether the container should pad child elements vertically.
            /// </param>
            /// <param name="elements">The child elements of the container.</param>
            public ContainerElement(ContainerElementStyle style, params object[] elements) : this(QIContentReflection.CreateContainerReflected(style, elements)) { }
            /// <summary>
            /// An Microsoft.VisualStudio.Text.Adornments.ContainerElement object,
            /// which is only used for reflection.
            /// </summary>
            public object ReflectedObject { get { return _element; } private set { _element = value; } }

            /// <summary>
            /// The UI elements contained by the container.
            /// </summary>
            public IEnumerable<object> Elements { get { return _getElements.Value(); } }
            /// <summary>
            /// ContainerElementStyle.Wrapped, ContainerElementStyle.Stacked, or
            /// ContainerElementStyle.VerticalPadding.
            /// </summary>
            public ContainerElementStyle Style { get { return QIContentReflection.ReadContainerStyle(ReflectedObject); } }
        }
        [Flags]
        public enum ClassifiedTextRunStyle
        {
            /// <summary>
            /// Neither: Bold, Italic, nor Underline, with neither ClassicationFont nor ClassificationStyle.
            /// </summary>
            Plain = 0,
            /// <summary>
            /// Bold text.
            /// </summary>
            Bold = 1,
            /// <summary>
            /// Italic text.
            /// </summary>
            Italic = 2,
            /// <summary>
            /// Underlined text.
            /// </summary>
            Underline = 4,
            /// <summary>
            /// Use the font assigned to the classification type.
            /// </summary>
            UseClassificationFont = 8,
            /// <summary>
            /// Use the styling specified by the classification type.
            /// </summary>
            UseClassificationStyle = 16,
        }
        [Flags]
        public enum ContainerElementStyle
        {
            /// <summary>
            /// Wrapped styles display multiple elements on one line, and treat
            /// new lines as spaces.
            /// </summary>
            Wrapped = 0,
            /// <summary>
            /// Stacked styles display multiple elements on separate, unevenly
            /// spaced lines, retaining new lines.
            /// </summary>
            Stacked = 1,
            /// <summary>
            /// Add one blank line (with no content) above and below the contents
            /// of a container.
            /// </summary>
            VerticalPadding = 2,
        }
        /// <summary>
        /// The masks split the flags into two groups. String and TextBuffer, 1|2 = 3, are the
        /// non-adornment group, and the bits 4 to 128, which make 252, are the adornment group.
        /// AllMask is 255.
        /// </summary>
        [Flags]
        internal enum ElementTypes
        {
            None = 0,
            String = 1,
            TextBuffer = 2,
            Container = 4,
            ImageElement = 8,
            TextElement = 16,
            TextRun = 32,
            ThematicBreakElement = 64,
            AllMask = 255,
            NonAdornmentsMask = 3,
            AdornmentsMask = 252,
        }
        /// <summary>
        /// Represents a thematic break (horizontal line, e.g., <hr />) in a text flow.
        /// Thematic breaks do not show a tooltip, raise clicked events, or have child elements.
        /// </summary>
        public class ThematicBreakElement : IReflected
        {
            private object _element = null;
            /// <summary>
            /// Represents a thematic break (horizontal line, e.g., <hr />) in a text flow.
            /// Thematic breaks do not show a tooltip, raise clicked events, or have child elements.
            /// </summary>
            /// <param name="element">
            /// An Microsoft.VisualStudio.Text.Adornments.ThematicBreakElement object.
            /// </param>
            public ThematicBreakElement(object element) { ReflectedObject = element; }
            /// <summary>
            /// Represents a thematic break (horizontal line, e.g., <hr />) in a text flow.
            /// Thematic breaks do not show a tooltip, raise clicked events, or have child elements.
            /// </summary>
            public ThematicBreakElement() : this(QIContentReflection.CreateThematicBreakReflected()) { }
            /// <summary>
            /// An Microsoft.VisualStudio.Text.Adornments.ThematicBreakElement object,
            /// which is only used for reflection.
            /// </summary>
            public object ReflectedObject { get { return _element; } private set { _element = value; } }
        }

        #endregion

        #region IReflected                                                             Interface 

        /// <summary>
        /// Represents a type with a ReflectedObject property, which returns
        /// its underlying Microsoft.VisualStudio.Text.Adornments.* object.
        /// </summary>
        public interface IReflected
        {
            object ReflectedObject { get; }
        }

        #endregion

        #region QIContentReflection                                                    (reflection)

        sealed private class QIContentReflection
        {
            static QIContentReflection()
            {
                Type type_IViewElementFactoryService = typeof(Microsoft.VisualStudio.Text.Adornments.IViewElementFactoryService);
                // The adornment type names are built from IViewElementFactoryService's namespace,
                // with its trailing dot. For example, "Microsoft.VisualStudio.Text.Adornments."
                // plus "ContainerElement".
                string asmName = GetNamespacePrefix(type_IViewElementFactoryService);
                Assembly asm = type_IViewElementFactoryService.Assembly;

                viewFactoryType = asm.GetType(asmName + "IViewElementFactoryService");
                if (viewFactoryType != null)
                {
                    createViewMethod = viewFactoryType.GetMethod("CreateViewElement");
                }

                containerElementType = asm.GetType(asmName + "ContainerElement");
                if (containerElementType != null)
                {
                    containerElementsMethod = containerElementType.GetMethod("get_Elements");
                    containerStyleMethod = containerElementType.GetMethod("get_Style");
                }

                classifiedTextElementType = asm.GetType(asmName + "ClassifiedTextElement");
                if (classifiedTextElementType != null)
                {
                    elementRunsMethod = classifiedTextElementType.GetMethod("get_Runs");
                }

                classifiedRunType = asm.GetType(asmName + "ClassifiedTextRun");
                if (classifiedRunType != null)
                {
                    classificationTypeNameMethod = classifiedRunType.GetMethod("get_ClassificationTypeName");
                    runStyleMethod = classifiedRunType.GetMethod("get_Style");
                    runTextMethod = classifiedRunType.GetMethod("get_Text");
                    runNavigationMethod = classifiedRunType.GetMethod("get_NavigationAction");
                    runTooltipMethod = classifiedRunType.GetMethod("get_Tooltip");
                }

                imageElementType = asm.GetType(asmName + "ImageElement");
                if (imageElementType != null)
                {
                    imageIdMethod = imageElementType.GetMethod("get_ImageId");
                    if (imageIdMethod != null)
                    {
                        // The Guid and Id members of the image id are looked up as fields on the
                        // getter's return type. If they are missing, ReadImageId returns Empty.
                        imageGuidField = imageIdMethod.ReturnType.GetField("Guid");
                        imageIdField = imageIdMethod.ReturnType.GetField("Id");
                    }
                }

                thematicBreakType = asm.GetType(asmName + "ThematicBreakElement");

                // Reflection counts as available only when the run, text element, image and
                // container types and their core getters were all found. Thematic break, the view
                // factory, the run style and the tooltip getters are optional.
                isReflectionAvailable = classifiedRunType != null && classificationTypeNameMethod != null && runTextMethod != null && classifiedTextElementType != null && elementRunsMethod != null && imageElementType != null && imageIdMethod != null && containerElementType != null && containerElementsMethod != null;
            }

            /// <summary>
            /// Attempts to look up a view element factory for the provided text view and
            /// model using the Managed Extensibility Framework (MEF), and use that
            /// view element factory to create a text view element for the provided
            /// model. Returns null if the factory service is not available.
            /// </summary>
            /// <typeparam name="TView">
            /// The type of text view element expected to be present in the provided host
            /// text view.
            /// </typeparam>
            /// <param name="textView">
            /// The text view object in which the text view element will be parented.
            /// </param>
            /// <param name="model">
            /// The model for the text view element.
            /// </param>
            internal static TView CreateViewReflected<TView>(ITextView textView, object model) where TView : class
            {
                if (viewFactoryType != null)
                {
                    if (createViewMethod != null)
                    {
                        object viewElementFactoryService;
                        // The factory service is resolved by type through the extension's own
                        // export provider. If it is not found, null is returned.
                        if (MEF.VaExportProvider.TryGetService(viewFactoryType, out viewElementFactoryService))
                        {
                            // The generic CreateViewElement is closed over TView for every call.
                            // The result is null if the service returns something that is not a
                            // TView.
                            object element = createViewMethod.MakeGenericMethod(new Type[] { typeof(TView) }).Invoke(viewElementFactoryService, new object[] { textView, model });
                            return element as TView;
                        }
                    }
                }
                return null;
            }
            internal static object CreateThematicBreakReflected()
            {
                // If the host has no ThematicBreakElement type, the adornment of a plain text
                // element holding a newline is used as the break instead.
                if (thematicBreakType != null)
                    return Activator.CreateInstance(thematicBreakType);
                return ClassifiedTextElement.CreatePlainText(Environment.NewLine).ReflectedObject;
            }
            internal static object CreateContainerReflected(ContainerElementStyle style, IEnumerable<object> elements)
            {
                // This needs containerStyleMethod, with no check on isReflectionAvailable. Without
                // it a NullReferenceException is raised.
                var returnType = containerStyleMethod.ReturnType;
                // The local flags enum is converted by numeric value into the host's enum type.
                // The two enums must keep the same numbering.
                var o_style = Enum.ToObject(returnType, style);
                return Activator.CreateInstance(containerElementType, new object[] { o_style, elements });
            }
            internal static object CreateImageFromParts(Guid guid, int id)
            {
                var imageId = Activator.CreateInstance(imageIdMethod.ReturnType, new object[] { guid, id });
                return Activator.CreateInstance(imageElementType, new object[] { imageId });
            }
            internal static object CreateImageReflected(ImageId imageId)
            {
                var icon = Activator.CreateInstance(imageIdMethod.ReturnType, new object[] { imageId.guid, imageId.id });
                return Activator.CreateInstance(imageElementType, new object[] { icon });
            }
            internal static object CreateClassifiedTextReflected(IEnumerable<ClassifiedTextRun> runs)
            {
                if (!isReflectionAvailable || runs == null)
                    return null;
                // The sequence is enumerated twice, once to count and once to fill. It must yield
                // the same runs both times.
                var runsArray = Array.CreateInstance(classifiedRunType, runs.Count());
                int i = 0;
                foreach (var run in runs)
                {
                    // Each run's underlying adornment object is stored, not the wrapper. A run
                    // whose creation returned null leaves a null slot.
                    runsArray.SetValue(run.ReflectedObject, i++);
                }
                return Activator.CreateInstance(classifiedTextElementType, new object[] { runsArray });
            }
            internal static object CreateRunReflected(string classificationTypeName, string text, Action navigationAction, string tooltip = null, ClassifiedTextRunStyle style = ClassifiedTextRunStyle.Plain)
            {
                // If the Style getter is absent, no run is created and null is returned.
                if (!isReflectionAvailable || runStyleMethod == null)
                    return null;
                var returnType = runStyleMethod.ReturnType;
                var o_style = Enum.ToObject(returnType, style);
                // The two constructor overloads are chosen by whether an action is given. With no
                // action the tooltip argument is dropped.
                if (navigationAction != null)
                    return Activator.CreateInstance(classifiedRunType, new object[] { classificationTypeName, text, navigationAction, tooltip, o_style });
                else
                    return Activator.CreateInstance(classifiedRunType, new object[] { classificationTypeName, text, o_style });
            }
            private static string GetNamespacePrefix(Type type)
            {
                // The result keeps the trailing dot because only the type name is cut off the full
                // name. A nested type would also keep the "Outer+" part.
                return type.FullName.Substring(0, type.FullName.Length - type.Name.Length);
            }
            public static bool IsInstanceOfType(object element, ElementTypes elementFlag)
            {
                if (element == null)
                    return false;
                if (elementFlag == ElementTypes.String)
                    return element.GetType() == typeof(String);
                Type type = GetTypeForElement(elementFlag);
                return type?.IsAssignableFrom(element.GetType()) ?? false;
            }
            public static Type GetTypeForElement(ElementTypes elementFlag)
            {
                switch (elementFlag)
                {
                    case ElementTypes.String:
                        return typeof(String);
                    case ElementTypes.TextBuffer:
                        return typeof(Microsoft.VisualStudio.Text.ITextBuffer);
                    case ElementTypes.Container:
                        return containerElementType;
                    case ElementTypes.ImageElement:
                        return imageElementType;
                    case ElementTypes.TextElement:
                        return classifiedTextElementType;
                    case ElementTypes.TextRun:
                        return classifiedRunType;
                    case ElementTypes.ThematicBreakElement:
                        return thematicBreakType;
                    default:
                        return null;
                }
            }
            public static ImageId ReadImageId(object element)
            {
                if (imageIdMethod != null && imageGuidField != null && imageIdField != null)
                {
                    var imageId = imageIdMethod.Invoke(element, null);
                    if (imageId != null)
                    {
                        var guid = (Guid)imageGuidField.GetValue(imageId);
                        var id = (int)imageIdField.GetValue(imageId);
                        return new ImageId(guid, id);
                    }
                }
                return ImageId.Empty;
            }
            public static IEnumerable<object> ReadElements(object element)
            {
                return containerElementsMethod?.Invoke(element, null) as IEnumerable<Object> ?? Enumerable.Empty<object>();
            }
            public static ContainerElementStyle ReadContainerStyle(object element)
            {
                var elementStyle = containerStyleMethod?.Invoke(element, null);
                // The value is converted to int because the boxed host enum cannot be unboxed as
                // the local enum type directly.
                if (elementStyle != null)
                    return (ContainerElementStyle)Convert.ToInt32(elementStyle);
                return ContainerElementStyle.Wrapped;
            }
            public static IEnumerable<object> ReadRuns(object element)
            {
                return elementRunsMethod?.Invoke(element, null) as IEnumerable<Object> ?? Enumerable.Empty<object>();
            }
            public static ClassifiedTextRunStyle ReadRunStyle(object element)
            {
                // The boxed host enum is cast straight to the local enum. This relies on both
                // having the same underlying type.
                return (ClassifiedTextRunStyle)(runStyleMethod?.Invoke(element, null) ?? 0);
            }
            public static string ReadClassificationTypeName(object element)
            {
                // A missing getter or a null name gives an empty string, so equality checks
                // against it are false rather than throwing.
                return classificationTypeNameMethod?.Invoke(element, null) as string ?? "";
            }
            public static string ReadRunText(object element)
            {
                return runTextMethod?.Invoke(element, null) as string ?? "";
            }
            public static Action ReadNavigationAction(object element)
            {
                return runNavigationMethod?.Invoke(element, null) as Action;
            }
            public static string ReadTooltip(object element)
            {
                return runTooltipMethod?.Invoke(element, null) as string;
            }
            public static bool TryWrapClassifiedText(object element, out ClassifiedTextElement classifiedTextElement)
            {
                if (isReflectionAvailable)
                {
                    if (element != null)
                    {
                        // The match requires the exact runtime type. Subclasses of the adornment
                        // type are not wrapped.
                        if (classifiedTextElementType == element.GetType())
                        {
                            classifiedTextElement = new ClassifiedTextElement(element);
                            return true;
                        }
                    }
                }
                classifiedTextElement = null;
                return false;
            }
            public static bool TryWrapClassifiedRun(object element, out ClassifiedTextRun classifiedTextRun)
            {
                if (isReflectionAvailable)
                {
                    if (element != null)
                    {
                        if (classifiedRunType == element.GetType())
                        {
                            classifiedTextRun = new ClassifiedTextRun(element);
                            return true;
                        }
                    }
                }
                classifiedTextRun = null;
                return false;
            }
            public static bool TryWrapImage(object element, out ImageElement imageElement)
            {
                if (isReflectionAvailable)
                {
                    if (element != null)
                    {
                        if (imageElementType == element.GetType())
                        {
                            imageElement = new ImageElement(element);
                            return true;
                        }
                    }
                }
                imageElement = null;
                return false;
            }
            public static bool TryWrapContainer(object element, out ContainerElement containerElement)
            {
                if (isReflectionAvailable)
                {
                    if (element != null)
                    {
                        if (containerElementType == element.GetType())
                        {
                            containerElement = new ContainerElement(element);
                            return true;
                        }
                    }
                }
                containerElement = null;
                return false;
            }

            internal readonly static Type viewFactoryType = null;
            internal readonly static MethodInfo createViewMethod = null;

            internal readonly static Type containerElementType = null;
            internal readonly static MethodInfo containerElementsMethod = null;
            internal readonly static MethodInfo containerStyleMethod = null;

            internal readonly static Type classifiedTextElementType = null;
            internal readonly static MethodInfo elementRunsMethod = null;

            internal readonly static Type classifiedRunType = null;
            internal readonly static MethodInfo classificationTypeNameMethod = null;
            internal readonly static MethodInfo runStyleMethod = null;
            internal readonly static MethodInfo runTextMethod = null;
            internal readonly static MethodInfo runNavigationMethod = null;
            internal readonly static MethodInfo runTooltipMethod = null;

            internal readonly static Type imageElementType = null;
            internal readonly static MethodInfo imageIdMethod = null;
            internal readonly static FieldInfo imageGuidField = null;
            internal readonly static FieldInfo imageIdField = null;

            internal readonly static Type thematicBreakType = null;
            public readonly static bool isReflectionAvailable = false;
        }

        #endregion

        #region ElementInfo                                                                    -

        internal class ElementInfo
        {
            public const string EmptyValue = "";
            public ElementInfo(ElementInfo parentInfo, object element)
            {
                Parent = parentInfo;
                Style = "";
                ClassificationTypeName = "";
                ObjectType = element.GetType();
                HasAction = false;
                Object = element;

                // The plain text is computed lazily on first access to Text. It is taken from the
                // element as it is at that moment.
                _text = new Lazy<string>(() => ToPlainText(element, true, true));
                _typeFlags = new Lazy<ElementTypes>(() => GetTypeFlags());
            }
            public ElementInfo(ElementInfo parentInfo, Func<string> getText, object element)
            {
                Parent = parentInfo;
                Style = "";
                ClassificationTypeName = "";
                ObjectType = element.GetType();
                HasAction = false;
                Object = element;

                _text = new Lazy<string>(getText);
                _typeFlags = new Lazy<ElementTypes>(() => GetTypeFlags());
            }
            public ElementInfo(ElementInfo parentInfo, string text, object element)
            {
                Parent = parentInfo;
                Style = "";
                ClassificationTypeName = "";
                ObjectType = element.GetType();
                HasAction = false;
                Object = element;

                _text = new Lazy<string>(() => text);
                _typeFlags = new Lazy<ElementTypes>(() => GetTypeFlags());
            }

            /// <summary>
            /// The text is captured eagerly here, unlike the other constructors, so the run's text
            /// is read when the info is built.
            /// </summary>
            public ElementInfo(ElementInfo parentInfo, object element, string style, string text, string classificationTypeName, bool hasAction)
            {
                Parent = parentInfo;
                Style = style;
                ClassificationTypeName = classificationTypeName;
                ObjectType = element.GetType();
                HasAction = hasAction;
                Object = element;

                _text = new Lazy<string>(() => text);
                _typeFlags = new Lazy<ElementTypes>(() => GetTypeFlags());
            }
            
            public object Object { get; private set; }
            public ElementInfo Parent { get; private set; } // Parent == null indicates this is the root element of the tooltip
            /// <summary>
            /// Depth is recomputed by walking up the parent chain on every read. The root is depth
            /// 0.
            /// </summary>
            public int Depth
            {
                get
                {
                    if (Parent != null)
                        return Parent.Depth + 1;
                    return 0;
                }
            }

            /// <summary>
            /// The order matters because the first match wins and only one flag is ever returned.
            /// Container, run and text element are tested first through exact type matches.
            /// </summary>
            private ElementTypes GetTypeFlags()
            {
                ContainerElement container;
                if (TryGetContainerElement(out container))
                    return ElementTypes.Container;

                ClassifiedTextRun classifiedTextRun;
                if (TryGetTextRun(out classifiedTextRun))
                    return ElementTypes.TextRun;

                ClassifiedTextElement classifiedTextElement;
                if (TryGetTextElement(out classifiedTextElement))
                    return ElementTypes.TextElement;

                if (IsString)
                    return ElementTypes.String;

                if (IsTextBuffer)
                    return ElementTypes.TextBuffer;

                if (IsImageElement)
                    return ElementTypes.ImageElement;

                if (IsThematicBreakElement)
                    return ElementTypes.ThematicBreakElement;

                return ElementTypes.None;
            }

            /// <summary>
            /// AllMask short-circuits the check so that an element whose flags are None is still
            /// accepted. Any other mask needs at least one shared bit.
            /// </summary>
            public bool MatchesTypeFlags(ElementTypes elementFlags)
            {
                if (elementFlags == ElementTypes.AllMask)
                    return true;
                return (TypeFlags & elementFlags) != 0;
            }
            /// <summary>
            /// Determines if the element is, or contains as its only wrapped child, a bold
            /// text run with the specified label text (any bold text if label is null).
            /// </summary>
            /// <param name="label">The text label expected to be found</param>
            internal bool HasBoldLabel(string label = null)
            {
                BoldLabelFilter filter;
                filter.label = label;
                if (MatchesBoldLabel(this, ref filter))
                    return true;
                ContainerElement container;
                if (TryGetContainerElement(out container))
                {
                    if (container.Style == ContainerElementStyle.Wrapped)
                    {
                        foreach (var child in container.Elements)
                        {
                            // only expecting one of these
                            return MatchesBoldLabel(new ElementInfo(this, child), ref filter);
                        }
                    }
                }
                return false;
            }
            internal bool TryGetContainerElement(out ContainerElement containerElement)
            {
                return QIContentReflection.TryWrapContainer(Object, out containerElement);
            }
            internal bool TryGetTextElement(out ClassifiedTextElement classifiedTextElement)
            {
                return QIContentReflection.TryWrapClassifiedText(Object, out classifiedTextElement);
            }
            internal bool TryGetTextRun(out ClassifiedTextRun classifiedTextRun)
            {
                return QIContentReflection.TryWrapClassifiedRun(Object, out classifiedTextRun);
            }

            /// <summary>
            /// This is true only when the sequence has exactly one item, which is then placed in
            /// result. With zero items, two or more items, or a null sequence, it returns false,
            /// and result may still hold the first item.
            /// </summary>
            private static bool SingleOrNone<T>(IEnumerable<T> enumerable, out T result) where T : class
            {
                result = null;
                if (enumerable == null)
                    return false;
                var count = 0;
                foreach (var o in enumerable)
                {
                    if (++count > 1)
                        return false;
                    result = o;
                }
                // With two or more items the loop has already returned false. Reaching this line
                // means the count is 0 or 1.
                return count == 1;
            }
            /// <summary>
            /// Determines if the element is, or holds as its only run or wrapped child, an
            /// italic text run that matches one of the given patterns.
            /// </summary>
            /// <param name="patterns">A list of searchable strings values.</param>
            public bool MatchesPattern(IEnumerable<string> patterns)
            {
                RunPatternFilter filter;
                filter.patterns = patterns;

                ClassifiedTextRun classifiedTextRun;
                if (TryGetTextRun(out classifiedTextRun))
                {
                    return MatchesRunPattern(classifiedTextRun, ref filter);
                }

                ClassifiedTextElement classifiedTextElement;
                if (TryGetTextElement(out classifiedTextElement))
                {
                    return SingleOrNone(classifiedTextElement.Runs, out classifiedTextRun) && MatchesRunPattern(classifiedTextRun, ref filter);
                }

                ContainerElement container;
                if (TryGetContainerElement(out container))
                {
                    // Stacked or padded containers never match.
                    if (container.Style == ContainerElementStyle.Wrapped)
                    {
                        object child;
                        if (SingleOrNone<object>(container.Elements, out child))
                        {
                            var eInfoChild = new ElementInfo(this, child);
                            return eInfoChild.MatchesPattern(filter.patterns);
                        }
                        return false;
                    }
                }
                return false;
            }
            /// <summary>
            /// A run counts as a declaration when its style carries UseClassificationStyle. A text
            /// element counts when any of its runs does. A wrapped container counts when any child
            /// does, checked recursively.
            /// </summary>
            public bool IsDeclaration
            {
                get
                {
                    ClassifiedTextRun classifiedTextRun;
                    if (TryGetTextRun(out classifiedTextRun))
                        return classifiedTextRun.Style.HasFlag(ClassifiedTextRunStyle.UseClassificationStyle);
                    ClassifiedTextElement classifiedTextElement;
                    if (TryGetTextElement(out classifiedTextElement))
                    {
                        foreach (var run in classifiedTextElement.Runs)
                        {
                            if (run.Style.HasFlag(ClassifiedTextRunStyle.UseClassificationStyle))
                                return true;
                        }
                    }
                    else
                    {
                        ContainerElement container;
                        if (TryGetContainerElement(out container) && container.Style == ContainerElementStyle.Wrapped)
                        {
                            foreach (var o in container.Elements)
                            {
                                var info = new ElementInfo(this, o);
                                if (info.IsDeclaration)
                                    return true;
                            }
                        }
                    }
                    return false;
                }
            }
            /// <summary>
            /// A hyperlink is a single "text" run that has a navigation action. The run may be
            /// found on its own, inside a one-run text element, or as the only child of a wrapped
            /// container.
            /// </summary>
            public bool IsHyperlink
            {
                get
                {
                    ClassifiedTextRun classifiedTextRun;
                    if (TryGetTextRun(out classifiedTextRun))
                    {
                        return IsHyperlinkRun(classifiedTextRun);
                    }
                    ClassifiedTextElement classifiedTextElement;
                    if (TryGetTextElement(out classifiedTextElement))
                    {
                        return SingleOrNone(classifiedTextElement.Runs, out classifiedTextRun) && IsHyperlinkRun(classifiedTextRun);
                    }
                    ContainerElement container;
                    if (TryGetContainerElement(out container))
                    {
                        if (container.Style == ContainerElementStyle.Wrapped)
                        {
                            object child;
                            if (SingleOrNone<object>(container.Elements, out child))
                            {
                                var eInfo = new ElementInfo(this, child);
                                return eInfo.IsHyperlink;
                            }
                        }
                    }
                    return false;
                }
            }
            public bool HasStyle(string style)
            {
                return Style?.Equals(style) ?? false;
            }
            public bool HasClassificationType(string className)
            {
                return ClassificationTypeName?.Equals(className) ?? false;
            }
            public bool IsThematicBreakElement // horizontal "thematic break symbol"
            {
                get { return IsElementOfType(ElementTypes.ThematicBreakElement, ObjectType); }
            }
            public bool IsImageElement
            {
                get { return IsElementOfType(ElementTypes.ImageElement, ObjectType); }
            }
            public bool IsRoot { get { return Parent == null; } } // The root element has no parent
            public bool IsString { get { return Object is String; } }
            public bool IsTextBuffer { get { return Object is ITextBuffer; } }
            public bool HasAction { get; private set; }       // true when the run has a navigation action
            public string Style { get; private set; }         // ClassifiedTextRunStyle name
            public string Text { get { return _text.Value; } }

            public ElementTypes TypeFlags { get { return _typeFlags.Value; } }

            public string ClassificationTypeName { get; private set; }
            public Type ObjectType { get; private set; }
            public string TypeName { get { return ObjectType.Name; } }
            public bool HasElementType(ElementTypes elementFlag)
            {
                return VsQIContentHelper.HasElementType(Object, elementFlag);
            }

            /// <summary>
            /// Only the first run of a classified text element is examined. It must have exactly
            /// the Bold style, with no other flags, and if a label is given, its text must equal
            /// the label.
            /// </summary>
            internal static bool MatchesBoldLabel(ElementInfo eInfo, ref BoldLabelFilter filter)
            {
                ClassifiedTextElement textElement;
                if (eInfo.TryGetTextElement(out textElement))
                {
                    foreach (var run in textElement.Runs)
                    {
                        // The loop returns on its first iteration. An element with no runs falls
                        // through and returns false.
                        return run.Style == ClassifiedTextRunStyle.Bold && (filter.label == null || run.Text.Equals(filter.label));
                    }
                }
                return false;
            }
            /// <summary>
            /// A run matches only if it is italic and classified as "other". Patterns containing
            /// "{0}" become regexes in which each "{0}" matches one or more digits. For example,
            /// "+{0} overloads" matches "+3 overloads".
            /// </summary>
            internal static bool MatchesRunPattern(ClassifiedTextRun run, ref RunPatternFilter filter)
            {
                if ((run.Style & ClassifiedTextRunStyle.Italic) != 0 &&
                    "other".Equals(run.ClassificationTypeName))
                {
                    // A pattern without "{0}" ends the loop: its exact equality with the run text
                    // is the result. Patterns after the first plain one are therefore never tried.
                    foreach (var e in filter.patterns)
                    {
                        if (e.Contains("{0}"))
                        {
                            // The whole pattern is escaped first so that any regex metacharacters
                            // in the localized text are matched literally. Only the escaped "{0}"
                            // is then swapped for \d+.
                            var pattern = Regex.Escape(e);
                            pattern = pattern.Replace(Regex.Escape("{0}"), "\\d+");
                            // This is an unanchored match, so the pattern may appear anywhere
                            // within the run text.
                            if (Regex.IsMatch(run.Text, pattern))
                                return true;
                            continue;
                        }
                        return e.Equals(run.Text);
                    }
                }
                return false;
            }
            /// <summary>
            /// Checks that the ClassifiedTextRun's ClassificationTypeName equals "text"
            /// and that the NavigationAction (run.NavigationAction) is not null.
            /// </summary>
            /// <param name="run">The ClassifiedTextRun to evaluate</param>
            static internal bool IsHyperlinkRun(ClassifiedTextRun run)
            {
                // The classification must be exactly "text", which is the classification that
                // CreateHyperlink assigns.
                return run.NavigationAction != null && "text".Equals(run.ClassificationTypeName);
            }

            internal struct BoldLabelFilter
            {
                public string label;
            }
            internal struct RunPatternFilter
            {
                public IEnumerable<string> patterns;
            }

            private readonly Lazy<string> _text;
            private readonly Lazy<ElementTypes> _typeFlags;
        }

        #endregion

        #region Text and Line Counting                                                  Methods

        private static Type _s_vcStringsType = null;
        private static readonly Dictionary<string, string> _s_stringsCache = new Dictionary<string, string>();

        private struct ElementCountState
        {
            public object element;
            public int count;
        }
        private struct LineCountFilter
        {
            public string excludedPrefix;
            public List<string> excludedTexts;
            public List<string> excludedTextsTrimmed;
        }

        /// <summary>
        /// Looks up the given names in the Visual C++ "Strings" resource class and returns
        /// the non-empty localized values.
        /// </summary>
        internal static IEnumerable<string> LocalizedStrings(params string[] names)
        {
            if (names == null || names.Length == 0)
                yield break;

            // The lock covers both the one-time type search and the cache, and it is held across
            // each yield while the caller enumerates.
            lock (_s_stringsCache)
            {
                // If the search fails, the field stays null and the search is repeated on each
                // later call.
                if (_s_vcStringsType == null)
                {
                    try
                    {
                        foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                        {
                            // The assembly is matched by a name prefix including the comma, so
                            // only the exact simple name "Microsoft.VisualStudio.VC" matches.
                            if (assembly.FullName.StartsWith("Microsoft.VisualStudio.VC,"))
                            {
                                foreach (var type in assembly.GetTypes())
                                {
                                    if (type.Name.Equals("Strings"))
                                    {
                                        _s_vcStringsType = type;
                                        // The break only leaves the type loop. Later matching
                                        // assemblies could overwrite the type that was found.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                }

                if (_s_vcStringsType != null)
                {
                    foreach (var name in names)
                    {
                        string value = null;
                        try
                        {
                            if (!_s_stringsCache.TryGetValue(name, out value))
                            {
                                var info = _s_vcStringsType.GetProperty(name, BindingFlags.Static | BindingFlags.Public);
                                if (info != null && info.CanRead)
                                {
                                    value = info.GetValue(null, null)?.ToString();
                                }
                                // Missing properties are cached as null, so each name is looked up
                                // only once.
                                _s_stringsCache[name] = value;
                            }
                        }
                        catch { }
                        // Null or empty values are skipped, so the result may hold fewer items
                        // than the names asked for.
                        if (!String.IsNullOrEmpty(value))
                            yield return value;
                    }
                }
            }
        }

        /// <summary>
        /// Counts the comment lines in the supplied QI content element (or elements),
        /// skipping declarations, hyperlinks, images, thematic breaks, the macro expansion
        /// label, documentation search links and additional overload text.
        /// </summary>
        internal static int CountLines(object element)
        {
            ElementCountState state;
            state.element = element;
            state.count = 0;
            try
            {
                LineCountFilter filter;
                // First() throws when the Visual C++ Strings type or this property is not found.
                // The exception is caught below, the failure is logged and 0 is returned, so no
                // lines are counted without the localized macro label.
                filter.excludedPrefix = LocalizedStrings("QuickInfo_MacroExpandsTo").First();
                filter.excludedTexts = new List<string>(LocalizedStrings("QuickInfo_DocumentationSearch", "QuickInfo_OnlineSearch"));
                filter.excludedTextsTrimmed = new List<string>(LocalizedStrings("AdditionalOverloadPlural", "AdditionalOverloadSingular"));
                // A string is itself IEnumerable, but it is counted as one element, not character
                // by character.
                if (state.element is IEnumerable && !(state.element is string))
                {
                    foreach (var child in (state.element as IEnumerable))
                    {
                        // The state is reused for every child, so the count accumulates across
                        // children while element is overwritten with the current child.
                        state.element = child;
                        CountCommentLines(ref state, ref filter);
                    }
                }
                else
                    CountCommentLines(ref state, ref filter);
            }
            catch (Exception ex)
            {
                // Any failure during counting is logged rather than thrown. The count returned is
                // whatever had accumulated before the exception.
                var error = "ERROR: VaMef Exception Caught (CountCommentLines):\n"
                  + ex.Message
                  + "\nCallstack:\n" + ex.StackTrace + "\n";
                Interop.VaManagedService.Get().WriteToLog(error);
            }
            return state.count;
        }

        /// <summary>
        /// Gets the text content of one (or more) QIContent UI elements as a single string.
        /// </summary>
        internal static string ToPlainText(object element, bool useStyle = true, bool useText = true)
        {
            var builder = new StringBuilder();
            foreach (var item in EnumerateText(element, useStyle, useText))
            {
                builder.Append(item);
            }
            return builder.ToString();
        }
        /// <summary>
        /// Strings, buffers, snapshots and lines yield their text directly. Other enumerables are
        /// flattened. Adornments are handled structurally. Any other object falls back to its
        /// ToString, then to a Text property, then to a GetText() method.
        /// </summary>
        internal static IEnumerable<string> EnumerateText(object sourceValue, bool useStyle = true, bool useText = true)
        {
            if (sourceValue != null)
            {
                // Strings are tested before IEnumerable so that they are not split into
                // characters.
                if (sourceValue is string)
                {
                    yield return (sourceValue as string);
                }
                else if (sourceValue is ITextBuffer)
                {
                    yield return (sourceValue as ITextBuffer).CurrentSnapshot.GetText();
                }
                else if (sourceValue is IEnumerable)
                {
                    foreach (var item in (sourceValue as IEnumerable))
                    {
                        foreach (var part in EnumerateText(item, useStyle, useText))
                        {
                            yield return part;
                        }
                    }
                }
                else if (sourceValue is ITextSnapshot)
                {
                    yield return (sourceValue as ITextSnapshot).GetText();
                }
                else if (sourceValue is ITextSnapshotLine)
                {
                    yield return (sourceValue as ITextSnapshotLine).GetText();
                }
                else
                {
                    var elementType = sourceValue.GetType();
                    if (useStyle)
                    {
                        if (IsQIUsingAdornments)
                        {
                            if (IsAdornmentType(elementType))
                            {
                                // Thematic breaks produce no text at all.
                                if (IsThematicBreak(sourceValue))
                                    yield break;

                                ClassifiedTextRun run;
                                if (TryGetClassifiedRun(sourceValue, out run))
                                {
                                    yield return run.Text;
                                    yield break;
                                }
                                ClassifiedTextElement classifiedTextElement;
                                if (TryGetClassifiedText(sourceValue, out classifiedTextElement))
                                {
                                    foreach (var classifiedTextRun in classifiedTextElement.Runs)
                                    {
                                        yield return classifiedTextRun.Text;
                                    }
                                    yield break;
                                }
                                ContainerElement containerElement;
                                if (TryGetContainer(sourceValue, out containerElement))
                                {
                                    var isStacked = containerElement.Style.HasFlag(ContainerElementStyle.Stacked);
                                    bool isFirstElement = true;
                                    foreach (var element in containerElement.Elements)
                                    {
                                        // In stacked containers a newline goes between children
                                        // but not before the first one. Wrapped children are
                                        // joined with nothing between them.
                                        if (isStacked)
                                        {
                                            if (isFirstElement)
                                            {
                                                isFirstElement = false;
                                            }
                                            else
                                            {
                                                yield return Environment.NewLine;
                                            }
                                        }
                                        foreach (var part in EnumerateText(element, useStyle, useText))
                                        {
                                            yield return part;
                                        }
                                    }
                                }
                                // An adornment type not handled above yields nothing. It does not
                                // fall back to ToString.
                                yield break;
                            }
                        }
                    }
                    var text = sourceValue.ToString();
                    // A ToString that returns only the type name is treated as having no useful
                    // text, so the Text and GetText lookups are tried.
                    if (!String.Equals(text, elementType.ToString()))
                    {
                        yield return text;
                        yield break;
                    }
                    if (useText)
                    {
                        PropertyInfo textProperty = elementType.GetProperty("Text");
                        if (textProperty != null)
                        {
                            yield return textProperty.GetValue(sourceValue, null) as string;
                            yield break;
                        }
                        MethodInfo getText = elementType.GetMethod("GetText", Type.EmptyTypes);
                        if (getText != null)
                        {
                            yield return getText.Invoke(sourceValue, null) as string;
                            yield break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// This splits one element into countable parts. Strings and buffers give one part per
        /// line. A run gives one part carrying its style. A text element, or a container that is
        /// not stacked, gives a single part holding its plain text. A stacked container gives one
        /// part per child.
        /// </summary>
        private static IEnumerable<ElementInfo> GetElementInfoParts(ElementInfo parentInfo, bool includeStyle = true, bool includeText = true)
        {
            object element = parentInfo.Object;
            if (element == null)
                yield break;

            if (element is string)
            {
                foreach (var line in ReadLines(element as string))
                {
                    yield return new ElementInfo(parentInfo, line, element);
                }
            }
            else if (element is ITextBuffer)
            {
                foreach (var line in (element as ITextBuffer).CurrentSnapshot.Lines)
                {
                    yield return new ElementInfo(parentInfo, line.GetText(), line);
                }
            }
            else
            {
                var elementType = element.GetType();
                if (includeStyle && IsQIUsingAdornments && IsAdornmentType(elementType))
                {
                    if (IsThematicBreak(element))
                    {
                        yield return new ElementInfo(parentInfo, element);
                        yield break;
                    }
                    ClassifiedTextRun classifiedTextRun;
                    if (TryGetClassifiedRun(element, out classifiedTextRun))
                    {
                        yield return new ElementInfo(parentInfo, element, classifiedTextRun.Style.ToString(), classifiedTextRun.Text, classifiedTextRun.ClassificationTypeName, classifiedTextRun.NavigationAction != null);
                        yield break;
                    }
                    ClassifiedTextElement classifiedTextElement;
                    if (TryGetClassifiedText(element, out classifiedTextElement))
                    {
                        yield return new ElementInfo(parentInfo, () => ToPlainText(element, includeStyle, includeText), element);
                        yield break;
                    }
                    ContainerElement containerElement;
                    if (TryGetContainer(element, out containerElement))
                    {
                        if (!containerElement.Style.HasFlag(ContainerElementStyle.Stacked))
                        {
                            yield return new ElementInfo(parentInfo, () => ToPlainText(element, includeStyle, includeText), element);
                            yield break;
                        }
                        foreach (var childElement in containerElement.Elements)
                        {
                            ClassifiedTextRun childClassifiedTextRun;
                            if (TryGetClassifiedRun(childElement, out childClassifiedTextRun))
                            {
                                // The part is built with the container as its object and the child
                                // run's style and text. Type tests on the part therefore see the
                                // container, not the run.
                                yield return new ElementInfo(parentInfo, element, childClassifiedTextRun.Style.ToString(), childClassifiedTextRun.Text, childClassifiedTextRun.ClassificationTypeName, childClassifiedTextRun.NavigationAction != null);
                            }
                            else
                            {
                                yield return new ElementInfo(parentInfo, () => ToPlainText(childElement, includeStyle, includeText), childElement);
                            }
                        }
                    }
                    yield break;
                }
                if (includeText)
                {
                    string result = element.ToString();
                    if (String.Equals(result, elementType.ToString()))
                    {
                        result = null;
                        PropertyInfo textProperty = elementType.GetProperty("Text");
                        if (textProperty != null)
                        {
                            result = textProperty.GetValue(element, null) as string;
                        }
                        else
                        {
                            MethodInfo getText = elementType.GetMethod("GetText", Type.EmptyTypes);
                            if (getText != null)
                            {
                                result = getText.Invoke(element, null) as string;
                            }
                        }
                    }
                    if (result != null)
                    {
                        foreach (var line in ReadLines(result))
                        {
                            // Each line is captured per iteration, so every part keeps its own
                            // line.
                            yield return new ElementInfo(parentInfo, () => line, element);
                        }
                    }
                }
            }
        }
        
        internal static bool HasElementType(Object element, ElementTypes typeFlags)
        {
            return GetElementInfos(element, typeFlags).Any();
        }
        /// <summary>
        /// Get a collection of all elements from a QI UI element (QI uses 'Adornments' to display IntelliSense),
        /// filtered by the requested element type flags.
        /// </summary>
        internal static IEnumerable<ElementInfo> GetElementInfos(Object element, ElementTypes typeFlags = ElementTypes.AllMask)
        {
            return GetElementInfos(element, typeFlags, null);
        }
        /// <summary>
        /// The source itself is yielded if it matches. Its children, or a container's elements, are
        /// visited in order. Non-adornment children are yielded without recursing into them. Runs
        /// are expanded only when the source is not enumerable and not a container.
        /// </summary>
        private static IEnumerable<ElementInfo> GetElementInfos(Object source, ElementTypes typeFlags, ElementInfo sourceParent)
        {
            if (source == null)
                yield break;

            // Strings and buffers are leaves. A string must not be walked as an IEnumerable of
            // characters.
            if (source is string || source is ITextBuffer)
            {
                var info = new ElementInfo(sourceParent, source);
                if (info.MatchesTypeFlags(typeFlags))
                    yield return info;
                yield break;
            }

            bool isUsingAdornments = IsQIUsingAdornments;
            ElementInfo parent = null;
            IEnumerable children = source as IEnumerable;
            if (children == null)
            {
                parent = new ElementInfo(sourceParent, source);
                if (parent.MatchesTypeFlags(typeFlags))
                    yield return parent;

                ContainerElement container;
                if (isUsingAdornments && TryGetContainer(source, out container))
                {
                    children = container.Elements;
                }
            }

            if (children != null)
            {
                foreach (var child in children)
                {
                    if (child == null)
                        continue;
                    if (!IsAdornmentType(child.GetType()))
                    {
                        // Non-adornment children are attached to sourceParent, not to this
                        // container's info, so they are placed one level higher.
                        var info = new ElementInfo(sourceParent, child);
                        if (info.MatchesTypeFlags(typeFlags))
                            yield return info;
                    }
                    else
                    {
                        // For an enumerable source, parent is null here, so adornment children
                        // recursed from a plain collection become roots.
                        foreach (var e in GetElementInfos(child, typeFlags, parent))
                        {
                            yield return e;
                        }
                    }
                }
                yield break;
            }

            ClassifiedTextElement classifiedTextElement;
            if (TryGetClassifiedText(source, out classifiedTextElement))
            {
                foreach (var run in classifiedTextElement.Runs)
                {
                    if (run != null)
                    {
                        // The info is built over the host run, so its TypeFlags are TextRun.
                        var info = new ElementInfo(parent, run.ReflectedObject, run.Style.ToString(), run.Text, run.ClassificationTypeName, run.NavigationAction != null);
                        if (info.MatchesTypeFlags(typeFlags))
                            yield return info;
                    }
                }
            }
        }
        #endregion

        #region Private                                                                  Methods

        // Determines whether a line of text counts as a comment line.
        private static bool IsCommentLine(String line, ref LineCountFilter filter)
        {
            if (String.IsNullOrWhiteSpace(line))
                return false;

            // A line that begins with the localized "expands to" text is skipped.
            if (line.StartsWith(filter.excludedPrefix))
                return false;

            foreach (var excluded in filter.excludedTexts)
            {
                // Do not count lines from the internal documentation hyperlink
                if (line.Equals(excluded) ||
                    line.Trim().Equals(excluded))
                    return false;
            }
            return true;
        }
        private static int CountCommentFallback(string text, ref LineCountFilter filter)
        {
            int lineCount = 0; // Number of comment lines found
            foreach (var lineText in ReadLines(text))
            {
                if (IsCommentLine(lineText, ref filter))
                    ++lineCount;
            }

            return lineCount;
        }

        /// <summary>
        /// Each part yielded by GetElementInfoParts adds one to the count unless a skip rule
        /// applies first. The skips are declarations, hyperlinks, images, thematic breaks, the bold
        /// macro label and the overload text. A string or text buffer part adds its filtered line
        /// count instead.
        /// </summary>
        private static void CountCommentLines(ref ElementCountState state, ref LineCountFilter filter)
        {
            foreach (var element in GetElementInfoParts(new ElementInfo(null, state.element), true, true))
            {
                if (element.IsDeclaration)
                    continue;
                else if (element.IsHyperlink)
                    continue;
                else if (element.IsImageElement)
                    continue;
                else if (element.IsThematicBreakElement)
                    continue;
                else if (element.HasBoldLabel(filter.excludedPrefix))
                    continue;
                else if (element.MatchesPattern(filter.excludedTextsTrimmed))
                    continue;
                else if (element.IsString || element.IsTextBuffer)
                    state.count += CountCommentFallback(element.Text, ref filter);
                else
                    state.count++;
            }
        }

        private static IEnumerable<string> ReadLines(string text)
        {
            // ReadLine splits on \r, \n or \r\n, and a trailing line break gives no extra empty
            // line.
            using (StringReader r = new StringReader(text))
            {
                string line = null;
                while ((line = r.ReadLine()) != null)
                {
                    yield return line;
                }
            }
        }
        #endregion
    }
}
