using WelmeLio.Core.Architecture.Logging.Interface;

namespace DataApp.Shared.Engine.Exchange.LoggerDescriptor.Interface
{
    public interface ILoggerDescriptor
    {
        /// <summary>
        ///     The name displayed to the user
        /// </summary>
        string Name { get; }

        /// <summary>
        ///     The hepler data that gets stored in the job file
        /// </summary>
        string Location { get; }

        /// <summary>
        ///     The instance object for storing instance specific state
        ///     Must NOT contain any reference to data objects
        /// </summary>
        IBaseLoggerInstanceDescriptor? Profile { get; set; }


        /// <summary>
        /// Creates a new log target each time it is called.
        /// </summary>
        ILogTarget CreateLogger();
    }
}
