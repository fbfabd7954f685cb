/*
 * Declares a text writer that exposes its TextWriter and Encoding. It has open and close calls,
 * with a success flag on close, and WriteASCII, which takes a string.
 */
using System;
using System.IO;
using System.Text;

namespace DataApp.Shared.Engine.ExchangeEdit.Interface
{
    public interface IWriterText
    {
        TextWriter Output { get; }

        Encoding TextEncoding { get; }

        void OutputOpen();

        void OutputClose(
            Boolean bSucessful);

        void WriteASCII(
            String textOut);
    }
}
