/*
 * Editor view model for a date-time-replace cell rule. It splits the rule's ActionTimeSpan into
 * four integer fields for days, hours, minutes and seconds. Any setter that changes one of them
 * rebuilds the whole span from all four and writes it back to the rule. The other way, a reported
 * ActionTimeSpan change splits the span again and raises all four properties. The Enable and Label
 * properties are computed from the rule's Match, MatchFormat, Action and OutputFormat values, and
 * OnRuleChanged raises each one again when the rule property it reads changes.
 */
namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
	using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
	using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
	using WelmeLio.Core.MVVM.Extensions;
	using WelmeLio.Core.Text.Common;
	using System;
	using System.Collections.Generic;

	public class RuleEditorModel_OperationCellDateTimeReplace
		: RuleEditorModel_Base<RuleOperationCell_DateTimeReplace>, IEditorPanelReplace
	{
		public RuleEditorModel_OperationCellDateTimeReplace(ICleanerContainer documentContainer, RuleOperationCell_DateTimeReplace ruleEdit)
			: base(documentContainer, ruleEdit)
		{
			// Fills the four fields straight from the rule's span, so none of the setters, which
			// write back to the rule, run here.
			RefreshActionTime();
		}

		protected override void DisposeObject()
		{
			base.DisposeObject();
		}

		private bool _showReplace = true;
		public bool ShowReplace
		{
			get
			{
				return _showReplace;
			}
			set
			{
				this.SetAndNotify(ref _showReplace, value, nameof(ShowReplace));
			}
		}

		private int _intActionDays;
		public int ActionDays
		{
			get
			{
				return _intActionDays;
			}
			set
			{
				// The span is rebuilt only when SetAndNotify returns true. TimeSpan normalises
				// overflow, so 0 days and 25 hours become 1 day 1 hour; a total beyond TimeSpan's
				// range throws ArgumentOutOfRangeException.
				if (this.SetAndNotify(ref _intActionDays, value, nameof(ActionDays)))
				{
					Rule.ActionTimeSpan = new TimeSpan(_intActionDays, _intActionHours, _intActionMinutes, _intActionSeconds);
				}
			}
		}

		private int _intActionHours;
		public int ActionHours
		{
			get
			{
				return _intActionHours;
			}
			set
			{
				if (this.SetAndNotify(ref _intActionHours, value, nameof(ActionHours)))
				{
					Rule.ActionTimeSpan = new TimeSpan(_intActionDays, _intActionHours, _intActionMinutes, _intActionSeconds);
				}
			}
		}

		private int _intActionMinutes;
		public int ActionMinutes
		{
			get
			{
				return _intActionMinutes;
			}
			set
			{
				if (this.SetAndNotify(ref _intActionMinutes, value, nameof(ActionMinutes)))
				{
					Rule.ActionTimeSpan = new TimeSpan(_intActionDays, _intActionHours, _intActionMinutes, _intActionSeconds);
				}
			}
		}

		private int _intActionSeconds;
		public int ActionSeconds
		{
			get
			{
				return _intActionSeconds;
			}
			set
			{
				if (this.SetAndNotify(ref _intActionSeconds, value, nameof(ActionSeconds)))
				{
					Rule.ActionTimeSpan = new TimeSpan(_intActionDays, _intActionHours, _intActionMinutes, _intActionSeconds);
				}
			}
		}

		public bool EnableMatchDate
		{
			get
			{
				return Rule.Match == RuleOperationCell_DateTimeReplace.ReplaceMatch.Date;
			}
		}

		public bool EnableMatchOffset
		{
			get
			{
				return Rule.Match == RuleOperationCell_DateTimeReplace.ReplaceMatch.Offset;
			}
		}

		public bool EnableMatchExpression
		{
			get
			{
				return Rule.MatchFormat == RuleOperationCell_DateTimeReplace.MatchMethod.Expression;
			}
		}

		public bool EnableReplaceDate
		{
			get
			{
				return Rule.Action == RuleOperationCell_DateTimeReplace.ReplaceOperation.ReplaceDate;
			}
		}

		public bool EnableCustomFormat
		{
			get
			{
				return Rule.OutputFormat == RuleOperationCell_DateTimeReplace.Format.Custom;
			}
		}

		public string ReplaceDateLabel
		{
			get
			{
				if (EnableReplaceDate)
				{
					return "with:";
				}
				return null;
			}
		}

		/// <summary>
		/// True for either ReplaceTime or AddToTime; ReplaceTimeLabel follows this flag.
		/// </summary>
		public bool EnableReplaceTime
		{
			get
			{
				return Rule.Action == RuleOperationCell_DateTimeReplace.ReplaceOperation.ReplaceTime
					|| Rule.Action == RuleOperationCell_DateTimeReplace.ReplaceOperation.AddToTime;
			}
		}

		public string ReplaceTimeLabel
		{
			get
			{
				if (EnableReplaceTime)
				{
					return "value:";
				}
				return null;
			}
		}

		public IEnumerable<ListEntry<RuleOperationCell_DateTimeReplace.ReplaceOperation>> ReplaceOperations
		{
			get
			{
				return Enum<RuleOperationCell_DateTimeReplace.ReplaceOperation>.GetDisplayList();
			}
		}

		public IEnumerable<ListEntry<RuleOperationCell_DateTimeReplace.Format>> Formats
		{
			get
			{
				return Enum<RuleOperationCell_DateTimeReplace.Format>.GetDisplayList();
			}
		}

		protected override void OnRuleChanged(string propertyName)
		{
			switch (propertyName)
			{
				case "Match":
					this.RaisePropertyChanged(nameof(EnableMatchDate));
					this.RaisePropertyChanged(nameof(EnableMatchOffset));
					break;

				case "MatchFormat":
					this.RaisePropertyChanged(nameof(EnableMatchExpression));
					break;

				// The span is split first and the properties raised after, so bindings that read
				// ActionDays and the rest get the new parts; the fields are written directly, so
				// no setter writes the span back to the rule.
				case "ActionTimeSpan":
					RefreshActionTime();
					NotifyActionTimeChanged();
					break;

				// Each label reads its Enable flag, so flag and label are raised together.
				case "Action":
					this.RaisePropertyChanged(nameof(EnableReplaceDate));
					this.RaisePropertyChanged(nameof(ReplaceDateLabel));
					this.RaisePropertyChanged(nameof(EnableReplaceTime));
					this.RaisePropertyChanged(nameof(ReplaceTimeLabel));
					break;

				case "OutputFormat":
					this.RaisePropertyChanged(nameof(EnableCustomFormat));
					break;
			}
			base.OnRuleChanged(propertyName);
		}

		private void RefreshActionTime()
		{
			// For a positive span, hours come back in 0 to 23 and minutes and seconds in 0 to 59,
			// with larger amounts carried into Days; milliseconds are not read, so a setter that
			// rebuilds the span drops them.
			_intActionDays = Rule.ActionTimeSpan.Days;
			_intActionHours = Rule.ActionTimeSpan.Hours;
			_intActionMinutes = Rule.ActionTimeSpan.Minutes;
			_intActionSeconds = Rule.ActionTimeSpan.Seconds;
		}

		/// <summary>
		/// All four are raised at once because one span change can alter any of them.
		/// </summary>
		private void NotifyActionTimeChanged()
		{
			this.RaisePropertyChanged(nameof(ActionDays));
			this.RaisePropertyChanged(nameof(ActionHours));
			this.RaisePropertyChanged(nameof(ActionMinutes));
			this.RaisePropertyChanged(nameof(ActionSeconds));
		}
	}
}
