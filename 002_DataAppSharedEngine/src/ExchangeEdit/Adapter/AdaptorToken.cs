/*
 * Ties the token configuration to the adaptor base so that token sources and targets can be
 * created over one shared value bag. The shorter constructor omits exchange options, which leaves
 * them null in the base.
 */
using WelmeLio.Core.Text;
using WelmeLio.Core.WEB.Shared;
using System.Runtime.Serialization.Formatters;
using WelmeLio.Core.TextTable.Shared;
using WelmeLio.Core.Text.TextFile;
using WelmeLio.Core.Text.Extensions;

namespace DataApp.Shared.Engine.ExchangeEdit.Adapter
{
    public class AdaptorToken
        : AdaptorBase<Configuration.ConfigurationToken, Interface.IExchangeOptions, Interface.IContainer>
    {
        //Constructors
        public AdaptorToken(
            Configuration.ConfigurationToken configuration,
            Interface.IContainer container)
            : this(
                  configuration,
                  null,
                  container)
        {
        }

        public AdaptorToken(
            Configuration.ConfigurationToken configuration,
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
            // Every call builds a fresh source; the value bag it receives is the one the base
            // creates lazily, and the target reuses that same bag.
            return new Source.SourceToken(this, this.ValueBag);
        }
        public override Interface.ITarget CreateTarget()
        {
            return new Target.TargetToken(this, this.ValueBag);
        }
    }
}
