/*
 * Pairs the XML configuration with the adaptor base and creates XML sources and targets, each
 * given this adaptor and its one lazily created value bag. The constructor without exchange
 * options forwards null for them.
 */
using WelmeLio.Core.Text;
using WelmeLio.Core.WEB.Shared;
using System.Runtime.Serialization.Formatters;

namespace DataApp.Shared.Engine.ExchangeEdit.Adapter
{
    public class AdaptorXML
        : AdaptorBase<Configuration.ConfigurationXML, Interface.IExchangeOptions, Interface.IContainer>
    {
        //Constructors
        public AdaptorXML(
            Configuration.ConfigurationXML configuration,
            Interface.IContainer container)
            : this(
                  configuration,
                  null,
                  container)
        {
        }

        public AdaptorXML(
            Configuration.ConfigurationXML configuration,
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
            return new Source.SourceXML(this, this.ValueBag);
        }
        /// <summary>
        /// As with CreateSource, each call returns a new object over the same value bag.
        /// </summary>
        public override Interface.ITarget CreateTarget()
        {
            return new Target.TargetXML(this, this.ValueBag);
        }
    }
}
