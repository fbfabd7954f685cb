/*
 * Provides the editor panel for the date-time-replace cell rule. The view model splits the rule's
 * ActionTimeSpan into four integer fields for days, hours, minutes and seconds. Each field setter
 * rebuilds the whole span from all four fields and writes it back to the rule. When the rule
 * reports ActionTimeSpan changed, OnRuleChanged re-splits it and notifies the four properties.
 * Other rule changes re-raise computed enable flags and labels that the view binds to. A WPF user
 * control reads the model from its DataContext and exposes its rule through IRuleEditor.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using WelmeLio.Core.Text.Helper;
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
    public partial class RuleEditor_OperationCellDateTimeReplace : UserControl, IRuleEditor
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public RuleEditor_OperationCellDateTimeReplace()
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
        public RuleEditor_OperationCellDateTimeReplaceModel ViewModel
        {
            // Throws if DataContext is another type and returns null if it is unset.
            get { return (RuleEditor_OperationCellDateTimeReplaceModel)DataContext; }
        }


        /// <summary>
        /// Returns the rule for the current edit
        /// </summary>
        CleanRule_Base IRuleEditor.Rule
        {
            // Explicit IRuleEditor member that reads through ViewModel.
            get { return ViewModel.Rule; }
        }
        #endregion

        #region Event Handling
        /// <summary>
        /// unloaded event
        /// </summary>
        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            // The handler detaches itself after the first unload.
            this.Unloaded -= Control_Unloaded;
        }
        #endregion
    }



    /// <summary>
    /// ShowReplace is the member this model adds alongside the IEditorPanelReplace interface.
    /// </summary>
    public class RuleEditor_OperationCellDateTimeReplaceModel : RuleEditorModel_Base<RuleOperationCell_DateTimeReplace>, IEditorPanelReplace
    {
        #region Constructor

        public RuleEditor_OperationCellDateTimeReplaceModel(ICleanerContainer documentContainer, RuleOperationCell_DateTimeReplace ruleEdit)
            : base(documentContainer, ruleEdit)
        {
            // Seeds the four fields from the rule's existing span, so the spinners start at the
            // rule's value rather than at zero.
            RefreshActionTime();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Starts as true for each new model.
        /// </summary>
        public bool ShowReplace { get { return _showReplace; } set { SetAndNotify(ref _showReplace, value); } } private bool _showReplace = true;


        /// <summary>
        /// Every setter combines all four fields into one TimeSpan. For example, 1, 2, 30 and 0
        /// give 1.02:30:00. The TimeSpan constructor throws if the total falls outside its range.
        /// </summary>
        public int ActionDays
        {
            get { return _intActionDays; }
            set
            {
                // The rule is written only when SetAndNotify reports a change, so setting the same
                // value does not rewrite ActionTimeSpan.
                if (SetAndNotify(ref _intActionDays, value))
                    Rule.ActionTimeSpan = new TimeSpan(_intActionDays, _intActionHours, _intActionMinutes, _intActionSeconds);
            }
        }
        private int _intActionDays;
        public int ActionHours
        {
            get { return _intActionHours; }
            set
            {
                if (SetAndNotify(ref _intActionHours, value))
                    Rule.ActionTimeSpan = new TimeSpan(_intActionDays, _intActionHours, _intActionMinutes, _intActionSeconds);
            }
        }
        private int _intActionHours;
        public int ActionMinutes
        {
            get { return _intActionMinutes; }
            set
            {
                if (SetAndNotify(ref _intActionMinutes, value))
                    Rule.ActionTimeSpan = new TimeSpan(_intActionDays, _intActionHours, _intActionMinutes, _intActionSeconds);
            }
        }
        private int _intActionMinutes;
        public int ActionSeconds
        {
            get { return _intActionSeconds; }
            set
            {
                if (SetAndNotify(ref _intActionSeconds, value))
                    Rule.ActionTimeSpan = new TimeSpan(_intActionDays, _intActionHours, _intActionMinutes, _intActionSeconds);
            }
        }
        private int _intActionSeconds;

        /// <summary>
        /// These flags are computed from the rule and have no setters, so OnRuleChanged must raise
        /// them when Match, MatchFormat or OutputFormat change.
        /// </summary>
        public bool EnableMatchDate { get { return Rule.Match == RuleOperationCell_DateTimeReplace.ReplaceMatch.DateTime; } }
        public bool EnableMatchOffset { get { return Rule.Match == RuleOperationCell_DateTimeReplace.ReplaceMatch.Offset; } }
        public bool EnableMatchExpression { get { return Rule.MatchFormat == RuleOperationCell_DateTimeReplace.MatchMethod.Manual; } }

        public bool EnableReplaceDate { get { return Rule.Action == RuleOperationCell_DateTimeReplace.ReplaceOperation.Replace; } }
        public bool EnableCustomFormat { get { return Rule.OutputFormat == RuleOperationCell_DateTimeReplace.Format.Custom; } }
        /// <summary>
        /// Returns null, not an empty string, when the action is not Replace.
        /// </summary>
        public string ReplaceDateLabel { get { return EnableReplaceDate ? "with:" : null; } }

        /// <summary>
        /// Time entry is enabled for both the add and subtract actions.
        /// </summary>
        public bool EnableReplaceTime { get { return Rule.Action == RuleOperationCell_DateTimeReplace.ReplaceOperation.Add || Rule.Action == RuleOperationCell_DateTimeReplace.ReplaceOperation.Subtract; } }
        public string ReplaceTimeLabel { get { return EnableReplaceTime ? "value:" : null; } }
        public IEnumerable<ListEntry<RuleOperationCell_DateTimeReplace.ReplaceOperation>> ReplaceOperations
        {
            get { return Enum<RuleOperationCell_DateTimeReplace.ReplaceOperation>.GetDisplayList(); }
        }
        public IEnumerable<ListEntry<RuleOperationCell_DateTimeReplace.Format>> Formats
        {
            get { return Enum<RuleOperationCell_DateTimeReplace.Format>.GetDisplayList(); }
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
            // Each rule property is mapped to the derived values that depend on it. Names not
            // listed go only to the base.
            switch (propertyName)
            {
                case nameof(RuleOperationCell_DateTimeReplace.Match): RaisePropertyChanged(nameof(EnableMatchDate)); RaisePropertyChanged(nameof(EnableMatchOffset)); break;
                case nameof(RuleOperationCell_DateTimeReplace.MatchFormat): RaisePropertyChanged(nameof(EnableMatchExpression)); break;
                // The fields are refreshed directly, not through the setters, so the change is not
                // written back to the rule. The four notifications then update the spinners.
                case nameof(RuleOperationCell_DateTimeReplace.ActionTimeSpan): RefreshActionTime(); NotifyActionTimeChanged(); break;

                // Action drives both enable flags and both labels, so all four are raised
                // together.
                case nameof(RuleOperationCell_DateTimeReplace.Action): RaisePropertyChanged(nameof(EnableReplaceDate)); RaisePropertyChanged(nameof(ReplaceDateLabel)); RaisePropertyChanged(nameof(EnableReplaceTime)); RaisePropertyChanged(nameof(ReplaceTimeLabel)); break;
                case nameof(RuleOperationCell_DateTimeReplace.OutputFormat): RaisePropertyChanged(nameof(EnableCustomFormat)); break;
            }

            base.OnRuleChanged(propertyName);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Takes only the Days, Hours, Minutes and Seconds parts. A span of 1.02:30:15.500 becomes
        /// 1, 2, 30 and 15, and the next setter writes 1.02:30:15 back without the 500 ms.
        /// </summary>
        private void RefreshActionTime()
        {
            _intActionDays = Rule.ActionTimeSpan.Days;
            _intActionHours = Rule.ActionTimeSpan.Hours;
            _intActionMinutes = Rule.ActionTimeSpan.Minutes;
            _intActionSeconds = Rule.ActionTimeSpan.Seconds;
        }
        /// <summary>
        /// Raises all four properties because a single span change can alter any of them.
        /// </summary>
        private void NotifyActionTimeChanged()
        {
            RaisePropertyChanged(nameof(ActionDays));
            RaisePropertyChanged(nameof(ActionHours));
            RaisePropertyChanged(nameof(ActionMinutes));
            RaisePropertyChanged(nameof(ActionSeconds));
        }
        #endregion

    }
}
