/*
 * Declares output open and close calls. OutputOpen takes an append flag, and OutputClose takes a
 * final-close flag and a success flag.
 */
using System;

namespace DataApp.Shared.Engine.Exchange.Target.Interface
{
    public interface ISink
    {
        void OutputClose(
            Boolean finalClose,
            Boolean bSucessful);

        void OutputOpen(
            Boolean append);
    }
}
