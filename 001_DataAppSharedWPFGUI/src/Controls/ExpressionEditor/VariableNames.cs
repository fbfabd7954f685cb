/*
 * Variable name strings for the expression editor. Note that Previous holds the text Prev, not
 * Previous.
 */
namespace DataApp.Shared.WPFGUI.Controls.ExpressionEditor
{
    public static class VariableNames
    {
        public const string Index = "Index";
        public const string Previous = "Prev";
        public const string Next = "Next";
    }
}
