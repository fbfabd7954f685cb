/*
 * Declares the callbacks a rule root receives from elements: a property about to change along with
 * its new value, a property that has changed, and container changes given as a
 * CollectionChangeAction and a position.
 */
using WelmeLio.Core.Collections.Events;
using System;

namespace DataApp.Shared.Engine.DataClean.Rules.Interface
{
    public interface ICleanRuleRoot : ICleanRuleElement
    {
        /// <summary>
        /// The value is nullable, so null is a legal new value.
        /// </summary>
        void OnValueChanging(
            ICleanRuleElement sender,
            String propertyName,
            Object? value);

        void OnValueChanged(
            ICleanRuleElement sender,
            String propertyName);

        void OnContainerChange(
            ICleanRuleContainer sender,
            CollectionChangeAction changeAction,
            Int32 intPosition);

        /// <summary>
        /// This overload adds a second index for container changes that involve two positions.
        /// </summary>
        void OnContainerChange(
            ICleanRuleContainer sender,
            CollectionChangeAction changeAction,
            Int32 intPosition,
            Int32 intOtherIndex);
    }
}
