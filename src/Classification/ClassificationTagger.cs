/*
 * Produces editor classification tags for one text buffer by reading the classification tags that
 * an aggregator reports over the same buffer and keeping only those whose classification names
 * look like identifiers, names or user types. For each matching span, GetTags asks
 * VAMEF_ColorAttribute for the line's color data. It then yields shared SpanClassificationTag
 * instances: one for bold, one for italic, and at most one category tag chosen from the color or,
 * in C# buffers, from the neighbouring characters. The aggregator exists only after
 * SetAggregatorFactory has run and is rebuilt when the buffer's content type changes. Settings
 * changes and reclassify events raise TagsChanged over the whole snapshot. Dispose decrements a
 * reference count and releases handlers, tags and the aggregator once the count reaches zero.
 */
namespace DradaVia.VisualAssist.Classification
{
  using System;
  using System.Collections.Generic;
  using Microsoft.VisualStudio;
  using Microsoft.VisualStudio.Editor;
  using Microsoft.VisualStudio.Shell;
  using Microsoft.VisualStudio.Shell.Interop;
  using Microsoft.VisualStudio.TextManager.Interop;
  using Microsoft.VisualStudio.Text;
  using Microsoft.VisualStudio.Text.Classification;
  using Microsoft.VisualStudio.Text.Editor;
  using Microsoft.VisualStudio.Text.Tagging;
  using Microsoft.VisualStudio.Utilities;
  using DradaVia.VisualAssist.Interop;

  /// <summary>VA classification tagger.</summary>
  internal sealed class ClassificationTagger : ITagger<SpanClassificationTag>, IDisposable
  {
    /// <summary>
    /// Each tag object is built once and the same instance is returned for every span of its kind,
    /// so GetTags allocates only the TagSpan wrappers.
    /// </summary>
    private SpanClassificationTag variable_tag;
    private SpanClassificationTag class_tag;
    private SpanClassificationTag keyword_tag;
    private SpanClassificationTag method_tag;
    private SpanClassificationTag macro_tag;
    private SpanClassificationTag enum_member_tag;
    private SpanClassificationTag namespace_tag;
    private SpanClassificationTag type_bold_tag;
    private SpanClassificationTag type_italic_tag;
    /// <summary>
    /// Settings_OnSettingsChanged compares the category name it derives from the editor font with
    /// this value and rebuilds type_italic_tag only when they differ.
    /// </summary>
    private string type_italic_category = "vax_type_italic";
    /// <summary>
    /// Stays null until SetAggregatorFactory runs, and SetAggregator dereferences it, so the
    /// factory must be set before an aggregator can be created.
    /// </summary>
    private IBufferTagAggregatorFactoryService aggregator_factory;
    /// <summary>
    /// While this is null, GetTags yields nothing, for example before SetAggregatorFactory or after
    /// a content type change that does not qualify.
    /// </summary>
    private ITagAggregator<IClassificationTag> aggregator;
    private ITextBuffer text_buffer;
    private IVsTextBuffer vs_text_buffer;
    private int max_buffer_length;
    /// <summary>
    /// Set while GetTags is enumerating, so a nested GetTags call on the same tagger returns no
    /// tags instead of recursing into the aggregator.
    /// </summary>
    private bool is_scanning;
    /// <summary>
    /// Computed once in the constructor from the buffer adapter; TextBuffer_ContentTypeChanged
    /// rebuilds the aggregator but does not recompute this flag.
    /// </summary>
    private bool is_csharp;
    /// <summary>
    /// Because the registry is held weakly, the tagger does not keep it alive, and the settings
    /// handler skips rebuilding the italic tag if the target is gone.
    /// </summary>
    private WeakReference weak_registry;
    private bool is_suspended;
    /// <summary>
    /// The constructor sets this to 0, and each Dispose call lowers it by one; teardown happens
    /// only on the call that brings it to exactly zero.
    /// </summary>
    private int ref_count;

