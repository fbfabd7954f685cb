/*
 * Holds a target's container and format IDs for token templates to read.
 */
namespace DataApp.Shared.Engine.Scripting.Token.Model
{
    public class TargetPresenter
    {
        public string ContainerID { get; set; }

        public string FormatID { get; set; }
    }
}
