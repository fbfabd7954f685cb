/*
 * Cuts a cell's text by a fixed offset and length, the TextAnchor choosing to keep the leading
 * characters, keep a section counted from the front or the end, or remove a section counted from
 * the front or the end. Settings are copied from the rule at construction, and ProcessValue limits
 * them to the text before calling Substring or Remove.
 */
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators
{
    public class ProcessorOperationCell_TextRemove : ProcessorOperationCell_Base
    {
        #region Fields
        private readonly RuleOperationCell_TextRemove.TextAnchor _taApplyTo;
        private readonly int _nOffset;
        private readonly int _nLength;
        #endregion
        #region Properties
        #endregion

        public ProcessorOperationCell_TextRemove(RuleOperationCell_TextRemove rbBuild): base(rbBuild)
        {
            _taApplyTo = rbBuild.ApplyTo;
            _nOffset = rbBuild.Offset;
            _nLength = rbBuild.Length;
        }
        public override void Initialise(IProcessorContext processorContext)
        {
            base.Initialise(processorContext);
        }

        public override string ProcessValue(IProcessorContext processorContext, IColumnEx columnSource, ITextRow rowSource, string? strSource)
        {
            // Null stays null and empty stays empty, so no anchor turns a missing value into an
            // empty string.
            if (string.IsNullOrEmpty(strSource))
            {
                return strSource;
            }

            // Returned as empty if _taApplyTo matches none of the cases below.
            var strResult = string.Empty;
            switch (_taApplyTo)
            {
                // Keeps the first _nLength characters: "hello" with length 3 gives "hel", and with
                // length 10 the whole text.
                case RuleOperationCell_TextRemove.TextAnchor.KeepTruncate:
                    {
                        int nLength = Math.Min(strSource.Length, _nLength);
                        strResult = strSource.Substring(0, nLength);
                    }
                    break;
                // An offset beyond the text clamps to its length, leaving zero characters to take:
                // "abcdef" with offset 2, length 3 gives "cde"; offset 10 gives empty.
                case RuleOperationCell_TextRemove.TextAnchor.KeepSectionFront:
                    {
                        int nOffset = Math.Min(_nOffset, strSource.Length);
                        nOffset = Math.Max(nOffset, 0);
                        int nLength = Math.Min(_nLength, strSource.Length - nOffset);
                        nLength = Math.Max(nLength, 0);
                        strResult = strSource.Substring(nOffset, nLength);
                    }
                    break;
                // The section ends _nOffset characters before the end: "abcdef" with offset 1,
                // length 2 starts at 3 and keeps "de". When offset plus length exceeds the text,
                // the start clamps to 0.
                case RuleOperationCell_TextRemove.TextAnchor.KeepSectionEnd:
                    {
                        int nOffset = Math.Min(strSource.Length - _nOffset - _nLength, strSource.Length);
                        nOffset = Math.Max(nOffset, 0);
                        int nLength = Math.Min(_nLength, strSource.Length - nOffset);
                        nLength = Math.Max(nLength, 0);
                        strResult = strSource.Substring(nOffset, nLength);
                    }
                    break;
                // "abcdef" with offset 1, length 2 removes "bc" and gives "adef".
                case RuleOperationCell_TextRemove.TextAnchor.RemoveFromFront:
                    {
                        int nOffset = Math.Min(_nOffset, strSource.Length);
                        nOffset = Math.Max(nOffset, 0);
                        int nLength = Math.Min(_nLength, strSource.Length - nOffset);
                        nLength = Math.Max(nLength, 0);
                        strResult = strSource.Remove(nOffset, nLength);
                    }
                    break;
                // Length is capped at the text length minus the offset, so the start index used
                // below, text length minus offset minus length, is never negative: "abcdef" with
                // offset 1, length 2 removes from index 3 and gives "abcf".
                case RuleOperationCell_TextRemove.TextAnchor.RemoveFromEnd:
                    {
                        int nOffset = Math.Min(_nOffset, strSource.Length);
                        nOffset = Math.Max(nOffset, 0);
                        int nLength = Math.Min(_nLength, strSource.Length - nOffset);
                        nLength = Math.Max(nLength, 0);
                        strResult = strSource.Remove(strSource.Length - nOffset - nLength, nLength);
                    }
                    break;

            }

            return strResult;
        }
        public override void Finalize(IProcessorContext processorContext)
        {
            base.Finalize(processorContext);
        }
    }
}
