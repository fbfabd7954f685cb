/*
 * Navigation helpers over the clean rule tree, where each element links upward through Parent. A
 * rule element is one whose parent is a container sitting directly under a root. GetElement,
 * GetLastElement and GetRootElement climb Parent links and stop at the first ICleanRuleRoot or at
 * null. GetRootElementFull stops only at an ICleanRuleRootFull.
 */
using DataApp.Shared.Engine.DataClean.Rules.Interface;

namespace DataApp.Shared.Engine.DataClean.Helper
{
    public static class ElementExtensions
    {
        #region Methods

        public static ICleanRuleContainer GetContainer(this ICleanRuleElement ruleElement)
        {
            return ruleElement?.Parent as ICleanRuleContainer;
        }

        /// <summary>
        /// Returns the nearest rule element at or above this element, or null if a root or the top
        /// of the tree is reached first.
        /// </summary>
        public static ICleanRuleElement GetElement(this ICleanRuleElement ruleElement)
        {
            ICleanRuleElement nextElement = ruleElement;

            while (nextElement != null)
            {
                if (nextElement is ICleanRuleRoot)
                {
                    break;
                }

                if (nextElement.IsRuleElement())
                {
                    return nextElement;
                }

                nextElement = nextElement.Parent;
            }

            return null;
        }

        /// <summary>
        /// Keeps climbing after a match and returns the highest rule element below the root, or
        /// null if there is none.
        /// </summary>
        public static ICleanRuleElement GetLastElement(this ICleanRuleElement ruleElement)
        {
            ICleanRuleElement nextElement = ruleElement;
            ICleanRuleElement lastElement = null;

            while (nextElement != null)
            {
                if (nextElement is ICleanRuleRoot)
                {
                    break;
                }

                if (nextElement.IsRuleElement())
                {
                    lastElement = nextElement;
                }

                nextElement = nextElement.Parent;
            }

            return lastElement;
        }

        public static ICleanRuleRoot GetRootElement(this ICleanRuleElement ruleElement)
        {
            ICleanRuleElement nextElement = ruleElement;

            while (nextElement != null)
            {
                if (nextElement is ICleanRuleRoot)
                {
                    break;
                }

                nextElement = nextElement.Parent;
            }

            return nextElement as ICleanRuleRoot;
        }

        /// <summary>
        /// Climbs past plain roots until it finds an element implementing ICleanRuleRootFull, and
        /// returns null if there is none above.
        /// </summary>
        public static ICleanRuleRootFull GetRootElementFull(this ICleanRuleElement ruleElement)
        {
            ICleanRuleElement nextElement = ruleElement;

            while (nextElement != null)
            {
                if (nextElement is ICleanRuleRootFull)
                {
                    break;
                }

                nextElement = nextElement.Parent;
            }

            return nextElement as ICleanRuleRootFull;
        }

        /// <summary>
        /// True only for the shape root, then container, then element. A null element, or a parent
        /// that is not a container, gives false.
        /// </summary>
        public static bool IsRuleElement(this ICleanRuleElement ruleElement)
        {
            ICleanRuleContainer ruleContainer = ruleElement?.Parent as ICleanRuleContainer;

            return ruleContainer != null && ruleContainer.Parent is ICleanRuleRoot;
        }

        /// <summary>
        /// Returns the Loading flag of the full root. When no full root lies above the element,
        /// including when the element is null, it returns missingDefault.
        /// </summary>
        public static bool IsLoading(this ICleanRuleElement ruleElement, bool missingDefault)
        {
            return ruleElement.GetRootElementFull()?.Loading ?? missingDefault;
        }

        #endregion
    }
}
