// Stand-in for Crystal Reports (CrystalDecisions.Shared): the export format and the few shared
// types the project's reports name. Only PDF export exists here.
namespace CrystalDecisions.Shared
{
    public enum ExportFormatType
    {
        PortableDocFormat = 5
    }

    /// <summary>
    /// A report parameter as the typed report classes hand it out.
    /// </summary>
    public interface IParameterField
    {
        string Name { get; }

        /// <summary>
        /// The value last set, or null when none was set.
        /// </summary>
        object Value { get; }
    }

    /// <summary>
    /// Named only as a type (in a ToolboxBitmap attribute); it holds nothing.
    /// </summary>
    public class ExportOptions
    {
    }

    /// <summary>
    /// Named only as a parameter type of ICachedReport.GetCustomizedCacheKey; it holds nothing.
    /// </summary>
    public class RequestContext
    {
    }
}
