/*
 * Pads each cell value at the front or end with a single character up to a minimum length, using
 * string.PadLeft or PadRight.
 */
namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators
{
    using WelmeLio.Core.TextTable.Storage.Shared.Interface;
    using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
    using DataApp.Shared.Engine.DataCleanContext.Interface;
    using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;

    public class ProcessorOperationCell_TextPad :
        ProcessorOperationCell_Base
    {
        private readonly RuleOperationCell_TextPad.PadAction _padAction;
        private readonly char _cPad = '\0';
        private readonly int _nMinLength;

        public ProcessorOperationCell_TextPad(RuleOperationCell_TextPad rbBuild) :
            base(rbBuild)
        {
            _padAction = rbBuild.Action;
            // Only a one-character PaddingChar is used; any other length leaves '\0', which
            // switches padding off.
            _cPad = rbBuild.PaddingChar.Length == 1 ? rbBuild.PaddingChar[0] : '\0';
            _nMinLength = rbBuild.MinLength;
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
           // Are we valid?
            if (_cPad == '\0' || _nMinLength == 0)
            {
                // Nothing we can do here ...
                return strSource;
            }

            // Blank values are padded in full: with MinLength 5 and '0', an empty cell becomes
            // "00000".
            if (string.IsNullOrEmpty(strSource) == true)
            {
                strSource = string.Empty;
            }

            switch (_padAction)
            {
                case RuleOperationCell_TextPad.PadAction.Front:
                    {
                        // Values already at least _nMinLength long are returned as they are; "42"
                        // with length 5 and '0' gives "00042".
                        return strSource.PadLeft(_nMinLength, _cPad);
                    }
                case RuleOperationCell_TextPad.PadAction.End:
                    {
                        return strSource.PadRight(_nMinLength, _cPad);
                    }
            }
            // *** Any other action pads at the front
            return strSource.PadLeft(_nMinLength, _cPad);
        }

        public override void Finalize(IProcessorContext processorContext)
        {
            base.Finalize(processorContext);
            return;
        }
    }
}
