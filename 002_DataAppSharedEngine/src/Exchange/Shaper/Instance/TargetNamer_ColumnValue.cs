/*
 * Builds a group name for a row from the columns a column selector picks. Non-blank values are
 * case-converted, cut to a front or end section when configured, and joined with "_". The column
 * list is resolved once, on the first row, from the context's output columns and reused
 * afterwards. Later changes to ColumnSelectorID or to the output columns are therefore not seen. A
 * single StringBuilder is kept between calls, so one instance must not build two names at the same
 * time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using DataApp.Shared.Engine.DataClean.Processors.Interface;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using DataApp.Shared.Engine.Exchange.Shaper.Constant;
using DataApp.Shared.Engine.Exchange.Shaper.Interface;

using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataApp.Shared.Engine.Exchange.Shaper.Instance
{
    public class TargetNamer_ColumnValue : ITargetNamer
    {
        /// <summary>
        /// Captured at construction, so case conversion uses the culture that was current when the
        /// namer was created.
        /// </summary>
        readonly CultureInfo _cultureInfo = CultureInfo.CurrentCulture;

        private Guid _columnSelectorID;
        private GroupTextPart _fieldPart;
        private GroupTextCase _fieldCase;
        private int _fieldOffset;
        private int _fieldLength;
        /// <summary>
        /// Null until the first GetValues call. It stays an empty list when the selector does not
        /// resolve, which makes every name empty.
        /// </summary>
        private List<DataColumn> _listColumns;
        private StringBuilder _groupBuffer;


        public TargetNamer_ColumnValue()
        {
        }

        public Guid ColumnSelectorID { get { return _columnSelectorID; } set { _columnSelectorID = value; } }

        public GroupTextPart FieldPart { get { return _fieldPart; } set { _fieldPart = value; } }
        public GroupTextCase FieldCase { get { return _fieldCase; } set { _fieldCase = value; } }
        public int FieldOffset { get { return _fieldOffset; } set { _fieldOffset = value; } }
        public int FieldLength { get { return _fieldLength; } set { _fieldLength = value; } }

        /// <summary>
        /// For FieldFront and FieldEnd, a FieldLength of zero or less would cut every value to
        /// nothing, so an empty name is returned without reading the row. Other parts go straight
        /// to BuildGroupName.
        /// </summary>
        public string MakeGroupName(IProcessorContext processorContext, ITextRow row)
        {
            switch (_fieldPart)
            {
                case GroupTextPart.FieldFront:
                case GroupTextPart.FieldEnd:
                    {
                        if (_fieldLength > 0)
                            return BuildGroupName(processorContext, row);
                        return string.Empty;
                    }
            }
            return BuildGroupName(processorContext, row);
        }

        private string BuildGroupName(IProcessorContext processorContext, ITextRow row)
        {
            if (_groupBuffer == null) { _groupBuffer = new StringBuilder(); } //NOT REENTRANT
            foreach (string val in GetValues(processorContext, row))
            {
                // The separator depends on buffer length, not on value position. An empty section
                // before any text adds no "_", but one after text does. For example, sections "",
                // "ab", "" give "ab_".
                if (_groupBuffer.Length > 0) { _groupBuffer.Append("_"); }

                _groupBuffer.Append(ProcessString(val));
            }
            string groupName = _groupBuffer.ToString();
            // Clears the shared buffer for the next row.
            _groupBuffer.Length = 0;
            return groupName;
        }

        private IEnumerable<string> GetValues(IProcessorContext processorContext, ITextRow row)
        {
            if (_listColumns == null)
            {
                IColumnSelector columnSelector = processorContext.ResolveColumnSelector(_columnSelectorID);
                _listColumns = new List<DataColumn>();
                if (columnSelector != null)
                {
                    foreach (DataColumn column in processorContext.OutputColumns.Where(col => columnSelector.IsColumnMatch(processorContext, col)))
                        _listColumns.Add(column);
                }
            }

            foreach (DataColumn column in _listColumns)
            {
                // Blank values are skipped and contribute neither text nor a separator.
                string strResult = row[column];
                if (string.IsNullOrEmpty(strResult) == false) // skip blank
                {
                    // A case value other than these three yields nothing for that column.
                    switch (_fieldCase)
                    {
                        case GroupTextCase.Source:
                            yield return strResult;
                            break;
                        case GroupTextCase.Lower:
                            yield return strResult.ToLower(_cultureInfo);
                            break;
                        case GroupTextCase.Upper:
                            yield return strResult.ToUpper(_cultureInfo);
                            break;
                    }
                }
            }
        }

        private string ProcessString(string strSource)
        {
            string strSectionResult = string.Empty;

            // Get the actual section of the string out (min, max)
            switch (_fieldPart)
            {
                case GroupTextPart.Field:
                    strSectionResult = strSource;
                    break;
                case GroupTextPart.FieldFront:
                    {
                        // Offset and length are clamped to the value. For example, "ABCDEFG" with
                        // offset 2 and length 3 gives "CDE". An offset of 10 clamps to 7 and gives
                        // "".
                        int offset = Math.Min(_fieldOffset, strSource.Length);
                        offset = Math.Max(offset, 0);

                        int length = Math.Min(_fieldLength, strSource.Length - offset);
                        length = Math.Max(length, 0);

                        strSectionResult = strSource.Substring(offset, length);
                    }
                    break;
                case GroupTextPart.FieldEnd:
                    {
                        // Counts back from the end: the section ends FieldOffset characters before
                        // the end. For example, "ABCDEFG" with offset 1 and length 3 starts at
                        // 7-1-3=3 and gives "DEF". "AB" clamps its start to 0 and gives "AB".
                        int offset = Math.Min(strSource.Length - _fieldOffset - _fieldLength, strSource.Length);
                        offset = Math.Max(offset, 0);

                        int length = Math.Min(_fieldLength, strSource.Length - offset);
                        length = Math.Max(length, 0);

                        strSectionResult = strSource.Substring(offset, length);
                    }
                    break;
            }
            return strSectionResult;
        }
    }
}
