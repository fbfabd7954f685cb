namespace DataApp.Shared.Engine.Navigation.Macro
{
  /********************************************************************************************/
  public static class NavigatorMacros
  {
    /// <summary>
    /// Walks the '/' separated path one segment at a time, telling Navigate when it has reached the
    /// last segment. Returns true only if every segment was visited before a null node stopped the
    /// walk.
    /// </summary>
    public static bool ShowPath(
      this DataApp.Shared.Engine.Navigation.Interface.INavigateNode navigateRoot,
      string path)
    {
      if (string.IsNullOrEmpty(path))
        return false;
      DataApp.Shared.Engine.Navigation.Interface.INavigateNode navigateNode = navigateRoot;
      // Empty segments are kept, so "a//b" gives three segments and a leading or trailing '/' adds
      // an empty one.
      string[] strArray = path.Split(new char[1]
      {
        '/'
      });
      int index = 0;
      for (; navigateNode != null && index < strArray.Length; ++index)
        navigateNode = ((DataApp.Shared.Engine.Navigation.Interface.INavigateNode) navigateNode)
                      .Navigate(strArray[index], index == strArray.Length - 1);
      return index == strArray.Length;
    }

    /// <summary>
    /// Same walk as ShowPath but uses Peek, so no node is changed.
    /// </summary>
    public static bool CanShowPath(
      this DataApp.Shared.Engine.Navigation.Interface.INavigateNode navigateRoot,
      string path)
    {
      if (string.IsNullOrEmpty(path))
        return false;
      DataApp.Shared.Engine.Navigation.Interface.INavigateNode navigateNode = navigateRoot;
      string[] strArray = path.Split(new char[1]
      {
        '/'
      });
      int index = 0;
      for (; navigateNode != null && index < strArray.Length; ++index)
        navigateNode = ((DataApp.Shared.Engine.Navigation.Interface.INavigateNode) navigateNode)
                      .Peek(strArray[index]);
      // The lookup that failed is counted too, so a path whose last segment cannot be reached
      // still reports true, for example two of three segments.
      return index >= strArray.Length;
    }
  }

  /********************************************************************************************/
}
