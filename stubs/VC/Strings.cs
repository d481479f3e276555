// Stand-in for the localized strings of the IDE's C++ package (Microsoft.VisualStudio.VC), which
// VsQIContentHelper.LocalizedStrings looks up by name in the loaded assemblies.
namespace Microsoft.VisualStudio.VC
{
  public static class Strings
  {
    public static string QuickInfo_MacroExpandsTo { get { return "Expands to:"; } }
    public static string QuickInfo_DocumentationSearch { get { return "Search documentation"; } }
    public static string QuickInfo_OnlineSearch { get { return "Search online"; } }
    public static string AdditionalOverloadPlural { get { return "+{0} overloads"; } }
    public static string AdditionalOverloadSingular { get { return "+{0} overload"; } }
  }
}
