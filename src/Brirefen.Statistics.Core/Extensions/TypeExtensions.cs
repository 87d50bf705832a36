/*
 * Turns a type into a C#-like name with generic arguments spelled out recursively, so
 * Dictionary<string, List<int>> becomes "Dictionary<String,List<Int32>>".
 */
using System;
using System.Linq;

namespace Brirefen.Statistics.Core.Extensions
{
    public static class TypeExtensions
    {
        public static string GetFriendlyName(this Type type)
        {
            var friendlyName = type.Name;

            // Only closed generic types have GenericTypeArguments, so an open definition such as
            // List<> keeps its raw name "List`1".
            if (type.GenericTypeArguments.Any())
            {
                var backtickIndex = friendlyName.IndexOf('`');
                if (backtickIndex > 0)
                {
                    friendlyName = friendlyName.Remove(backtickIndex);
                }

                friendlyName += "<";
                var typeArguments = type.GenericTypeArguments;
                for (var i = 0; i < typeArguments.Length; i++)
                {
                    var typeArgumentName = GetFriendlyName(typeArguments[i]);
                    friendlyName += i == 0 ? typeArgumentName : "," + typeArgumentName;
                }

                friendlyName += ">";
            }

            return friendlyName;
        }
    }
}
