using DataApp.Shared.Engine.ExchangeEdit.Adapter;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Container;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using WelmeLio.Core.Collections;
using System;

namespace DataApp.Shared.Engine.ExchangeEdit.Macro
{
    /// <summary>
    /// Provides convenience methods to get adapters with sensible defaults set - this removeos a lot of the initial complexity of the Exchange system
    /// </summary>
    public static class AdapterMacros
    {
        /// <summary>
        /// Maps a configuration type to the factory for its adapter; CreateAdaptor looks this up by
        /// the runtime type of the configuration.
        /// </summary>
        private static readonly TypeToValueMappper<Func<IConfiguration, IExchangeOptions, IContainer, IAdapter>> s_adaptorMap;

        static AdapterMacros()
        {
            s_adaptorMap = new TypeToValueMappper<Func<IConfiguration, IExchangeOptions, IContainer, IAdapter>>();

            // For a configuration type not registered here the lookup falls back to null and
            // CreateAdaptor returns null.
            s_adaptorMap.Add<ConfigurationCSV>(new Func<IConfiguration, IExchangeOptions, IContainer, IAdapter>(CreateCSVAdaptor));
            s_adaptorMap.Add<ConfigurationJSON>(new Func<IConfiguration, IExchangeOptions, IContainer, IAdapter>(CreateJSONAdaptor));
            s_adaptorMap.Add<ConfigurationXML>(new Func<IConfiguration, IExchangeOptions, IContainer, IAdapter>(CreateXMLAdaptor));
            // A method group conversion to this four-argument delegate picks the
            // CreateHTMLTableAdaptor overload that takes exchange options.
            s_adaptorMap.Add<ConfigurationHTML>(new Func<IConfiguration, IExchangeOptions, IContainer, IAdapter>(CreateHTMLTableAdaptor));
            s_adaptorMap.Add<ConfigurationToken>(new Func<IConfiguration, IExchangeOptions, IContainer, IAdapter>(CreateTokenAdaptor));
            s_adaptorMap.Add<ConfigurationMarkdown>((configuration, exchangeOptions, container) => new AdaptorMarkdown((ConfigurationMarkdown)configuration, exchangeOptions, container));
            s_adaptorMap.Add<ConfigurationFixedWidth>((configuration, exchangeOptions, container) => new AdaptorFixedWidth((ConfigurationFixedWidth)configuration, exchangeOptions, container));
            s_adaptorMap.Add<ConfigurationSQL>((configuration, exchangeOptions, container) => new AdaptorSQL((ConfigurationSQL)configuration, exchangeOptions, container));
        }

        /// <summary>
        /// Creates a CSV adaptor with the specified buffer text as the string buffer as the container
        /// </summary>
        /// <param name="bufferText">The string buffer to be used as the container</param>
        /// <param name="configuration">The supplied configuration to use</param>
        /// <param name="exchangeOptions">If present the exchange options</param>
        /// <returns></returns>
        public static IAdapter? CreateCSVBufferAdaptor(string bufferText, IConfiguration configuration, IExchangeOptions? exchangeOptions = null)
        {
            BufferContainer container = new(bufferText);
            // The configuration is cloned so the adapter's changes don't reach the caller's
            // object; if the clone is not an IConfiguration, null is passed and CreateCSVAdaptor
            // builds a default ConfigurationCSV.
            return CreateCSVAdaptor(configuration?.Clone() as IConfiguration, exchangeOptions, container);
        }

        /// <summary>
        /// Creates a CSV  file with the provided filename and container type and calls the macro to crate the adaptor
        /// </summary>
        /// <param name="fileName">The file to be CSV adapted</param>
        /// <param name="configuration">The configuration we'll ultimately use</param>
        /// <param name="exchangeOptions">Exchange options (if any</param>
        /// <returns></returns>
        public static IAdapter? CreateCSVFileAdaptor(string fileName, IConfiguration configuration, IExchangeOptions? exchangeOptions = null)
        {
            // The file is given to the container by name only; this method does not open it.
            FileContainer container = new(fileName);
            return CreateCSVAdaptor(configuration?.Clone() as IConfiguration, exchangeOptions, container);
        }

        /// <summary>
        /// Creates an empty adaptor from the supplied configuration with empty exchange options - this is best used to produce an empty csv - json - xml - html file with just a header and no rows.
        /// </summary>
        /// <param name="configuration">The supplied configuration</param>
        /// <param name="container">The supplied container</param>
        /// <returns></returns>
        public static IAdapter? CreateEmptyAdaptor(this IConfiguration configuration, IContainer container)
        {
            // Null is returned when the configuration is null or its clone is not a
            // BaseConfiguration.
            return (configuration?.Clone() as BaseConfiguration) is BaseConfiguration bc ? new AdaptorEmpty(bc, container) : null;
        }

        /// <summary>
        /// Creates an adapter that matches the type of the configuration provided
        /// </summary>
        /// <param name="configuration">The source document configuration to create an adapter for.</param>
        /// <param name="exchangeOptions">Per exchange options - doesn't matter if it's wrong as we duck-type this later - matching what's possible with the supported configuration</param>
        /// <param name="container">Container makes no difference - but is required to create the adapter to ensure it's valid for the system we want to be in</param>
        /// <returns>A new adapter - or null</returns>
        public static IAdapter? CreateAdaptor(this IConfiguration configuration, IExchangeOptions exchangeOptions, IContainer container)
        {
            // Null is returned when the configuration type is not mapped; the configuration is
            // passed on without cloning.
            return s_adaptorMap.Resolve(configuration, null)?.Invoke(configuration, exchangeOptions, container);
        }

