/*
 * Escapes header names and cell values for CSV output. Both overrides go through one private
 * routine. It asks a CellFormater built on the CSV delimiter set to escape the text, and wraps the
 * result in field delimiters when the formatter says so. The cell is assembled in one reused
 * StringBuilder that is emptied after every call.
 */
using WelmeLio.Core.TextTable.Shared;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.TabularFormat;
using System.Text;

namespace DataApp.Shared.Engine.Scripting.Dialect
{
    public class DialectCSV : DialectBase
    {
        private readonly DelimeterSet _delimeterSet;
        private readonly CellFormater _fieldProcessor;
        private readonly StringBuilder _bufferOutput = new StringBuilder();

        public DialectCSV()
        {
            _delimeterSet = DelimeterSet.CreateCSV();
            _fieldProcessor = new CellFormater(_delimeterSet);
        }

        public override string FormatName(string name)
        {
            return FormatCell(name);
        }

        public override string FormatData(IDataColumn dataColumn, string value)
        {
            return FormatCell(value);
        }

        private string FormatCell(string strContent)
        {
            // Null and empty content both produce an empty cell with no enclosing delimiters.
            if (string.IsNullOrEmpty(strContent))
            {
                return string.Empty;
            }

            bool blnForceEscape;
            string strContentEscaped = _fieldProcessor.ProcessString(strContent, out blnForceEscape);

            // When ProcessString reports that the content must be escaped, the text is enclosed
            // between the CSV set's FieldOpen and FieldClose.
            if (blnForceEscape)
            {
                _bufferOutput.Append(_delimeterSet.FieldOpen);
            }

            if (!string.IsNullOrEmpty(strContentEscaped))
            {
                _bufferOutput.Append(strContentEscaped);
            }

            if (blnForceEscape)
            {
                _bufferOutput.Append(_delimeterSet.FieldClose);
            }

            string strFormattedCell = _bufferOutput.ToString();
            // Emptying the shared buffer after copying it out keeps the next cell from being
            // appended to this one.
            _bufferOutput.Length = 0;
            return strFormattedCell;
        }
    }
}
