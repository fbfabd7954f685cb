/*
 * Declares a target descriptor identified through IIdenifiable with a string key. It links a
 * container, a profile and a settable logger descriptor, and reports whether preview and groups
 * are supported. It also cleans a group name and creates an ITarget from a group name, a value bag
 * and a log target.
 */
using DataApp.Shared.Engine.Exchange.LoggerDescriptor.Interface;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Collections.Interfaces;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using System;

namespace DataApp.Shared.Engine.Exchange.Target.Interface
{
    public interface ITargetDescriptor : IIdenifiable<String>
    {
        ITargetContainerDescriptor Container { get; }

        ITargetInstanceDescriptor Profile { get; }

        string Name { get; }

        string Location { get; }

        bool SupportPreview { get; }

        bool SupportGroups { get; }

        ILoggerDescriptor Logger { get; set; }

        string CleanGroupName(String groupName);

        ITarget CreateTarget(
            string groupName,
            NameValueBagObject valueBag,
            ILogTarget logTarget);
    }
}
