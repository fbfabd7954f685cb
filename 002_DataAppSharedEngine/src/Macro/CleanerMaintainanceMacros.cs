/*
 * Replaces every occurrence of the DataCleaner.Engine and DataStream.Engine namespace names with
 * DataApp.Shared.Engine in JSON text, either in a string it returns or in a file rewritten in
 * place.
 */
namespace DataApp.Shared.Engine.Macro {
    /********************************************************************************************/
    public static class CleanerMaintainanceMacros {
        /****************************************************************************************/
        public static string MigrateStringNameSpace(string jsonData) {
            // Plain ordinal substring replacement, so the names are also changed inside longer
            // words or values that contain them.
            jsonData = jsonData.Replace(@"DataCleaner.Engine", @"DataApp.Shared.Engine");
            jsonData = jsonData.Replace(@"DataStream.Engine", @"DataApp.Shared.Engine");
            return jsonData;
        }

        /****************************************************************************************/
        public static void MigrateFileNameSpace(string fileName) {
            // The whole file is read, then written back as UTF-8 even when nothing changed;
            // Encoding.UTF8 makes WriteAllText emit a byte order mark.
            string jsonData = System.IO.File.ReadAllText(fileName, System.Text.Encoding.UTF8);
            jsonData        = jsonData.Replace(@"DataCleaner.Engine", @"DataApp.Shared.Engine");
            jsonData        = jsonData.Replace(@"DataStream.Engine", @"DataApp.Shared.Engine");
            System.IO.File.WriteAllText(fileName, jsonData, System.Text.Encoding.UTF8);
        }

        /****************************************************************************************/
    }

    /********************************************************************************************/
}
