/*
 * Adds a token set to the shared base configuration, and creates a separate TokenSet object
 * whenever it copies from another configuration.
 */
using WelmeLio.Core.Text;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.TextFile;
using WelmeLio.Core.TextTable.Shared;
using WelmeLio.Core.WEB.Shared;

namespace DataApp.Shared.Engine.ExchangeEdit.Configuration
{
    public class ConfigurationToken : BaseConfiguration
    {
        //
        // Constructors
        // 
        public ConfigurationToken()
        {
            // Starts with a newly constructed token set, so Tokens is not null after construction.
            this._tokenSet = new TokenSet();
        }
        private ConfigurationToken(ConfigurationToken configCopy)
        : base(configCopy)
        {
            this._tokenSet = new TokenSet(configCopy._tokenSet);
        }

        //
        // Attributes
        // 
        private TokenSet _tokenSet;

        //
        // Properties
        //
        public TokenSet Tokens
        {
            get
            {
                return this._tokenSet;
            }
            set
            {
                // The setter stores the given reference as it is, so an assigned set is shared
                // with the caller, unlike the new sets that Clone and SetFrom build.
                this._tokenSet = value;
            }
        }

        //
        // Methods
        //
        public override void SetFrom(Interface.IConfiguration configuration)
        {
            ConfigurationToken configToken = configuration as ConfigurationToken;
            base.SetFrom(configuration);
            if (configToken != null)
            {
                this._tokenSet = new TokenSet(configToken._tokenSet);
            }
        }

        public override object Clone()
        {
            return new ConfigurationToken(this);
        }
    }
}
