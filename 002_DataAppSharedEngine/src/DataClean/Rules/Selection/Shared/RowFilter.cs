/*
 * Describes a condition on row values: the column selector to read, given by ID, a comparison
 * mode, a value, and invert, case and accent flags. Each setter reports the old value to the root
 * through NotifyChange. Changes to the selector, the mode or the value, which are the inputs
 * IsValid reads, also ask the owner to refresh its executable state. IsValid needs a selector ID
 * and, for each mode except Equal, a value that is not empty.
 */
using System;
using System.Xml.Serialization;
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Rules.Interface;
using WelmeLio.Core.Common;

namespace DataApp.Shared.Engine.DataClean.Rules.Selection.Shared
{
	public class RowFilter : NotificationObject, ICleanRuleElement
    {
        #region Enums
        public enum ValueCompareType
        {
            Equal,
            Start_With,
            End_With,
            Contain,
            Match_WildCard,
            Match_Regular_Expression
        }
        #endregion

        #region Variables
        /// <summary>
        /// Guid.Empty means no selector has been chosen, and IsValid rejects it.
        /// </summary>
        private Guid _selectorID = Guid.Empty;
        private ValueCompareType _compareType = ValueCompareType.Equal;
        private ICleanRuleElement _ruleElement;
        private bool _bInvert;
        private bool _bMatchCase = true;
        private bool _bIgnoreAccents;
        /// <summary>
        /// Null until set; only modes other than Equal need it to be non-empty.
        /// </summary>
        private string _valueCompare;
        #endregion
        #region Constructor
        public RowFilter()
        {
            
        }
        /// <summary>
        /// Copies the source's settings under a new owner; the fields are set directly, so no
        /// notifications are sent.
        /// </summary>
        internal RowFilter(ICleanRuleElement ruleElement, RowFilter ruleCopy)
        {
            _ruleElement = ruleElement;
            _selectorID = ruleCopy.ColumnSelectorID;
            _compareType = ruleCopy.CompareType;
            _bInvert = ruleCopy.Invert;
            _bMatchCase = ruleCopy.MatchCase;
            _bIgnoreAccents = ruleCopy.IgnoreAccents;
            _valueCompare = ruleCopy.Value;
        }
        #endregion
        #region Properties
        public Guid ColumnSelectorID
        {
            get => _selectorID;
            set
            {
                // The refresh runs only when the setter helper returns true for this assignment.
                if (this.SetAndNotifyChanging(ref _selectorID, value, nameof(ColumnSelectorID), NotifyChange))
                    _ruleElement?.RefreshExecutable();
            }
        }
        public ValueCompareType CompareType
        {
            get => _compareType;
            set
            {
                if (this.SetAndNotifyChanging(ref _compareType, value, nameof(CompareType), NotifyChange))
                    _ruleElement?.RefreshExecutable();
            }
        }
        public bool Invert
        {
            get => _bInvert;
            // Invert, MatchCase and IgnoreAccents do not affect IsValid, so they do not ask for a
            // refresh.
            set => this.SetAndNotifyChanging(ref _bInvert, value, nameof(Invert), NotifyChange);
        }

        public bool MatchCase
        {
            get => _bMatchCase;
			set => this.SetAndNotifyChanging(ref _bMatchCase, value, nameof(MatchCase), NotifyChange);
		}
        public bool IgnoreAccents
        {
            get => _bIgnoreAccents;
			set => this.SetAndNotifyChanging(ref _bIgnoreAccents, value, nameof(IgnoreAccents), NotifyChange);
		}
        public string Value
        {
            get => _valueCompare;
            set
            {
                if (this.SetAndNotifyChanging(ref _valueCompare, value, nameof(Value), NotifyChange))
                    _ruleElement?.RefreshExecutable();
            }
        }
        #endregion
        #region Accessors
        [XmlIgnore]
        public bool IsValid
        {
            get
            {
                // Example: with a selector set, Contain with "" is invalid, but Equal with a null
                // value is valid. The default branch also returns true for values outside the
                // named members.
                if (ColumnSelectorID == Guid.Empty)
                    return false;
                switch (_compareType)
                {
                    case ValueCompareType.Equal:
                        return true;
                    case ValueCompareType.Start_With:
                    case ValueCompareType.End_With:
                    case ValueCompareType.Contain:
                    case ValueCompareType.Match_WildCard:
                    case ValueCompareType.Match_Regular_Expression:
                        return !string.IsNullOrEmpty(_valueCompare);
                    default:
                        return true;
                }
            }
        }
		#endregion
		#region ICleanRuleElement Implementation
		[XmlIgnore]
		ICleanRuleElement ICleanRuleElement.Parent => _ruleElement;
		void ICleanRuleElement.RefreshExecutable()
		                {
		                    _ruleElement?.RefreshExecutable();
		                }
		#endregion

		#region Internal Methods
		/// <summary>
		/// Called by the owning collection on add and with null on remove.
		/// </summary>
		internal void SetOwner(ICleanRuleElement ruleElement)
        {
            _ruleElement = ruleElement;
        }
		#endregion
		#region Private Methods
		private void NotifyChange(string propertyName, object oldValue)
                {
                    // The root is looked up on each call, and ?. skips the report when no root is
                    // found.
                    _ruleElement.GetRootElement()?.OnValueChanging(this, propertyName, oldValue);
                }
		#endregion
	}
}
