/*
 * Holds the settings for the Add Random Text cell rule: a length range, four character groups each
 * with an include flag and an integer weight, padding text, and a Rule_AddTextAction for position.
 * The length setters keep MinLength within 1 to 100 and MaxLength between MinLength and 100, and
 * MinLength pushes MaxLength up when needed. The include and weight setters call RefreshExecutable
 * because CanExecute needs at least one included group with a positive weight. Clone copies every
 * field through the private copy constructor, and CreateProcessor passes the rule to
 * ProcessorOperationCell_TextAddRandom.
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
    public class RuleOperationCell_TextAddRandom : RuleOperationCell_Base
    {
        /// <summary>
        /// Defaults give a range of 10 to 20. Used through the setters, the lengths keep 1 &lt;=
        /// MinLength &lt;= MaxLength &lt;= 100.
        /// </summary>
        private int _intMinLength = 10;

        private int _intMaxLength = 20;

        private bool _bCharsIncludeUpper = true;

        /// <summary>
        /// Weights are plain ints and their setters apply no clamp, so a negative weight is stored
        /// as given. CanExecute counts a group only when its weight is above zero. Defaults are
        /// upper 100, lower 100, numbers 40 and punctuation 20.
        /// </summary>
        private int _decCharsWeightUpper = 100;

        private bool _bCharsIncludeLower = true;

        private int _decCharsWeightLower = 100;

        private bool _bNumbersInclude = true;

        private int _decNumbersWeight = 40;

        private bool _bPunctuationInclude = true;

        private int _decPunctuationWeight = 20;

        /// <summary>
        /// Not read by CanExecute, so its setter does not call RefreshExecutable.
        /// </summary>
        private string _strTextPadding = " - ";

        private readonly Rule_AddTextAction _ataAdd;

        public RuleOperationCell_TextAddRandom()
        {
            _ataAdd = new Rule_AddTextAction(this);
        }

        private RuleOperationCell_TextAddRandom(RuleOperationCell_TextAddRandom ruleCopy)
            :
            base(ruleCopy)
        {
            // Copies fields directly, so the length clamps and executability refreshes in the
            // setters do not run for the copy.
            _intMinLength = ruleCopy._intMinLength;
            _intMaxLength = ruleCopy._intMaxLength;
            _bCharsIncludeUpper = ruleCopy._bCharsIncludeUpper;
            _decCharsWeightUpper = ruleCopy._decCharsWeightUpper;
            _bCharsIncludeLower = ruleCopy._bCharsIncludeLower;
            _decCharsWeightLower = ruleCopy._decCharsWeightLower;
            _bNumbersInclude = ruleCopy._bNumbersInclude;
            _decNumbersWeight = ruleCopy._decNumbersWeight;
            _bPunctuationInclude = ruleCopy._bPunctuationInclude;
            _decPunctuationWeight = ruleCopy._decPunctuationWeight;
            _strTextPadding = ruleCopy._strTextPadding;
            // The copy gets a new Rule_AddTextAction built from the source's Position.
            _ataAdd = new Rule_AddTextAction(this, ruleCopy.Position);
        }

        [XmlIgnore]
        public override RuleTypeOperatorCell RuleType
        {
            get
            {
                return RuleTypeOperatorCell.TextAddRandom;
            }
        }

        [XmlIgnore]
        public override string TypeName
        {
            get
            {
                return "Add Random Text";
            }
        }

        public int MinLength
        {
            get
            {
                return _intMinLength;
            }

            set
            {
                // The lower bound is 1 and the upper bound is 100; MaxLength is raised to MinLength
                // when needed. For example, with MaxLength 20, setting 50 stores 50 in both.
                value = Math.Max(1, value);
                value = Math.Min(100, value);
                if (value > _intMaxLength)
                {
                    // Goes through the MaxLength setter, which clamps against the still-old
                    // _intMinLength. The old minimum is at most the old maximum, which is below
                    // value, so the clamp leaves value unchanged. MaxLength's change is notified
                    // before MinLength's.
                    MaxLength = value;
                }

                SetAndNotifyChanging(ref _intMinLength, value, nameof(MinLength), NotifyChanging);
            }
        }

        public int MaxLength
        {
            get
            {
                return _intMaxLength;
            }

            set
            {
                // Caps at 100, then lifts to the current MinLength. For example, with MinLength
                // 10, setting 5 stores 10 and setting 150 stores 100. Neither length setter calls
                // RefreshExecutable, since CanExecute does not read the lengths.
                value = Math.Min(100, value);
                value = Math.Max(_intMinLength, value);

                SetAndNotifyChanging(ref _intMaxLength, value, nameof(MaxLength), NotifyChanging);
            }
        }

        public bool IncludeCharactersUpper
        {
            get
            {
                return _bCharsIncludeUpper;
            }

            set
            {
                if (SetAndNotifyChanging(ref _bCharsIncludeUpper, value, nameof(IncludeCharactersUpper), NotifyChanging))
                {
                    RefreshExecutable();
                }
            }
        }

        public int CharactersWeightUpper
        {
            get
            {
                return _decCharsWeightUpper;
            }

            set
            {
                if (SetAndNotifyChanging(ref _decCharsWeightUpper, value, nameof(CharactersWeightUpper), NotifyChanging))
                {
                    RefreshExecutable();
                }
            }
        }

        public bool IncludeCharactersLower
        {
            get
            {
                return _bCharsIncludeLower;
            }

            set
            {
                if (SetAndNotifyChanging(ref _bCharsIncludeLower, value, nameof(IncludeCharactersLower), NotifyChanging))
                {
                    RefreshExecutable();
                }
            }
        }

        public int CharactersWeightLower
        {
            get
            {
                return _decCharsWeightLower;
            }

            set
            {
                if (SetAndNotifyChanging(ref _decCharsWeightLower, value, nameof(CharactersWeightLower), NotifyChanging))
                {
                    RefreshExecutable();
                }
            }
        }

        public bool IncludeNumbers
        {
            get
            {
                return _bNumbersInclude;
            }

            set
            {
                if (SetAndNotifyChanging(ref _bNumbersInclude, value, nameof(IncludeNumbers), NotifyChanging))
                {
                    RefreshExecutable();
                }
            }
        }

        public int NumbersWeight
        {
            get
            {
                return _decNumbersWeight;
            }

            set
            {
                if (SetAndNotifyChanging(ref _decNumbersWeight, value, nameof(NumbersWeight), NotifyChanging))
                {
                    RefreshExecutable();
                }
            }
        }

        public bool IncludePunctuation
        {
            get
            {
                return _bPunctuationInclude;
            }

            set
            {
                if (SetAndNotifyChanging(ref _bPunctuationInclude, value, nameof(IncludePunctuation), NotifyChanging))
                {
                    RefreshExecutable();
                }
            }
        }

        public int PunctuationWeight
        {
            get
            {
                return _decPunctuationWeight;
            }

            set
            {
                if (SetAndNotifyChanging(ref _decPunctuationWeight, value, nameof(PunctuationWeight), NotifyChanging))
                {
                    RefreshExecutable();
                }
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
                SetAndNotifyChanging(ref _strTextPadding, value, nameof(TextPadding), NotifyChanging);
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
        /// Returns true at the first group that is included and has a weight above zero, checking
        /// upper, lower, numbers, then punctuation. It returns false if the base check fails or no
        /// group qualifies. For example, with only numbers included at weight 0 the result is
        /// false; also including punctuation at weight 20 makes it true.
        /// </summary>
        public override bool CanExecute()
        {
            if (base.CanExecute())
            {
                if (_bCharsIncludeUpper == true && _decCharsWeightUpper > 0)
                {
                    return true;
                }

                if (_bCharsIncludeLower == true && _decCharsWeightLower > 0)
                {
                    return true;
                }

                if (_bNumbersInclude == true && _decNumbersWeight > 0)
                {
                    return true;
                }

                if (_bPunctuationInclude == true && _decPunctuationWeight > 0)
                {
                    return true;
                }
            }

            return false;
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
            return new RuleOperationCell_TextAddRandom(this);
        }

        public override Processor_Base CreateProcessor()
        {
            return new ProcessorOperationCell_TextAddRandom(this);
        }

        #endregion // ICloneable
    }
}
