/*
 * Adds the rule's fixed text to each cell value, with Processor_AddTextAction deciding where it
 * goes based on the rule's Position.
 */
namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators
{
    using WelmeLio.Core.TextTable.Storage.Shared.Interface;
    using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
    using DataApp.Shared.Engine.DataClean.Processors.Shared;
    using DataApp.Shared.Engine.DataCleanContext.Interface;
    using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;

    public class ProcessorOperationCell_TextAdd :
        ProcessorOperationCell_Base
    {
        private readonly string _strText;
        private readonly Processor_AddTextAction _ataAdd;

        public ProcessorOperationCell_TextAdd(RuleOperationCell_TextAdd rbBuild) :
            base(rbBuild)
        {
            _strText = rbBuild.Text;
            _ataAdd = new Processor_AddTextAction(rbBuild.Position);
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
            // Null and empty values become an empty string, so the text is still added to blank
            // cells.
            if (string.IsNullOrEmpty(strSource) == true)
            {
                strSource = string.Empty;
            }
            return _ataAdd.Process(strSource, _strText);
        }

        public override void Finalize(IProcessorContext processorContext)
        {
            base.Finalize(processorContext);
            return;
        }
    }
}
