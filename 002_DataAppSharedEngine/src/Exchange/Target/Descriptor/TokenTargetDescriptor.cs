/*
 * Describes a token-delimited file target and builds its writer per group. When the profile's
 * CreateDirectory flag is set, the container checks or creates the folder first.
 */
using System.IO;

using DataApp.Shared.Engine.Exchange.Target.Common;
using DataApp.Shared.Engine.Exchange.Target.Helper;
using DataApp.Shared.Engine.Exchange.Target.Instance.Target;

using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Data.Schema.PropertyType;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;


namespace DataApp.Shared.Engine.Exchange.Target.Descriptor
{
    public class TokenTargetDescriptor : BaseTargetDescriptor<BaseTargetContainerFileDescriptor, TokenTargetInstanceDescriptor>
    {
        #region Constructors

        /// <summary>
        /// For example, "out\rows.txt" gives "rows.txt" as the name argument and keeps
        /// "out\rows.txt" for the second.
        /// </summary>
        public TokenTargetDescriptor(BaseTargetContainerFileDescriptor containerDescriptor, TokenTargetInstanceDescriptor descriptorShared, string strFileName)
            : base(containerDescriptor, descriptorShared, Path.GetFileName(strFileName), strFileName)
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns the group name as is.
        /// </summary>
        public override string CleanGroupName(string groupName)
        {
            return groupName;
        }


        public override Interface.ITarget CreateTarget(string groupName, NameValueBagObject valueBag, ILogTarget logTarget)
        {

            // The folder step precedes writer creation. It is skipped when the profile's
            // CreateDirectory flag is false, and does nothing for blob containers.
            if (this.Profile.CreateDirectory)
                this.Container.CheckDirectory(this.Location);
            return new Exchange.Target.TableConsumer.TargetToken(groupName, this, valueBag, logTarget);

        }
        #endregion
    }
}
