/*
 * Base for source instance settings carrying only a nullable profile ID, null until assigned;
 * FileCleanPreview folds it into its combined ID.
 */
using System;
using DataApp.Shared.Engine.Exchange.Source.Interface;

namespace DataApp.Shared.Engine.Exchange.Source.Common
{
    public abstract class BaseSourceInstanceDescriptor : ISourceInstanceDescriptor
    {
        private Guid? _profileID;
        
        protected BaseSourceInstanceDescriptor()
        {
            
        }

        public Guid? ProfileID
        {
            get { return _profileID; }
            set { _profileID = value; }
        }
    }
}
