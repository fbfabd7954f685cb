/*
 * Provides the editor panel for the change-case cell rule. It pairs a WPF user control with a view
 * model that holds the rule. The control treats its DataContext as that model and passes the
 * model's rule out through IRuleEditor. The model only hands the container and the rule to its
 * generic base.
 */
using WelmeLio.Core.Text.Helper;
using System.Windows;
using System.Windows.Controls;
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
    public partial class RuleEditor_OperationCellChangeCase : UserControl, IRuleEditor
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public RuleEditor_OperationCellChangeCase()
        {
            InitializeComponent();

            //respond to unloaded event
            this.Unloaded += Control_Unloaded;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns the view model of this view
        /// </summary>
        public RuleEditor_OperationCellChangeCaseModel ViewModel
        {
            // The cast throws if DataContext holds another type, and returns null when no
            // DataContext is set yet.
            get { return (RuleEditor_OperationCellChangeCaseModel)DataContext; }
        }


        /// <summary>
        /// Returns the rule for the current edit
        /// </summary>
        CleanRule_Base IRuleEditor.Rule
        {
            // This is an explicit interface implementation, so it is reachable only through
            // IRuleEditor. It reads through ViewModel, so it fails when DataContext is null.
            get { return ViewModel.Rule; }
        }
        #endregion

        #region Event Handling
        /// <summary>
        /// unloaded event
        /// </summary>
        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            // The handler detaches itself, so later load and unload cycles of the same control no
            // longer reach it.
            this.Unloaded -= Control_Unloaded;
        }
        #endregion
    }



    public class RuleEditor_OperationCellChangeCaseModel : RuleEditorModel_Base<RuleOperationCell_ChangeCase>
    {
        #region Constructor

        /// <summary>
        /// The container and the rule go straight to the base, which exposes the rule as Rule.
        /// </summary>
        public RuleEditor_OperationCellChangeCaseModel(ICleanerContainer documentContainer, RuleOperationCell_ChangeCase ruleEdit)
            : base(documentContainer, ruleEdit)
        {
        }
        #endregion

        #region Unloaded

        /// <summary>
        /// Dispose of object
        /// </summary>
        protected override void DisposeObject()
        {
            // Only defers to the base cleanup.
            base.DisposeObject();
        }
        #endregion

    }
}
