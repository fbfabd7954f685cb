/*
 * Builds token template strings rooted at Source and Target. For example,
 * MakeDirectoryTemplateOutput("csv") returns {Source.Location}\{Source.Name}-out.csv, and the log
 * variant puts -{Target.FormatID} where the output variant has -out.
 */
namespace DataApp.Shared.Engine.Scripting.Token.Constant
{
    public static class TokenName
    {
        public const string ROOT_Source = "Source";

        public const string ROOT_Target = "Target";

        public static string MakeDirectoryTemplateOutput(string fileExtension)
        {
            return "{" + ROOT_Source + ".Location}\\{" + ROOT_Source + ".Name}-out." + fileExtension;
        }

        public static string MakeDirectoryTemplateLog(string fileExtension)
        {
            return "{" + ROOT_Source + ".Location}\\{" + ROOT_Source + ".Name}-{" + ROOT_Target + ".FormatID}." + fileExtension;
        }

        public static string MakeTableTemplate()
        {
            return "{" + ROOT_Source + ".Name}";
        }
    }
}
