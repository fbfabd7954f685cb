/*
 * A sink whose output is exposed as a Stream.
 */
using System.IO;

namespace DataApp.Shared.Engine.Exchange.Target.Interface
{
    public interface ISinkBinary : ISink
    {
        Stream Output { get; }
    }
}
