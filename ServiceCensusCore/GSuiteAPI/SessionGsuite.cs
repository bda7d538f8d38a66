namespace GSuiteAPI
{
    /// <summary>
    /// Holds the keys for the API in memory
    /// </summary>
    public static class SessionGsuite
    {
        /// <summary>
        /// Shared by all callers; null until something assigns it.
        /// </summary>
        public static System.Collections.Generic.List<Item> Credentials { get; set; }
    }

    public class Item
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
