namespace Obsalin
{
    /// <summary>One company read from a listing page.</summary>
    public class DataList
    {
        public string Name { get; set; }
        public string Url { get; set; }
        public string Location { get; set; }
    }
}
