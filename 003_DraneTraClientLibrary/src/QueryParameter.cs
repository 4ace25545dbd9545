namespace DraneTra.ClientLibrary
{
    /// <summary>
    /// One query string entry. A list value (not a string) is sent as the key repeated per item;
    /// a null value is left out.
    /// </summary>
    public class QueryParameter
    {
        public QueryParameter(string key, object value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; }

        public object Value { get; }
    }
}
