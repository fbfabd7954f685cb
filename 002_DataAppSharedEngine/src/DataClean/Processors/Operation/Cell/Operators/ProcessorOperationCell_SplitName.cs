/*
 * Splits a cell value on a fixed separator, matched case-insensitively, and rebuilds it with parts
 * swapped, moved, copied or deleted by position. Initialise compiles the separator into a regex
 * and must run before ProcessValue. ProcessValue fills _lstIndices with the order in which parts
 * are written, edits that order for the chosen action, then joins the listed parts with the
 * configured separator. The buffer and the index list are shared fields, so calls must not
 * overlap.
 */
namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators
{
    using System.Collections.Generic;
    using System.Text;
    using System.Text.RegularExpressions;

    using WelmeLio.Core.TextTable.Storage.Shared.Interface;
    using WelmeLio.Core.Text.Extensions;
    using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
    using DataApp.Shared.Engine.DataCleanContext.Interface;
    using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;

    public class ProcessorOperationCell_SplitName :
        ProcessorOperationCell_Base
    {
        private readonly string _strSplitOn;
        private readonly RuleOperationCell_SplitName.SplitAction _saAction;
        private readonly int _nPosition1;
        private readonly int _nPosition2;
        private Regex _reSplit;
        private readonly StringBuilder _sbBuffer = new StringBuilder();
        private readonly List<int> _lstIndices = new List<int>();

        public ProcessorOperationCell_SplitName(RuleOperationCell_SplitName rbBuild) :
            base(rbBuild)
        {
            _strSplitOn = rbBuild.SplitOn;
            _saAction = rbBuild.Action;
            _nPosition1 = rbBuild.Position1;
            _nPosition2 = rbBuild.Position2;
            return;
        }

        public override void Initialise(IProcessorContext processorContext)
        {
            // The separator is escaped, so it is matched literally rather than read as a pattern.
            _reSplit = new Regex(_strSplitOn.EscapeRegex(),
                RegexOptions.IgnoreCase | RegexOptions.Compiled);

            base.Initialise(processorContext);
            return;
        }

        public override string ProcessValue(IProcessorContext processorContext, IColumnEx columnSource, ITextRow rowSource, string strSource)
        {

            // When both positions are equal, every action except Delete returns the value
            // unchanged, before any splitting.
            if (_nPosition1 == _nPosition2 && _saAction != RuleOperationCell_SplitName.SplitAction.Delete)
            {
                // Nothing happens whatever we do ...
                return strSource;
            }

            if (string.IsNullOrEmpty(strSource))
            {
                return strSource;
            }

            string[] arrNames = _reSplit.Split(strSource);
            // No separator found means a single part, and the value is returned as it is.
            if (arrNames.Length <= 1)
            {
                return strSource;
            }

            // Otherwise, we have names to actually do something about ...
            _sbBuffer.Length = 0;
            _lstIndices.Clear();
            // Starts as 0..n-1, the identity order; each entry names the part written at that
            // slot.
            for (int i = 0; i < arrNames.Length; i++)
            {
                _lstIndices.Add(i);
            }

            switch (_saAction)
            {
                case RuleOperationCell_SplitName.SplitAction.Swap:
                    {
                        // Swaps only if both positions name existing parts. For example, "John
                        // Smith" split on " " gives indices [1,0] and the output "Smith John".
                        if (InRange(_nPosition1, _lstIndices.Count) == true &&
                            InRange(_nPosition2, _lstIndices.Count) == true)
                        {
                            _lstIndices[_nPosition2] = _nPosition1;
                            _lstIndices[_nPosition1] = _nPosition2;
                        }
                        break;
                    }
                case RuleOperationCell_SplitName.SplitAction.Move:
                    {
                        // Remove deletes the entry equal to _nPosition1, which at this point is
                        // also the entry at slot _nPosition1. Insertion allows slots 0..Count, so
                        // a part can go at the end: moving 0 to 2 on "A B C" gives [1,2,0], which
                        // is "B C A". If _nPosition2 is outside that range, the part stays
                        // removed.
                        _lstIndices.Remove(_nPosition1);
                        if (InRange(_nPosition2, _lstIndices.Count + 1) == true)
                        {
                            _lstIndices.Insert(_nPosition2, _nPosition1);
                        }
                        break;
                    }
                case RuleOperationCell_SplitName.SplitAction.Copy:
                    {
                        // Copying 0 to 2 on "A B" gives [0,1,0], which is "A B A".
                        if (InRange(_nPosition2, _lstIndices.Count + 1) == true)
                        {
                            _lstIndices.Insert(_nPosition2, _nPosition1);
                        }
                        break;
                    }
                case RuleOperationCell_SplitName.SplitAction.Delete:
                    {
                        _lstIndices.Remove(_nPosition1);
                        break;
                    }
            }
            for (int i = 0; i < _lstIndices.Count; i++)
            {
                int intIndex = _lstIndices[i];
                // Entries that name no part, such as an out-of-range _nPosition1 inserted by Move
                // or Copy, are skipped. The separator is added only once the buffer holds text, so
                // leading empty parts from consecutive separators add no separator. The join uses
                // _strSplitOn as configured, not the casing matched in the input.
                if (InRange(intIndex, arrNames.Length) == true)
                {
                    if (_sbBuffer.Length > 0)
                    {
                        _sbBuffer.Append(_strSplitOn);
                    }
                    _sbBuffer.Append(arrNames[intIndex]);
                }
            }

            return _sbBuffer.ToString();
        }

        public override void Finalize(IProcessorContext processorContext)
        {
            base.Finalize(processorContext);
            return;
        }

        // **** Private functions and methods ...
        private bool InRange(int intTest, int intCount)
        {
            return (intTest >= 0 && intTest < intCount);
        }
    }
}
