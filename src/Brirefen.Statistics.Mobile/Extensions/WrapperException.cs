/*
 * An exception type that only carries a message.
 */
using System;

namespace Brirefen.Statistics.Mobile.Extensions
{
    public class WrapperException : Exception
    {
        public WrapperException(string message) : base(message)
        {
        }
    }
}
