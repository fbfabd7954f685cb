using System;

namespace DataApp.Shared.Engine.Exchange.Target.Interface
{
    /// <summary>
    /// Settings for text output written to files.
    /// </summary>
    public interface ITargetInstanceDescriptorFile : ITargetInstanceDescriptorText
    {
        /// <summary>
        /// Create the directory of the output file when it is missing.
        /// </summary>
        Boolean CreateDirectory { get; }
    }
}
