/*
 * Abstract base shared by every column selector. It sets RuleClass to SelectorColumn and the class
 * name to "Column Selector", and makes each concrete selector report its RuleTypeSelectorColumn.
 */
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Shared;
using System.Xml.Serialization;

namespace DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Shared
{

    public abstract class RuleSelectionColumn_Base
        : RuleSelection_Base
    {

        #region Standard

        protected RuleSelectionColumn_Base()
        {
        }

        protected RuleSelectionColumn_Base(RuleSelectionColumn_Base ruleCopy)
            : base(ruleCopy)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Kept out of XML serialization; each concrete selector returns a fixed value.
        /// </summary>
        [XmlIgnore]
        public abstract RuleTypeSelectorColumn RuleType { get; }


        /// <summary>
        /// Every column selector reports the same class, whatever its RuleType.
        /// </summary>
        public override RuleClass RuleClass
            => RuleClass.SelectorColumn;

        public override string ClassName
            => "Column Selector";

        #endregion

    }

}