    /// <summary>
    /// Raises the suspended flag while installing the factory. SetAggregator creates an aggregator
    /// only when none exists, so a second call with another factory keeps the existing aggregator.
    /// </summary>
    public void SetAggregatorFactory(IBufferTagAggregatorFactoryService factory_service)
    {
      SetIsSuspended(true);
      this.aggregator_factory = factory_service;
      SetAggregator();
      SetIsSuspended(false);
    }

    /// <summary>Constructor.</summary>
    public ClassificationTagger(ITextBuffer text_buffer, IClassificationTypeRegistryService registry, IVsEditorAdaptersFactoryService adapter_factory, int max_buffer_length)
    {
      // The registry lookups, the adapter call and the event subscriptions below all run on the UI
      // thread because of this check.
      ThreadHelper.ThrowIfNotOnUIThread(".ctor");

      // Every tag built here carries the range -1, -1, and no code here changes it afterwards.
      this.variable_tag = new SpanClassificationTag(registry.GetClassificationType("vax_type_var"), -1, -1);
      this.class_tag = new SpanClassificationTag(registry.GetClassificationType("vax_type_class"), -1, -1);
      this.keyword_tag = new SpanClassificationTag(registry.GetClassificationType("keyword"), -1, -1);
      this.method_tag = new SpanClassificationTag(registry.GetClassificationType("vax_type_method"), -1, -1);
      this.macro_tag = new SpanClassificationTag(registry.GetClassificationType("vax_type_macro"), -1, -1);
      this.enum_member_tag = new SpanClassificationTag(registry.GetClassificationType("vax_type_enum_member"), -1, -1);
      this.namespace_tag = new SpanClassificationTag(registry.GetClassificationType("vax_type_namespace"), -1, -1);
      this.type_bold_tag = new SpanClassificationTag(registry.GetClassificationType("vax_type_bold"), -1, -1);
      // Starts with the default italic category; the settings handler may later swap in a category
      // tied to the editor font.
      this.type_italic_tag = new SpanClassificationTag(registry.GetClassificationType(this.type_italic_category), -1, -1);

      this.text_buffer = text_buffer;
      // The matching unsubscription and the removal of the buffer property both happen in
      // Dispose(bool).
      this.text_buffer.ContentTypeChanged += TextBuffer_ContentTypeChanged;
      this.vs_text_buffer = adapter_factory.GetBufferAdapter(text_buffer);
      this.max_buffer_length = max_buffer_length;
      this.is_csharp = CodeFileFilter.p(this.vs_text_buffer);

      SetReferenceCount(0);

      // Until Dispose(bool) removes these two handlers, the shared service holds references to
      // this tagger through its events.
      VaManagedService.Get().Settings.OnSettingsChanged += Settings_OnSettingsChanged;
      VaManagedService.Get().OnReclassify += VaManagedService_OnReclassify;
      this.weak_registry = new WeakReference(registry);
    }

    public bool GetIsSuspended()
    {
      return this.is_suspended;
    }

    private void SetIsSuspended(bool value)
    {
      this.is_suspended = value;
    }

    public int GetReferenceCount()
    {
      return this.ref_count;
    }

    public void SetReferenceCount(int count)
    {
      this.ref_count = count;
    }

    /// <summary>
    /// TagSnapshots raises this with a span that covers the entire current snapshot.
    /// </summary>
    public event EventHandler<SnapshotSpanEventArgs> TagsChanged;

