/*
 * Maps HTTP header names to lists of values; AddBearerToken returns the same instance so calls can
 * chain, and it throws if an Authorization entry already exists.
 */
using System.Collections.Generic;

namespace Brirefen.Statistics.Domain
{
    public class CustomHeadersDictionary : Dictionary<string, List<string>>
    {
        public CustomHeadersDictionary AddBearerToken(string accessToken)
        {
            Add("Authorization", new List<string>() { "Bearer " + accessToken });
            return this;
        }
    }
}
