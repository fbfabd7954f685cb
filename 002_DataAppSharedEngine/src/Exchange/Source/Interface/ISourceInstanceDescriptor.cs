/*
 * Declares a source instance profile with a settable, nullable profile ID.
 */
using System;

namespace DataApp.Shared.Engine.Exchange.Source.Interface
{
    public interface ISourceInstanceDescriptor
    {
        Guid? ProfileID { get; set; }
    }
}
