using System;

namespace DataApp.Shared.WPFGUI.Helper;

/// <summary>
/// Extension helpers for checking user input.
/// </summary>
public static class InputHelper
{
    /// <summary>
    /// Returns true only when the array has at least one item and no item is null; an empty array
    /// counts as having no content.
    /// </summary>
    public static bool HasContent(this Array arrObjects)
    {
        // No items
        if (arrObjects.Length == 0)
            return false;

        // Check that all entries contains a value
        foreach (Object o in arrObjects)
        {
            // Null, we are done
            if (o == null)
                return false;
        }

        // We are valid
        return true;
    }
}
