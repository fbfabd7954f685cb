/*
 * Declares a disposable wrapper that exposes a Stream and has an explicit Close.
 */
using System.IO;

namespace DataApp.Shared.Engine.Exchange.Source.Interface
{
    public interface IBinaryReader : System.IDisposable
    {
        void Close();

        Stream Reader { get; }
    }
}
