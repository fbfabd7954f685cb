/*
 * Holds two settings for a cell rule: an EncodingType of HTML or URL, and an Encode flag. It hands
 * both to ProcessorOperationCell_HTMLEncode through CreateProcessor. Both setters go through
 * SetAndNotifyChanging. Clone builds a second rule through the private copy constructor.
 */
using System.Xml.Serialization;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Processors;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    public class RuleOperationCell_HTMLEncode : RuleOperationCell_Base
    {
        public enum EncodingType
        {
            HTML,
            URL
        }

        /// <summary>
        /// A new rule starts with HTML as its type and the Encode flag on. The copy constructor
        /// overwrites both, so a clone keeps the source's choices.
        /// </summary>
        private EncodingType _encodingType = EncodingType.HTML;
        private bool _bEncode = true;

        public RuleOperationCell_HTMLEncode () {}

        /// <summary>
        /// Reached only through Clone. It reads the source through its public properties after
        /// base(ruleCopy) has run.
        /// </summary>
        private RuleOperationCell_HTMLEncode (RuleOperationCell_HTMLEncode ruleCopy) : base(ruleCopy)
        {
            _encodingType = ruleCopy.Encoding;
            _bEncode = ruleCopy.Encode;
        }  

        #region Properties

        [XmlIgnore]
        public override RuleTypeOperatorCell RuleType
        {
            get
            {
                return RuleTypeOperatorCell.HTMLEncode;
            }
        }

        [XmlIgnore]
        public override string TypeName
        {
            get
            {
                return "Encode Text";
            }
        }

        public EncodingType Encoding
        {
            get
            {
                return _encodingType;
            }
            set
            {
                // The string passed is the property's own name, so a rename of the property must
                // update it too.
                this.SetAndNotifyChanging(ref _encodingType, value, "Encoding", NotifyChanging);
            }
        }

        public bool Encode
        {
            get
            {
                return _bEncode;
            }
            set
            {
                this.SetAndNotifyChanging(ref _bEncode, value, "Encode", NotifyChanging);
            }
        }

        #endregion

        #region Methods
        
        public override object Clone()
        {
              return new RuleOperationCell_HTMLEncode(this);
        }

        public override Processor_Base CreateProcessor()
        {
            return new ProcessorOperationCell_HTMLEncode(this);
        }

        #endregion

    }
}
