/*
 * Stores the new definition for a column: storage type, nullable size and scale, whether empty
 * values are allowed, and whether it is a key column. It implements IDatum so DatumHelper can set
 * defaults, check size and scale, and map the definition to a .NET type. Type, size and scale
 * setters call DatumHelper only after a real change and not while loading. CreateProcessor passes
 * the rule to ProcessorOperationColumn_Update.
 */
using System;
using System.Xml.Serialization;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Shared;
using DataApp.Shared.Engine.DataClean.Processors;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Column.Operators;
using WelmeLio.Core.TextTable.Storage.Shared.Constants;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Helper;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Rules
{
    public class RuleOperationColumn_Update : RuleOperationColumn_Base, IDatum
	{
	//properties
		private StorageType _dataType;
		private int? _dataSize;
		private int? _dataScale;
		private bool _allowEmpty;
		/// <summary>
		/// No initializer is given, so a new rule is not a key column until Key is set.
		/// </summary>
		private bool _keyColumn;
		
	//constructor
		public RuleOperationColumn_Update() : base() { 
			//initialise
			_dataType = StorageType.String;
			_dataSize = null;
			_dataScale = null;
			_allowEmpty = true;
			//defaults
			DatumHelper.DefaultSizeScale(this);
		}
		private RuleOperationColumn_Update(RuleOperationColumn_Update ruleCopy) : base(ruleCopy) {
			//copy constructor
			_dataType = ruleCopy.DataType;
			_dataSize = ruleCopy.DataSize;
			_dataScale = ruleCopy.DataScale;
			_allowEmpty = ruleCopy.AllowEmpty;
			// Copies the values as they are and does not call DatumHelper, so the source's size
			// and scale are kept.
			_keyColumn = ruleCopy.Key;
		}
		
	//read-only properties
		[XmlIgnore]
		public override RuleTypeOperatorColumn RuleType { get { return RuleTypeOperatorColumn.Update; } }
		[XmlIgnore]
		public override string TypeName { get { return "Update Column"; } }
		
		public StorageType DataType{
			get {
				return _dataType;
			} set {
				// Default size and scale are reapplied only when the type changed and
				// IsLoading(true) is false, so loading never calls the helper.
				if(SetAndNotifyChanging(ref _dataType, value, NotifyChanging) && !this.IsLoading(true)) { DatumHelper.DefaultSizeScale(this); }
			}
		}
		
		public int? DataSize {
			get {
				return _dataSize;
			} set {
				// The check runs only after a real change and only when the rule isn't loading;
				// DataScale's setter follows the same rule.
				if(SetAndNotifyChanging(ref _dataSize, value, NotifyChanging) && !this.IsLoading(true)) { DatumHelper.CheckSizeScale(this); }
			}
		}
		
		public int? DataScale {
			get {
				return _dataScale;
			}
			set {
				if(SetAndNotifyChanging(ref _dataScale, value, NotifyChanging) && !this.IsLoading(true)) { DatumHelper.CheckSizeScale(this); }
			}
		}
		
		public bool AllowEmpty {
			get {
				return _allowEmpty;
			} set {
				SetAndNotifyChanging(ref _allowEmpty, value, NotifyChanging);
			}
		}
		
		public bool Key {
			get {
				return _keyColumn;
			} set {
				SetAndNotifyChanging(ref _keyColumn, value, NotifyChanging);
			}
		}
		
		[XmlIgnore]
		public Type SystemType { get { return DatumHelper.ColumnTypeToSystemType(this); } }
		
		[XmlIgnore]
		public bool DataVariable {
			get {
				// True only for a scale of exactly 1; null, 0 or any other scale reads false.
				return (DataScale == 1);
			}
			set {
				// Writes through DataScale, so the change check and CheckSizeScale still run.
				// False writes 0, not null. Example: with a null scale, setting false makes
				// DataScale 0 while DataVariable stays false.
				DataScale = value ? 1 : 0;
			}
		}
		
	//methods
		public override object Clone() {
			return new RuleOperationColumn_Update(this);
		}
		
		public override Processor_Base CreateProcessor() {
			return new ProcessorOperationColumn_Update(this);
		}
	
	}
}
