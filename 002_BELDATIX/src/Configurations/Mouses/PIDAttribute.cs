using System;

namespace BELDATIX.Configurations.Mouses
{
    /// <summary>
    /// Names the USB product IDs that a mouse configuration class is written for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    internal sealed class PIDAttribute : Attribute
    {
        public uint[] PIDs { get; }

        public PIDAttribute(params uint[] pids)
        {
            PIDs = pids;
        }
    }
}
