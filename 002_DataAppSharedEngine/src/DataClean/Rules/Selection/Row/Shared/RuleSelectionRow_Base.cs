/*
 * Abstract base shared by every row selector. It sets RuleClass to SelectorRow and the class name
 * to "Row Selector", makes each concrete selector report its RuleTypeSelectorRow, and holds the
 * SetGroupName flag that every row selector has, copying it on clone.
 */
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Shared;
using System.Xml.Serialization;

namespace DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Shared
{

    public abstract class RuleSelectionRow_Base
        : RuleSelection_Base
    {

        #region Variables

        /// <summary>
        /// Defaults to false on new rules.
        /// </summary>
        private bool _setGroupName = false;

        #endregion


        #region Standard

        protected RuleSelectionRow_Base()
        {
        }

        protected RuleSelectionRow_Base(RuleSelectionRow_Base ruleCopy)
            : base(ruleCopy)
        {
            // Copied field to field, so a clone keeps the source's flag without raising a change
            // notification.
            _setGroupName = ruleCopy._setGroupName;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Kept out of XML serialization; each concrete selector returns a fixed value.
        /// </summary>
        [XmlIgnore]
        public abstract RuleTypeSelectorRow RuleType { get; }


        /// <summary>
        /// Every row selector reports this class, whatever its RuleType.
        /// </summary>
        public override RuleClass RuleClass
            => RuleClass.SelectorRow;

        public override string ClassName
            => "Row Selector";


        /// <summary>
        /// Plain flag; the setter only notifies and does not refresh executability, since no
        /// CanExecute shown here reads it.
        /// </summary>
        public bool SetGroupName
        {
            get => _setGroupName;
            set => SetAndNotifyChanging(ref _setGroupName, value, nameof(SetGroupName), NotifyChanging);
        }

        #endregion

    }

}