        /// <summary>
        /// Create an adaptor for CSV - File - String or Stream but given a specified configuration.
        /// </summary>
        /// <param name="configuration">The configuration</param>
        /// <param name="exchangeOptions">The exchange options</param>
        /// <param name="container">The container</param>
        /// <returns></returns>
        public static IAdapter? CreateCSVAdaptor(this IConfiguration configuration, IExchangeOptions exchangeOptions, IContainer container)
        {
            ConfigurationCSV? csvConfig = configuration as ConfigurationCSV;
            // Options of another type become null here and are not passed on, unlike the JSON, XML
            // and token factories, which pass their options unchanged.
            ExchangeOptionsCSV? csvExchangeOptions = exchangeOptions as ExchangeOptionsCSV;
            // Any other configuration type is converted by copying its shared settings into a new
            // ConfigurationCSV, so the result is always a CSV adapter.
            if (csvConfig == null)
            {
                csvConfig = new ConfigurationCSV();
                csvConfig.SetFrom(configuration);
            }
            return new AdaptorCSV(csvConfig, csvExchangeOptions, container);
        }

        /// <summary>
        /// Create an adapotr for JSON - File - String or Stream but given a specified configuration.
        /// </summary>
        /// <param name="configuration">The configuration</param>
        /// <param name="exchangeOptions">The exchange options</param>
        /// <param name="container">The container</param>
        /// <returns></returns>
        public static IAdapter CreateJSONAdaptor(this IConfiguration configuration, IExchangeOptions? exchangeOptions, IContainer container)
        {
            ConfigurationJSON? jsonConfig = configuration as ConfigurationJSON;
            // Any configuration that is not JSON is copied into a new ConfigurationJSON, so a JSON
            // adapter is always made.
            if (jsonConfig == null)
            {
                jsonConfig = new ConfigurationJSON();
                jsonConfig.SetFrom(configuration);
            }
            return new AdaptorJSON(jsonConfig, exchangeOptions, container);
        }

        /// <summary>
        /// Create an adapotr for XML - File - String or Stream but given a specified configuration.
        /// </summary>
        /// <param name="configuration">The configuration</param>
        /// <param name="exchangeOptions">The exchange options</param>
        /// <param name="container">The container</param>
        /// <returns></returns>
        public static IAdapter CreateXMLAdaptor(this IConfiguration configuration, IExchangeOptions? exchangeOptions, IContainer container)
        {
            ConfigurationXML? xmlConfig = configuration as ConfigurationXML;
            // Any configuration that is not XML is turned into a new ConfigurationXML through
            // SetFrom.
            if (xmlConfig == null)
            {
                xmlConfig = new ConfigurationXML();
                xmlConfig.SetFrom(configuration);
            }
            return new AdaptorXML(xmlConfig, exchangeOptions, container);
        }

        /// <summary>
        /// Create an adapotr for an HTML table - File - String or Stream but given a specified configuration.
        /// </summary>
        /// <param name="configuration">The configuration</param>
        /// <param name="container">The container</param>
        /// <returns></returns>
        public static IAdapter CreateHTMLTableAdaptor(this IConfiguration configuration, IContainer container)
        {
            ConfigurationHTML? htmlConfig = configuration as ConfigurationHTML;
            if (htmlConfig == null)
            {
                htmlConfig = new ConfigurationHTML();
                htmlConfig.SetFrom(configuration);
            }
            // This overload has no exchange options, so null is passed to the adapter.
            return new AdaptorHTMLTable(htmlConfig, null, container);
        }


        /// <summary>
        /// Create an adapotr for an HTML table - File - String or Stream but given a specified configuration.
        /// </summary>
        /// <param name="configuration">The configuration</param>
        /// <param name="exchangeOptions">The exchange options</param>
        /// <param name="container">The container</param>
        /// <returns></returns>
        public static IAdapter CreateHTMLTableAdaptor(this IConfiguration configuration, IExchangeOptions? exchangeOptions, IContainer container)
        {
            ConfigurationHTML? htmlConfig = configuration as ConfigurationHTML;
            if (htmlConfig == null)
            {
                htmlConfig = new ConfigurationHTML();
                htmlConfig.SetFrom(configuration);
            }
            return new AdaptorHTMLTable(htmlConfig,  exchangeOptions,container);
        }

        /// <summary>
        /// Create an adapotr for token delimited text - File - String or Stream but given a specified configuration.
        /// </summary>
        /// <param name="configuration">The configuration</param>
        /// <param name="exchangeOptions">The exchange options</param>
        /// <param name="container">The container</param>
        /// <returns></returns>
        public static IAdapter CreateTokenAdaptor(this IConfiguration configuration, IExchangeOptions? exchangeOptions, IContainer container)
        {
            ConfigurationToken? genericConfig = configuration as ConfigurationToken;
            // Any configuration that is not a token one is copied into a new ConfigurationToken
            // through SetFrom.
            if (genericConfig == null)
            {
                genericConfig = new ConfigurationToken();
                genericConfig.SetFrom(configuration);
            }
            return new AdaptorToken(genericConfig, exchangeOptions, container);
        }
    }
}
