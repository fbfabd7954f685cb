/*
 * Declares a disposable text reader that exposes a content type, a nullable compression flag, the
 * document encoding, an encoding header string, and a nullable size and position.
 */
using WelmeLio.Core.WEB.Common.MIMETypes;
using System;
using System.IO;
using System.Text;

namespace DataApp.Shared.Engine.ExchangeEdit.Interface
{
    public interface IReaderText : System.IDisposable
    {
        TextReader Reader { get; }

        MIMEType ContentType { get; }

        Boolean? Compressed { get; }

        Encoding EncodingDocument { get; }

        String EncodingHeader { get; }

        Int64? Size { get; }

        Int64? Position { get; }

        /// <summary>
        /// postOpenProcess defaults to null, so Open can be called with no callback.
        /// </summary>
        void Open(
            Action<TextReader> postOpenProcess = null);

        void Close();
    }
}
