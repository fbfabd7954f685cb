/*
 * Holds the settings for a cell rule that adds an expression: the expression string, a StorageType
 * kept in TypeFallback, and a Rule_AddTextAction exposed through Position. Both setters go through
 * SetAndNotifyChanging and call RefreshExecutable on change. Each constructor creates the
 * Rule_AddTextAction with this rule passed in. CanExecute adds one condition to the base check,
 * and CreateProcessor passes the rule to ProcessorOperationCell_TextAddExpression.
 */
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Processors;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators;
using DataApp.Shared.Engine.DataClean.Rules.Interface;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Shared;
using System;
using WelmeLio.Core.TextTable.Storage.Shared.Constants;
using System.Xml.Serialization;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    public class RuleOperationCell_TextAddExpression : RuleOperationCell_Base
    {
        /// <summary>
        /// The default is non-empty, so a new rule passes CanExecute's expression check under any
        /// action.
        /// </summary>
        private string _strExpression = "Expression to Insert";
        /// <summary>
        /// Not initialised, so a new rule starts with StorageType's zero value.
        /// </summary>
        private StorageType _textTypeFallback;
        /// <summary>
        /// Readonly and created in each constructor, so Position returns the same instance for a
        /// given rule.
        /// </summary>
        private readonly Rule_AddTextAction _ataAdd;

        public RuleOperationCell_TextAddExpression()
        {
            _ataAdd = new Rule_AddTextAction(this);
        }

        private RuleOperationCell_TextAddExpression(RuleOperationCell_TextAddExpression ruleCopy)
            :
            base(ruleCopy)
        {
            _strExpression = ruleCopy.Expression;
            _textTypeFallback = ruleCopy.TypeFallback;
            // The copy gets its own Rule_AddTextAction, built from the source's Position rather
            // than reusing the source's instance.
            _ataAdd = new Rule_AddTextAction(this, ruleCopy.Position);
        }

        [XmlIgnore]
        public override RuleTypeOperatorCell RuleType
        {
            get
            {
                return RuleTypeOperatorCell.TextAddExpression;
            }
        }

        [XmlIgnore]
        public override string TypeName
        {
            get
            {
                return "Add Text";
            }
        }

        public string Expression
        {
            get
            {
                return _strExpression;
            }

            set
            {
                if (SetAndNotifyChanging(ref _strExpression, value, nameof(Expression), NotifyChanging))
                {
                    RefreshExecutable();
                }
            }
        }

        public StorageType TypeFallback
        {
            get
            {
                return _textTypeFallback;
            }

            set
            {
                if (SetAndNotifyChanging(ref _textTypeFallback, value, nameof(TypeFallback), NotifyChanging))
                {
                    RefreshExecutable();
                }
            }
        }

        public Rule_AddTextAction Position
        {
            get
            {
                return _ataAdd;
            }
        }

        /// <summary>
        /// Null or empty Expression passes only when the action is Replace. For example, Expression
        /// "" with any other action fails. TypeFallback plays no part in this check.
        /// </summary>
        public override bool CanExecute()
        {
            return base.CanExecute()
                && (string.IsNullOrEmpty(_strExpression) == false || _ataAdd.TextAction == Rule_AddTextAction.Action.Replace);
        }

        #region ICloneable

        /// <summary>
        /// Creates a copy of the rule for us in an unprotected environment. Examples includes 
        /// previewing the changes in the user interface. Additional members must override this method and return 
        /// a deep of the rule.
        /// </summary>
        /// <returns>A deep copy of the rule.</returns>
        public override object Clone()
        {
            return new RuleOperationCell_TextAddExpression(this);
        }

        public override Processor_Base CreateProcessor()
        {
            return new ProcessorOperationCell_TextAddExpression(this);
        }

        #endregion // ICloneable
    }
}
