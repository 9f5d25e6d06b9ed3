/*
 * Adds nothing to RequestMessage, so only base members are sent.
 */
using System.Runtime.Serialization;

using App.Platform.Api;


namespace Member.Base.Api.Models.ServicePackages.Show
{
    [DataContract]
    public class Request : RequestMessage
    {
        public Request() { }
    }
}
