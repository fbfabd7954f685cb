/*
 * Holds the settings for the Add Space cell rule: a character class to place spaces next to, an
 * optional list of specific characters, and a placement. Each setter stores its value through
 * SetAndNotifyChanging. Changing ExpandSource also raises a change for the computed
 * UseSpecificCharacters flag. The rule adds no CanExecute condition and none of its setters calls
 * RefreshExecutable. Clone goes through the private copy constructor, and CreateProcessor passes
 * the rule itself to ProcessorOperationCell_SpaceAdd.
 */
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Processors;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using System;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    public class RuleOperationCell_SpaceAdd : RuleOperationCell_Base
    {
        /// <summary>
        /// Chooses which characters the space is placed next to. Specific_Characters switches to
        /// the list held in SpecificCharacters, and UseSpecificCharacters reports that choice.
        /// </summary>
        public enum CharacterClass : int
        {
            Numbers = 0,

            Capital_Letters = 1,

            Lower_Letters = 2,

            Letters = 3,

            Punctuation = 4,

            Specific_Characters = 5,
        }

        public enum Placement : int
        {
            Before = 0,

            After = 1,

            Around = 2,
        }

        /// <summary>
        /// Never initialised, so a new rule starts with Before, the enum's zero value.
        /// </summary>
        private Placement _pExpWhere;

        private string _strSpecificChars = "-";

        /// <summary>
        /// Defaults to Capital_Letters, so UseSpecificCharacters starts false.
        /// </summary>
        private CharacterClass _ccExpSource = CharacterClass.Capital_Letters;

        public RuleOperationCell_SpaceAdd()
        {
            // Do nothing.
        }

        /// <summary>
        /// Reads each setting through its getter and writes the field, so no setter or change
        /// notification runs while copying.
        /// </summary>
        private RuleOperationCell_SpaceAdd(RuleOperationCell_SpaceAdd ruleCopy)
            : base(ruleCopy)
        {
            _strSpecificChars = ruleCopy.SpecificCharacters;
            _ccExpSource = ruleCopy.ExpandSource;
            _pExpWhere = ruleCopy.ExpandWhere;
        }

        [System.Xml.Serialization.XmlIgnore]
        public override RuleTypeOperatorCell RuleType
        {
            get
            {
                return RuleTypeOperatorCell.SpaceAdd;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override string TypeName
        {
            get
            {
                return "Add Space";
            }
        }

        public CharacterClass ExpandSource
        {
            get
            {
                return _ccExpSource;
            }

            set
            {
                // UseSpecificCharacters has no field or setter of its own and is computed from
                // ExpandSource, so its change is raised here. This happens only when
                // SetAndNotifyChanging reports that the source was updated.
                if (SetAndNotifyChanging(ref _ccExpSource, value, nameof(ExpandSource), NotifyChanging))
                {
                    RaisePropertyChanged(nameof(UseSpecificCharacters));
                }
            }
        }

        public string SpecificCharacters
        {
            get
            {
                return _strSpecificChars;
            }

            set
            {
                SetAndNotifyChanging(ref _strSpecificChars, value, nameof(SpecificCharacters), NotifyChanging);
            }
        }

        public Placement ExpandWhere
        {
            get
            {
                return _pExpWhere;
            }

            set
            {
                SetAndNotifyChanging(ref _pExpWhere, value, nameof(ExpandWhere), NotifyChanging);
            }
        }

        /// <summary>
        /// True only when ExpandSource is Specific_Characters. Under any other class,
        /// SpecificCharacters keeps its stored value but this flag is false.
        /// </summary>
        public bool UseSpecificCharacters
        {
            get
            {
                return _ccExpSource == CharacterClass.Specific_Characters;
            }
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
            return new RuleOperationCell_SpaceAdd(this);
        }

        public override Processor_Base CreateProcessor()
        {
            return new ProcessorOperationCell_SpaceAdd(this);
        }

        #endregion // ICloneable
    }
}
