/*
 * Holds the configuration, exchange options and container that one exchange format works with, and
 * gives derived adaptors one lazily created value bag. Derived classes supply the format-specific
 * source and target through CreateSource and CreateTarget. CreateReader combines the
 * configuration's encoding settings with the container and returns a reader that is already open.
 * The typed properties expose the generic parameters, while the explicit IAdapter members return
 * the same objects under their interface types.
 */
using DataApp.Shared.Engine.Helper;
using WelmeLio.Core.Text;
using WelmeLio.Core.WEB.Shared;
using System.Runtime.Serialization.Formatters;
using System.Text;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;

namespace DataApp.Shared.Engine.ExchangeEdit.Adapter
{
    public abstract class AdaptorBase<TConfiguration, TExchangeOptions, TContainer>
        : Interface.IAdapter
        where TConfiguration : Interface.IConfigurationText
        where TExchangeOptions : Interface.IExchangeOptions
        where TContainer : Interface.IContainer
    {
        //Constructors
        public AdaptorBase(
            TConfiguration configuration,
            TExchangeOptions exchangeOptions,
            TContainer container)
        {
            this._configuration = configuration;
            this._exchangeOptions = exchangeOptions;
            this._container = container;
        }

        //Sources and Targets should override these methods
        public abstract Interface.ISource CreateSource();
        public abstract Interface.ITarget CreateTarget();

        //Attributes
        private readonly TConfiguration _configuration;
        private readonly TExchangeOptions _exchangeOptions;
        private readonly TContainer _container;
        /// <summary>
        /// Created on the first read of ValueBag; after that the same instance is handed to every
        /// reader, source and target that asks for it.
        /// </summary>
        private NameValueBagObject _valueBag;

        //Properties
        public TConfiguration Configuration
        {
            get
            {
                return this._configuration;
            }
        }

        public TExchangeOptions ExchangeOptions
        {
            get
            {
                return this._exchangeOptions;
            }
        }

        public TContainer Container
        {
            get
            {
                return this._container;
            }
        }

        Interface.IConfiguration Interface.IAdapter.Configuration
        {
            get
            {
                return this._configuration;
            }
        }

        Interface.IContainer Interface.IAdapter.Container
        {
            get
            {
                return this._container;
            }
        }

        public NameValueBagObject ValueBag
        {
            get
            {
                return this._valueBag ?? (this._valueBag = new NameValueBagObject());
            }
        }

        public Interface.IReaderText CreateReader(bool detectEncoding)
        {
            // The flag passed to CreateEncoding is the inverse of detectEncoding; the resulting
            // encoding, the fallback and the shared value bag all go to the container.
            Encoding sourceEncoding = this.Configuration.CreateEncoding(!detectEncoding);
            Interface.IReaderText reader = this.Container.CreateReader(
                sourceEncoding,
                this.Configuration.AutoDetectFallbackEncoding,
                this.ValueBag);
            // Opening here means the caller receives a reader that is ready to read.
            reader.Open();
            return reader;
        }
    }
}
