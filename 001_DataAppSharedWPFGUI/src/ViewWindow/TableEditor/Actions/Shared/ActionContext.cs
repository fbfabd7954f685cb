/*
 * Bundles the document and presenter that every action receives in Execute and CanExecute. Actions
 * reach the data view and undo broker through Document, and the selection, font size and grid
 * navigation through Presenter. Both references are set once in the constructor and are not
 * checked for null.
 */
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Shared;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Interface;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Shared
{
    public class ActionContext
    {
        #region Variables

        private readonly IDocument _document;
        private readonly IDataPresenter _presenter;

        #endregion

        //== PUBLIC

        #region Construction

        public ActionContext(IDocument document, IDataPresenter presenter)
        {
            this._document = document;
            this._presenter = presenter;
        }

        #endregion

        #region Methods

        #endregion

        #region Accessors

        public IDocument Document
        {
            get
            {
                return this._document;
            }
        }

        public IDataPresenter Presenter
        {
            get
            {
                return this._presenter;
            }
        }

        #endregion
    }
}
