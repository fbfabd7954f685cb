/*
 * Declares settable delimited-text settings: field open, close and separator strings, an escape
 * character string, and flags for always surrounding fields and for a header first row.
 */
namespace DataApp.Shared.Engine.FormatList.Interface
{
    public interface IDelimeterDescriptor
    {
        string FieldOpen { get; set; }
        string FieldClose { get; set; }
        string FieldSeparate { get; set; }
        string EscapeCharacter { get; set; }
        bool AlwaysSurround { get; set; }
        bool FirstRowHeader { get; set; }
    }
}
