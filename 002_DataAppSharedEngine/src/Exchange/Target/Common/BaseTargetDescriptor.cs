/*
 * Base for export target descriptors, pairing a shared container descriptor and a shared profile
 * under a name and a location. Subclasses supply CreateTarget. The base exposes the container and
 * profile both typed and through the interface, and holds a Logger set through SetAndNotify.
 * Equality uses location, name and container ID, so two descriptors built separately for the same
 * target compare and hash alike.
 */
using DataApp.Shared.Engine.Exchange.LoggerDescriptor.Interface;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Common;
using System;

namespace DataApp.Shared.Engine.Exchange.Target.Common
{
    public abstract class BaseTargetDescriptor<TContainer, TProfile> :
        NotificationObject,
        ITargetDescriptor,
        WelmeLio.Core.Collections.Interfaces.IIdenifiable<string> where TProfile : class, ITargetInstanceDescriptor where TContainer : class, ITargetContainerDescriptor
    {
        private readonly TContainer _containerShared;
        private readonly TProfile _descriptorShared;
        private readonly string _strName;
        private readonly string _strLocation;

        private ILoggerDescriptor _loggerDescriptor;

        public abstract ITarget CreateTarget(string groupName, WelmeLio.Core.Text.Serialisation.Collections.ValueBag.NameValueBagObject valueBag, ILogTarget logTarget);

        protected BaseTargetDescriptor(TContainer containerShared, TProfile descriptorShared,string strName, string strLocation)
        {
            _containerShared = containerShared;
            _descriptorShared = descriptorShared;
            _strName = strName;
            _strLocation = strLocation;
        }

        #region Interface Properties

        /// <summary>
        /// The identifier is the location, so descriptors with the same location share an ID even
        /// when their names differ.
        /// </summary>
        public string ID => Location;

        public string Name => _strName;

        public string Location => _strLocation;

        public virtual bool SupportPreview => true;

        public virtual bool SupportGroups => true;

        #endregion

        #region Strong Type Properties

        public TContainer Container => _containerShared;

        /// <summary>
        /// These explicit interface members return the same shared objects typed as the interfaces;
        /// the public properties keep the generic types.
        /// </summary>
        ITargetContainerDescriptor ITargetDescriptor.Container => _containerShared;

        public TProfile Profile => _descriptorShared;

        ITargetInstanceDescriptor ITargetDescriptor.Profile => _descriptorShared;

        public ILoggerDescriptor Logger
        {
            get => _loggerDescriptor;
            // The logger is not part of equality or the hash code, so changing it does not affect
            // how descriptors compare.
            set => SetAndNotify(ref _loggerDescriptor, value);
        }

        #endregion

        /// <summary>
        /// Returns the group name unchanged; an overriding class can adjust it.
        /// </summary>
        public virtual string CleanGroupName(string groupName)
        {
            return groupName;
        }

        #region Equality

        /// <summary>
        /// Compares by value through the typed overload, the same values GetHashCode uses.
        /// </summary>
        public override bool Equals(object obj)
        {
            // The as cast gives null for an object of any other type, and the typed overload turns
            // that into false.
            return Equals(obj as BaseTargetDescriptor<TContainer, TProfile>);
        }

        public bool Equals(BaseTargetDescriptor<TContainer, TProfile> other)
        {
            // If parameter is null return false.
            if ((object)other == null)
            {
                return false;
            }
            
            // Return true if the fields match:
            if ((object)this == other) return true;

            // Profile and logger are not compared. Once location and name match, the container IDs
            // decide: both null gives true, only one null gives false, otherwise the Guids must be
            // equal. Example: same location and name with IDs null and null is equal, null and a
            // set value is not.
            if (string.Equals(_strLocation, other._strLocation) && string.Equals(_strName, other._strName))
            {
                Guid? gLeft = _containerShared.ContainerID;
                Guid? gRight = other._containerShared.ContainerID;

                if (gLeft.HasValue != gRight.HasValue)
                {
                    return false;
                }
                if (gLeft == null)
                {
                    return true;
                }

                return gLeft.GetValueOrDefault() == gRight.GetValueOrDefault();
            }

            return false;
        }
        
        public override int GetHashCode()
        {
            // Folds location, name and container ID into a seed of 17, the same fields Equals
            // compares, so equal descriptors get equal hashes.
            return WelmeLio.Core.Extensions.HashCode.HashObject(
                WelmeLio.Core.Extensions.HashCode.HashObject(
                    WelmeLio.Core.Extensions.HashCode.HashObject(17, _strLocation), 
                        _strName), 
                            _containerShared?.ContainerID);
        }
        
        public static bool operator == (BaseTargetDescriptor<TContainer, TProfile> left, BaseTargetDescriptor<TContainer, TProfile> right)
        {
            // The two-argument call resolves to object.Equals. Both null gives true, one null
            // gives false, and otherwise it reaches the Equals override.
            return Equals(left, right);
        }

        public static bool operator != (BaseTargetDescriptor<TContainer, TProfile> left, BaseTargetDescriptor<TContainer, TProfile> right)
        {
            return !(Equals(left, right));
        }
        #endregion
    }
}
