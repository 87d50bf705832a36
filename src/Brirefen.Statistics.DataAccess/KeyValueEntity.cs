using SQLite;

namespace Brirefen.Statistics.DataAccess
{
    public class KeyValueEntity
    {
        public KeyValueEntity()
        {
        }

        public KeyValueEntity(string key, string value)
        {
            Key = key;
            Value = value;
        }

        /// <summary>
        /// The key is the table's primary key, so each key has at most one row.
        /// </summary>
        [PrimaryKey]
        public string Key { get; set; }

        public string Value { get; set; }
    }
}
