/*
 * Binds the HTML configuration to the adaptor base and produces HTML sources and targets that
 * share the adaptor's value bag. The two-argument constructor passes null exchange options, so
 * ExchangeOptions is null for adaptors built that way.
 */
using WelmeLio.Core.Text;
using WelmeLio.Core.WEB.Shared;
using System.Runtime.Serialization.Formatters;
using WelmeLio.Core.TextTable.Shared;
using WelmeLio.Core.Text.TextFile;
using WelmeLio.Core.Text.Extensions;

namespace DataApp.Shared.Engine.ExchangeEdit.Adapter
{
    public class AdaptorHTMLTable
        : AdaptorBase<Configuration.ConfigurationHTML, Interface.IExchangeOptions, Interface.IContainer>
    {
        //Constructors
        public AdaptorHTMLTable(
            Configuration.ConfigurationHTML configuration,
            Interface.IContainer container)
            : this(
                  configuration,
                  null,
                  container)
        {
        }

        public AdaptorHTMLTable(
            Configuration.ConfigurationHTML configuration,
            Interface.IExchangeOptions exchangeOptions,
            Interface.IContainer container)
            : base(
                  configuration,
                  exchangeOptions,
                  container)
        {
        }

        //Sources and Targets should override these methods
        public override Interface.ISource CreateSource()
        {
            // Each call returns a new source built around this adaptor and the same value bag
            // instance, so the sources and targets of one adaptor share it.
            return new Source.SourceHTML(this, this.ValueBag);
        }
        public override Interface.ITarget CreateTarget()
        {
            return new Target.TargetHTML(this, this.ValueBag);
        }
    }
}
