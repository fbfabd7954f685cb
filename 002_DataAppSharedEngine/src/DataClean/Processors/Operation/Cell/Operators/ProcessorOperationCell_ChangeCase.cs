/*
 * Rewrites one cell's text into the case the rule chose: upper, lower, sentence, title or
 * capitalised. The constructor copies the rule's chosen case into a read-only field, and
 * ProcessValue switches on it for every cell. Initialise and Finalize only pass through to the
 * base class.
 */
using DataApp.Shared.Engine.DataCleanContext.Interface;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using System;

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators
{
    public class ProcessorOperationCell_ChangeCase : ProcessorOperationCell_Base
    {
        #region Member Variables

        /// <summary>
        /// Title is only the starting value; the constructor always overwrites it with the rule's
        /// NewCase.
        /// </summary>
        private readonly RuleOperationCell_ChangeCase.CaseChange _ccNewCase = RuleOperationCell_ChangeCase.CaseChange.Title;

        #endregion Member Variables

        #region Constructors
        public ProcessorOperationCell_ChangeCase(RuleOperationCell_ChangeCase rbBuild)
            : base(rbBuild)
        {
            _ccNewCase = rbBuild.NewCase;
        }
        #endregion Constructors

        #region Base Class Functions

        #region Abstract Functions
        public override void Initialise(IProcessorContext processorContext)
        {
            base.Initialise(processorContext);
        }//END FUNCTION

        public override string ProcessValue(IProcessorContext processorContext, IColumnEx columnSource, ITextRow rowSource, string strSource)
        {
            // Null and empty cells come back unchanged, so a null stays null rather than becoming
            // an empty string.
            if (string.IsNullOrEmpty(strSource))
            {
                return strSource;
            }

            switch (_ccNewCase)
            {
                case RuleOperationCell_ChangeCase.CaseChange.Upper:
                    // ToUpper and ToLower with no culture argument follow the current thread
                    // culture, so the result for some letters depends on the machine's settings.
                    return strSource.ToUpper();

                case RuleOperationCell_ChangeCase.CaseChange.Lower:
                    return strSource.ToLower();

                case RuleOperationCell_ChangeCase.CaseChange.Sentence:
                    return strSource.CaseSentence();

                case RuleOperationCell_ChangeCase.CaseChange.Title:
                    return strSource.CaseTitle();

                case RuleOperationCell_ChangeCase.CaseChange.Capitalise:
                    return strSource.CaseCapitalise();
            }
            // Reached only when the stored case is none of the five values handled above; the cell
            // then becomes an empty string rather than keeping its text.
            return string.Empty;
        }
        #endregion Abstract Functions

        #region Overrideable Functions

        public override void Finalize(IProcessorContext processorContext)
        {
            base.Finalize(processorContext);
        }//END FUNCTION
        #endregion Overrideable Functions
        #endregion Base Class Functions
    }//END CLASS
}
