/*
 * Holds the settings of a number-adding cell rule: Start, Step, a ZeroPadding count, a TextPadding
 * string, and a Rule_AddTextAction exposed as Position. The Rule_AddTextAction is created with
 * this rule as its owner and is never replaced, so Position has only a getter. No setter calls
 * RefreshExecutable, as this rule keeps the base CanExecute. Clone goes through the private copy
 * constructor, and CreateProcessor hands the rule to ProcessorOperationCell_NumbersAdd.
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
    public class RuleOperationCell_NumbersAdd: RuleOperationCell_Base
    {
        /// <summary>
        /// Readonly and built in each constructor with this rule as owner, so a clone never holds
        /// the source's instance.
        /// </summary>
        private readonly Rule_AddTextAction _ataAdd;
        /// <summary>
        /// A new rule starts at 1 with a step of 1, ZeroPadding 1 and TextPadding " - ".
        /// </summary>
        private int _nStart = 1;
        private int _nStep = 1;
        private int _nZeroPadding = 1;
        private string _strTextPadding = " - ";

        public RuleOperationCell_NumbersAdd ()
        {
            _ataAdd = new Rule_AddTextAction(this);
        }

        private RuleOperationCell_NumbersAdd (RuleOperationCell_NumbersAdd ruleCopy) : base(ruleCopy)
        {
            _nStart = ruleCopy.Start;
            _nStep = ruleCopy.Step;
            _nZeroPadding = ruleCopy.ZeroPadding;
            _strTextPadding = ruleCopy.TextPadding; 

            // The clone passes itself as owner and hands over the source's Position, instead of
            // reusing that object.
            _ataAdd = new Rule_AddTextAction(this, ruleCopy.Position);
        }  

        #region Properties

        [XmlIgnore]
        public override RuleTypeOperatorCell RuleType
        {
            get
            {
                return RuleTypeOperatorCell.NumbersAdd;
            }
        }

        [XmlIgnore]
        public override string TypeName
        {
            get
            {
                return "Add Numbers";
            }
        }

        public int Start
        {
            get
            {
                return _nStart;
            }
            set
            {
                this.SetAndNotifyChanging(ref _nStart, value, "Start", NotifyChanging);
            }
        }

        public int Step
        {
            get
            {
                return _nStep;
            }
            set
            {
                this.SetAndNotifyChanging(ref _nStep, value, "Step", NotifyChanging);
            }
        }

        public int ZeroPadding
        {
            get
            {
                return _nZeroPadding;
            }
            set
            {
                // A negative count is stored as 0, e.g. -2 becomes 0. Start and Step accept any
                // int, including 0 and negatives.
                value = Math.Max(0, value);

                this.SetAndNotifyChanging(ref _nZeroPadding, value, "ZeroPadding", NotifyChanging);
            }
        }

        public string TextPadding
        {
            get
            {
                return _strTextPadding;
            }
            set
            {
                this.SetAndNotifyChanging(ref _strTextPadding, value, "TextPadding", NotifyChanging);
            }
        }

        public Rule_AddTextAction Position
        {
            get
            {
                return _ataAdd;
            }
        }
        #endregion

        #region Methods
        
        public override object Clone()
        {
              return new RuleOperationCell_NumbersAdd(this);
        }

        public override Processor_Base CreateProcessor()
        {
            return new ProcessorOperationCell_NumbersAdd(this);
        }

        #endregion

    }
}
