/*
 * Adds a group name to table and file names with a hyphen. Names are left untouched when the group
 * is null or empty.
 */
using System;
using System.IO;

namespace DataApp.Shared.Engine.Exchange.Target.Helper
{
    public static class TargetNameHelper
    {
        #region TableNameWithGroup

        /// <summary>
        /// Null and empty group names both return tableName unchanged, even when tableName itself
        /// is null.
        /// </summary>
        public static String TableNameWithGroup(String tableName, String groupName)
        {
            if (String.IsNullOrEmpty(groupName))
                return tableName;

            // For example, "Orders" and "East" give "Orders-East".
            return tableName + "-" + groupName;
        }

        #endregion

        #region FileNameWithGroup

        public static String FileNameWithGroup(String fileName, String groupName)
        {
            if (String.IsNullOrEmpty(groupName))
                return fileName;

            // The suffix goes before the extension, e.g. "C:\out\a.csv" with "N" gives
            // "C:\out\a-N.csv", and "a.csv" gives "a-N.csv".
            return Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + "-" + groupName + Path.GetExtension(fileName));
        }
        #endregion
    }
}
