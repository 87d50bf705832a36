/*
 * Returns the current UTC time from the system clock on each access, behind the IDateTime
 * interface.
 */
using System;

namespace Brirefen.Statistics.Core.Wrappers
{
    public class DateTimeWrapper : IDateTime
    {
        public DateTime UtcNow => DateTime.UtcNow;
    }
}
