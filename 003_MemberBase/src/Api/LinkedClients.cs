/*
 * Loads the current user's linked clients, including the user's own entry, once and keeps them in
 * a singleton. Initialize must be awaited before All or Current are read, since both stay unset
 * until then.
 */
namespace Member.Base.Api
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using App.Platform.Ioc.SimpleAdvancedInjector;
    using XLabs.Ioc;
    using Controllers.Users;
    using Models.Clients.Linked;
    using Models.Serialize.Client;

    [Provides(typeof(LinkedClients), Singleton = true)]
    public class LinkedClients
    {
        public LinkedClients()
        {
        }

        public Index Current { get; set; }
        public List<Index> All { get; set; }

        public async Task Initialize()
        {
            // Tries the request up to ten times and stops at the first response whose client list
            // is not null.
            for(var attempts = 0; attempts < 10; attempts++)
            {
                var linkedClientsResponse = await new ClientsController().LinkedAsync(
                    new Request
                    {
                        IncludeSelf = true
                    }
                );

                All = linkedClientsResponse.Clients;
                if(All != null)
                {
                    break;
                }
            }
            // Picks the entry whose Id equals the session's current user id. First throws when no
            // entry matches.
            Current = All.Where(client => client.Id == Resolver.Resolve<Session>().CurrentUser.Id).First();
        }
    }
}
