/*
 * Stores the settings for a date/time replace cell operation in three groups: what to match (a
 * date/time, an auto or manual expression, whether time is included, whether the whole value must
 * match, a region, and an offset with its anchor), the action (Keep_Match, Replace, Add or
 * Subtract, with a date/time and a TimeSpan), and the output format with its own custom pattern
 * and region. Matching and output each keep a region name and a CultureInfo, kept in step by their
 * name setters. The rule only holds these values; CreateProcessor hands it to
 * ProcessorOperationCell_DateTimeReplace, and Clone uses the public copy constructor.
 */
using System;
using System.Xml.Serialization;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Processors;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    public class RuleOperationCell_DateTimeReplace : RuleOperationCell_Base
	{
		public enum ReplaceMatch { DateTime, Offset, All }
		public enum OffsetPosition { Front, End }
		public enum MatchMethod { Auto, Manual }
		
		public enum ReplaceOperation { Keep_Match, Replace, Add, Subtract }
		
		public enum Format { Short_date, Long_date, Short_time, Long_time, General_short_time, General_long_time, Full_short_time, Full_long_time, Month_day, Year_month, Internet, Sortable, Custom }
		
	//properties
		private ReplaceMatch _rmMatch = ReplaceMatch.All;
		/// <summary>
		/// Both this and _dtActionDateTime are set to DateTime.Now when the rule is created, so a
		/// new rule's default date/times are its creation time.
		/// </summary>
		private DateTime _dtMatchDateTime = DateTime.Now;
		private MatchMethod _matchFormat;
		private string _strMatchExpression = string.Empty;
		private bool _bMatchIncludeTime = false;
		private bool _bMatchWholeDateTime = true;
		private string _strMatchRegion = System.Globalization.CultureInfo.CurrentCulture.Name;
		/// <summary>
		/// Matching and output use separate name/culture pairs, so a value can be read in one
		/// culture and written in another. Both pairs start from the current culture.
		/// </summary>
		private System.Globalization.CultureInfo _ciMatchRegion = System.Globalization.CultureInfo.CurrentCulture;
		private int _intMatchOffset = 0;
		private OffsetPosition _opMatchOffsetAnchor;
		private ReplaceOperation _roAction;
		private DateTime _dtActionDateTime = DateTime.Now;
		private bool _bActionIncludeTime = false;
		private TimeSpan _tsActionTimeSpan = TimeSpan.Zero;
		private Format _fmtOutput = Format.General_long_time;
		private string _strFormatCustom = "yyyy-MM-dd HH.mm.ss";
		private string _strFormatRegion = System.Globalization.CultureInfo.CurrentCulture.Name;
		private System.Globalization.CultureInfo _ciFormatRegion = System.Globalization.CultureInfo.CurrentCulture;

	//constructor
		public RuleOperationCell_DateTimeReplace() : base() { }
		/// <summary>
		/// Copies every setting through the public getters. Each name/culture pair comes from the
		/// source as a pair, so it stays consistent. CultureInfo is a class, so the copy and the
		/// source share the same culture objects.
		/// </summary>
		public RuleOperationCell_DateTimeReplace(RuleOperationCell_DateTimeReplace ruleCopy) : base(ruleCopy) {
			_rmMatch = ruleCopy.Match;
			_dtMatchDateTime = ruleCopy.MatchDateTime;
			_matchFormat = ruleCopy.MatchFormat;
			_strMatchExpression = ruleCopy.MatchExpression;
			_bMatchIncludeTime = ruleCopy.MatchIncludeTime;
			_bMatchWholeDateTime = ruleCopy.MatchWholeDateTime;
			_strMatchRegion = ruleCopy.MatchRegionName;
			_ciMatchRegion = ruleCopy.MatchRegion;
			_intMatchOffset = ruleCopy.MatchOffset;
			_opMatchOffsetAnchor = ruleCopy.MatchOffsetAnchor;
			
			_roAction = ruleCopy.Action;
			_dtActionDateTime = ruleCopy.ActionDateTime;
			_bActionIncludeTime = ruleCopy.ActionIncludeTime;
			_tsActionTimeSpan = ruleCopy.ActionTimeSpan;
			
			_fmtOutput = ruleCopy.OutputFormat;
			_strFormatCustom = ruleCopy.FormatCustom;
			_strFormatRegion = ruleCopy.FormatRegionName;
			_ciFormatRegion = ruleCopy.FormatRegion;
		}
		
	//read-only properties
		[XmlIgnore]
		public override RuleTypeOperatorCell RuleType { get { return RuleTypeOperatorCell.DateTimeReplace; } }
		[XmlIgnore]
		public override string TypeName { get { return "Replace Date/Time"; } }
		
	//properties
		public ReplaceMatch Match { get { return _rmMatch; } set { SetAndNotifyChanging(ref _rmMatch, value, NotifyChanging); } }
		public DateTime MatchDateTime { get { return _dtMatchDateTime; } set { SetAndNotifyChanging(ref _dtMatchDateTime, value, NotifyChanging); } }
		public bool MatchIncludeTime { get { return _bMatchIncludeTime; } set { SetAndNotifyChanging(ref _bMatchIncludeTime, value, NotifyChanging); } }
		public MatchMethod MatchFormat { get { return _matchFormat; } set { SetAndNotifyChanging(ref _matchFormat, value, NotifyChanging); } }
		public string MatchExpression { get { return _strMatchExpression; } set { SetAndNotifyChanging(ref _strMatchExpression, value, NotifyChanging); } }
		public bool MatchWholeDateTime { get { return _bMatchWholeDateTime; } set { SetAndNotifyChanging(ref _bMatchWholeDateTime, value, NotifyChanging); } }
		public string MatchRegionName {
			get {
				return _strMatchRegion;
			} set {
				// The culture is looked up only when the setter reports a change. A name
				// GetCultureInfo rejects, null included, falls back to the current culture, and
				// the stored name is then replaced by that culture's Name, written straight to the
				// field. Example: an unknown name ends up as the current culture's name.
				if(SetAndNotifyChanging(ref _strMatchRegion, value, NotifyChanging)) {
					try { _ciMatchRegion = System.Globalization.CultureInfo.GetCultureInfo(value); }
					catch(Exception ) { _ciMatchRegion = System.Globalization.CultureInfo.CurrentCulture; }
					_strMatchRegion = _ciMatchRegion.Name;
				}
			}
		}
		
		/// <summary>
		/// XmlIgnore keeps the culture out of XML; only MatchRegionName is serialized, and the
		/// culture follows from the name through its setter.
		/// </summary>
		[XmlIgnore]
		public System.Globalization.CultureInfo MatchRegion { get { return _ciMatchRegion; } }
		public int MatchOffset { get { return _intMatchOffset; } set { SetAndNotifyChanging(ref _intMatchOffset, value, NotifyChanging); } }
		public OffsetPosition MatchOffsetAnchor { get { return _opMatchOffsetAnchor; } set { SetAndNotifyChanging(ref _opMatchOffsetAnchor, value, NotifyChanging); } }
		// Action
		public ReplaceOperation Action { get { return _roAction; } set { SetAndNotifyChanging(ref _roAction, value, NotifyChanging); } }
		public DateTime ActionDateTime { get { return _dtActionDateTime; } set { SetAndNotifyChanging(ref _dtActionDateTime, value, NotifyChanging); } }
		public bool ActionIncludeTime { get { return _bActionIncludeTime; } set { SetAndNotifyChanging(ref _bActionIncludeTime, value, NotifyChanging); } }
		public TimeSpan ActionTimeSpan { get { return _tsActionTimeSpan; } set { SetAndNotifyChanging(ref _tsActionTimeSpan, value, NotifyChanging); } }
		// Output
		public Format OutputFormat { get { return _fmtOutput; } set { SetAndNotifyChanging(ref _fmtOutput, value, NotifyChanging); } }
		public string FormatCustom { get { return _strFormatCustom; } set { SetAndNotifyChanging(ref _strFormatCustom, value, NotifyChanging); } }
		public string FormatRegionName {
			get {
				return _strFormatRegion;
			} set {
				// Same lookup and fallback as MatchRegionName, kept apart so the output culture
				// can differ from the one used for matching.
				if(SetAndNotifyChanging(ref _strFormatRegion, value, NotifyChanging)) {
					try { _ciFormatRegion = System.Globalization.CultureInfo.GetCultureInfo(value); }
					catch(Exception ) { _ciFormatRegion = System.Globalization.CultureInfo.CurrentCulture; }
					_strFormatRegion = _ciFormatRegion.Name;
				}
			}
		}
		
		/// <summary>
		/// Like MatchRegion, this is not serialized and is derived from FormatRegionName through
		/// its setter.
		/// </summary>
		[XmlIgnore]
		public System.Globalization.CultureInfo FormatRegion { get { return _ciFormatRegion; } }
		
	//methods
		public override object Clone() {
			return new RuleOperationCell_DateTimeReplace(this);
		}
		
		public override Processor_Base CreateProcessor() {
			return new ProcessorOperationCell_DateTimeReplace(this);
		}
	
	}
}
