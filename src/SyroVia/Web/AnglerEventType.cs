namespace SyroVia.Web
{
    /// <summary>An angler's events by type, as GetAnglerEventTypes returns them.</summary>
    public class AnglerEventType
    {
        public string cup { get; set; }
    }
}
