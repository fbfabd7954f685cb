/*
 * Declares an indexed container of rule elements that is itself an element, so containers can hold
 * other containers. It supports removal, insertion, index lookup, and MoveItem, which takes a
 * start index and an offset.
 */
using System;

namespace DataApp.Shared.Engine.DataClean.Rules.Interface
{
    public interface ICleanRuleContainer : ICleanRuleElement 
    {
        Int32 Count { get; }

        ICleanRuleElement this[Int32 index] { get; }

        void RemoveAt(
            Int32 index);

        void Insert(
            Int32 index,
            ICleanRuleElement ruleElement);

        Int32 IndexOf(
            ICleanRuleElement ruleElement);

        void MoveItem(
            Int32 index,
            Int32 offset);
    }
}
