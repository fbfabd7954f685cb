/*
 * Describes how to pick a column: name or position text, a comparison mode, and invert, case and
 * accent flags. Each setter reports the old value to the root of its owner chain through
 * NotifyChange. Changes to the text or the mode also ask the owner to refresh its executable
 * state. Whenever the text or the mode changes, the text is cleaned for the current mode, so in
 * Index mode only digits remain, and ColumnIndex parses that text.
 */
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Rules.Interface;
using WelmeLio.Core.Common;

namespace DataApp.Shared.Engine.DataClean.Rules.Selection.Shared
{
	public class ColumnMarker : NotificationObject, ICleanRuleElement
    {
        #region Enums
        /// <summary>
        /// Index means ColumnName holds a column position; the other members compare against names.
        /// </summary>
        public enum NameCompareType
        {
            Index,
            Equal,
            Start_With,
            End_With,
            Contain,
            Match_WildCard,
            Match_Regular_Expression
        }
        #endregion

        #region Variables
        private string _columnName = string.Empty;
        private NameCompareType _columnType = NameCompareType.Equal;
        /// <summary>
        /// Null after the parameterless constructor until SetOwner runs; the nullable calls below
        /// allow that.
        /// </summary>
        private ICleanRuleElement _ruleElement;
        private bool _bInvert;
        /// <summary>
        /// Matching is case-sensitive unless this is turned off.
        /// </summary>
        private bool _bMatchCase = true;
        private bool _bIgnoreAccents;
        #endregion
        #region Constructor
        public ColumnMarker()
        {
            
        }
        internal ColumnMarker(ICleanRuleElement ruleElement)
        {
            _ruleElement = ruleElement;
        }
        /// <summary>
        /// Copies the source's settings but not its owner; the fields are set directly, so no
        /// notifications are sent.
        /// </summary>
        internal ColumnMarker(ICleanRuleElement ruleElement, ColumnMarker ruleCopy)
        {
            _ruleElement = ruleElement;
            _columnName = ruleCopy.ColumnName;
            _columnType = ruleCopy.ColumnType;
            _bInvert = ruleCopy.Invert;
            _bMatchCase = ruleCopy.MatchCase;
            _bIgnoreAccents = ruleCopy.IgnoreAccents;
        }
        #endregion
        #region Properties
        public string ColumnName
        {
            get => _columnName;
            // The new text is cleaned against the current mode before it is stored.
            set => UpdateColumnName(_columnType, value);
        }
        public NameCompareType ColumnType
        {
            get => _columnType;
            set
            {
                // The text is cleaned for the new mode before the mode is stored. Example:
                // switching to Index turns "Col12" into "12", and then the mode changes; each step
                // sends its own notification.
                if (_columnType == value) 
                    return;
                UpdateColumnName(value, _columnName);
                if (this.SetAndNotifyChanging(ref _columnType, value, nameof(ColumnType), NotifyChange))
                    _ruleElement?.RefreshExecutable();
            }
        }
        public bool Invert
        {
            get => _bInvert;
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
        #endregion
        #region Accessors
        [XmlIgnore]
        public int? ColumnIndex
        {
            get
            {
                switch (ColumnType)
                {
                    // Example: "12" gives 12. Text with no digits, or more digits than an int
                    // holds, fails to parse and gives null, as does any mode other than Index.
                    case NameCompareType.Index when int.TryParse(_columnName, out int intIndex):
                        return intIndex;
                    default:
                        return null;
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
		internal void SetOwner(ICleanRuleElement ruleElement)
        {
            _ruleElement = ruleElement;
        }
        private void UpdateColumnName(NameCompareType columnType, string value)
        {
            value = CleanName(columnType, value);
            if (this.SetAndNotifyChanging(ref _columnName, value, nameof(ColumnName), NotifyChange))
                _ruleElement?.RefreshExecutable();
        }
        #endregion
		#region Private Methods
		private string CleanName(NameCompareType columnType, string value)
        {
            switch (columnType)
            {
                case NameCompareType.Index:
                    // Removes every character that is not a digit; the other modes leave the text
                    // unchanged.
                    value = Regex.Replace(value, @"[^\d]", string.Empty);
                    break;
                case NameCompareType.Equal:
                    break;
            }
            return value;
        }
        private void NotifyChange(string propertyName, object oldValue)
                {
                    // The old value and property name go to the root, which is looked up again on
                    // each call.
                    _ruleElement.GetRootElement()?.OnValueChanging(this, propertyName, oldValue);
                }
		#endregion
	}
}
