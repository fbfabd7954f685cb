/*
 * A sink whose output is a TextWriter together with its Encoding.
 */
using System.IO;
using System.Text;

namespace DataApp.Shared.Engine.Exchange.Target.Interface
{
    public interface ISinkText : ISink
    {
        TextWriter Output { get; }

        Encoding TextEncoding { get; }
    }
}
