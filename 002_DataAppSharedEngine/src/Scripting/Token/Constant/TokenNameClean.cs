/*
 * Names the System, Column and Row token roots and builds suffixed templates; for example,
 * MakeColumnTemplate("x") gives {Column.Name}_x.
 */
namespace DataApp.Shared.Engine.Scripting.Token.Constant
{
    public static class TokenNameClean
    {
        public const string ROOT_System = "System";

        public const string ROOT_Column = "Column";

        public const string ROOT_Row = "Row";

        public static string MakeRowTemplate(string suffix)
        {
            return "{" + ROOT_Row + ".Index}_" + suffix;
        }

        public static string MakeColumnTemplate(string suffix)
        {
            return "{" + ROOT_Column + ".Name}_" + suffix;
        }
    }
}
