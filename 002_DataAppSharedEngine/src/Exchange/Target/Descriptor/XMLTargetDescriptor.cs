/*
 * Describes an XML file target and builds its XML writer per group. When the profile's
 * CreateDirectory flag is set, it asks the container to prepare the target folder first.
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
    public class XMLTargetDescriptor : BaseTargetDescriptor<BaseTargetContainerFileDescriptor, XMLTargetInstanceDescriptor>
    {
        #region Constructors

        /// <summary>
        /// The file name without folders and the path as supplied go to the base in that order.
        /// </summary>
        public XMLTargetDescriptor(BaseTargetContainerFileDescriptor containerDescriptor, XMLTargetInstanceDescriptor descriptorShared, string strFileName)
            : base(containerDescriptor, descriptorShared, Path.GetFileName(strFileName), strFileName)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// No cleaning is applied to group names.
        /// </summary>
        public override string CleanGroupName(string groupName)
        {
            return groupName;
        }

        public override Interface.ITarget CreateTarget(string groupName, NameValueBagObject valueBag, ILogTarget logTarget)
        {
            // The folder is prepared before the writer exists. Blob containers ignore the request.
            if (this.Profile.CreateDirectory)
                this.Container.CheckDirectory(this.Location);

            return new Exchange.Target.TableConsumer.TargetXML(groupName, this, valueBag, logTarget);
        }
        #endregion
    }
}
