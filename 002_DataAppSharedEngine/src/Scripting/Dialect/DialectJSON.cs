/*
 * Renders names and cell values as JSON literals through the serialisation library's
 * FormatterHelper. Each call writes into a StringWriter over a single StringBuilder. GetOutput
 * then flushes, copies and clears that buffer, so each result holds only its own literal. Values
 * are converted from their stored text to the column's system type before writing, and a column's
 * type name is that system type's Name.
 */
using WelmeLio.Core.Text.Serialisation.Accessor;
using WelmeLio.Core.Text.Serialisation.JSON.Helper;
using WelmeLio.Core.Text.Serialisation.JSON.Output;
using WelmeLio.Core.TextTable.Storage.Shared.Constants;
using WelmeLio.Core.TextTable.Storage.Shared.Helper;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using System.IO;
using System.Text;

namespace DataApp.Shared.Engine.Scripting.Dialect
{
    public class DialectJSON : DialectBase
    {
        private readonly StringBuilder _bufferOutput;
        private readonly StringWriter _writerOutput;

        private readonly OutputOptions _outputOptions = new OutputOptions();
        private readonly TypeMetaCache _metaCache = new TypeMetaCache();

        public DialectJSON()
        {
            // These options apply to every call: extensions and fast GUID output are off, and
            // date-time values keep their milliseconds.
            _outputOptions.UseFastGuid = false;
            _outputOptions.UseExtensions = false;
            _outputOptions.DateTimeMilliseconds = true;

            _bufferOutput = new StringBuilder();
            _writerOutput = new StringWriter(_bufferOutput);
        }

        public override string FormatName(string name)
        {
            FormatterHelper.WriteString(_writerOutput, name, _outputOptions);
            return GetOutput();
        }

        public override string FormatData(IDataColumn dataColumn, string value)
        {
            ConversionResult conversionResult = DatumConversions.TryConvertType(dataColumn, value, out object result);

            // A value that fails conversion is written as JSON null rather than as its raw text.
            if (conversionResult != ConversionResult.Success)
            {
                result = null;
            }

            // The type metadata comes from the cache keyed by the column's SystemType, not by the
            // type of the converted value.
            FormatterHelper.Write(_writerOutput, _metaCache[dataColumn.SystemType], result, _outputOptions);
            return GetOutput();
        }

        public override string FormatDataType(IDataColumn dataColumn)
        {
            return dataColumn.SystemType.Name;
        }

        private string GetOutput()
        {
            _writerOutput.Flush();
            string strOutput = _bufferOutput.ToString();
            // Setting Length to zero empties the buffer so the next Format call starts from
            // nothing.
            _bufferOutput.Length = 0;

            return strOutput;
        }
    }
}
