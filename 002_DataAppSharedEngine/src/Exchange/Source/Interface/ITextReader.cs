/*
 * Declares a disposable text reader wrapper that exposes its TextReader and the document Encoding.
 */
using System.IO;
using System.Text;

namespace DataApp.Shared.Engine.Exchange.Source.Interface
{
    public interface ITextReader : System.IDisposable
    {
        void Close();

        TextReader Reader { get; }

        Encoding EncodingDocument { get; }
    }
}
