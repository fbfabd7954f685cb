/*
 * Base for source descriptors. It pairs a container and an instance with a location and a name,
 * all fixed at construction. FullLocation is built by the container's MakeFullLocation on first
 * read and then cached. Equality and hashing use location, name and the container's ContainerID,
 * and subclasses supply CreateSource.
 */
using System.Diagnostics;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Common;
using WelmeLio.Core.Extensions;
using DataApp.Shared.Engine.Exchange.Source.Interface;

namespace DataApp.Shared.Engine.Exchange.Source.Common
{
    /// <summary>
    /// In the debugger this shows location/name and the container's name, unquoted.
    /// </summary>
    [DebuggerDisplay("{_strLocation,nq}/{_strName,nq} from {_containerShared.Name,nq}")]
    public abstract class BaseSourceDescriptor<TContainer, TInstance> : NotificationObject, ISourceDescriptor
        where TContainer : class, ISourceContainerDescriptor
        where TInstance : class, ISourceInstanceDescriptor
    {
        private readonly TContainer _containerShared;
        private readonly TInstance _instanceShared;
        private readonly string _strLocation;
        private readonly string _strName;


        /// <summary>
        /// Cache for FullLocation; it is filled lazily and never cleared.
        /// </summary>
        private string _strFullLocation;
        
        protected BaseSourceDescriptor(TContainer containerShared, TInstance instanceShared, string strLocation, string strName)
        {
            _containerShared = containerShared;
            _instanceShared = instanceShared;
            _strLocation = strLocation;
            _strName = strName;
        }

        /// <inheritdoc />
        public string Location
        {
            get { return _strLocation; }
        }

        /// <inheritdoc />
        public string Name
        {
            get { return _strName; }
        }

        /// <inheritdoc />
        public TContainer Container
        {
            get { return _containerShared; }
        }

        /// <inheritdoc />
        ISourceContainerDescriptor ISourceDescriptor.Container
        {
            get { return _containerShared; }
        }

        /// <inheritdoc />
        public TInstance Instance
        {
            get { return _instanceShared; }
        }

        /// <inheritdoc />
        ISourceInstanceDescriptor ISourceDescriptor.Instance
        {
            get { return _instanceShared; }
        }

        /// <inheritdoc />
        public string FullLocation
        {
            get
            {
                // A null or empty result is not treated as cached, so the container is asked again
                // on the next read.
                if (string.IsNullOrEmpty(_strFullLocation))
                {
                    _strFullLocation = _containerShared.MakeFullLocation(this);
                }

                return _strFullLocation;
            }
        }

        /// <inheritdoc />
        public abstract ISource CreateSource(ILogTarget logTarget);

        #region Equality

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // An object of any other type casts to null and so compares unequal.
            var objThis = obj as BaseSourceDescriptor<TContainer, TInstance>;
            return Equals(objThis);
        }

        /// <inheritdoc />
        public bool Equals(BaseSourceDescriptor<TContainer, TInstance> other)
        {
            if (ReferenceEquals(other, null))
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Location and name compare ordinally and case-sensitively; the instance is not
            // compared. Both containers must be non-null here, and two null ContainerIDs count as
            // equal.
            return
                string.Equals(_strLocation, other._strLocation) &&
                string.Equals(_strName, other._strName) &&
                _containerShared.ContainerID == other._containerShared.ContainerID;
        }
        
        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                // Starts from 17 and folds in the same three values that Equals compares, so equal
                // descriptors hash alike.
                var hash = 17;
                hash = hash.HashObject(_strLocation);
                hash = hash.HashObject(_strName);
                hash = hash.HashObject(_containerShared?.ContainerID);
                return hash;
            }
        }

        /// <inheritdoc />
        public static bool operator ==(BaseSourceDescriptor<TContainer, TInstance> left, BaseSourceDescriptor<TContainer, TInstance> right)
        {
            // The static object.Equals returns true when both sides are null or the same instance,
            // and false when only one is null; otherwise it calls the Equals(object) override.
            return Equals(left, right);
        }

        /// <inheritdoc />
        public static bool operator !=(BaseSourceDescriptor<TContainer, TInstance> left, BaseSourceDescriptor<TContainer, TInstance> right)
        {
            return !Equals(left, right);
        }

        #endregion

    }
}
