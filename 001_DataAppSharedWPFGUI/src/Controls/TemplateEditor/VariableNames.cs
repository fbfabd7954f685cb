/*
 * The same three variable name strings as the expression editor's, kept as a separate type in this
 * namespace.
 */
namespace DataApp.Shared.WPFGUI.Controls.TemplateEditor
{
    public static class VariableNames
    {
        public const string Index = "Index";
        public const string Previous = "Prev";
        public const string Next = "Next";
    }
}
