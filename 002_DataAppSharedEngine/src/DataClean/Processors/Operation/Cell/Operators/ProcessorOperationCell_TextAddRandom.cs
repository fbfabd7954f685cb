/*
 * Adds random text to each cell value, built from weighted groups of uppercase letters, lowercase
 * letters, digits and punctuation, drawn from a cryptographic random number generator.
 * ProcessValue picks a length, then for each character picks a group in proportion to its weight
 * and a character within that group. It then optionally wraps the result in padding and passes it
 * to Processor_AddTextAction. The buffer and the random byte array are shared fields, so calls
 * must not overlap.
 */
namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators
{
    using System;
    using System.Security.Cryptography;
    using System.Text;

    using WelmeLio.Core.TextTable.Storage.Shared.Interface;
    using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
    using DataApp.Shared.Engine.DataClean.Processors.Shared;
    using DataApp.Shared.Engine.DataCleanContext.Interface;
    using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
    using DataApp.Shared.Engine.DataClean.Rules.Operation.Shared;

    public class ProcessorOperationCell_TextAddRandom :
        ProcessorOperationCell_Base
    {
        private readonly RandomNumberGenerator _randGen = RandomNumberGenerator.Create();
        private readonly byte[] _abRandomBytes = new byte[4];
        private readonly int _intMinLength;
        private readonly int _intMaxLength;
        private readonly string _strTextPadding;
        private readonly StringBuilder _sbBuffer = new StringBuilder();
        private readonly Processor_AddTextAction _ataAdd;

        /// <summary>
        /// The letter lists leave some letters out: h, l, u and v in lowercase, and I, O, U and V
        /// in uppercase.
        /// </summary>
        private const string PASSWORD_CHARS_LCASE = "abcdefgijkmnopqrstwxyz"; //---(a-z with omissions) 
        private const string PASSWORD_CHARS_UCASE = "ABCDEFGHJKLMNPQRSTWXYZ";
        private const string PASSWORD_CHARS_NUMERIC = "0123456789"; //Numbers (0-9)
        private const string PASSWORD_CHARS_SPECIAL = "*$-+?_&=!%{}/"; //Special charactors 

        /// <summary>
        /// Slots follow the switch in ProcessValue: 0 is uppercase, 1 lowercase, 2 digits and 3
        /// punctuation. A group that is not included has weight 0.
        /// </summary>
        private readonly int[] _aintWeights = new int[4];
        private readonly int _intTotalWeight;
        
        
        public ProcessorOperationCell_TextAddRandom(RuleOperationCell_TextAddRandom rbBuild) :
            base(rbBuild)
        {
            _intMinLength = rbBuild.MinLength;
            _intMaxLength = rbBuild.MaxLength;
            _strTextPadding = rbBuild.TextPadding;
            _ataAdd = new Processor_AddTextAction(rbBuild.Position);
            
            _aintWeights[0] = rbBuild.IncludeCharactersUpper ? rbBuild.CharactersWeightUpper : 0;
            _aintWeights[1] = rbBuild.IncludeCharactersLower ? rbBuild.CharactersWeightLower : 0;
            _aintWeights[2] = rbBuild.IncludeNumbers ? rbBuild.NumbersWeight : 0;
            _aintWeights[3] = rbBuild.IncludePunctuation ? rbBuild.PunctuationWeight : 0;
            _intTotalWeight = _aintWeights[0] + _aintWeights[1] + _aintWeights[2] + _aintWeights[3];

            return;
        }

        public override void Initialise(IProcessorContext processorContext)
        {
            // *** Do nothing else ... here...
            base.Initialise(processorContext);
            return;
        }

        public override string ProcessValue(IProcessorContext processorContext, IColumnEx columnSource, ITextRow rowSource, string strSource)
        {
            if (string.IsNullOrEmpty(strSource) == true)
            {
                strSource = string.Empty;
            }

            string strText = string.Empty;
            
            // Generate the desired length
            int intLength = _intMinLength + NextRandom(_intMaxLength - _intMinLength);
            // Relies on _sbBuffer being empty at this point; it is cleared after each value below.
            while (_sbBuffer.Length < intLength)
            {
                // Generate a value to decide which character to add ...
                int intTestValue = (int)(NextRandomDouble() * _intTotalWeight);
                int intBucket = 0;
                for (; intBucket < _aintWeights.Length; intBucket++)
                {
                    if (intTestValue < _aintWeights[intBucket])
                    {
                        break;
                    }
                    intTestValue -= _aintWeights[intBucket];
                }
                // *************
                string strCharList;
                // If the total weight is 0, intTestValue is 0 and no bucket matches. intBucket
                // then ends at 4, so the default case yields uppercase letters.
                switch (intBucket)
                {
                    case 0:
                        {
                            strCharList = PASSWORD_CHARS_UCASE;
                            break;
                        }
                    case 1:
                        {
                            strCharList = PASSWORD_CHARS_LCASE;
                            break;
                        }
                    case 2:
                        {
                            strCharList = PASSWORD_CHARS_NUMERIC;
                            break;
                        }
                    case 3:
                        {
                            strCharList = PASSWORD_CHARS_SPECIAL;
                            break;
                        }
                    default:
                        {
                            strCharList = PASSWORD_CHARS_UCASE;
                            break;
                        }
                }
                // *************
                _sbBuffer.Append(strCharList[NextRandom(strCharList.Length)]);
            }

            // ********
            switch (_ataAdd.TextAction)
            {
                // For front and end placement, padding goes before the random text unless
                // IsAtStart returns true for the source value and text length. It goes after the
                // text unless IsAtEnd does. Other actions add no padding.
                case Rule_AddTextAction.Action.AddFront:
                case Rule_AddTextAction.Action.AddEnd:
                    {
                        if (_ataAdd.IsAtStart(strSource, _sbBuffer.Length) == false)
                        {
                            _sbBuffer.Insert(0, _strTextPadding);
                        }
                        if (_ataAdd.IsAtEnd(strSource, _sbBuffer.Length) == false)
                        {
                            _sbBuffer.Append(_strTextPadding);
                        }
                        break;
                    }
            }
           
            // ******
            strText = _sbBuffer.ToString();
            // Cleared here so the next call starts from an empty buffer.
            _sbBuffer.Length = 0;
            return _ataAdd.Process(strSource, strText);
        }

        public override void Finalize(IProcessorContext processorContext)
        {
            base.Finalize(processorContext);
            return;
        }

        // **** Private functions and methods ...
        private double NextRandomDouble()
        {
            // Four random bytes read as an unsigned 32-bit integer and divided by 2^32 give a
            // value from 0 up to, but not including, 1.
            _randGen.GetBytes(_abRandomBytes);
            return BitConverter.ToUInt32(_abRandomBytes, 0) / 4294967296.0;
        }

        private int NextRandom(int intMaxValue)
        {
            // A negative bound throws, and 0 always yields 0.
            if (intMaxValue < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(intMaxValue));
            }
            return (int)(NextRandomDouble() * intMaxValue);
        }
    }
}
