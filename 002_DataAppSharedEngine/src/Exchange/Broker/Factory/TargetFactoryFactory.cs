/*
 * Picks a target-factory builder from the exact runtime type of a row selector and runs it, as an
 * extension method on IRowSelector. The type-to-builder table is built on its first read and
 * reused afterwards. The "all rows" selector gets a rotary factory, which switches targets per
 * group. The empty, simple-filter and range selectors get a group factory. The header selector and
 * any type not in the table give null, so callers must handle a null factory.
 */
using DataApp.Shared.Engine.DataClean.Processors.Interface;
using DataApp.Shared.Engine.DataClean.Processors.Selection.Row.Selectors;
using DataApp.Shared.Engine.Exchange.Broker.Interface;
using DataApp.Shared.Engine.Exchange.Broker.TargetGroup;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using System;
using System.Collections.Generic;

namespace DataApp.Shared.Engine.Exchange.Broker.Factory
{
    public static class TargetFactoryFactory
    {
        #region FIELDS
        /// <summary>
        /// Stays null until Factories is first read, then holds the shared table for the rest of
        /// the process.
        /// </summary>
        private static Dictionary<Type, Func<ITargetDescriptor, NameValueBagObject, ILogTarget, ITargetFactory>> _dictFactories;
        #endregion FIELDS
        #region PROPERTIES

        private static Dictionary<Type, Func<ITargetDescriptor, NameValueBagObject, ILogTarget, ITargetFactory>> Factories
        {
            get {
                // The table is built once, so every later lookup reuses the same builders.
                if (_dictFactories == null)
                {
                    _dictFactories = new Dictionary<Type, Func<ITargetDescriptor, NameValueBagObject, ILogTarget, ITargetFactory>>();

                    _dictFactories[typeof(ProcessorSelectionRow_All)]           = FactoryTarget_Rotary;
                    _dictFactories[typeof(ProcessorSelectionRow_Empty)]         = FactoryTarget_Group;

                    _dictFactories[typeof(ProcessorSelectionRow_FilterSimple)]  = FactoryTarget_Group;
                    // The header selector maps to a builder that returns null, which callers see
                    // the same way as an unmapped type.
                    _dictFactories[typeof(ProcessorSelectionRow_Header)]        = FactoryTarget_Null;

                    _dictFactories[typeof(ProcessorSelectionRow_Range)]        = FactoryTarget_Group;
                }

                return _dictFactories;
            }
        }

        #endregion PROPERTIES
        #region CREATE TARGET FACTORY

        public static ITargetFactory CreateTargetFactory(this IRowSelector rowSelector, ITargetDescriptor targetDescriptor, NameValueBagObject valueBag, ILogTarget logTarget)
        {
            if (rowSelector == null)
                return null;

            // Lookup uses the exact runtime type, so a subclass of a mapped selector finds no
            // entry and gets null.
            var selectorType = rowSelector.GetType();

            // The builder gets the descriptor, value bag and log target unchanged and constructs a
            // new factory on each call.
            if (Factories.TryGetValue(selectorType, out var factory))
                return factory(targetDescriptor, valueBag, logTarget);

            return null;
        }

        #endregion CREATE TARGET FACTORY
        #region PRIVATE FACTORY METHODS

        private static ITargetFactory FactoryTarget_Rotary       (ITargetDescriptor targetDescriptor, NameValueBagObject valueBag, ILogTarget logTarget) { return new TargetFactoryRotary 	(targetDescriptor, valueBag, logTarget); }
        private static ITargetFactory FactoryTarget_Group	     (ITargetDescriptor targetDescriptor, NameValueBagObject valueBag, ILogTarget logTarget) { return new TargetFactoryGroup  	(targetDescriptor, valueBag, logTarget); }
        /// <summary>
        /// Always returns null and ignores its arguments.
        /// </summary>
        private static ITargetFactory FactoryTarget_Null         (ITargetDescriptor targetDescriptor, NameValueBagObject valueBag, ILogTarget logTarget) { return null; }
       
        #endregion PRIVATE FACTORY METHODS
    }
}
