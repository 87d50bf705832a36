/*
 * Converts filters between a string form, whose Value holds JSON text, and a typed form; DataType
 * records the full name of the value type.
 */
using Newtonsoft.Json;

namespace Brirefen.Statistics.Domain
{
    public class Filter : Filter<string>
    {
        public Filter()
        {
            DataType = typeof(string).FullName;
        }

        public Filter<T> Deserialize<T>()
        {
            if (typeof(T) == typeof(string))
            {
                // For string, the instance itself is returned, not a copy.
                return this as Filter<T>;
            }
            else
            {
                // Value must be valid JSON for T, such as 42 for int, or JsonConvert throws.
                return new Filter<T>
                {
                    Type = Type,
                    DataType = typeof(T).FullName,
                    Value = JsonConvert.DeserializeObject<T>(Value)
                };
            }
        }
    }

    public class Filter<T>
    {
        public EDomainFilterType Type { get; set; }
        public string DataType { get; set; }
        public T Value { get; set; }

        public override string ToString()
        {
            return string.Format("{0} = '{1}'", Type, Value);
        }

        public Filter Serialize()
        {
            // Strings are stored as they are, not as quoted JSON, which matches the string
            // shortcut in Deserialize.
            return new Filter()
            {
                Type = Type,
                DataType = typeof(T).FullName,
                Value = typeof(T) == typeof(string) ? Value as string : JsonConvert.SerializeObject(Value)
            };
        }
    }
}
