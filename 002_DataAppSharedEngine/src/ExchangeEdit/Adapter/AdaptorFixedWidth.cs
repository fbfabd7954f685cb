/*
 * Adapter for the fixed-width format, built on the shared adaptor base from a fixed-width
 * configuration, optional exchange options and a container. CreateTarget hands the adaptor itself
 * and the inherited value bag to a new fixed-width target; CreateSource returns null, so this
 * adaptor yields no source.
 */
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.ExchangeEdit.Target;

namespace DataApp.Shared.Engine.ExchangeEdit.Adapter
{
    public class AdaptorFixedWidth : AdaptorBase<ConfigurationFixedWidth, IExchangeOptions, IContainer>
    {
        public AdaptorFixedWidth(ConfigurationFixedWidth configuration, IContainer container)
            : this(configuration, null, container)
        {
        }

        public AdaptorFixedWidth(ConfigurationFixedWidth configuration, IExchangeOptions exchangeOptions, IContainer container)
            : base(configuration, exchangeOptions, container) 
        { 
        }

        /// <summary>
        /// Factory to create source
        /// </summary>
        /// <returns></returns>
        public override ISource CreateSource()
        {
            return null;
        }

        /// <summary>
        /// Factory to create target
        /// </summary>
        /// <returns></returns>
        public override ITarget CreateTarget()
        {
            return new TargetFixedWidth(this, ValueBag);
        }
    }
}
