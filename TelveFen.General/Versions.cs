using System;
using System.Reflection;

namespace TelveFen.General
{
    public static class Versions
    {
        public static string GetVersionStringFromAssembly(Assembly asm)
        {
            Version appVersion = asm.GetName().Version;
            // Omits the Revision part, giving e.g. "1.2.3".
            return appVersion.Major + "." + appVersion.Minor + "." + appVersion.Build;
        }
    }
}
