/*
 * Copies either the whole data view or the current selection to the clipboard as HTML. The
 * selection path builds a selection view of the data and compiles that, while the whole-view path
 * compiles the data view directly. Both paths use a new default ConfigurationHTML. The same HTML
 * string is placed as Unicode text and also passed to Functions.CopyHtmlToDataObject.
 */
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.Helper;
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Direct.Shared;
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Shared;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.Text;
using System.Windows;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Direct.Edit
{
    public class CmdActionCopyHTML : CmdActionBase
    {
        public CmdActionCopyHTML() : base()
        {
        }

        public override void Execute(ActionContext context, object objParams)
        {
            // Because this repeats CanExecute, a direct call with nothing to copy leaves the
            // clipboard as it is.
            if (!CanExecute(context, objParams))
            {
                return;
            }

            var paramStr = objParams.GetParameter<string>(string.Empty);
            // As in the plain copy, only the exact string "all" means the whole view.
            bool copyAll = paramStr == "all";
            var dataView = context.Document.DataView;
            var selection = context.Presenter.Selection;

            string htmlData;
            if(copyAll)
            {
                htmlData = dataView.CompileHTMLData(new ConfigurationHTML());
            }
            else
            {
                htmlData = selection.CreateSelectionView(dataView).CompileHTMLData(new ConfigurationHTML());
            }

            IDataObject data = new DataObject();
            // An empty HTML result still replaces the clipboard, with an empty data object.
            if (!string.IsNullOrEmpty(htmlData))
            {
                data.SetData(DataFormats.UnicodeText, htmlData, true);
                Functions.CopyHtmlToDataObject(data, htmlData);
            }
            ClipboardHelper.SetDataObjectSafe(data, true);

            this.RefreshClipboard = true;
        }

        public static bool CanExecute(ActionContext context, object objParams)
        {
            var paramStr = objParams.GetParameter<string>(string.Empty);
            bool copyAll = paramStr == "all";
            if (copyAll)
            {
                var dataView = context.Document.DataView;
                // Copying all requires at least one column and one row; otherwise a non-empty
                // selection is needed.
                return dataView.Columns.Count > 0 && dataView.Rows.Count > 0;
            }
            if (!context.Presenter.Selection.IsEmpty())
            {
                return true;
            }
            return false;
        }
    }
} 