    /// <summary>
    /// The body is an iterator, so none of the checks below run until the caller enumerates. Empty
    /// input, a missing aggregator, disabled settings or an oversized buffer each end the sequence
    /// with no tags.
    /// </summary>
    public IEnumerable<ITagSpan<SpanClassificationTag>> GetTags(NormalizedSnapshotSpanCollection spans)
    {
      // Are there any spans?
      if (spans.Count == 0)
        yield break;

      // Are the spans empty?
      SnapshotSpan first_span = spans[0];
      // Only the first span is tested here; a normalized collection whose first span is empty
      // yields nothing, even if later spans are not empty.
      if (first_span.IsEmpty)
        yield break;

      // Must have an aggregator.
      if (this.aggregator == null)
        yield break;

      // All three settings must be true; turning any one off leaves the buffer untagged until the
      // next TagsChanged triggers a new query.
      var settings = VaManagedService.Get().Settings;
      if (!settings.VaEnabled || !settings.ActiveSyntaxColoring || !settings.ColorSourceWindows)
        yield break;

      ITextSnapshot snapshot = spans[0].Snapshot;

      // A positive max_buffer_length is a size limit in characters; zero or negative turns the
      // limit off. For example, with 500000 a buffer of 500001 characters gets no tags.
      if (this.max_buffer_length > 0 && snapshot.Length > this.max_buffer_length)
        yield break;

      // Don't re-enter!
      if (this.is_scanning)
        yield break;

      // Because this finally block sits inside an iterator, it also runs when the caller disposes
      // the enumerator early, so is_scanning cannot stay stuck at true.
      try
      {
        // Set re-entrancy check.
        this.is_scanning = true;

        // Get the aggregator's tags.
        var id_tags = this.aggregator.GetTags(spans);

        // Process each of the tags.
        foreach (IMappingTagSpan<IClassificationTag> mapping_tag_span in id_tags)
        {
          // Get the tag id.
          string id = mapping_tag_span.Tag.ClassificationType.Classification;

          // In C# every tag is a candidate, otherwise only identifiers.
          bool is_tag_name = this.is_csharp || (0 <= id.IndexOf("identifier", System.StringComparison.InvariantCultureIgnoreCase));

          // Is this a name?
          if (!is_tag_name && (0 <= id.IndexOf("name", System.StringComparison.InvariantCultureIgnoreCase)))
          {
            // Only these names.
            if (0 <= id.IndexOf("enum member name", System.StringComparison.InvariantCultureIgnoreCase) ||
                0 <= id.IndexOf("event name", System.StringComparison.InvariantCultureIgnoreCase) ||
                0 <= id.IndexOf("field name", System.StringComparison.InvariantCultureIgnoreCase) ||
                0 <= id.IndexOf("local name", System.StringComparison.InvariantCultureIgnoreCase) ||
                0 <= id.IndexOf("method name", System.StringComparison.InvariantCultureIgnoreCase) ||
                0 <= id.IndexOf("parameter name", System.StringComparison.InvariantCultureIgnoreCase) ||
                0 <= id.IndexOf("constant name", System.StringComparison.InvariantCultureIgnoreCase) ||
                0 <= id.IndexOf("namespace name", System.StringComparison.InvariantCultureIgnoreCase) ||
                0 <= id.IndexOf("property name", System.StringComparison.InvariantCultureIgnoreCase))
            {
              // In non-C# buffers, only these name kinds qualify; for example, a "type parameter
              // name" classification is not in the list and is skipped.
              is_tag_name = true;
            }
          }

          // Is this a user type?
          bool is_user_type = false;
          // This is a case-sensitive match at index 0, so a classification such as "User Types -
          // Classes" qualifies, while one that merely contains the phrase does not.
          if (!this.is_csharp && !is_tag_name && id.IndexOf("User Types") == 0)
          {
            is_user_type = true;
          }

          // Classifications that are neither names nor user types produce no tags at all, not even
          // bold or italic.
          if (!is_tag_name && !is_user_type)
          {
            continue;
          }

          // Get the corresponding snapshot identifier spans.
          bool hash_directive_checked = false;
          // Caches the current line so its text and the '#' check are computed once per line
          // across the spans of this mapping tag.
          ITextSnapshotLine line = null;
          string line_text_with_breaks = string.Empty;
          // Mapping onto the snapshot can yield zero, one or several spans for a single aggregator
          // tag.
          foreach (SnapshotSpan identifier_span in mapping_tag_span.Span.GetSpans(snapshot))
          {
            // Get the identifier start position within the line.
            int absolute_position = identifier_span.Start.Position;
            ITextSnapshotLine new_line = snapshot.GetLineFromPosition(absolute_position);
            int line_start_position = new_line.Start.Position;
            // For example, an identifier at absolute position 120 on a line that starts at 100
            // gets a relative position of 20. VAMEF_ColorAttribute and both character scans use
            // this offset into the line text.
            int relative_position = absolute_position - line_start_position;

            // Skip lines that are very long to avoid locking up WpfTextView.
            if (relative_position > settings.MaxLineClassifyLength)
            {
              // Only the identifier's start is compared. With a limit of 1000, an identifier that
              // starts at column 1001 is skipped, while one starting at column 1000 is still
              // classified.
              continue;
            }

            // If this is a new line.
            if (line != new_line)
            {
              // The line break is included, so the forward scan for '(' stops at the end of the
              // line: the break characters count as whitespace and the loop then runs out.
              line_text_with_breaks = new_line.GetTextIncludingLineBreak();
              line = new_line;

              // Reset directive check.
              hash_directive_checked = false;

              // In non-C# buffers, hash_directive_checked stays false.
              if (this.is_csharp)
              {
                // If there is a # as the first character, do not treat as user type. This check excludes
                // lines in regions that would otherwise get flagged by this plugin.
                int text_length = line_text_with_breaks.Length;
                for (int i = 0; i < text_length; ++i)
                {
                  if (!char.IsWhiteSpace(line_text_with_breaks[i]))
                  {
                    // For example, "   #region Setup" sets the flag, so no identifier on that line
                    // goes through the C#-specific checks. A whitespace-only line leaves the flag
                    // false.
                    hash_directive_checked = line_text_with_breaks[i] == '#';
                    break;
                  }
                }
              }
            }

            // Classify the identifier. Relative position to the line in which the space occurs.
            VAMEF_ColorAttribute color = new VAMEF_ColorAttribute(this.vs_text_buffer, line_text_with_breaks, relative_position, 0, (int)ClassificationContext.Editor);

            // Bold, italic and the category tag below are independent, so one span can receive up
            // to three tags.
            if (color.Bold)
            {
              yield return new TagSpan<SpanClassificationTag>(identifier_span, this.type_bold_tag);
            }
            if (color.Italic)
            {
              yield return new TagSpan<SpanClassificationTag>(identifier_span, this.type_italic_tag);
            }

            // User types outside C# get no further highlighting.
            if (!this.is_csharp && is_user_type)
              continue;

            {
              // Classify by identifier and surrounding syntax.
              bool found = false;
              // The C#-specific checks below run only when the line does not start with '#' and
              // CodeFileFilter.c() returns true; otherwise the color switch decides.
              if (this.is_csharp && !hash_directive_checked && CodeFileFilter.c())
              {
                // Get the word.
                string identifier = identifier_span.GetText();

                // When this check passes, the case of the first character picks the tag: "value"
                // gets the keyword tag and "Value" gets the class tag. The continue then skips the
                // color switch.
                if (CodeFileFilter.k(identifier))
                {
                  if (char.IsLower(identifier[0]))
                  {
                    yield return new TagSpan<SpanClassificationTag>(identifier_span, this.keyword_tag);
                  }
                  else
                  {
                    yield return new TagSpan<SpanClassificationTag>(identifier_span, this.class_tag);
                  }
                  continue;
                }

                if (CodeFileFilter.l(identifier))
                {
                  yield return new TagSpan<SpanClassificationTag>(identifier_span, this.macro_tag);
                  continue;
                }

                // The neighbour checks apply only when the color data names no specific category;
                // a specific ColorID goes straight to the switch.
                if ((color.ColorID == default(VAColors) || color.ColorID == VAColors.C_Text || color.ColorID == VAColors.C_Undefined) &&
                    CodeFileFilter.b())
                {
                  found = false;

                  // Text changes may not yet have been applied to the document.
                  // Weed out some of the comments and other false positives.
                  for (int i = relative_position - 1; i >= 0; --i)
                  {
                    // Finds the first non-whitespace character before the identifier. ':' picks
                    // the macro tag and '[' picks the class tag. For example, in "[Obsolete]" the
                    // '[' makes Obsolete a class. An identifier at relative position 0 skips this
                    // loop.
                    if (!char.IsWhiteSpace(line_text_with_breaks[i]))
                    {
                      if (line_text_with_breaks[i] == ':')
                      {
                        yield return new TagSpan<SpanClassificationTag>(identifier_span, this.macro_tag);
                        found = true;
                      }
                      else if (line_text_with_breaks[i] == '[')
                      {
                        yield return new TagSpan<SpanClassificationTag>(identifier_span, this.class_tag);
                        found = true;
                      }
                      // Stops at the first non-whitespace character whether or not it matched, so
                      // only the nearest character matters.
                      break;
                    }
                  }
                  // A match here skips both the forward scan and the switch, so each span gets at
                  // most one category tag.
                  if (found)
                  {
                    continue;
                  }

                  int line_text_with_breaks_length = line_text_with_breaks.Length;
                  // Scans forward from the character after the identifier. In "Run (x)", the first
                  // non-whitespace character is '(', so Run gets the method tag.
                  for (int i = relative_position + identifier_span.Length; i < line_text_with_breaks_length; ++i)
                  {
                    if (!char.IsWhiteSpace(line_text_with_breaks[i]))
                    {
                      if (line_text_with_breaks[i] == '(')
                      {
                        yield return new TagSpan<SpanClassificationTag>(identifier_span, this.method_tag);
                        found = true;
                      }
                      break;
                    }
                  }
                  if (found)
                  {
                    continue;
                  }
                }
              }

              // Try a specific type.
              switch (color.ColorID)
              {
                // The color categories map one-to-one onto tags. Any other ColorID, including
                // C_Text and C_Undefined, adds no category tag.
                case VAColors.C_Keyword:
                  yield return new TagSpan<SpanClassificationTag>(identifier_span, this.keyword_tag);
                  break;
                case VAColors.C_Class:
                  yield return new TagSpan<SpanClassificationTag>(identifier_span, this.class_tag);
                  break;
                case VAColors.C_Macro:
                  yield return new TagSpan<SpanClassificationTag>(identifier_span, this.macro_tag);
                  break;
                case VAColors.C_Variable:
                  yield return new TagSpan<SpanClassificationTag>(identifier_span, this.variable_tag);
                  break;
                case VAColors.C_Function:
                  yield return new TagSpan<SpanClassificationTag>(identifier_span, this.method_tag);
                  break;
                case VAColors.C_EnumMember:
                  yield return new TagSpan<SpanClassificationTag>(identifier_span, this.enum_member_tag);
                  break;
                case VAColors.C_Namespace:
                  yield return new TagSpan<SpanClassificationTag>(identifier_span, this.namespace_tag);
                  break;
                default:
                  break;
              }
            }

          }
        }
      }
      finally
      {
        // Reset re-entrancy check.
        this.is_scanning = false;
      }
    }

