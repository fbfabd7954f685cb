/*
 * Holds a column's Index and Name for token templates to read.
 */
namespace DataApp.Shared.Engine.Scripting.Token.Model
{
    public class ColumnPresenter
    {
        public int Index { get; set; }

        public string Name { get; set; }
    }
}
