// Stand-in for the maker's gRPC server router: no server is started here.
namespace Nord.Communication.Ipc.Routing.Server
{
    public class NordGrpcServerRouter
    {
    }
}
