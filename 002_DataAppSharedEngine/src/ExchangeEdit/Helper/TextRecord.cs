/*
 * Formats one row of an ICellSource as plain text, one line per column: the column name, a tab,
 * then the value. The record number is clamped into range as in HTMLTableRecord. An empty source
 * gives every column name with an empty value.
 */
using System;
using System.Text;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataApp.Shared.Engine.ExchangeEdit.Helper
{
    public class TextRecord
    {
        private readonly StringBuilder m_twOut;

        public TextRecord()
        {
            m_twOut = new StringBuilder();
        }

        public string FormatRecord(ICellSource dsSource, int nRecordNumber)
        {
            string strColumn = String.Empty;

            nRecordNumber = Math.Max(nRecordNumber, 0);
            nRecordNumber = Math.Min(nRecordNumber, (dsSource.Rows.Count - 1));
            // Individual record format
            for (int nColumn = 0; nColumn < dsSource.Columns.Count; nColumn++)
            {
                var column = dsSource.Columns[nColumn];
                // Names and values are written without escaping. A tab or line break inside either
                // shifts the layout.
                m_twOut.Append(column.Name);
                m_twOut.Append("\t");
                strColumn = nRecordNumber >= 0 ? dsSource.Rows[nRecordNumber][column] : null;
                if (strColumn == null)
                {
                    strColumn = String.Empty;
                }

                m_twOut.Append(strColumn);
                // With columns Colour and Size and values "Red" and "3", the output is
                // "Colour\tRed" and "Size\t3", each ending in Environment.NewLine.
                m_twOut.AppendLine();
            }

            string strOut = m_twOut.ToString();
            m_twOut.Length = 0;

            return strOut;
        }
    }
}
