/*
 * Code-behind for the lookup-replace rule editor view. It loads the XAML, gives the grid the
 * application's color scheme when one is available, and exposes the rule held by its DataContext
 * to callers that know the control only as an IRuleEditor.
 */
using DataApp.Shared.Engine;
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.WPFGUI.EditorCleaner.Operation.Column;
using DataApp.Shared.WPFGUI.Services;
using DataApp.Shared.WPFGUI.ViewWindow.ImportCSV;
using DataApp.Shared.WPFGUI.ViewWindow.ImportCSV.Params;
using WelmeLio.Core.Architecture.EntityRelationship;
using System.Windows;
using System.Windows.Controls;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
    /// <summary>
    /// Interaction logic for RuleEditor_OperationCellLookupReplace.xaml
    /// </summary>
    public partial class RuleEditor_OperationCellLookupReplace : UserControl, IRuleEditor
    {
        public RuleEditor_OperationCellLookupReplace()
        {
            InitializeComponent();
            Unloaded += Control_Unloaded;
            // The scheme is applied only when the located visual service is a
            // DataGearAppVisualService; otherwise the grid keeps its default colors.
            if (ApplicationInstance.Current.Services.Locate<WelmeLio.ApplicationCore.WPF.Interfaces.IAppVisualService>() is DataGearAppVisualService visualService)
            {
                gridView.ColorScheme = visualService.Scheme;
            }
        }

        public RuleEditor_OperationCellLookupReplaceModel ViewModel
        {
            get
            {
                // DataContext is cast directly, so a DataContext of another type throws. A null
                // DataContext returns null, and IRuleEditor.Rule then fails when it reads Rule
                // from it.
                return (RuleEditor_OperationCellLookupReplaceModel)this.DataContext;
            }
        }

        CleanRule_Base IRuleEditor.Rule
        {
            get
            {
                return ViewModel.Rule;
            }
        }

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            // The handler only unsubscribes itself, so it runs once per load of the control.
            Unloaded -= Control_Unloaded;
        }
    }
}
