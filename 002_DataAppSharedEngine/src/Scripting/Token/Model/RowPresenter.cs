/*
 * Holds the current row Index for token templates to read.
 */
namespace DataApp.Shared.Engine.Scripting.Token.Model
{
    public class RowPresenter
    {
        public int Index { get; set; }
    }
}