    /// <summary>
    /// For example, a count of 2 drops to 1 with nothing released, and the next call drops it to 0
    /// and releases everything.
    /// </summary>
    public void Dispose()
    {
      int count = GetReferenceCount();
      SetReferenceCount(count - 1);
      if (GetReferenceCount() == 0)
      {
        Dispose(true);
      }
    }

    /// <summary>
    /// Nulling the tags before the aggregator is released means no further tag objects come from
    /// this instance after teardown.
    /// </summary>
    private void Dispose(bool disposing)
    {
      this.variable_tag = null;
      this.class_tag = null;
      this.keyword_tag = null;
      this.method_tag = null;
      this.macro_tag = null;
      this.enum_member_tag = null;
      this.namespace_tag = null;
      this.type_bold_tag = null;
      this.type_italic_tag = null;

      if (this.text_buffer != null)
      {
        this.text_buffer.ContentTypeChanged -= TextBuffer_ContentTypeChanged;
        // Removes whatever the buffer's property bag holds under this type's key.
        this.text_buffer.Properties.RemoveProperty(typeof(ClassificationTagger));
        this.text_buffer = null;
      }
      this.vs_text_buffer = null;

      // Disposes the aggregator before clearing the factory; SetAggregator can no longer create
      // one because text_buffer is now null.
      DisposeAggregator();
      this.aggregator_factory = null;

      // Unsubscribing from the shared service releases its references to this tagger.
      VaManagedService.Get().Settings.OnSettingsChanged -= Settings_OnSettingsChanged;
      VaManagedService.Get().OnReclassify -= VaManagedService_OnReclassify;
    }

