using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using DataApp.Shared.Engine;
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using System.Windows;
using System.Windows.Controls;
using DataApp.Shared.WPFGUI.Services;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
    public partial class RuleEditor_OperationCellLookupFill : UserControl, IRuleEditor
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public RuleEditor_OperationCellLookupFill()
        {
            InitializeComponent();

            //respond to unloaded event
            this.Unloaded += Control_Unloaded;

            // The `as` cast yields null when the located visual service is of another type, and
            // then the grid keeps its default colour scheme.
            var service = ApplicationInstance.Current.Services.Locate<IAppVisualService>() as DataGearAppVisualService;
            if (service != null)
                gridView.ColorScheme = service.Scheme;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns the view model of this view
        /// </summary>
        public RuleEditor_OperationCellLookupFillModel ViewModel
        {
            // This lookup-fill panel expects a lookup-fill model as its DataContext, and the cast
            // throws for any other type.
            get { return (RuleEditor_OperationCellLookupFillModel)DataContext; }
        }


        /// <summary>
        /// Returns the rule for the current edit
        /// </summary>
        CleanRule_Base IRuleEditor.Rule
        {
            // The rule comes from that lookup-fill model.
            get { return ViewModel.Rule; }
        }
        #endregion

        #region Event Handling
        /// <summary>
        /// unloaded event
        /// </summary>
        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= Control_Unloaded;
        }
        #endregion
    }



}
