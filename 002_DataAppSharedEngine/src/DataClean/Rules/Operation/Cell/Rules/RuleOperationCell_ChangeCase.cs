/*
 * Stores which case change a cell operation should apply, with title case as the default. Clone
 * copies that choice into a new rule, and CreateProcessor passes the rule to
 * ProcessorOperationCell_ChangeCase. NewCase is the only setting this class adds to the shared
 * cell-rule state.
 */
using WelmeLio.Core.Text;

using System.Xml.Serialization;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Processors;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
	public class RuleOperationCell_ChangeCase : RuleOperationCell_Base
	{
		public enum CaseChange { Upper, Lower, Sentence, Title, Capitalise }
		
	//properties
		private CaseChange _ccNewCase = CaseChange.Title;
		
	//constructor
		/// <summary>
		/// default constructor
		/// </summary>
		public RuleOperationCell_ChangeCase() : base() { 	}
		/// <summary>
		/// copy constructor
		/// </summary>
		/// <param name="ruleCopy">the rule to copy</param>
		private RuleOperationCell_ChangeCase(RuleOperationCell_ChangeCase ruleCopy) : base(ruleCopy) {
			//copy constructor
			_ccNewCase = ruleCopy.NewCase;
		}
		
	//read-only properties
		[XmlIgnore]
		public override RuleTypeOperatorCell RuleType { get { return RuleTypeOperatorCell.ChangeCase; } }
		[XmlIgnore]
		public override string TypeName { get { return "Change Case"; } }
		
	//properties
		public CaseChange NewCase {
			get {
				return _ccNewCase;
			} set {
				SetAndNotifyChanging(ref _ccNewCase, value, NotifyChanging);
			}
		}
		
	//methods
		public override object Clone() {
			// Clone goes through the private copy constructor, which also runs the base copy
			// constructor for the shared cell-rule state.
			return new RuleOperationCell_ChangeCase(this);
		}
		
		public override Processor_Base CreateProcessor() {
			return new ProcessorOperationCell_ChangeCase(this);
		}
	
	}
}
