/*
 * Adaptor over a generic text configuration whose source and target factories both return null, so
 * it never supplies a working source or target.
 */
using WelmeLio.Core;
using DataApp.Shared.Engine.ExchangeEdit.Interface;

namespace DataApp.Shared.Engine.ExchangeEdit.Adapter
{
    public class AdaptorEmpty : AdaptorBase<IConfigurationText, IExchangeOptions, IContainer>
    {
        /// <summary>
        /// Options reach the base as null.
        /// </summary>
        public AdaptorEmpty(IConfigurationText configuration, IContainer container) : base(configuration, default, container)
        {
        }

        #region IAdaptor

        public override ISource CreateSource()
        {
            return default;
        }

        public override ITarget CreateTarget()
        {
            return default;
        }

        #endregion IAdaptor
    }
}
