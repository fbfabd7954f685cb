/*
 * Binds CSV configuration and options to the shared adaptor base, and builds CSV sources and
 * targets that each receive this adaptor and its ValueBag.
 */
using WelmeLio.Core;

using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;

using DataApp.Shared.Engine.ExchangeEdit.Source;
using DataApp.Shared.Engine.ExchangeEdit.Target;

namespace DataApp.Shared.Engine.ExchangeEdit.Adapter
{
    public class AdaptorCSV : AdaptorBase<ConfigurationCSV, ExchangeOptionsCSV, IContainer>
    {
        /// <summary>
        /// Passes default options, which the other constructor replaces with
        /// ExchangeOptionsCSV.Empty().
        /// </summary>
        public AdaptorCSV(ConfigurationCSV configuration, IContainer container) : this(configuration, default, container)
        {
        }

        /// <summary>
        /// A null exchangeOptions falls back to ExchangeOptionsCSV.Empty() before reaching the
        /// base.
        /// </summary>
        public AdaptorCSV(ConfigurationCSV configuration, ExchangeOptionsCSV exchangeOptions, IContainer container) : base(configuration, exchangeOptions ?? ExchangeOptionsCSV.Empty(), container)        
        {
        }

        #region IAdaptor

        public override ISource CreateSource()
        {
            return new SourceCSV(this, ValueBag);
        }

        public override ITarget CreateTarget()
        {
            // Each call builds a new TargetCSV.
            return new TargetCSV(this, ValueBag);
        }

        #endregion IAdaptor
    }
}
