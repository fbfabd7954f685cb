/*
 * Fills a cell with a date and time that moves by a fixed step per row, then attaches it to the
 * cell's existing text. Initialise builds a composite format string once from the rule's display
 * choice, and it must run before ProcessValue, which reads that string. For each cell,
 * ProcessValue picks a base time (local now, UTC now or a fixed start) and adds the step
 * multiplied by the context's Index. It formats the result in the rule's culture into a shared
 * buffer, may wrap it in padding text, and hands it to the add-text helper to place against the
 * source text. Both methods reuse the same StringBuilder, so calls on one instance must not
 * overlap.
 */
using System;
using System.Globalization;
using System.Text;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Processors.Shared;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Shared;

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators
{
    public class ProcessorOperationCell_DateTimeAdd : ProcessorOperationCell_Base
    {
        #region Member Variables

        private readonly RuleOperationCell_DateTimeAdd.DateSource _dateSource;
        private readonly DateTime _dtStart;
        private readonly int _intStepAmount;
        private readonly RuleOperationCell_DateTimeAdd.Step _stepType;
        private readonly RuleOperationCell_DateTimeAdd.Format _fmtDisplay;
        private readonly string _strDisplay;
        private readonly CultureInfo _ciRegion;
        /// <summary>
        /// Scratch buffer shared by both methods: Initialise builds the format string in it, and
        /// each ProcessValue call clears it and refills it with the date text.
        /// </summary>
        private readonly StringBuilder _sbBuffer = new StringBuilder();
        /// <summary>
        /// Composite format such as "{0:d}", produced by Initialise; it must be set before
        /// ProcessValue runs.
        /// </summary>
        private string _strFormat;
        private readonly string _strTextPadding;
        /// <summary>
        /// Built from the rule's position; it decides where the date goes relative to the source
        /// text and is also asked which sides need padding.
        /// </summary>
        private readonly Processor_AddTextAction _ataAdd;
        #endregion Member Variables

        #region Constructors
        public ProcessorOperationCell_DateTimeAdd(RuleOperationCell_DateTimeAdd rbBuild)
            : base(rbBuild)
        {
            _dateSource = rbBuild.Source;
            _dtStart = rbBuild.Start;
            _intStepAmount = rbBuild.StepAmount;
            _stepType = rbBuild.StepType;
            _fmtDisplay = rbBuild.Display;
            _strDisplay = rbBuild.DisplayManual;
            _ciRegion = rbBuild.Region;
            _strTextPadding = rbBuild.TextPadding;
            _ataAdd = new Processor_AddTextAction(rbBuild.Position);
        }//END FUNCTION
        #endregion Constructors

        #region Base Class Functions


        public override void Initialise(IProcessorContext processorContext)
        {
            // Clears earlier content so that a repeated Initialise starts from an empty buffer.
            _sbBuffer.Length = 0;

            // Wraps a standard or custom .NET date format specifier in a composite placeholder:
            // Long_date gives "{0:D}", and Custom with "dd/MM" gives "{0:dd/MM}".
            _sbBuffer.Append("{0:");
            switch (_fmtDisplay)
            {
                case RuleOperationCell_DateTimeAdd.Format.Short_date:
                default:
                    // Any unlisted format value falls through to the short date pattern, the same
                    // as Short_date.
                    _sbBuffer.Append("d");
                    break;

                case RuleOperationCell_DateTimeAdd.Format.Long_date:
                    _sbBuffer.Append("D");
                    break;

                case RuleOperationCell_DateTimeAdd.Format.Short_time:
                    _sbBuffer.Append("t");
                    break;

                case RuleOperationCell_DateTimeAdd.Format.Long_time:
                    _sbBuffer.Append("T");
                    break;

                case RuleOperationCell_DateTimeAdd.Format.General_short_time:
                    _sbBuffer.Append("g");
                    break;

                case RuleOperationCell_DateTimeAdd.Format.General_long_time:
                    _sbBuffer.Append("G");
                    break;

                case RuleOperationCell_DateTimeAdd.Format.Full_short_time:
                    _sbBuffer.Append("f");
                    break;

                case RuleOperationCell_DateTimeAdd.Format.Full_long_time:
                    _sbBuffer.Append("F");
                    break;

                case RuleOperationCell_DateTimeAdd.Format.Month_day:
                    _sbBuffer.Append("M");
                    break;

                case RuleOperationCell_DateTimeAdd.Format.Year_month:
                    _sbBuffer.Append("Y");
                    break;

                case RuleOperationCell_DateTimeAdd.Format.Internet:
                    // The R specifier writes a GMT suffix without converting the value, so a local
                    // Now base is labelled GMT as it stands.
                    _sbBuffer.Append("R");
                    break;

                case RuleOperationCell_DateTimeAdd.Format.Sortable:
                    // A 24-hour pattern that separates hours, minutes and seconds with dots rather
                    // than colons.
                    _sbBuffer.Append("yyyy-MM-dd HH.mm.ss");
                    break;

                case RuleOperationCell_DateTimeAdd.Format.Custom:
                    // The custom text is inserted as given; a stray brace or an invalid pattern
                    // shows up later as a FormatException in ProcessValue, which becomes "???".
                    _sbBuffer.Append(_strDisplay);
                    break;
            }
            _sbBuffer.Append("}");
            _strFormat = _sbBuffer.ToString();
            base.Initialise(processorContext);
        }//END FUNCTION

        public override string ProcessValue(IProcessorContext processorContext, IColumnEx columnSource, ITextRow rowSource, string strSource)
        {
            string strDateResult;
            DateTime dtBase;
            // The offset grows with the row position from the context: with StepAmount 2 and Day
            // steps, Index 3 adds 6 days and Index 0 adds nothing.
            int intStepAmount = _intStepAmount * processorContext.Index;
            // Null becomes empty, so the position checks and the add-text helper always receive a
            // string.
            if (string.IsNullOrEmpty(strSource)) { strSource = string.Empty; }

            try
            {
                switch (_dateSource)
                {
                    case RuleOperationCell_DateTimeAdd.DateSource.Now:
                    default:
                        // Unlisted sources fall back to local now; Now and NowUTC are read again
                        // for every cell, so rows processed at different moments can differ by
                        // more than the step.
                        dtBase = DateTime.Now;
                        break;

                    case RuleOperationCell_DateTimeAdd.DateSource.NowUTC:
                        dtBase = DateTime.UtcNow;
                        break;

                    case RuleOperationCell_DateTimeAdd.DateSource.Manual:
                        dtBase = _dtStart;
                        break;
                }//END SWITCH
                 //apply Offset additions in one place:
                switch (_stepType)
                {
                    case RuleOperationCell_DateTimeAdd.Step.Second:
                        dtBase = dtBase.AddSeconds(intStepAmount);
                        break;

                    case RuleOperationCell_DateTimeAdd.Step.Minute:
                        dtBase = dtBase.AddMinutes(intStepAmount);
                        break;

                    case RuleOperationCell_DateTimeAdd.Step.Hour:
                        dtBase = dtBase.AddHours(intStepAmount);
                        break;

                    case RuleOperationCell_DateTimeAdd.Step.Day:
                    default:
                        // Day is also the fallback for any unlisted step type.
                        dtBase = dtBase.AddDays(intStepAmount);
                        break;

                    case RuleOperationCell_DateTimeAdd.Step.Week:
                        dtBase = dtBase.AddDays(intStepAmount * 7);
                        break;

                    case RuleOperationCell_DateTimeAdd.Step.Month:
                        // AddMonths and AddYears clamp to the last valid day of the target month,
                        // so the 31st plus one month can land on the 30th. A result outside
                        // DateTime's range throws ArgumentOutOfRangeException, which the
                        // FormatException handler below does not catch.
                        dtBase = dtBase.AddMonths(intStepAmount);
                        break;

                    case RuleOperationCell_DateTimeAdd.Step.Year:
                        dtBase = dtBase.AddYears(intStepAmount);
                        break;
                }//END SWITCH
                _sbBuffer.Length = 0;
                // Formatting uses the rule's culture, so month and day names and the default
                // separators follow that region; an invalid format throws FormatException, which
                // is caught below.
                _sbBuffer.AppendFormat(_ciRegion, _strFormat, dtBase);
                //Perform text padding in one place:
                switch (_ataAdd.TextAction)
                {
                    case Rule_AddTextAction.Action.AddFront:
                    case Rule_AddTextAction.Action.AddEnd:
                        // Padding goes in front unless IsAtStart reports true for this source and
                        // date length, and behind unless IsAtEnd does. Replace leaves the date
                        // unpadded.
                        if (!_ataAdd.IsAtStart(strSource, _sbBuffer.Length))
                        {
                            _sbBuffer.Insert(0, _strTextPadding);
                        }
                        if (!_ataAdd.IsAtEnd(strSource, _sbBuffer.Length))
                        {
                            _sbBuffer.Append(_strTextPadding);
                        }
                        break;

                    case Rule_AddTextAction.Action.Replace:
                        //do nothing
                        break;
                    default:
                        break;
                }//END SWITCH

                strDateResult = _sbBuffer.ToString();
            }
            catch (FormatException)
            {
                // A format failure yields this marker text instead of an exception, and the marker
                // still goes through the add-text helper.
                strDateResult = "???";
            }//END TRY
            // The helper combines the original cell text with the date text according to the
            // configured position.
            return _ataAdd.Process(strSource, strDateResult);
        }//END FUNCTION

        public override void Finalize(IProcessorContext processorContext)
        {
            base.Finalize(processorContext);
        }//END FUNCTION
        #endregion Base Class Functions
    }//END CLASS
}
