/*
 * Evaluates an expression for each cell and adds its result to the cell text through
 * Processor_AddTextAction. Initialise parses the expression and hooks
 * _expression_EvaluateParameter. During Evaluate, that handler resolves each parameter name to an
 * output column, reads the current row's value and converts it to the column's storage type.
 * ProcessRow stores the current column and row in fields before evaluating, because the handler
 * reads them from there. A parse failure, or an argument or invalid-operation error during
 * evaluation, calls Finalize; after that, later values get an empty string added.
 */
namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using WelmeLio.Core.TextTable.Storage.Shared.Constants;
    using WelmeLio.Core.TextTable.Storage.Shared.Helper;
    using WelmeLio.Core.TextTable.Storage.Shared.Interface;
    using WelmeLio.Core.TextTable.Storage.Shared.Storage;
    using WelmeLio.Core.Expression.Extended;
    using WelmeLio.Core.Expression.Parse;
    using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
    using DataApp.Shared.Engine.DataClean.Processors.Shared;
    using DataApp.Shared.Engine.DataCleanContext.Interface;
    using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
    using DataApp.Shared.Engine.Helper;

    public class ProcessorOperationCell_TextAddExpression :
        ProcessorOperationCell_Base
    {
        private readonly string _strExpression;
        private readonly StorageType _textTypeFallback;
        private readonly Processor_AddTextAction _ataAdd;
        private readonly ColumnNameParser _nameParser = new ColumnNameParser();

        private ExtendedExpression _expression;
        /// <summary>
        /// Maps a parameter name to its resolved column, or to null when nothing matched, so misses
        /// are also looked up only once. Relative offset names are never stored, because they
        /// depend on the current column.
        /// </summary>
        private Dictionary<string, DataColumn> _nameCache;
        /// <summary>
        /// Captured from the current culture when the processor is built, and used for every
        /// conversion.
        /// </summary>
        private readonly CultureInfo _cultureInfo;
        private DataColumnCollection<DataColumn> _columnsDest;
        private IColumnEx _columnSource;
        private ITextRow _rowSource;

        public ProcessorOperationCell_TextAddExpression(RuleOperationCell_TextAddExpression rbBuild) :
            base(rbBuild)
        {
            _strExpression = rbBuild.Expression;
            _textTypeFallback = rbBuild.TypeFallback;
            _ataAdd = new Processor_AddTextAction(rbBuild.Position);
            _cultureInfo = CultureInfo.CurrentCulture;
            return;
        }

        public override void Initialise(IProcessorContext processorContext)
        {
            try
            {
                _expression = new ExtendedExpression(_strExpression);

                // On parse errors, or on any exception here, Finalize clears _expression, so
                // ProcessRow returns an empty string for every value. base.Initialise still runs
                // afterwards.
                if (_expression.HasErrors() == true)
                {
                    Finalize(processorContext);
                }
                else
                { 
                    _expression.EvaluateParameter += _expression_EvaluateParameter;
                    _nameCache = new Dictionary<string, DataColumn>();
                    // Parameter names are resolved against the context's output columns.
                    _columnsDest = processorContext.OutputColumns;
                    _rowSource = null;
                }
            }
            catch
            {
                Finalize(processorContext);
            }
            base.Initialise(processorContext);
            return;
        }

        public override string ProcessValue(IProcessorContext processorContext, IColumnEx columnSource, ITextRow rowSource, string strSource)
        {
            // Without a column or a row there is nothing to evaluate against, so the value is
            // returned unchanged.
            if (columnSource == null)
            {
                return strSource;
            }
            if (rowSource == null)
            {
                return strSource;
            }
            if (string.IsNullOrEmpty(strSource) == true)
            {
                strSource = string.Empty;
            }
            
            string strValue = ProcessRow(processorContext, columnSource, rowSource);
            // *** And we do a final calculation ....
            return _ataAdd.Process(strSource, strValue);
        }

        public override void Finalize(IProcessorContext processorContext)
        {
            if (_expression != null)
            {
                _expression.EvaluateParameter -= _expression_EvaluateParameter;
                _expression = null;
            }
            _rowSource = null;
            _columnsDest = null;
            base.Finalize(processorContext);
            return;
        }

        private string ProcessRow(IProcessorContext processorContext, IColumnEx dataColumn, ITextRow dataRow)
        {
            if (_expression == null)
            { 
                return string.Empty;
            }

            try 
            { 
                // ***
                _columnSource = dataColumn;
                _rowSource = dataRow;
                
                // Evaluate calls _expression_EvaluateParameter for each parameter, and that
                // handler reads the _columnSource and _rowSource set just above. A null result
                // makes this method return null.
                object objValue = _expression.Evaluate();
                if (objValue != null)
                {
                    return objValue.ToString();
                }

            }
            catch (ArgumentException)
            {
                Finalize(processorContext);
            }
            catch (InvalidOperationException)
            {
                Finalize(processorContext);
            }

            catch (Exception)
            {
                /* Swallow exception */
            }
            return null;
        }

        private void _expression_EvaluateParameter(string name, ParameterArgs args)
        {
            DataColumn colDestination = null;

            // Resolution order: an exact output column name first; then, if that fails and
            // ColumnNameParser accepts the name, its parsed form.
            if (_nameCache.TryGetValue(name, out colDestination) == false)
            {
                int intIndexDest;
                bool bCache = true;

                intIndexDest = _columnsDest.IndexOf(name);
                if (intIndexDest == -1 && _nameParser.ProcessName(name) == true)
                {
                    switch (_nameParser.ColumnDisposition)
                    { 
                        // Selector leaves the index at -1, so no column is found.
                        case ColumnNameParser.Disposition.Selector:
                            {
                                break;
                            }
                        case ColumnNameParser.Disposition.Name:
                            {
                                intIndexDest = _columnsDest.IndexOf(_nameParser.ColumnName);
                                break;
                            }
                        case ColumnNameParser.Disposition.Index:
                            {
                                // Column numbers are 1-based, so 3 means index 2.
                                intIndexDest = _nameParser.ColumnNumber-1;
                                break;
                            }

                        case ColumnNameParser.Disposition.OffsetMinus:
                            {
                                // Offsets count from the current column's ordinal: at ordinal 4,
                                // an offset of 2 gives index 2 for minus and 6 for plus. Because
                                // they depend on the current column, they are not cached.
                                intIndexDest = _columnSource.Ordinal - _nameParser.ColumnNumber;
                                bCache = false;
                                break;
                            }
                        case ColumnNameParser.Disposition.OffsetPlus:
                            {
                                intIndexDest = _columnSource.Ordinal + _nameParser.ColumnNumber;
                                bCache = false;
                                break;
                            }
                    }
                }
                // *****
                if (_columnsDest.IsIndexInRange(intIndexDest) == true)
                {
                    colDestination = _columnsDest[intIndexDest];
                }
                if (bCache == true)
                {
                    _nameCache[name] = colDestination;
                }
            }

            // When no column was found, the handler leaves args untouched.
            if (colDestination != null)
            {
                object objConverted;
                string strValue = _rowSource[colDestination];
              
                // Columns of Unknown type use the rule's fallback type. If the text does not parse
                // as the chosen type, the raw string is passed instead, so a found column always
                // supplies a result.
                StorageType stDestType = (colDestination.DataType == StorageType.Unknown) ? _textTypeFallback : colDestination.DataType;
              
                if (DatumConversions.TryParseValueF(stDestType, _cultureInfo, strValue, out objConverted) == true)
                { 
                    // *** So, we can set the value immediately...
                    args.Result = objConverted;
                }
                else
                { 
                    args.Result = strValue;
                }
                args.HasResult = true;
            }

            
            return;
        }
    }
}
