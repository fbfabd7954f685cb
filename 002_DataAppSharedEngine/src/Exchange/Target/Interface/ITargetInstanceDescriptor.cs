/*
 * Declares a target profile with a nullable ID, a SplitFile flag and a nullable
 * SplitRowSelectorID.
 */
using System;

namespace DataApp.Shared.Engine.Exchange.Target.Interface
{
    public interface ITargetInstanceDescriptor
    {
        Guid? ProfileID { get; set; }

        Boolean SplitFile { get; }

        Guid? SplitRowSelectorID { get; }
    }
}
