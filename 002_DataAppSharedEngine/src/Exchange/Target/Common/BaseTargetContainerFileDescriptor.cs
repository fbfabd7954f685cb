/*
 * Base for containers that put targets under a directory path, joining that path with each
 * target's location and name.
 */
using System.IO;

using DataApp.Shared.Engine.Exchange.Target.Interface;


namespace DataApp.Shared.Engine.Exchange.Target.Common
{
    public abstract class BaseTargetContainerFileDescriptor : BaseTargetContainerDescriptor
    {
        private string _directoryPath;

        public string DirectoryPath { get { return this._directoryPath; } set { this._directoryPath = value; } }


        public override string MakeFullLocation(ITargetDescriptor sourceDescriptor)
        {
            // For example, "C:\out", "sub" and "a.csv" give "C:\out\sub\a.csv". A rooted Location
            // makes Path.Combine drop DirectoryPath, and a null part makes it throw.
            return Path.Combine(Path.Combine(this._directoryPath, sourceDescriptor.Location), sourceDescriptor.Name);

        }

        internal abstract void CheckDirectory(string location);
    }
}
