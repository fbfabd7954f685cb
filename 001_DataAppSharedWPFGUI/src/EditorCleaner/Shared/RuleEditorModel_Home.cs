/*
 * Editor panel view model that adds no state or behaviour to its base component view model, since
 * construction is empty and disposal only defers to the base class.
 */
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Text;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using System.Windows;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Shared
{
    public class RuleEditorModel_Home : BaseComponentViewModel, IEditorPanel
    {
        public RuleEditorModel_Home()
        {

        }

        protected override void DisposeObject()
        {
            base.DisposeObject();
        }
    }
}
