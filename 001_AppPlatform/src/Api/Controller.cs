/*
 * Returns the global resolver's current service client, looked up again on every read.
 */
using XLabs.Ioc;
using App.Platform.Api.Network;

namespace App.Platform.Api
{
    public class Controller
    {
        public Controller()
        {
        }

        public IServiceClient ServiceClient { get => Resolver.Resolve<IServiceClient>(); }
    }
}
