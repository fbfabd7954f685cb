/*
 * Maps a target namer's runtime type to a function that builds the matching ITargetFactory,
 * exposed as the extension method CreateTargetFactory. The lookup table is built on first access
 * and kept for later calls. RowCount namers get a rotary factory, while RowRatio, ColumnValue and
 * RowFilter namers share the group factory. Lookup uses the exact runtime type, so a subclass of a
 * listed namer, any unlisted namer type, or a null namer yields null.
 */
using System;
using System.Collections.Generic;
using DataApp.Shared.Engine.Exchange.Shaper.Instance;
using DataApp.Shared.Engine.Exchange.Shaper.Interface;
using DataApp.Shared.Engine.Exchange.Shaper.TargetGroup;
using DataApp.Shared.Engine.Exchange.Target.Interface;

using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Collections.ValueBag;

namespace DataApp.Shared.Engine.Exchange.Shaper.Factory
{
    public static class TargetFactoryFactory
    {
        private static Dictionary<Type, Func<ITargetDescriptor, NameValueBagObject, ILogTarget, ITargetFactory>> _dictFactories;

        private static Dictionary<Type, Func<ITargetDescriptor, NameValueBagObject, ILogTarget, ITargetFactory>> Factories
        {
            get
            {
                // The lock is taken on every read, which keeps two threads from each seeing null
                // and building separate tables.
                lock (typeof(TargetFactoryFactory))
                {
                    if (_dictFactories == null)
                    {
                        _dictFactories = new Dictionary<Type, Func<ITargetDescriptor, NameValueBagObject, ILogTarget, ITargetFactory>>();
                        _dictFactories[typeof(TargetNamer_RowCount)] = FactoryTarget_Rotary;
                        _dictFactories[typeof(TargetNamer_RowRatio)] = FactoryTarget_Group;
                        _dictFactories[typeof(TargetNamer_ColumnValue)] = FactoryTarget_Group;
                        _dictFactories[typeof(TargetNamer_RowFilter)] = FactoryTarget_Group;
                    }
                    return _dictFactories;
                }
            }
        }
        /// <summary>
        /// Each call builds a new factory from the given descriptor, value bag and log target.
        /// Nothing is cached per namer.
        /// </summary>
        public static ITargetFactory CreateTargetFactory(this ITargetNamer targetNamer, ITargetDescriptor targetDescriptor, NameValueBagObject valueBag, ILogTarget logTarget)
        {
            if (targetNamer == null)
                return null;
            Type namerType = targetNamer.GetType();
            // No base-type or interface matching is done, so a type must be registered exactly to
            // be found.
            if (Factories.TryGetValue(namerType, out Func<ITargetDescriptor, NameValueBagObject, ILogTarget, ITargetFactory> funcFactory))
            {
                return funcFactory(targetDescriptor, valueBag, logTarget);
            }
            return null;
        }

        private static ITargetFactory FactoryTarget_Rotary(ITargetDescriptor targetDescriptor, NameValueBagObject valueBag, ILogTarget logTarget)
        {
            return new TargetFactory_Rotary(targetDescriptor, valueBag, logTarget);
        }
        private static ITargetFactory FactoryTarget_Group(ITargetDescriptor targetDescriptor, NameValueBagObject valueBag, ILogTarget logTarget)
        {
            return new TargetFactory_Group(targetDescriptor, valueBag, logTarget);
        }

        private static ITargetFactory FactoryTarget_Null(ITargetDescriptor targetDescriptor, NameValueBagObject valueBag, ILogTarget logTarget)
        {
            return null;
        }
    }
}