    /// <summary>Handler for reclassification requests from VaManagedService.</summary>
    private void VaManagedService_OnReclassify(object sender, ReclassifyEventArgs e)
    {
      // Compares the adapter by reference, so only requests for this tagger's buffer trigger a
      // refresh. Once Dispose has cleared text_buffer, requests are ignored.
      if (this.text_buffer != null && e.VsTextBuffer == this.vs_text_buffer)
      {
        this.TagSnapshots(this.text_buffer.CurrentSnapshot);
      }
    }

    /// <summary>Handler for settings changes.</summary>
    private void Settings_OnSettingsChanged(object sender, EventArgs e)
    {
      // Stays the default category when font storage is unavailable, OpenCategory or GetFont
      // fails, an exception is thrown, or the face name matches no case.
      string italic_category = "vax_type_italic";
      ThreadHelper.ThrowIfNotOnUIThread("OnSettingsChanged");
      try
      {
        var font_and_color_storage = Package.GetGlobalService(typeof(SVsFontAndColorStorage)) as IVsFontAndColorStorage;
        if (font_and_color_storage != null)
        {
          // Get the text editor category.
          Guid TextEditor_guid = new Guid("A27B4E24-A735-4d1d-B8E7-9716E1E3D8E0");
          // Opens the category read-only with defaults loaded, so GetFont returns a face name even
          // if the user never changed the font.
          if (VSConstants.S_OK == font_and_color_storage.OpenCategory(ref TextEditor_guid, (uint)(__FCSTORAGEFLAGS.FCSF_READONLY | __FCSTORAGEFLAGS.FCSF_LOADDEFAULTS)))
          {
            // Passing a null LOGFONTW array requests only the FontInfo output in text_font[0].
            Microsoft.VisualStudio.Shell.Interop.LOGFONTW[] font_info = null;
            var text_font = new Microsoft.VisualStudio.Shell.Interop.FontInfo[1];
            if (VSConstants.S_OK == font_and_color_storage.GetFont(font_info, text_font))
            {
              // Face names are matched exactly and case-sensitively; each listed face selects its
              // own italic category, and any other face keeps the default.
              switch (text_font[0].bstrFaceName)
              {
                case "Cascadia Mono":
                  italic_category = "vax_type_italic_cascadia_mono";
                  break;
                case "Cascadia Mono ExtraLight":
                  italic_category = "vax_type_italic_cascadia_mono_extralight";
                  break;
                case "Cascadia Mono Light":
                  italic_category = "vax_type_italic_cascadia_mono_light";
                  break;
                case "Cascadia Mono SemiBold":
                  italic_category = "vax_type_italic_cascadia_mono_semibold";
                  break;
                case "Cascadia Mono SemiLight":
                  italic_category = "vax_type_italic_cascadia_mono_semilight";
                  break;
                case "Cascadia Code":
                  italic_category = "vax_type_italic_cascadia_code";
                  break;
                case "Cascadia Code ExtraLight":
                  italic_category = "vax_type_italic_cascadia_code_extralight";
                  break;
                case "Cascadia Code Light":
                  italic_category = "vax_type_italic_cascadia_code_light";
                  break;
                case "Cascadia Code SemiBold":
                  italic_category = "vax_type_italic_cascadia_code_semibold";
                  break;
                case "Cascadia Code SemiLight":
                  italic_category = "vax_type_italic_cascadia_code_semilight";
                  break;
                case "Cascadia Mono PL":
                  italic_category = "vax_type_italic_cascadia_mono_pl";
                  break;
                case "Cascadia Mono PL ExtraLight":
                  italic_category = "vax_type_italic_cascadia_mono_pl_extralight";
                  break;
                case "Cascadia Mono PL Light":
                  italic_category = "vax_type_italic_cascadia_mono_pl_light";
                  break;
                case "Cascadia Mono PL SemiBold":
                  italic_category = "vax_type_italic_cascadia_mono_pl_semibold";
                  break;
                case "Cascadia Mono PL SemiLight":
                  italic_category = "vax_type_italic_cascadia_mono_pl_semilight";
                  break;
                case "Cascadia Code PL":
                  italic_category = "vax_type_italic_cascadia_code_pl";
                  break;
                case "Cascadia Code PL ExtraLight":
                  italic_category = "vax_type_italic_cascadia_code_pl_extralight";
                  break;
                case "Cascadia Code PL Light":
                  italic_category = "vax_type_italic_cascadia_code_pl_light";
                  break;
                case "Cascadia Code PL SemiBold":
                  italic_category = "vax_type_italic_cascadia_code_pl_semibold";
                  break;
                case "Cascadia Code PL SemiLight":
                  italic_category = "vax_type_italic_cascadia_code_pl_semilight";
                  break;
                default:
                  break;
              }
            }

            // The category is closed only when OpenCategory succeeded and GetFont did not throw.
            font_and_color_storage.CloseCategory();
          }
        }
      }
      catch (Exception)
      {
      }

      // For example, switching from a listed face back to an unlisted one makes the default
      // category differ from the stored one, so the tag is rebuilt with the default.
      if (this.type_italic_category != italic_category)
      {
        var registry = this.weak_registry.Target as IClassificationTypeRegistryService;
        if (registry != null)
        {
          this.type_italic_category = italic_category;
          // Tags already handed out keep the previous instance; the TagsChanged raised below makes
          // the editor query again and pick up the new one.
          this.type_italic_tag = new SpanClassificationTag(registry.GetClassificationType(this.type_italic_category), -1, -1);
        }
      }

      // Settings update may enable or disable the service.
      if (this.text_buffer != null)
      {
        // Raised even when nothing changed, because the setting flags that GetTags checks may have
        // switched.
        this.TagSnapshots(this.text_buffer.CurrentSnapshot);
      }
    }

