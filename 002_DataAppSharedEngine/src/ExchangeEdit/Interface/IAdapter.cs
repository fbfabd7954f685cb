/*
 * Declares an edit adapter that exposes its configuration and container and creates readers,
 * sources and targets. CreateReader takes an encoding-detection flag.
 */
using System;

namespace DataApp.Shared.Engine.ExchangeEdit.Interface
{
    public interface IAdapter
    {
        IConfiguration Configuration { get; }

        IContainer Container { get; }

        IReaderText CreateReader(
            Boolean detectEncoding);

        ISource CreateSource();

        ITarget CreateTarget();
    }
}
