/*
 * Stores the settings for a cell operation that adds a date/time: the date source, a start value,
 * a step amount and unit, a display format with its own custom pattern, a region, text padding and
 * a position object. A region is held twice, as a name and as the matching CultureInfo, and
 * RegionName's setter keeps the two in step. Clone builds a new rule through the private copy
 * constructor, and CreateProcessor hands this rule to ProcessorOperationCell_DateTimeAdd.
 * _dateSource has no initializer, so it starts at Now, the first DateSource member.
 */
using System;
using System.Xml.Serialization;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Processors;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Shared;
using WelmeLio.Core.Common;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    public class RuleOperationCell_DateTimeAdd : RuleOperationCell_Base
	{
		public enum Step { Second, Minute, Hour, Day, Week, Month, Year }
		public enum Format { Short_date, Long_date, Short_time, Long_time, General_short_time, General_long_time, Full_short_time, Full_long_time, Month_day, Year_month, Internet, Sortable, Custom }
		
		public enum DateSource { Now, NowUTC, Manual }
		
	//properties
		private DateSource _dateSource;
		/// <summary>
		/// Set once when the rule object is created, so a new rule starts from its creation time; a
		/// copy takes the source's value, not a fresh time.
		/// </summary>
		private DateTime _dtStart = DateTime.Now;
		private int _intStepAmount = 1;
		private Step _stepType = Step.Day;
		private Format _fmtDisplay = Format.General_long_time;
		private string _strDisplay = "yyyy-MM-dd HH.mm.ss";
		/// <summary>
		/// The name and the culture both default from the current culture, so they agree until
		/// RegionName is changed.
		/// </summary>
		private string _strRegion = System.Globalization.CultureInfo.CurrentCulture.Name;
		private System.Globalization.CultureInfo _ciRegion = System.Globalization.CultureInfo.CurrentCulture;
		private string _strTextPadding = " - ";
		private readonly Rule_AddTextAction _ataAdd;
		
	//constructor
		public RuleOperationCell_DateTimeAdd() : base() {
			// The position object is built with this rule as its owner, and it is readonly, so it
			// is never replaced later.
			_ataAdd = new Rule_AddTextAction(this);
		}
		private RuleOperationCell_DateTimeAdd(RuleOperationCell_DateTimeAdd ruleCopy) : base(ruleCopy) {
			//copy constructor
			_dateSource = ruleCopy.Source;
			_dtStart = ruleCopy.Start;
			_intStepAmount = ruleCopy.StepAmount;
			_stepType = ruleCopy.StepType;
			_fmtDisplay = ruleCopy.Display;
			_strDisplay = ruleCopy.DisplayManual;
			_strRegion = ruleCopy.RegionName;
			// CultureInfo is a class, so the copy and the source refer to the same culture object.
			_ciRegion = ruleCopy.Region;
			_strTextPadding = ruleCopy.TextPadding;
			// The copy gets its own Rule_AddTextAction, with the copy as owner and built from the
			// source's Position, instead of sharing the source's object.
			_ataAdd = new Rule_AddTextAction(this, ruleCopy.Position);
		}
		
	//read-only properties
		[XmlIgnore]
		public override RuleTypeOperatorCell RuleType { get { return RuleTypeOperatorCell.DateTimeAdd; } }
		[XmlIgnore]
		public override string TypeName { get { return "Add Date/Time"; } }
		
	//properties
		public DateSource Source {
			get {
				return _dateSource;
			} set {
				SetAndNotifyChanging(ref _dateSource, value, NotifyChanging);
			}
		}
		
		public DateTime Start {
			get {
				return _dtStart;
			} set {
				SetAndNotifyChanging(ref _dtStart, value, NotifyChanging);
			}
		}
		
		public int StepAmount {
			get {
				return _intStepAmount;
			} set {
				SetAndNotifyChanging(ref _intStepAmount, value, NotifyChanging);
			}
		}
		
		public Step StepType {
			get {
				return _stepType;
			} set {
				SetAndNotifyChanging(ref _stepType, value, NotifyChanging);
			}
		}
		
		public Format Display {
			get {
				return _fmtDisplay;
			} set {
				SetAndNotifyChanging(ref _fmtDisplay, value, NotifyChanging);
			}
		}
		
		public string DisplayManual {
			get {
				return _strDisplay;
			} set {
				SetAndNotifyChanging(ref _strDisplay, value, NotifyChanging);
			}
		}
		
		public string RegionName {
			get {
				return _strRegion;
			} set {
				// The culture is looked up only when the setter reports a change. A name
				// GetCultureInfo rejects, null included, falls back to the current culture, and
				// the stored name is then replaced by that culture's Name, written straight to the
				// field. Example: setting an unknown name leaves RegionName equal to the current
				// culture's name.
				if(SetAndNotifyChanging(ref _strRegion, value, NotifyChanging)) {
					try { _ciRegion = System.Globalization.CultureInfo.GetCultureInfo(value); }
					catch(Exception ) { _ciRegion = System.Globalization.CultureInfo.CurrentCulture; }
					_strRegion = _ciRegion.Name;
				}
			}
		}
		
		/// <summary>
		/// XmlIgnore keeps the culture out of XML; only RegionName is serialized, and the culture
		/// follows from the name through its setter.
		/// </summary>
		[XmlIgnore]
		public System.Globalization.CultureInfo Region {
			get {
				return _ciRegion;
			}
		}
		
		public string TextPadding {
			get {
				return _strTextPadding;
			} set {
				SetAndNotifyChanging(ref _strTextPadding, value, NotifyChanging);
			}
		}
		
		public Rule_AddTextAction Position {
			get {
				return _ataAdd;
			}
		}
		
	//methods
		public override object Clone() {
			return new RuleOperationCell_DateTimeAdd(this);
		}
		
		public override Processor_Base CreateProcessor() {
			return new ProcessorOperationCell_DateTimeAdd(this);
		}
	
	}
}
