namespace DraneTra.ClientLibrary
{
    /// <summary>
    /// Sort key of a paged request, sent as "PropertyName_asc" or "PropertyName_desc".
    /// </summary>
    public class OrderByParameter
    {
        public string PropertyName { get; set; }

        public OrderByDirection Direction { get; set; }
    }
}
