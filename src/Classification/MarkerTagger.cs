/*
 * Shows highlight tags in an editor text buffer for markers that a shared service reports, and
 * declares the editor formats for a set of classification types. MarkerTagger listens to the
 * service's add and remove events and to edits of its buffer. On an add it turns a position,
 * optionally relative to a one-based line, into a tracking span and records a tag with that kind's
 * classification type. On a remove it drops tags by id, by kind inside a line range, or by kind
 * alone, and edits drop most tags they overlap. Closing the view unhooks all handlers, and the
 * exported format classes tell the editor how each classification type name is drawn.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Classification;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio.Text.Tagging;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Utilities;
using Microsoft.VisualStudio.Editor;
using DradaVia.VisualAssist.Interop;

namespace DradaVia.VisualAssist.Classification
{

/// <summary>
/// Tagger for one view and buffer pair; it keeps its tags in the base class's collection and
/// changes them only through CreateTagSpan and RemoveTagSpans.
/// </summary>
internal sealed class MarkerTagger
	: IntersectingTagger<MarkerTag>
{
	/// <summary>
	/// Builds the kind-to-classification table and then subscribes to the service, the buffer and
	/// the view, so the table is ready before any handler can run.
	/// </summary>
	internal MarkerTagger( ITextView view, ITextBuffer buffer, IClassificationTypeRegistryService registry, IVsEditorAdaptersFactoryService factory )
		: base( buffer )
	{
		textView = view;
		adaptersFactory = factory;
		// The adapter may not exist yet at this point; both service handlers retry the lookup when
		// this field is still null.
		vsTextView = factory.GetViewAdapter( view );
		textBuffer = buffer;
		// Holds only the eight kinds that OnMarkerAdded tags, so a lookup there never misses for a
		// kind that reaches it.
		classificationTypes = new System.Collections.Generic.Dictionary<MarkerKind, IClassificationType>();
		classificationTypes[ MarkerKind.BraceMatching ] = registry.GetClassificationType( "vax_type_brace_matching" );
		classificationTypes[ MarkerKind.BraceError ] = registry.GetClassificationType( "vax_type_brace_error" );
		classificationTypes[ MarkerKind.FindReference ] = registry.GetClassificationType( "vax_type_find_ref" );
		classificationTypes[ MarkerKind.FindReferenceModified ] = registry.GetClassificationType( "vax_type_find_ref_modified" );
		// The Alt kinds share classification names with their plain kinds, so they look alike on
		// screen but keep a separate kind value that removal by kind can target on its own.
		classificationTypes[ MarkerKind.FindReferenceAlt ] = registry.GetClassificationType( "vax_type_find_ref" );
		classificationTypes[ MarkerKind.FindReferenceModifiedAlt ] = registry.GetClassificationType( "vax_type_find_ref_modified" );
		classificationTypes[ MarkerKind.FindResult ] = registry.GetClassificationType( "vax_type_find_result" );
		classificationTypes[ MarkerKind.Hashtag ] = registry.GetClassificationType( "vax_type_hashtag" );
		// These events are raised for markers in every view, so each handler first checks that the
		// marker belongs to this tagger's view.
		VaManagedService.Get().MarkerAdded += new System.EventHandler<MarkerAddedEventArgs>(OnMarkerAdded);
		VaManagedService.Get().MarkerRemoved += new System.EventHandler<MarkerRemovedEventArgs>(OnMarkerRemoved);
		textBuffer.Changed += new System.EventHandler<TextContentChangedEventArgs>(OnBufferChanged);
		// Closing the view is the only path shown that calls Detach and releases the
		// subscriptions.
		textView.Closed += new System.EventHandler(this.OnViewClosed);
	}

	#region VARIABLES

	/// <summary>
	/// Editor-side view, kept so the adapter can be looked up again and so the Closed handler can
	/// be removed.
	/// </summary>
	private ITextView textView;
	/// <summary>
	/// Adapter for the view, compared by reference with the view carried in each service event.
	/// </summary>
	private IVsTextView vsTextView;

	/// <summary>
	/// Buffer whose edits are watched and whose current snapshot positions new tags; set to null
	/// once detached.
	/// </summary>
	private ITextBuffer textBuffer;

	/// <summary>
	/// Maps each tagged marker kind to the classification type that decides how its tag is drawn.
	/// </summary>
	private IDictionary<MarkerKind, IClassificationType> classificationTypes;
	/// <summary>
	/// Used to fetch the view adapter on demand when it was not available earlier.
	/// </summary>
	private IVsEditorAdaptersFactoryService adaptersFactory;

	#endregion

	private void OnViewClosed( object sender, System.EventArgs args )
	{
		// After this runs, the tagger holds no references to the view, buffer or table and gets no
		// further events.
		Detach();
	}

	private void Detach()
	{
		// The null checks let Detach run more than once without unhooking the same handler twice.
		if ( textBuffer != null )
		{
			textBuffer.Changed -= new System.EventHandler<TextContentChangedEventArgs>(OnBufferChanged);
			textBuffer = null;
		}

		// Removing a freshly built delegate works because delegates compare equal when they share
		// target and method.
		VaManagedService.Get().MarkerAdded -= new System.EventHandler<MarkerAddedEventArgs>(OnMarkerAdded);
		VaManagedService.Get().MarkerRemoved -= new System.EventHandler<MarkerRemovedEventArgs>(OnMarkerRemoved);

		classificationTypes = null;

		if ( textView != null )
		{
			textView.Closed -= new System.EventHandler(this.OnViewClosed);
			textView = null;
		}

		vsTextView = null;
		adaptersFactory = null;
	}

	/// <summary>
	/// Drops tags that an edit touches, so stale highlights vanish as soon as the text under them
	/// changes.
	/// </summary>
	private void OnBufferChanged( object sender, TextContentChangedEventArgs args )
	{
		// Each change is tested on its own, and every change's old span is expressed in the
		// positions of the snapshot before the edit.
		foreach ( ITextChange change in args.Changes )
		{
			// The filter object carries this change's span and before-snapshot into the predicate
			// that RemoveTagSpans calls for each tag.
			ChangeFilter filter = new ChangeFilter();
			filter.OldSpan = change.OldSpan;
			filter.BeforeSnapshot = args.Before;
			// The predicate returns true for tags to remove; a pure insertion at a tag's start,
			// such as text typed at 10 for a tag over 10..15, has an empty old span 10..10, fails
			// the test and keeps the tag.
			RemoveTagSpans( ( s ) => {
				MarkerTag tag = s.Tag;
				// Find-result and hashtag tags are never removed by edits. They stay until the
				// service removes them.
				if ( tag.b() == (int)MarkerKind.FindResult || tag.b() == (int)MarkerKind.Hashtag )
				{
					return false;
				}
				// Mapping the tracking span back to the before-snapshot puts tag and edit in the
				// same coordinates; mapping to the current snapshot would shift positions that
				// follow earlier changes.
				SnapshotSpan tagSpan = s.Span.GetSpan( filter.BeforeSnapshot );
				// A tag is dropped when the edit overlaps it: it starts before the tag's end and
				// reaches past its start. For a tag over 10..15, a typed character at 12 removes
				// it, and so does an edit running from 8 to 14. An edit starting at 15 does not.
				if ( filter.OldSpan.Start < tagSpan.End.Position && filter.OldSpan.End > tagSpan.Start.Position )
				{
					return true;
				}
				return false;
			} );
		}
	}

	/// <summary>
	/// Returns the base class's intersection unchanged.
	/// </summary>
	protected override SnapshotSpan? GetTaggedIntersection( SnapshotSpan span, SnapshotSpan tag_span, MarkerTag tag )
	{
		return base.GetTaggedIntersection( span, tag_span, tag );
	}

	/// <summary>
	/// Removes tags for a marker the service has dropped, picking one of three matching rules from
	/// which fields of the event are not -1.
	/// </summary>
	private void OnMarkerRemoved( object sender, MarkerRemovedEventArgs args )
	{
		MarkerRemovalFilter filter = new MarkerRemovalFilter();
		filter.RemovedArgs = args;
		// Retry the adapter lookup in case it was not available when the tagger was built.
		if ( vsTextView == null )
		{
			vsTextView = adaptersFactory.GetViewAdapter( textView );
		}

		// Events for other views are ignored, so one view's removals never clear another view's
		// tags.
		if ( vsTextView != args.VsTextView )
		{
			return;
		}

		// An id other than -1 wins over any line range or kind; only tags whose a() equals that id
		// are removed.
		if ( filter.RemovedArgs.MarkerId != -1 )
		{
			RemoveTagSpans( (s) => s.Tag.a() == filter.RemovedArgs.MarkerId );
		}
		else if ( filter.RemovedArgs.LineStart != -1 && filter.RemovedArgs.LineEnd != -1 )
		{
			// With both line bounds set, a tag is removed only when its b() equals the event's
			// type and it shares at least one character with the line range.
			RemoveTagSpans( delegate( TrackingTagSpan<MarkerTag> s )
			{
				if ( s.Tag.b() != filter.RemovedArgs.MarkerType )
				{
					return false;
				}
				// Uses the current snapshot because the line numbers in the event describe the
				// text as it is now.
				var t_textSnapshot = s.Span.TextBuffer.CurrentSnapshot;
				// Line numbers are used as zero-based here, while OnMarkerAdded subtracts one from
				// its line before looking it up.
				var t_start = t_textSnapshot.GetLineFromLineNumber(filter.RemovedArgs.LineStart).Start;
				var t_end = t_textSnapshot.GetLineFromLineNumber(filter.RemovedArgs.LineEnd).End;
				// The range runs from the first line's start to the last line's end without its
				// line break; for lines starting at 40 and ending at 75 the span is 40 with length
				// 35.
				var t_span = new Span(t_start.Position, t_end.Position - t_start.Position);
				var t_intersection = s.Span.GetSpan(t_textSnapshot).OverlapsWith(t_span);
				return t_intersection;
			}
			);
		}
		else
		{
			// With no id and no full line range, every tag whose b() matches the type is removed,
			// whatever its position.
			RemoveTagSpans( (s) => { return s.Tag.b() == filter.RemovedArgs.MarkerType; } );
		}
	}

	/// <summary>
	/// Creates a tag for a marker the service reports for this view, for the eight kinds listed in
	/// the first case group.
	/// </summary>
	private void OnMarkerAdded( object sender, MarkerAddedEventArgs args )
	{
		if ( vsTextView == null )
		{
			vsTextView = adaptersFactory.GetViewAdapter( textView );
		}

		// Markers for any other view are skipped here, as in OnMarkerRemoved.
		if ( vsTextView != args.VsTextView )
		{
			return;
		}

		// The raw type is cast straight to the enum; a value outside the listed cases matches no
		// case and the switch does nothing.
		MarkerKind kind = (MarkerKind)args.MarkerType;

		switch ( kind )
		{

		case MarkerKind.BraceMatching:
		case MarkerKind.BraceError:
		case MarkerKind.FindReference:
		case MarkerKind.FindReferenceModified:
		case MarkerKind.FindReferenceAlt:
		case MarkerKind.FindReferenceModifiedAlt:
		case MarkerKind.FindResult:
		case MarkerKind.Hashtag:
		{
			// When Line is -1, Pos is an absolute offset in the buffer; otherwise Pos is an offset
			// within the one-based line given by Line.
			int position = args.Pos;
			if ( args.Line != -1 )
			{
				try
				{
					int lineStart = textBuffer.CurrentSnapshot.GetLineFromLineNumber( args.Line - 1 ).Start.Position;
					position += lineStart;
				}
				catch ( System.Exception ) // No, they don't get highlighted, not worth warning
				{
					// Leaving the switch here means a marker on a line that does not exist gets no
					// tag.
					break;
				}
			}

			// A marker running past the end is dropped whole rather than clipped; in a
			// 100-character buffer, position 98 with length 5 needs 103 and is skipped.
			if ( textBuffer.CurrentSnapshot.Length < position + args.Length )
			{
				return;
			}

			try
			{
				// EdgeExclusive keeps text typed at either edge outside the span, so the tag
				// slides with insertions at its boundaries instead of growing.
				ITrackingSpan trackingSpan = textBuffer.CurrentSnapshot.CreateTrackingSpan( position, args.Length, SpanTrackingMode.EdgeExclusive );
				// The table lookup cannot miss, since every kind in this case group was added in
				// the constructor.
				CreateTagSpan( trackingSpan, new MarkerTag( classificationTypes[ kind ], args.MarkerType, args.MarkerId ) );
			}
			catch ( System.Exception ex )
			{
				// Any failure while creating the tag is logged with its message and stack trace
				// and otherwise ignored, so no tag is added for that marker.
				string message = "ERROR: VaMef Exception Caught (Tag:OMA):\n" + ex.Message + "\nCallstack:\n" + ex.StackTrace + "\n";
				VaManagedService.Get().WriteToLog( message );
			}
			break;
		}

		// These kinds are reported by the service but never tagged by this tagger.
		case MarkerKind.SyntaxError:
		case MarkerKind.IgnoredSecond:
		case MarkerKind.IgnoredThird:
			break;

		}
	}

	#region INNER CLASSES

	/// <summary>
	/// Holds the values of one buffer change for the removal predicate, one instance per change.
	/// </summary>
	private sealed class ChangeFilter
	{
		public ChangeFilter() {}
		public ITextSnapshot BeforeSnapshot;
		public Span OldSpan;
	}

	/// <summary>
	/// Holds the removal event so each of the three predicates in OnMarkerRemoved can read it.
	/// </summary>
	private sealed class MarkerRemovalFilter
	{
		public MarkerRemovalFilter() {}
		public MarkerRemovedEventArgs RemovedArgs;
	}

	#endregion
}

#region EditorFormats

/// <summary>
/// Italic-only format for the classification type named in its attribute; UserVisible(false) keeps
/// it out of the Fonts and Colors list, and the Order attribute places it after high-priority
/// formats so it wins where they overlap.
/// </summary>
[Microsoft.VisualStudio.Utilities.Name("vax_format_italic")]
[Microsoft.VisualStudio.Text.Classification.UserVisible(false)]
[Microsoft.VisualStudio.Utilities.Order(After = "High Priority")]
[ClassificationType(ClassificationTypeNames = "vax_type_italic")]
[Export(typeof(EditorFormatDefinition))]
internal sealed class ItalicFormat
	: ClassificationFormatDefinition
{
	internal ItalicFormat()
	{
		IsItalic = true;
	}
}

/// <summary>
/// Same hidden italic format, but also setting a specific oblique typeface; the formats that follow
/// repeat this pattern, each pairing one classification type with one typeface name.
/// </summary>
[Microsoft.VisualStudio.Utilities.Name("vax_format_italic_cascadia_mono")]
[Microsoft.VisualStudio.Text.Classification.UserVisible(false)]
[Microsoft.VisualStudio.Utilities.Order(After = "High Priority")]
[ClassificationType(ClassificationTypeNames = "vax_type_italic_cascadia_mono")]
[Export(typeof(EditorFormatDefinition))]
internal sealed class ItalicCascadiaMonoFormat
	: ClassificationFormatDefinition
{
	internal ItalicCascadiaMonoFormat()
	{
		IsItalic = true;
		FontTypeface = new System.Windows.Media.Typeface("Cascadia Mono Oblique");
	}
}

/// <summary>
/// Typeface variant of the same italic pattern; the type name and typeface name change together, so
/// a new variant needs both.
/// </summary>
[Microsoft.VisualStudio.Utilities.Name("vax_format_italic_cascadia_mono_extralight")]
[Microsoft.VisualStudio.Text.Classification.UserVisible(false)]
[Microsoft.VisualStudio.Utilities.Order(After = "High Priority")]
[ClassificationType(ClassificationTypeNames = "vax_type_italic_cascadia_mono_extralight")]
[Export(typeof(EditorFormatDefinition))]
internal sealed class ItalicCascadiaMonoExtraLightFormat
	: ClassificationFormatDefinition
{
	internal ItalicCascadiaMonoExtraLightFormat()
	{
		IsItalic = true;
		FontTypeface = new System.Windows.Media.Typeface("Cascadia Mono ExtraLight Oblique");
	}
}

[Microsoft.VisualStudio.Utilities.Name("vax_format_italic_cascadia_mono_light")]
[Microsoft.VisualStudio.Text.Classification.UserVisible(false)]
[Microsoft.VisualStudio.Utilities.Order(After = "High Priority")]
[ClassificationType(ClassificationTypeNames = "vax_type_italic_cascadia_mono_light")]
[Export(typeof(EditorFormatDefinition))]
internal sealed class ItalicCascadiaMonoLightFormat
	: ClassificationFormatDefinition
{
	internal ItalicCascadiaMonoLightFormat()
	{
		IsItalic = true;
		FontTypeface = new System.Windows.Media.Typeface("Cascadia Mono Light Oblique");
	}
}

[Microsoft.VisualStudio.Utilities.Name("vax_format_italic_cascadia_mono_semibold")]
[Microsoft.VisualStudio.Text.Classification.UserVisible(false)]
[Microsoft.VisualStudio.Utilities.Order(After = "High Priority")]
[ClassificationType(ClassificationTypeNames = "vax_type_italic_cascadia_mono_semibold")]
[Export(typeof(EditorFormatDefinition))]
internal sealed class ItalicCascadiaMonoSemiBoldFormat
	: ClassificationFormatDefinition
{
	internal ItalicCascadiaMonoSemiBoldFormat()
	{
		IsItalic = true;
		FontTypeface = new System.Windows.Media.Typeface("Cascadia Mono SemiBold Oblique");
	}
}


[Microsoft.VisualStudio.Utilities.Name("vax_format_italic_cascadia_mono_semilight")]
[Microsoft.VisualStudio.Text.Classification.UserVisible(false)]
[Microsoft.VisualStudio.Utilities.Order(After = "High Priority")]
[ClassificationType(ClassificationTypeNames = "vax_type_italic_cascadia_mono_semilight")]
[Export(typeof(EditorFormatDefinition))]
internal sealed class ItalicCascadiaMonoSemiLightFormat
	: ClassificationFormatDefinition
{
	internal ItalicCascadiaMonoSemiLightFormat()
	{
		IsItalic = true;
		FontTypeface = new System.Windows.Media.Typeface("Cascadia Mono SemiLight Oblique");
	}
}


/// <summary>
/// Starts the second family of italic typeface formats, built exactly like the previous group.
/// </summary>
[Microsoft.VisualStudio.Utilities.Name("vax_format_italic_cascadia_code")]
[Microsoft.VisualStudio.Text.Classification.UserVisible(false)]
[Microsoft.VisualStudio.Utilities.Order(After = "High Priority")]
[ClassificationType(ClassificationTypeNames = "vax_type_italic_cascadia_code")]
[Export(typeof(EditorFormatDefinition))]
internal sealed class ItalicCascadiaCodeFormat
	: ClassificationFormatDefinition
{
	internal ItalicCascadiaCodeFormat()
	{
		IsItalic = true;
		FontTypeface = new System.Windows.Media.Typeface("Cascadia Code Oblique");
	}
}

[Microsoft.VisualStudio.Utilities.Name("vax_format_italic_cascadia_code_extralight")]
[Microsoft.VisualStudio.Text.Classification.UserVisible(false)]
[Microsoft.VisualStudio.Utilities.Order(After = "High Priority")]
[ClassificationType(ClassificationTypeNames = "vax_type_italic_cascadia_code_extralight")]
[Export(typeof(EditorFormatDefinition))]
internal sealed class ItalicCascadiaCodeExtraLightFormat
	: ClassificationFormatDefinition
{
	internal ItalicCascadiaCodeExtraLightFormat()
	{
		IsItalic = true;
		FontTypeface = new System.Windows.Media.Typeface("Cascadia Code ExtraLight Oblique");
	}
}

[Microsoft.VisualStudio.Utilities.Name("vax_format_italic_cascadia_code_light")]
[Microsoft.VisualStudio.Text.Classification.UserVisible(false)]
[Microsoft.VisualStudio.Utilities.Order(After = "High Priority")]
[ClassificationType(ClassificationTypeNames = "vax_type_italic_cascadia_code_light")]
[Export(typeof(EditorFormatDefinition))]
internal sealed class ItalicCascadiaCodeLightFormat
	: ClassificationFormatDefinition
{
	internal ItalicCascadiaCodeLightFormat()
	{
		IsItalic = true;
		FontTypeface = new System.Windows.Media.Typeface("Cascadia Code Light Oblique");
	}
}

[Microsoft.VisualStudio.Utilities.Name("vax_format_italic_cascadia_code_semibold")]
[Microsoft.VisualStudio.Text.Classification.UserVisible(false)]
[Microsoft.VisualStudio.Utilities.Order(After = "High Priority")]
[ClassificationType(ClassificationTypeNames = "vax_type_italic_cascadia_code_semibold")]
[Export(typeof(EditorFormatDefinition))]
internal sealed class ItalicCascadiaCodeSemiBoldFormat
	: ClassificationFormatDefinition
{
	internal ItalicCascadiaCodeSemiBoldFormat()
	{
		IsItalic = true;
		FontTypeface = new System.Windows.Media.Typeface("Cascadia Code SemiBold Oblique");
	}
}


[Microsoft.VisualStudio.Utilities.Name("vax_format_italic_cascadia_code_semilight")]
[Microsoft.VisualStudio.Text.Classification.UserVisible(false)]
[Microsoft.VisualStudio.Utilities.Order(After = "High Priority")]
[ClassificationType(ClassificationTypeNames = "vax_type_italic_cascadia_code_semilight")]
[Export(typeof(EditorFormatDefinition))]
internal sealed class ItalicCascadiaCodeSemiLightFormat
	: ClassificationFormatDefinition
{
	internal ItalicCascadiaCodeSemiLightFormat()
	{
		IsItalic = true;
		FontTypeface = new System.Windows.Media.Typeface("Cascadia Code SemiLight Oblique");
	}
}

/// <summary>
/// Starts the third family of italic typeface formats, with the same attributes and only the names
/// changed.
/// </summary>
[Microsoft.VisualStudio.Utilities.Name("vax_format_italic_cascadia_mono_pl")]
[Microsoft.VisualStudio.Text.Classification.UserVisible(false)]
[Microsoft.VisualStudio.Utilities.Order(After = "High Priority")]
[ClassificationType(ClassificationTypeNames = "vax_type_italic_cascadia_mono_pl")]
[Export(typeof(EditorFormatDefinition))]
internal sealed class ItalicCascadiaMonoPLFormat
	: ClassificationFormatDefinition
{
	internal ItalicCascadiaMonoPLFormat()
	{
		IsItalic = true;
		FontTypeface = new System.Windows.Media.Typeface("Cascadia Mono PL Oblique");
	}
}


[Microsoft.VisualStudio.Utilities.Name("vax_format_italic_cascadia_mono_pl_extralight")]
[Microsoft.VisualStudio.Text.Classification.UserVisible(false)]
[Microsoft.VisualStudio.Utilities.Order(After = "High Priority")]
[ClassificationType(ClassificationTypeNames = "vax_type_italic_cascadia_mono_pl_extralight")]
[Export(typeof(EditorFormatDefinition))]
internal sealed class ItalicCascadiaMonoPLExtraLightFormat
	: ClassificationFormatDefinition
{
	internal ItalicCascadiaMonoPLExtraLightFormat()
	{
		IsItalic = true;
		FontTypeface = new System.Windows.Media.Typeface("Cascadia Mono PL ExtraLight Oblique");
	}
}

[Microsoft.VisualStudio.Utilities.Name("vax_format_italic_cascadia_mono_pl_light")]
[Microsoft.VisualStudio.Text.Classification.UserVisible(false)]
[Microsoft.VisualStudio.Utilities.Order(After = "High Priority")]
[ClassificationType(ClassificationTypeNames = "vax_type_italic_cascadia_mono_pl_light")]
[Export(typeof(EditorFormatDefinition))]
internal sealed class ItalicCascadiaMonoPLLightFormat
	: ClassificationFormatDefinition
{
	internal ItalicCascadiaMonoPLLightFormat()
	{
		IsItalic = true;
		FontTypeface = new System.Windows.Media.Typeface("Cascadia Mono PL Light Oblique");
	}
}

[Microsoft.VisualStudio.Utilities.Name("vax_format_italic_cascadia_mono_pl_semibold")]
[Microsoft.VisualStudio.Text.Classification.UserVisible(false)]
[Microsoft.VisualStudio.Utilities.Order(After = "High Priority")]
[ClassificationType(ClassificationTypeNames = "vax_type_italic_cascadia_mono_pl_semibold")]
[Export(typeof(EditorFormatDefinition))]
internal sealed class ItalicCascadiaMonoPLSemiBoldFormat
	: ClassificationFormatDefinition
{
	internal ItalicCascadiaMonoPLSemiBoldFormat()
	{
		IsItalic = true;
		FontTypeface = new System.Windows.Media.Typeface("Cascadia Mono PL SemiBold Oblique");
	}
}

[Microsoft.VisualStudio.Utilities.Name("vax_format_italic_cascadia_mono_pl_semilight")]
[Microsoft.VisualStudio.Text.Classification.UserVisible(false)]
[Microsoft.VisualStudio.Utilities.Order(After = "High Priority")]
[ClassificationType(ClassificationTypeNames = "vax_type_italic_cascadia_mono_pl_semilight")]
[Export(typeof(EditorFormatDefinition))]
internal sealed class ItalicCascadiaMonoPLSemiLightFormat
	: ClassificationFormatDefinition
{
	internal ItalicCascadiaMonoPLSemiLightFormat()
	{
		IsItalic = true;
		FontTypeface = new System.Windows.Media.Typeface("Cascadia Mono PL SemiLight Oblique");
	}
}


/// <summary>
/// Starts the fourth family of italic typeface formats, with the same attributes and only the names
/// changed.
/// </summary>
[Microsoft.VisualStudio.Utilities.Name("vax_format_italic_cascadia_code_pl")]
[Microsoft.VisualStudio.Text.Classification.UserVisible(false)]
[Microsoft.VisualStudio.Utilities.Order(After = "High Priority")]
[ClassificationType(ClassificationTypeNames = "vax_type_italic_cascadia_code_pl")]
[Export(typeof(EditorFormatDefinition))]
internal sealed class ItalicCascadiaCodePLFormat
	: ClassificationFormatDefinition
{
	internal ItalicCascadiaCodePLFormat()
	{
		IsItalic = true;
		FontTypeface = new System.Windows.Media.Typeface("Cascadia Code PL Oblique");
	}
}


[Microsoft.VisualStudio.Utilities.Name("vax_format_italic_cascadia_code_pl_extralight")]
[Microsoft.VisualStudio.Text.Classification.UserVisible(false)]
[Microsoft.VisualStudio.Utilities.Order(After = "High Priority")]
[ClassificationType(ClassificationTypeNames = "vax_type_italic_cascadia_code_pl_extralight")]
[Export(typeof(EditorFormatDefinition))]
internal sealed class ItalicCascadiaCodePLExtraLightFormat
	: ClassificationFormatDefinition
{
	internal ItalicCascadiaCodePLExtraLightFormat()
	{
		IsItalic = true;
		FontTypeface = new System.Windows.Media.Typeface("Cascadia Code PL ExtraLight Oblique");
	}
}

[Microsoft.VisualStudio.Utilities.Name("vax_format_italic_cascadia_code_pl_light")]
[Microsoft.VisualStudio.Text.Classification.UserVisible(false)]
[Microsoft.VisualStudio.Utilities.Order(After = "High Priority")]
[ClassificationType(ClassificationTypeNames = "vax_type_italic_cascadia_code_pl_light")]
[Export(typeof(EditorFormatDefinition))]
internal sealed class ItalicCascadiaCodePLLightFormat
	: ClassificationFormatDefinition
{
	internal ItalicCascadiaCodePLLightFormat()
	{
		IsItalic = true;
		FontTypeface = new System.Windows.Media.Typeface("Cascadia Code PL Light Oblique");
	}
}

[Microsoft.VisualStudio.Utilities.Name("vax_format_italic_cascadia_code_pl_semibold")]
[Microsoft.VisualStudio.Text.Classification.UserVisible(false)]
[Microsoft.VisualStudio.Utilities.Order(After = "High Priority")]
[ClassificationType(ClassificationTypeNames = "vax_type_italic_cascadia_code_pl_semibold")]
[Export(typeof(EditorFormatDefinition))]
internal sealed class ItalicCascadiaCodePLSemiBoldFormat
	: ClassificationFormatDefinition
{
	internal ItalicCascadiaCodePLSemiBoldFormat()
	{
		IsItalic = true;
		FontTypeface = new System.Windows.Media.Typeface("Cascadia Code PL SemiBold Oblique");
	}
}

[Microsoft.VisualStudio.Utilities.Name("vax_format_italic_cascadia_code_pl_semilight")]
[Microsoft.VisualStudio.Text.Classification.UserVisible(false)]
[Microsoft.VisualStudio.Utilities.Order(After = "High Priority")]
[ClassificationType(ClassificationTypeNames = "vax_type_italic_cascadia_code_pl_semilight")]
[Export(typeof(EditorFormatDefinition))]
internal sealed class ItalicCascadiaCodePLSemiLightFormat
	: ClassificationFormatDefinition
{
	internal ItalicCascadiaCodePLSemiLightFormat()
	{
		IsItalic = true;
		FontTypeface = new System.Windows.Media.Typeface("Cascadia Code PL SemiLight Oblique");
	}
}

/// <summary>
/// Hidden bold format, ordered like the italic formats so it applies over high-priority
/// classifications.
/// </summary>
[Microsoft.VisualStudio.Utilities.Name("vax_format_bold")]
[Microsoft.VisualStudio.Text.Classification.UserVisible(false)]
[Microsoft.VisualStudio.Utilities.Order(After = "High Priority")]
[ClassificationType(ClassificationTypeNames = "vax_type_bold")]
[Export(typeof(EditorFormatDefinition))]
internal sealed class BoldFormat
	: ClassificationFormatDefinition
{
	internal BoldFormat()
	{
		IsBold = true;
	}
}

/// <summary>
/// Hidden format ordered after default priority, which hides the text it covers.
/// </summary>
[Microsoft.VisualStudio.Utilities.Name("vax_format_transparent")]
[Microsoft.VisualStudio.Text.Classification.UserVisible(false)]
[Microsoft.VisualStudio.Utilities.Order(After = "Default Priority")]
[ClassificationType(ClassificationTypeNames = "vax_type_transparent")]
[Export(typeof(EditorFormatDefinition))]
internal sealed class TransparentFormat
	: ClassificationFormatDefinition
{
	internal TransparentFormat()
	{
		// Both opacities are set to a tiny positive value rather than zero, so text and background
		// under this type are drawn nearly invisible.
		BackgroundOpacity = 0.00000001;
		ForegroundOpacity = 0.00000001;
	}
}

/// <summary>
/// User-visible format, listed in Fonts and Colors under its display name, ordered after
/// formal-language classifications and before the MarkerPlaceholder entry.
/// </summary>
[Microsoft.VisualStudio.Utilities.Name("VA Variable")]
[Microsoft.VisualStudio.Utilities.Order( After = "Formal Language Priority", Before = "MarkerPlaceholder" )]
[ClassificationType( ClassificationTypeNames = "vax_type_var" )]
[Export( typeof( EditorFormatDefinition ) )]
[UserVisible( true )]
internal sealed class VariableFormat
	: ClassificationFormatDefinition
{
	internal VariableFormat()
	{
		DisplayName = "VA Variable";
		// Default foreground is RGB 0, 0, 128, a dark blue that the user can change because the
		// format is visible.
		ForegroundColor = System.Windows.Media.Color.FromRgb( 0x00, 0x00, 0x80 );
	}
}

/// <summary>
/// Hidden counterpart of the variable format, ordered before default priority and given the same
/// default colour.
/// </summary>
[Microsoft.VisualStudio.Utilities.Name("VA Variable (tooltip)")]
[Microsoft.VisualStudio.Utilities.Order(Before = "Default Priority")]
[ClassificationType(ClassificationTypeNames = "vax_type_var_tt")]
[Export(typeof(EditorFormatDefinition))]
[UserVisible(false)]
internal sealed class VariableTooltipFormat
	: ClassificationFormatDefinition
{
	internal VariableTooltipFormat()
	{
		DisplayName = "VA Variable (tooltip)";
		ForegroundColor = System.Windows.Media.Color.FromRgb( 0x00, 0x00, 0x80 );
	}
}

#endregion

}
