/*
 * Pairs an SQL configuration with a container and supports only the target side. CreateTarget
 * builds a TargetSQL with this adaptor and the base ValueBag.
 */
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.ExchangeEdit.Target;

namespace DataApp.Shared.Engine.ExchangeEdit.Adapter
{
	public class AdaptorSQL : AdaptorBase<
								ConfigurationSQL,
								IExchangeOptions,
								IContainer >
	{
		public AdaptorSQL ( ConfigurationSQL configuration, IContainer container )
			: this ( configuration, null, container )
		{

		}

		public AdaptorSQL (
								ConfigurationSQL configuration,
								IExchangeOptions exchangeOptions,
								IContainer container
							) : base ( configuration, exchangeOptions, container )
		{

		}

		public override ISource CreateSource ( )
		{
			// No source is offered for SQL, so callers receive null.
			return null;
		}

		public override ITarget CreateTarget ( )
		{
			return new TargetSQL ( this, ValueBag );
		}

	}
}
