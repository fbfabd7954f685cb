/*
 * Follows a slash-separated path through a tree of navigation nodes, one segment per level.
 * ShowPath moves along it with Navigate and tells each call whether its segment is the last one.
 * CanShowPath only looks ahead with Peek.
 */
using DataApp.Shared.Engine.Navigation.Interface;

namespace DataApp.Shared.Engine.Navigation.Macro
{
  /********************************************************************************************/
  public static class NavigatorMacros
  {
    public static bool ShowPath(
      this INavigateNode navigateRoot,
      string path)
    {
      if (string.IsNullOrEmpty(path))
        return false;
      INavigateNode navigateNode = navigateRoot;
      // Split keeps empty segments, so a leading, trailing or doubled slash passes an empty name
      // to Navigate.
      string[] segments = path.Split(new char[1]
      {
        '/'
      });
      int index = 0;
      for (; navigateNode != null && index < segments.Length; ++index)
        navigateNode = navigateNode
                      .Navigate(segments[index], index == segments.Length - 1);
      // A failure at an earlier segment stops the count short: in "a/b/c", a null from "a" leaves
      // index at 1 and gives false.
      return index == segments.Length;
    }

    public static bool CanShowPath(
      this INavigateNode navigateRoot,
      string path)
    {
      if (string.IsNullOrEmpty(path))
        return false;
      INavigateNode navigateNode = navigateRoot;
      string[] segments = path.Split(new char[1]
      {
        '/'
      });
      int index = 0;
      for (; navigateNode != null && index < segments.Length; ++index)
        navigateNode = navigateNode
                      .Peek(segments[index]);
      // The lookup that failed is counted too, so a path whose last segment cannot be reached
      // still reports true, for example two of three segments.
      return index >= segments.Length;
    }
  }

  /********************************************************************************************/
}
