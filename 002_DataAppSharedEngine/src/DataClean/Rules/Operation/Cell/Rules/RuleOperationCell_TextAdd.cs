/*
 * Holds the settings for the Add Text cell rule: the text to insert and a Rule_AddTextAction
 * exposed through Position. Each constructor creates that Rule_AddTextAction and passes this rule
 * to it. Changing Text calls RefreshExecutable, because CanExecute depends on whether the text is
 * empty. CreateProcessor passes the rule to ProcessorOperationCell_TextAdd.
 */
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Processors;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators;
using DataApp.Shared.Engine.DataClean.Rules.Interface;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Shared;
using System;
using System.Xml.Serialization;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    public class RuleOperationCell_TextAdd : RuleOperationCell_Base
    {
        private string _strText = "Text to Insert";

        /// <summary>
        /// Readonly, so Position returns the same instance for the whole life of a given rule.
        /// </summary>
        private readonly Rule_AddTextAction _ataAdd;

        public RuleOperationCell_TextAdd()
        {
            _ataAdd = new Rule_AddTextAction(this);
        }

        private RuleOperationCell_TextAdd(RuleOperationCell_TextAdd ruleCopy)
            :
            base(ruleCopy)
        {
            _strText = ruleCopy.Text;
            // Builds a new Rule_AddTextAction for the copy from the source's Position, so the two
            // rules do not hold the same instance.
            _ataAdd = new Rule_AddTextAction(this, ruleCopy.Position);
        }

        [XmlIgnore]
        public override RuleTypeOperatorCell RuleType
        {
            get
            {
                return RuleTypeOperatorCell.TextAdd;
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

        public string Text
        {
            get
            {
                return _strText;
            }

            set
            {
                if (SetAndNotifyChanging(ref _strText, value, nameof(Text), NotifyChanging))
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
        /// Null or empty Text is accepted only when the position action is Replace. For example,
        /// Text "" with any other action makes the rule not executable.
        /// </summary>
        public override bool CanExecute()
        {
            return base.CanExecute()
                && (string.IsNullOrEmpty(_strText) == false || _ataAdd.TextAction == Rule_AddTextAction.Action.Replace);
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
            return new RuleOperationCell_TextAdd(this);
        }

        public override Processor_Base CreateProcessor()
        {
            return new ProcessorOperationCell_TextAdd(this);
        }

        #endregion // ICloneable
    }
}
