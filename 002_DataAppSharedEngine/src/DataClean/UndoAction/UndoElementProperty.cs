/*
 * Undo record for a property change. The base keeps the element passed in, the property name and
 * the old value, and the element that GetElement returns for it is stored separately and exposed
 * as RuleElement.
 */
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Rules.Interface;
using WelmeLio.Core.ActionUndoStructure.UndoAction;

namespace DataApp.Shared.Engine.DataClean.UndoAction
{
    public class UndoElementProperty : UndoPropertySet
    {
        #region Variables
        private readonly ICleanRuleElement _ruleElement;
        #endregion
        #region Constructor
        public UndoElementProperty(ICleanRuleElement ruleContainer, string propertyName, object oldValue)
            : base(ruleContainer, propertyName, oldValue)
        {
            _ruleElement = ruleContainer.GetElement();
        }
        #endregion
        #region Properties
        public ICleanRuleElement RuleElement => _ruleElement;
        #endregion
    }
}
