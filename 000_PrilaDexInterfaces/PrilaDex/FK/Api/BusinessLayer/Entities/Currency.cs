namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// A currency of the FK currency list, by its ISO shortcut.
    /// </summary>
    public class Currency
    {
        public string Shortcut { get; set; }
    }
}
