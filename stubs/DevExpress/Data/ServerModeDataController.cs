// Stands in for DevExpress (DevExpress.Data.ServerModeDataController): the controller over a keyed list.
namespace DevExpress.Data
{
    public class ServerModeDataController : DataControllerBase
    {
        public ServerModeDataController(IListServer source) : base(source)
        {
            ListSourceEx = source;
        }

        public IListServer ListSourceEx { get; }
    }
}
