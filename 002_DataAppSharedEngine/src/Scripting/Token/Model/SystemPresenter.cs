/*
 * Gives token templates the current local time, the machine name and the user name, each read
 * fresh on every access.
 */
using System;

namespace DataApp.Shared.Engine.Scripting.Token.Model
{
    public class SystemPresenter
    {
        public DateTime DateNow => DateTime.Now;

        public string ComputerName => Environment.MachineName;

        public string UserName => Environment.UserName;
    }
}
