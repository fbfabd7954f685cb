/*
 * Editor panel view model with no state or members of its own. It combines BaseComponentViewModel
 * with IEditorPanel, and its disposal simply defers to the base.
 */
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;

using WelmeLio.ApplicationCore.WPF.ViewModel;


namespace DataApp.Shared.WPFGUI.EditorCleaner.Shared
{
    public class RuleEditor_HomeModel : BaseComponentViewModel, IEditorPanel
    {
        //****************

        public RuleEditor_HomeModel()
        {
        }

        //****************

        protected override void DisposeObject()
        {
            base.DisposeObject();
        }

        //***********************
    }
}
