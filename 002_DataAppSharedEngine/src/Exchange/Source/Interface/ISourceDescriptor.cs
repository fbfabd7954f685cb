/*
 * Declares a source descriptor that links a container and an instance profile. It has location,
 * name and full location strings, and creates an ISource from a log target.
 */
using WelmeLio.Core.Architecture.Logging.Interface;

namespace DataApp.Shared.Engine.Exchange.Source.Interface
{
    public interface ISourceDescriptor
    {
        ISourceContainerDescriptor Container { get; }
        
        ISourceInstanceDescriptor Instance { get; }

        string Location { get; }

        string Name { get; }

        string FullLocation { get; }

        ISource CreateSource(
            ILogTarget logTarget);
    }
}
