/*
 * Provides the editor panel for the HTML encode cell rule. A WPF user control reads its
 * DataContext as the view model and exposes that model's rule through IRuleEditor. The model adds
 * a Decode property that is the inverse of the rule's Encode flag, along with the encoding-type
 * display list. When the rule reports Encode changed, OnRuleChanged raises Decode so bindings stay
 * in step.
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
    public partial class RuleEditor_OperationCellHTMLEncode : UserControl, IRuleEditor
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public RuleEditor_OperationCellHTMLEncode()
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
        public RuleEditor_OperationCellHTMLEncodeModel ViewModel
        {
            // Throws if DataContext holds another type.
            get { return (RuleEditor_OperationCellHTMLEncodeModel)DataContext; }
        }


        /// <summary>
        /// Returns the rule for the current edit
        /// </summary>
        CleanRule_Base IRuleEditor.Rule
        {
            // Explicit IRuleEditor member; it needs ViewModel set.
            get { return ViewModel.Rule; }
        }
        #endregion

        #region Event Handling
        /// <summary>
        /// unloaded event
        /// </summary>
        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            // The handler unsubscribes itself on the first unload.
            this.Unloaded -= Control_Unloaded;
        }
        #endregion
    }



    public class RuleEditor_OperationCellHTMLEncodeModel : RuleEditorModel_Base<RuleOperationCell_HTMLEncode>
    {
        #region Constructor

        public RuleEditor_OperationCellHTMLEncodeModel(ICleanerContainer documentContainer, RuleOperationCell_HTMLEncode ruleEdit)
            : base(documentContainer, ruleEdit)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Decode stores nothing of its own; it always mirrors the rule. Setting Decode to true
        /// stores Encode as false, and reading it back gives true.
        /// </summary>
        public bool Decode
        {
            get { return Rule.Encode == false; }
            set { Rule.Encode = !value; }
        }

        public IEnumerable<ListEntry<RuleOperationCell_HTMLEncode.EncodingType>> EncodingTypes
        {
            // Each read calls GetDisplayList for the EncodingType enum.
            get { return Enum<RuleOperationCell_HTMLEncode.EncodingType>.GetDisplayList(); }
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
            // Only Encode is mapped, because Decode is its only dependent value.
            switch (propertyName)
            {
                case nameof(RuleOperationCell_HTMLEncode.Encode): RaisePropertyChanged(nameof(Decode)); break;
            }
        }
        #endregion

    }
}
