/*
 * Cell operation that rewrites a URL value to keep only the parts the rule selects. The
 * constructor turns the rule's include switches into one combined part-type flag set. ProcessValue
 * parses each value and rebuilds it from those parts, with URL encoding if the rule asks for it.
 */
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.WEB.Location;
using WelmeLio.Core.WEB.Location.Extras;

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators
{
    public class ProcessorOperationCell_SplitURL : ProcessorOperationCell_Base
    {
        readonly PartType _partTypes;
        /// <summary>
        /// These are the two minimum part sets a parsed value must contain before it is treated as
        /// a URL: schema with host, or host with path.
        /// </summary>
        readonly PartType _partTypeMin1 = PartType.Schema | PartType.Host;
        readonly PartType _partTypeMin2 = PartType.Host | PartType.Path;
        readonly bool _urlEncode;

        public ProcessorOperationCell_SplitURL(RuleOperationCell_SplitURL rbBuild)
            : base(rbBuild)
        {
            _partTypes = PartType.None;
            _partTypes |= rbBuild.IncludeSchema ? PartType.Schema : PartType.None;
            _partTypes |= rbBuild.IncludeHost ? PartType.Host : PartType.None;
            _partTypes |= rbBuild.IncludePort ? PartType.Port : PartType.None;
            _partTypes |= rbBuild.IncludePath ? PartType.Path : PartType.None;
            _partTypes |= rbBuild.IncludePage ? PartType.Page : PartType.None;
            _partTypes |= rbBuild.IncludeQuery ? PartType.Query : PartType.None;
            _partTypes |= rbBuild.IncludeFragment ? PartType.Fragment : PartType.None;

            _urlEncode = rbBuild.URLEncode;
        }

        public override string ProcessValue(IProcessorContext processorContext, IColumnEx columnSource, ITextRow rowSource, string strSource)
        {
            // Null and empty values pass through untouched, without parsing.
            if (string.IsNullOrEmpty(strSource))
            {
                return strSource;
            }

            var ctx = new Url(strSource);

            // A value parsed with, say, only a path present meets neither set, so it is returned
            // unchanged instead of rebuilt.
            if ((ctx.PartsPresent & _partTypeMin1) == _partTypeMin1 || (ctx.PartsPresent & _partTypeMin2) == _partTypeMin2)
            {
                return ctx.ToString(_partTypes, _urlEncode, true);
            }
            else
            {
                return strSource;
            }
        }
    }
}
