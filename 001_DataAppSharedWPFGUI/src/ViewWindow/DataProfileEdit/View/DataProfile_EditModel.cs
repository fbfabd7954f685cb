/*
 * Holds the state of the panel that edits one DataProfile. The window model assigns the selected
 * profile to Format. The five lists supply the choices for the quote mode and for the open, close,
 * separator and escape delimiters.
 */
using DataApp.Shared.Engine.FormatList;
using DataApp.Shared.WPFGUI.Helper;
using DataApp.Shared.WPFGUI.ViewWindow.DataProfileEdit.Params;
using WelmeLio.Core.Common;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.TextTable.Shared;

namespace DataApp.Shared.WPFGUI.ViewWindow.DataProfileEdit.View
{
     public class DataProfile_EditModel : DataProfile_BaseModel
    {
        #region Constructor
        public DataProfile_EditModel()
        {
            Title = "Edit Data Profile";
            // The lists are built once here from DropDownLists and are exposed read-only, so
            // bindings see the same instances for the panel's whole lifetime.
            _listQuoteModes = new(DropDownLists.GetQuoteModes);
            _listDelimetersOpen = new(DropDownLists.GetDelimetersOpen);
            _listDelimetersClose = new(DropDownLists.GetDelimetersClose);
            _listDelimetersSeperate = new (DropDownLists.GetDelimetersSeperate);
            _listDelimetersEscape = new(DropDownLists.GetDelimetersEscape);
        }
        #endregion

        #region Edit
        private DataProfile _formatEdit;
        public DataProfile Format
        {
            get => _formatEdit;
            set
            {
                // The window model reassigns Format on each change of selection, and this check
                // raises PropertyChanged only when a different profile actually arrives.
                if (!Equals(_formatEdit, value))
                {
                    _formatEdit = value;
                    RaisePropertyChanged(nameof(Format));
                }
            }
        }


        private readonly ListEntryCollection<CSVQuoteMode> _listQuoteModes;
        public ListEntryCollection<CSVQuoteMode> QuoteModes => _listQuoteModes;

        private readonly ListEntryCollection<string> _listDelimetersOpen;
        public ListEntryCollection<string> DelimetersOpen => _listDelimetersOpen;
        private readonly ListEntryCollection<string> _listDelimetersClose;
        public ListEntryCollection<string> DelimetersClose => _listDelimetersClose;
        private readonly ListEntryCollection<string> _listDelimetersSeperate;
        public ListEntryCollection<string> DelimetersSeparate => _listDelimetersSeperate;
        private readonly ListEntryCollection<string> _listDelimetersEscape;
        public ListEntryCollection<string> DelimetersEscape => _listDelimetersEscape;

        #endregion
    }
}
