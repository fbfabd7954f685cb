/*
 * Defines a cell operation rule that splits a URL, holding eight on/off settings that all default
 * to true: seven select which parts of the URL to keep and one controls URL encoding. Every
 * setting change goes through the change-notification helper and then refreshes the executable
 * state. CanExecute checks that at least one part is selected, and CreateProcessor hands this rule
 * to the matching processor.
 */
using System.Xml.Serialization;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Processors;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using WelmeLio.Core.Architecture.Interface;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    public class RuleOperationCell_SplitURL : RuleOperationCell_Base
    {
        bool _includeSchema = true;
        bool _includeHost = true;
        bool _includePort = true;
        bool _includePath = true;
        bool _includePage = true;
        bool _includeQuery = true;
        bool _includeFragment = true;
        bool _urlEncode = true;

        public RuleOperationCell_SplitURL()
        {
        }

        /// <summary>
        /// Copy constructor behind Clone; the base copies shared rule state and this copies all
        /// eight flags, so a new setting must be copied here too or clones will lose it.
        /// </summary>
        private RuleOperationCell_SplitURL(RuleOperationCell_SplitURL ruleCopy)
            : base(ruleCopy)
        {
            _includeSchema = ruleCopy._includeSchema;
            _includeHost = ruleCopy._includeHost;
            _includePort = ruleCopy._includePort;
            _includePath = ruleCopy._includePath;
            _includePage = ruleCopy._includePage;
            _includeQuery = ruleCopy._includeQuery;
            _includeFragment = ruleCopy._includeFragment;
            _urlEncode = ruleCopy._urlEncode;
        }

        /// <summary>
        /// Computed from the class, so excluded from XML serialization; the public boolean settings
        /// below remain serialized.
        /// </summary>
        [XmlIgnore]
        public override RuleTypeOperatorCell RuleType => RuleTypeOperatorCell.SplitURL;

        [XmlIgnore]
        public override string TypeName => "Split URL";

        #region Settings
        /// <summary>
        /// Each setter calls RefreshExecutable only when SetAndNotifyChanging returns true, which
        /// keeps the executable state in step with CanExecute after a flag changes.
        /// </summary>
        public bool IncludeSchema
        {
            get => _includeSchema;
            set
            {
                if (SetAndNotifyChanging(ref _includeSchema, value, nameof(IncludeSchema), NotifyChanging)) RefreshExecutable();
            }
        }

        public bool IncludeHost
        {
            get => _includeHost;
            set
            {
                if (SetAndNotifyChanging(ref _includeHost, value, nameof(IncludeHost), NotifyChanging)) RefreshExecutable();
            }
        }

        public bool IncludePort
        {
            get => _includePort;
            set
            {
                if (SetAndNotifyChanging(ref _includePort, value, nameof(IncludePort), NotifyChanging)) RefreshExecutable();
            }
        }

        public bool IncludePath
        {
            get => _includePath;
            set
            {
                if (SetAndNotifyChanging(ref _includePath, value, nameof(IncludePath), NotifyChanging)) RefreshExecutable();
            }
        }

        public bool IncludePage
        {
            get => _includePage;
            set
            {
                if (SetAndNotifyChanging(ref _includePage, value, nameof(IncludePage), NotifyChanging)) RefreshExecutable();
            }
        }

        public bool IncludeQuery
        {
            get => _includeQuery;
            set
            {
                if (SetAndNotifyChanging(ref _includeQuery, value, nameof(IncludeQuery), NotifyChanging)) RefreshExecutable();
            }
        }

        public bool IncludeFragment
        {
            get => _includeFragment;
            set
            {
                if (SetAndNotifyChanging(ref _includeFragment, value, nameof(IncludeFragment), NotifyChanging)) RefreshExecutable();
            }
        }

        /// <summary>
        /// URLEncode is not one of the flags CanExecute checks, so turning it on alone does not
        /// make the rule runnable.
        /// </summary>
        public bool URLEncode
        {
            get => _urlEncode;
            set
            {
                if (SetAndNotifyChanging(ref _urlEncode, value, nameof(URLEncode), NotifyChanging)) RefreshExecutable();
            }
        }

        #endregion

        #region Base Overrides

        /// <summary>
        /// Runnable only if the base check passes and at least one part flag is set; with all seven
        /// part flags false it returns false even when everything else is valid.
        /// </summary>
        public override bool CanExecute()
        {
            return base.CanExecute()
                   && (_includeSchema || _includeHost || _includePort || _includePath || _includePage || _includeQuery || _includeFragment);
        }

        public override object Clone()
        {
            return new RuleOperationCell_SplitURL(this);
        }

        public override Processor_Base CreateProcessor()
        {
            return new ProcessorOperationCell_SplitURL(this);
        }
        #endregion

    }
}
