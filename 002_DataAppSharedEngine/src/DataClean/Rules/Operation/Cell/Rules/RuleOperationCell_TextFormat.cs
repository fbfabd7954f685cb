/*
 * Stores how a cell operation should reformat text, as one FormatType choice, and whether accents
 * are removed. Clone copies both settings into a new rule, and CreateProcessor passes this rule to
 * ProcessorOperationCell_TextFormat.
 */
using System.Xml.Serialization;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Processors;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
	public class RuleOperationCell_TextFormat : RuleOperationCell_Base
	{
		public enum FormatType { NoChange, Text, JSON, HTML, XML }
		
	//properties
		private FormatType _formatType = FormatType.Text;
		private bool _bRemoveAccents = false;
		
	//constructor
		public RuleOperationCell_TextFormat() : base() { 	}
		private RuleOperationCell_TextFormat(RuleOperationCell_TextFormat ruleCopy) : base(ruleCopy) {
			_formatType = ruleCopy.Formatting;
			_bRemoveAccents = ruleCopy.RemoveAccents;
		}
		
	//read-only properties
		[XmlIgnore]
		public override RuleTypeOperatorCell RuleType { get { return RuleTypeOperatorCell.TextFormat; } }
		[XmlIgnore]
		public override string TypeName { get { return "Format Text"; } }
		
	//properties
		public FormatType Formatting {
			get {
				return _formatType;
			} set {
				SetAndNotifyChanging(ref _formatType, value, NotifyChanging);
			}
		}
		
		public bool RemoveAccents {
			get {
				return _bRemoveAccents;
			} set {
				SetAndNotifyChanging(ref _bRemoveAccents, value, NotifyChanging);
			}
		}
	
	//methods
		public override object Clone() {
			return new RuleOperationCell_TextFormat(this);
		}
		
		/// <summary>
		/// The processor is given this rule instance itself, not a copy.
		/// </summary>
		public override Processor_Base CreateProcessor() {
			return new ProcessorOperationCell_TextFormat(this);
		}
	
	}
}
