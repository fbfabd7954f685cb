/*
 * Declares a node that returns another INavigateNode for a name. Navigate also takes a last-node
 * flag.
 */
using System;

namespace DataApp.Shared.Engine.Navigation.Interface
{
    public interface INavigateNode
    {
        INavigateNode Navigate(
            String name,
            Boolean lastNode);

        INavigateNode Peek(string name);
    }
}
