/*
 * Editor view model for an HTML encode cell rule that shows the rule's Encode flag inverted as
 * Decode, and lists the encoding types for a picker.
 */
namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
	using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
	using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
	using WelmeLio.Core.MVVM.Extensions;
	using WelmeLio.Core.Text.Common;
	using System.Collections.Generic;

	public class RuleEditorModel_OperationCellHTMLEncode
		: RuleEditorModel_Base<RuleOperationCell_HTMLEncode>
	{
		public RuleEditorModel_OperationCellHTMLEncode(ICleanerContainer documentContainer, RuleOperationCell_HTMLEncode ruleEdit)
			: base(documentContainer, ruleEdit)
		{
		}

		protected override void DisposeObject()
		{
			base.DisposeObject();
		}

		/// <summary>
		/// Inverse view of Encode: setting Decode to true stores Encode as false, and reading it
		/// returns the negation.
		/// </summary>
		public bool Decode
		{
			get
			{
				return !Rule.Encode;
			}
			set
			{
				Rule.Encode = !value;
			}
		}

		public IEnumerable<ListEntry<RuleOperationCell_HTMLEncode.EncodingType>> EncodingTypes
		{
			get
			{
				return Enum<RuleOperationCell_HTMLEncode.EncodingType>.GetDisplayList();
			}
		}

		/// <summary>
		/// A reported Encode change is raised again as Decode, so a control bound to the inverted
		/// flag updates.
		/// </summary>
		protected override void OnRuleChanged(string propertyName)
		{
			if (propertyName == "Encode")
			{
				this.RaisePropertyChanged(nameof(Decode));
			}
		}
	}
}
