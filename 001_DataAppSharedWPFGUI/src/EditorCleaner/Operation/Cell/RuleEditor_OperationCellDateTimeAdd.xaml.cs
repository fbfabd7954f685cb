/*
 * Provides the editor panel for the date-time-add cell rule. A WPF user control reads its
 * DataContext as the view model and exposes that model's rule through IRuleEditor. The model
 * serves the enum display lists for the source, step and format pickers. It also exposes a flag
 * that enables the start date only for a manual source. When the rule reports a property change,
 * OnRuleChanged re-raises the derived flag and then passes the change to the base.
 */
using WelmeLio.Core.Text.Helper;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
    public partial class RuleEditor_OperationCellDateTimeAdd : UserControl, IRuleEditor
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public RuleEditor_OperationCellDateTimeAdd()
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
        public RuleEditor_OperationCellDateTimeAddModel ViewModel
        {
            // Throws on a DataContext of another type; yields null before one is assigned.
            get { return (RuleEditor_OperationCellDateTimeAddModel)DataContext; }
        }


        /// <summary>
        /// Returns the rule for the current edit
        /// </summary>
        CleanRule_Base IRuleEditor.Rule
        {
            // Explicit IRuleEditor member; it goes through ViewModel, so it needs the model set
            // first.
            get { return ViewModel.Rule; }
        }
        #endregion

        #region Event Handling
        /// <summary>
        /// unloaded event
        /// </summary>
        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            // The handler unsubscribes itself, so a second unload of the same control does not
            // call it.
            this.Unloaded -= Control_Unloaded;
        }
        #endregion
    }



    public class RuleEditor_OperationCellDateTimeAddModel : RuleEditorModel_Base<RuleOperationCell_DateTimeAdd>
    {
        #region Constructor

        public RuleEditor_OperationCellDateTimeAddModel(ICleanerContainer documentContainer, RuleOperationCell_DateTimeAdd ruleEdit)
            : base(documentContainer, ruleEdit)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// This value is computed and has no setter, so bindings learn of a change only through the
        /// notification in OnRuleChanged.
        /// </summary>
        public bool DateStartIsEnabled
        {
            // Only a manual source needs a start date, so the field is disabled for any other
            // source.
            get { return Rule.Source == RuleOperationCell_DateTimeAdd.DateSource.Manual; }
        }
        public IEnumerable<ListEntry<RuleOperationCell_DateTimeAdd.DateSource>> DateSources
        {
            // Each read calls GetDisplayList again, and the list follows the members of the
            // DateSource enum.
            get { return Enum<RuleOperationCell_DateTimeAdd.DateSource>.GetDisplayList(); }
        }
        public IEnumerable<ListEntry<RuleOperationCell_DateTimeAdd.Step>> StepTypes
        {
            get { return Enum<RuleOperationCell_DateTimeAdd.Step>.GetDisplayList(); }
        }
        public IEnumerable<ListEntry<RuleOperationCell_DateTimeAdd.Format>> Formats
        {
            get { return Enum<RuleOperationCell_DateTimeAdd.Format>.GetDisplayList(); }
        }

        #endregion

        #region Unloaded

        /// <summary>
        /// Dispose of object
        /// </summary>
        protected override void DisposeObject()
        {
            base.DisposeObject();
        }
        #endregion

        #region Rule Changes
        /// <summary>
        /// Called when rule changes
        /// </summary>
        protected override void OnRuleChanged(string propertyName)
        {
            // Only a Source change affects a derived value here, so every other property name goes
            // only to the base.
            switch (propertyName)
            {
                // A change of source from Manual to any other value re-raises DateStartIsEnabled,
                // so the start-date field becomes disabled.
                case nameof(RuleOperationCell_DateTimeAdd.Source): RaisePropertyChanged(nameof(DateStartIsEnabled)); break;
            }

            base.OnRuleChanged(propertyName);
        }
        #endregion

    }
}
