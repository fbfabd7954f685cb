/*
 * Drives path navigation over a small in-memory tree of test nodes and checks which segments are
 * visited. ShowPath and CanShowPath are called on the root with slash-separated paths, and the
 * root's Visits list records the walk.
 */
using System.Collections.Generic;
using System.Linq;
using DataApp.Shared.Engine.Navigation.Interface;
using DataApp.Shared.Engine.Navigation.Macro;
using Xunit;

namespace DataAppSharedEngine.Tests.Navigation;

public class NavigatorTests
{
    /// <summary>A named node with children; Navigate records each visit.</summary>
    private sealed class Node(string name, params Node[] children) : INavigateNode
    {
        public readonly List<string> Visits = new();
        private Node _parentRoot;

        private Node Root => _parentRoot ?? this;

        public INavigateNode Peek(string name) => children.FirstOrDefault(c => c.Name == name);

        public INavigateNode Navigate(string name, bool lastNode)
        {
            var child = children.FirstOrDefault(c => c.Name == name);
            if (child != null)
            {
                // Each navigated child points to the first node of the chain, so visits at any
                // depth land in the root's single Visits list.
                child._parentRoot = Root;
                Root.Visits.Add(name + (lastNode ? "!" : ""));
            }
            return child;
        }

        public string Name => name;
    }

    /// <summary>
    /// root has children a and x, and a leads down through b to c.
    /// </summary>
    private static Node Tree() => new("root", new Node("a", new Node("b", new Node("c"))), new Node("x"));

    [Fact]
    public void ShowPath_VisitsEachSegmentAndMarksTheLast()
    {
        var root = Tree();

        Assert.True(root.ShowPath("a/b/c"));
        // Only the final segment carries the lastNode mark, shown by the trailing !.
        Assert.Equal(new[] { "a", "b", "c!" }, root.Visits);
        Assert.False(root.ShowPath("a/q/c"));
        Assert.False(root.ShowPath(""));
    }

    [Theory]
    [InlineData("a/b/c", true)]
    [InlineData("a/b/missing", true)]
    [InlineData("a/missing/c", false)]
    [InlineData("x", true)]
    public void CanShowPath_AllowsOnlyTheLastSegmentMissing(string path, bool expected)
    {
        var root = Tree();
        Assert.Equal(expected, root.CanShowPath(path));
        // No visits are recorded, so the check doesn't navigate. A missing segment other than the
        // last one makes it fail.
        Assert.Empty(root.Visits);
    }
}
