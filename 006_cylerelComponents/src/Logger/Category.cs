namespace cylerel.Components.Logger
{
    /// <summary>
    /// An application-defined logging category; its Name fills the Category column of an entry.
    /// </summary>
    public class Category
    {
        public string Name { get; set; }

        public Category(string name)
        {
            Name = name;
        }
    }
}