    private void TagSnapshots(ITextSnapshot snapshot)
    {
      // A span covering the whole snapshot makes the editor ask for tags anew everywhere.
      SnapshotSpan span = new SnapshotSpan(snapshot, new Span(0, snapshot.Length));
      EventHandler<SnapshotSpanEventArgs> handler = this.TagsChanged;
      // Copying the delegate into a local first means the invoke uses the same handler list that
      // passed the null check.
      if (handler != null) handler(this, new SnapshotSpanEventArgs(span));
    }

    /// <summary>Handler for buffer content type changes.</summary>
    private void TextBuffer_ContentTypeChanged(object sender, ContentTypeChangedEventArgs e)
    {
      // The aggregator must be disposed first because SetAggregator only creates one when the
      // field is null. If VaUtils.j rejects the new content type, the field stays null and GetTags
      // yields nothing.
      DisposeAggregator();
      SetAggregator();
    }

    /// <summary>Creates aggregator based on content type (language).</summary>
    private void SetAggregator()
    {
      // Requires aggregator_factory to be set whenever the other conditions hold.
      if (this.aggregator == null && this.text_buffer != null && VaUtils.j(this.text_buffer.ContentType))
      {
        this.aggregator = this.aggregator_factory.CreateTagAggregator<IClassificationTag>(this.text_buffer);
      }
    }

    private void DisposeAggregator()
    {
      if (this.aggregator != null)
      {
        // Disposing releases the aggregator's own hooks on the buffer before the reference is
        // dropped.
        this.aggregator.Dispose();
        this.aggregator = null;
      }
    }
  }

  /// <summary>Classification tag with a range.</summary>
  internal class SpanClassificationTag : ClassificationTag
  {
    /// <summary>
    /// Each instance in this file is created with -1 for both ends, and both setters are private,
    /// so the range is fixed after construction.
    /// </summary>
    private int range_start;
    private int range_end;

    public SpanClassificationTag(IClassificationType type, int range_start, int range_end)
        : base(type)
    {
      SetRangeStart(range_start);
      SetRangeEnd(range_end);
    }

    public int GetRangeStart()
    {
      return this.range_start;
    }

    private void SetRangeStart(int value)
    {
      this.range_start = value;
    }

    public int GetRangeEnd()
    {
      return this.range_end;
    }

    private void SetRangeEnd(int value)
    {
      this.range_end = value;
    }
  }
}
