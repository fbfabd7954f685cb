#region Using Directives
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Interface;

using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;

using System;
#endregion

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Model.Effects
{
    /// <summary>
    /// While an edit is active, the selected cells show the in-progress editor text instead of
    /// their stored values.
    /// </summary>
    public class CellEditEffect : ICellPresentEffect
    {
        #region Fields
        // The owning grid model.
        private EditTableGridModel _gridModel;

        // Internal value for the text selection.
        private string _selectText = string.Empty;
        #endregion
        #region Constructor
        public CellEditEffect(EditTableGridModel gridModel)
        {
            _gridModel = gridModel;
        }
        #endregion
        #region ICellPresentEffect
        /// <summary>
        /// Gets and sets the text that can be overridden for during edit screens.
        /// </summary>
        public string SelectText
        {
            get => _selectText;
            set
            {
                if (!Equals(_selectText, value))
                {
                    _selectText = value;
                    // Each real change redraws the whole grid so all selected cells show the new
                    // text.
                    _gridModel.InvalidateAll();
                }
            }
        }
        /// <summary>
        /// Called to apply a cell presentation effect.
        /// </summary>
        /// <param name="cellPresenter">The cell presenter to apply to.</param>
        public void Apply(ICellPresenter cellPresenter)
        {
            // Only text cells are overridden; header presenters pass through unchanged.
            CellPresenterCellText textPresenter = cellPresenter as CellPresenterCellText;
            if (textPresenter == null)
            {
                return;
            }

            // Don't update is the cell is not currently selected.
            IDataPresenter presenter = _gridModel.Presenter;
            // The effect covers the whole selection bounds, so every selected cell shows the
            // edited text, not only the cell being edited.
            if (!presenter.Selection.Bounds.Contains(cellPresenter.Column, cellPresenter.Row))
            {
                return;
            }

            // Ok, make the overide.
            textPresenter.CellText = _selectText;
        }
        #endregion
    }
}
