/*
 * Holds the settings for one column that a column rule adds: its name, a match name, when to add
 * it (Condition), where to add it (Position plus Offset), and its storage type, size, scale, empty
 * flag and key flag. Every setter goes through SetAndNotifyChanging with NotifyChange, which
 * passes the property name and old value to the root element's OnValueChanging. Changes to name,
 * match name, condition, placement or offset ask the owning rule element to refresh. Changes to
 * type, size or scale instead run DatumHelper checks, unless loading is in progress. The owner
 * comes from the copy constructor or from SetOwner.
 */
using System;
using System.Xml.Serialization;
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Rules.Interface;
using WelmeLio.Core.Common;
using WelmeLio.Core.TextTable.Storage.Shared.Constants;
using WelmeLio.Core.TextTable.Storage.Shared.Helper;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Shared {
    public class AddColumn : NotificationObject, IDatum, ICleanRuleElement {
        public enum AddCondition { Always, IfNotExists, PositionOnly }
        public enum AddPlacement { FromLeft, FromRight, RulePosition }

        /// <summary>
        /// Owning rule element. It stays null after the public constructor until SetOwner runs,
        /// which is why the placement setters call RefreshExecutable through the null-conditional
        /// operator.
        /// </summary>
        private ICleanRuleElement _ruleElement;
        private string _columnName;
        private string _matchName;
        private AddCondition _addCondition;
        private AddPlacement _addPosition;
        private int _positionOffset;
        private StorageType _dataType;
        private int? _dataSize;
        private int? _dataScale;
        private bool _allowEmpty;
        private bool _keyColumn;

        /// <summary>
        /// The defaults are the name "New Column", an empty match name, IfNotExists, FromLeft,
        /// offset 0 and String storage. Empty values are allowed. Key is not assigned, so it stays
        /// false.
        /// </summary>
        public AddColumn() {
            _columnName = "New Column";
            _matchName = String.Empty;
            _addCondition = AddCondition.IfNotExists;
            _addPosition = AddPlacement.FromLeft;
            _positionOffset = 0;
            _dataType = StorageType.String;
            _dataSize = null;
            _dataScale = null;
            _allowEmpty = true;
            // This runs after size and scale are cleared to null, so DatumHelper.DefaultSizeScale
            // works on a String datum that has no size or scale yet.
            DatumHelper.DefaultSizeScale(this);
        }

        /// <summary>
        /// Copies every setting, including Key, through the source's getters and attaches the copy
        /// to the given owner instead of the source's owner.
        /// </summary>
        internal AddColumn(ICleanRuleElement ruleElement, AddColumn ruleCopy) {
            _ruleElement = ruleElement;
            _columnName = ruleCopy.ColumnName;
            _matchName = ruleCopy.MatchName;
            _addCondition = ruleCopy.Condition;
            _addPosition = ruleCopy.Position;
            _positionOffset = ruleCopy.Offset;
            _dataType = ruleCopy.DataType;
            _dataSize = ruleCopy.DataSize;
            _dataScale = ruleCopy.DataScale;
            _allowEmpty = ruleCopy.AllowEmpty;
            _keyColumn = ruleCopy.Key;
        }

        public string ColumnName {
            get => _columnName;
            set {
                // The owner refresh happens only when SetAndNotifyChanging returns true, so
                // assigning the same name again does nothing further.
                if (SetAndNotifyChanging(ref _columnName, value, nameof(ColumnName), NotifyChange)) {
                    _ruleElement?.RefreshExecutable();
                }
            }
        }
        public string MatchName {
            get => _matchName;
            set {
                if (SetAndNotifyChanging(ref _matchName, value, nameof(MatchName), NotifyChange)) {
                    _ruleElement?.RefreshExecutable();
                }
            }
        }
        public AddCondition Condition {
            get => _addCondition;
            set {
                if (SetAndNotifyChanging(ref _addCondition, value, nameof(Condition), NotifyChange)) {
                    _ruleElement?.RefreshExecutable();
                }
            }
        }
        public AddPlacement Position {
            get => _addPosition;
            set {
                if (SetAndNotifyChanging(ref _addPosition, value, nameof(Position), NotifyChange)) {
                    _ruleElement?.RefreshExecutable();
                }
            }
        }
        public int Offset {
            get => _positionOffset;
            set {
                if (SetAndNotifyChanging(ref _positionOffset, value, nameof(Offset), NotifyChange)) {
                    _ruleElement?.RefreshExecutable();
                }
            }
        }
        public StorageType DataType {
            get => _dataType;
            set {
                // A new type re-applies the default size and scale unless IsLoading(true) reports
                // loading, so a size and scale assigned during loading are not replaced by
                // defaults.
                if (SetAndNotifyChanging(ref _dataType, value, nameof(DataType), NotifyChange) 
                    && !this.IsLoading(true)) {
                    DatumHelper.DefaultSizeScale(this);
                }
            }
        }
        public int? DataSize {
            get => _dataSize;
            set {
                // Size and scale edits are both checked through DatumHelper.CheckSizeScale, which
                // is skipped while loading in the same way.
                if (SetAndNotifyChanging(ref _dataSize, value, nameof(DataSize), NotifyChange)
                    && !this.IsLoading(true)) {
                    DatumHelper.CheckSizeScale(this);
                }
            }
        }
        public int? DataScale {
            get => _dataScale;
            set {
                if (SetAndNotifyChanging(ref _dataScale, value, nameof(DataScale), NotifyChange)
                    && !this.IsLoading(true)) {
                    DatumHelper.CheckSizeScale(this);
                }
            }
        }
        /// <summary>
        /// AllowEmpty and Key only notify; unlike the placement settings, they do not ask the owner
        /// to refresh.
        /// </summary>
        public bool AllowEmpty {
            get => _allowEmpty;
            set => SetAndNotifyChanging(ref _allowEmpty, value, nameof(AllowEmpty), NotifyChange);
        }
        public bool Key {
            get => _keyColumn;
            set => SetAndNotifyChanging(ref _keyColumn, value, nameof(Key), NotifyChange);
        }
        [XmlIgnore]
        public Type SystemType => DatumHelper.ColumnTypeToSystemType(this);
        [XmlIgnore]
        public bool DataVariable {
            get => DataScale == 1;
            set => DataScale = value ? 1 : 0;
        }
        [XmlIgnore]
        ICleanRuleElement ICleanRuleElement.Parent => _ruleElement;

        /// <summary>
        /// Attaches or replaces the owner that refreshes and change notifications are routed
        /// through.
        /// </summary>
        internal void SetOwner(ICleanRuleElement ruleElement) {
            _ruleElement = ruleElement;
        }

        void ICleanRuleElement.RefreshExecutable() {
            _ruleElement.RefreshExecutable();
        }

        /// <summary>
        /// Finds the root element through the owner and reports the change with the old value.
        /// Nothing is reported when no root is found.
        /// </summary>
        private void NotifyChange(string propertyName, object oldValue) {
            var core = _ruleElement.GetRootElement();
            core?.OnValueChanging(this, propertyName, oldValue);
        }
    }
}
