/*
 * Holds a fixed build timestamp, built from a hard-coded DateTime tick count.
 */
using System;

namespace TelveFen.General
{
    public static class VersionDate
    {
        public static DateTime BuildDateTime = new DateTime(635125027378790831L);
    }
}
