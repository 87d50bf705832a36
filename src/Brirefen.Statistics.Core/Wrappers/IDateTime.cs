/*
 * Wraps the UTC clock behind an interface so that time can be substituted.
 */
using System;

namespace Brirefen.Statistics.Core.Wrappers
{
    public interface IDateTime
    {
        DateTime UtcNow { get; }
    }
}
