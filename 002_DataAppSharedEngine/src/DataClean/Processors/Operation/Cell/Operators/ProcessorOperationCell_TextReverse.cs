/*
 * Reverses the order of characters in all of a cell's text or in a section of it, the section
 * given by offset and length counted from the front or the end. Each action first picks a start
 * and length, one clamping step then keeps both inside the text, and Array.Reverse turns the
 * chosen range on a char copy.
 */
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using System;
using System.Linq;

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators
{
    public class ProcessorOperationCell_TextReverse : ProcessorOperationCell_Base
    {
        #region Fields
        private readonly RuleOperationCell_TextReverse.ReverseAction _reverseAction;
        private readonly int _nOffset;
        private readonly int _nLength;
        #endregion
        #region Properties
        #endregion

        public ProcessorOperationCell_TextReverse(RuleOperationCell_TextReverse rbBuild) : base(rbBuild)
        {
            _reverseAction = rbBuild.Action;
            _nOffset = rbBuild.Offset;
            _nLength = rbBuild.Length;
        }
        public override void Initialise(IProcessorContext processorContext)
        {
            base.Initialise(processorContext);
        }

        public override string ProcessValue(IProcessorContext processorContext, IColumnEx columnSource, ITextRow rowSource, string? strSource)
        {
            // Null or empty cells pass through unchanged.
            if (string.IsNullOrEmpty(strSource))
            {
                return strSource;
            }

            var strResult = string.Empty;
            int nOffset = 0;
            int nLength = 0;
            switch (_reverseAction)
            {
                case RuleOperationCell_TextReverse.ReverseAction.All:
                    nOffset = 0;
                    nLength = strSource.Length;
                    break;
                // "abcdef" with offset 1, length 3 reverses "bcd" and gives "adcbef".
                case RuleOperationCell_TextReverse.ReverseAction.Front:
                    nOffset = _nOffset;
                    nLength = _nLength;
                    break;
                // The section ends _nOffset characters before the end, and overshoot past the
                // start shortens it: "abcdef" with offset 1, length 2 starts at 3 and gives
                // "abcedf"; offset 1, length 7 gives start -2 and length 5, so "abcde" is reversed
                // into "edcbaf".
                case RuleOperationCell_TextReverse.ReverseAction.End:
                    nOffset = strSource.Length - _nOffset - _nLength;
                    nLength = _nLength + Math.Min(nOffset, 0);
                    break;
            }
            // An action matching none of the cases leaves both at 0, so the text comes back
            // unchanged.
            nOffset = Math.Min(nOffset, strSource.Length);
            nOffset = Math.Max(nOffset, 0);
            nLength = Math.Min(nLength, strSource.Length - nOffset);
            nLength = Math.Max(nLength, 0);
            // A range of zero or one char reads the same reversed, so the copy is skipped.
            if (nLength > 1)
            {
                #region Logic
                //  Need to convert string to char[] format
                char[] charStrings = strSource.ToCharArray();
                Array.Reverse(charStrings, nOffset, nLength);
                strResult = new string(charStrings);
                #endregion
            }
            else
            {
                strResult = strSource;
            }

            return strResult;
        }
        public override void Finalize(IProcessorContext processorContext)
        {
            base.Finalize(processorContext);
        }
    }
}
