/*
 * Adapts the JSON configuration to the adaptor base and produces JSON sources and targets over the
 * adaptor's shared value bag. When the constructor without exchange options is used, the base
 * receives null for them.
 */
using WelmeLio.Core.Text;
using WelmeLio.Core.TextTable.Shared;
using WelmeLio.Core.Text.TextFile;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.WEB.Shared;
using System.Runtime.Serialization.Formatters;

namespace DataApp.Shared.Engine.ExchangeEdit.Adapter
{
    public class AdaptorJSON
        : AdaptorBase<Configuration.ConfigurationJSON, Interface.IExchangeOptions, Interface.IContainer>
    {
        //Constructors
        public AdaptorJSON(
            Configuration.ConfigurationJSON configuration,
            Interface.IContainer container)
            : this(
                  configuration,
                  null,
                  container)
        {
        }

        public AdaptorJSON(
            Configuration.ConfigurationJSON configuration,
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
            // A new source is created on each call; it receives this adaptor and the same value
            // bag instance that CreateTarget also passes on.
            return new Source.SourceJSON(this, this.ValueBag);
        }
        public override Interface.ITarget CreateTarget()
        {
            return new Target.TargetJSON(this, this.ValueBag);
        }
    }
}
