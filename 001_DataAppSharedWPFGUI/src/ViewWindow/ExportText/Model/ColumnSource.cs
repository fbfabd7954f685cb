/*
 * Pairs a column's display name with its numeric ID; both are set once in the constructor and
 * exposed read-only.
 */
namespace DataApp.Shared.WPFGUI.ViewWindow.ExportText.Model
{
    public class ColumnSource
    {
        private readonly string _name;
        private readonly uint _id;


        public ColumnSource(string strName, uint id)
        {
            this._name = strName;
            this._id = id;
        }


        public string Name
        {
            get { return _name; }
        }

        public uint ColumnID
        {
            get { return _id; }
        }
    }
}
