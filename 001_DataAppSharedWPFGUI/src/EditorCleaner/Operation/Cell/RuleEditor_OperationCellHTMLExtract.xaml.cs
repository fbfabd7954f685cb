/*
 * Provides the editor panel for the HTML extract cell rule. A WPF user control takes the view
 * model from its DataContext and exposes the model's rule through IRuleEditor. The model only
 * passes its container and rule to the generic base.
 */
using WelmeLio.Core.Text.Helper;
using System.Windows;
using System.Windows.Controls;
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
    public partial class RuleEditor_OperationCellHTMLExtract : UserControl, IRuleEditor
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public RuleEditor_OperationCellHTMLExtract()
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
        public RuleEditor_OperationCellHTMLExtractModel ViewModel
        {
            // The cast throws for a DataContext of any other type and gives null when none is set.
            get { return (RuleEditor_OperationCellHTMLExtractModel)DataContext; }
        }


        /// <summary>
        /// Returns the rule for the current edit
        /// </summary>
        CleanRule_Base IRuleEditor.Rule
        {
            // Explicit IRuleEditor member; it is visible only through the interface and reads
            // through ViewModel.
            get { return ViewModel.Rule; }
        }
        #endregion

        #region Event Handling
        /// <summary>
        /// unloaded event
        /// </summary>
        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            // The handler detaches itself, so it runs on the first unload only.
            this.Unloaded -= Control_Unloaded;
        }
        #endregion
    }



    public class RuleEditor_OperationCellHTMLExtractModel : RuleEditorModel_Base<RuleOperationCell_HTMLExtract>
    {
        #region Constructor

        /// <summary>
        /// Both arguments go straight to the base constructor, which holds the rule.
        /// </summary>
        public RuleEditor_OperationCellHTMLExtractModel(ICleanerContainer documentContainer, RuleOperationCell_HTMLExtract ruleEdit)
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
