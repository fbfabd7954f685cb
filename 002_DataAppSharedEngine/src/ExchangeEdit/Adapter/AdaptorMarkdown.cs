/*
 * Pairs a Markdown configuration with a container and produces a Markdown source and target. Each
 * is given this adaptor and the base ValueBag.
 */
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.ExchangeEdit.Source;
using DataApp.Shared.Engine.ExchangeEdit.Target;

namespace DataApp.Shared.Engine.ExchangeEdit.Adapter
{
	public class AdaptorMarkdown : AdaptorBase<
								ConfigurationMarkdown,
								IExchangeOptions,
								IContainer >
	{
		/// <summary>
		/// Without exchange options, null is passed on to the full constructor.
		/// </summary>
		public AdaptorMarkdown (ConfigurationMarkdown configuration, IContainer container )
			: this ( configuration,  null, container )
		{
		}

		public AdaptorMarkdown (
								ConfigurationMarkdown configuration,
								IExchangeOptions exchangeOptions,
								IContainer container
			) : base ( configuration, exchangeOptions, container )
		{
		}

		public override ISource CreateSource ( )
		{
			// Each call returns a new source.
			return new SourceMarkdown ( this, ValueBag );
		}

		public override ITarget CreateTarget ( )
		{
			return new TargetMarkdown ( this, ValueBag );
		}


	}
}
