namespace Member.Base.Api.Controllers.Schedule
{
    using System.Diagnostics.CodeAnalysis;
    using System.Net.Http;
    using System.Threading.Tasks;

    using App.Platform.Api;

    using Member.Base.Api.Models.Occurrences.Cancel;
    using Member.Base.Api.Models.Occurrences.Decline;
    using Member.Base.Api.Models.Occurrences.Index;
    using Member.Base.Api.Models.Occurrences.Join;
    using Member.Base.Api.Models.Occurrences.LateCancel;
    using Member.Base.Api.Models.Occurrences.Leave;
    using Member.Base.Api.Models.Occurrences.Show;
    using Member.Base.Api.Models.Occurrences.Wait;
    using Member.Base.Api.Models.Serialize.Client;
    using Member.Base.Api.Models.Serialize.Occurrence;

    [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "Reviewed. Suppression is OK here.")]
    public class OccurrencesController : Controller
    {
        public OccurrencesController()
        {
        }

        /// <summary>
        /// Runs the action by id, then copies the returned join, request and waiting flags, the
        /// waiting-list position, the attended count and the available actions onto the given
        /// occurrence, so the screen showing it reflects the new status without fetching it again.
        /// </summary>
        public async Task<ActionResponse> PerformActionAsync(Api.Models.Serialize.Occurrence.Index occurrence, Action action, Api.Models.Serialize.Client.Index onBehalfOf)
        {
            var response = await this.PerformActionAsync(occurrence.Id, action, onBehalfOf);

            // The copy happens only when Success is true, because Result is read field by field
            // and the local copy should not be overwritten from a failed action.
            if (response.Success)
            {
                occurrence.IsJoined = response.Result.IsJoined;
                occurrence.IsRequested = response.Result.IsRequested;
                occurrence.IsWaiting = response.Result.IsWaiting;
                // PositionOnWaitingList is copied together with IsWaiting so the two stay
                // consistent; copying only one could show a position for a client who is no longer
                // waiting.
                occurrence.PositionOnWaitingList = response.Result.PositionOnWaitingList;
                occurrence.AttendedClientsCount = response.Result.AttendedClientsCount;
                // Actions is replaced as a whole, so the next choices offered are the ones the
                // service allows after this action, for example Leave instead of Join once joined.
                occurrence.Actions = response.Result.Actions;
            }

            return response;
        }

        /// <summary>
        /// Same update as the serialized Index overload, but for a Form, which is also the type of
        /// ActionResponse.Result; any field added to one copy list has to be added to the other.
        /// </summary>
        public async Task<ActionResponse> PerformActionAsync(Form occurrence, Action action, Api.Models.Serialize.Client.Index onBehalfOf)
        {
            var response = await this.PerformActionAsync(occurrence.Id, action, onBehalfOf);

            if (response.Success)
            {
                occurrence.IsJoined = response.Result.IsJoined;
                occurrence.IsRequested = response.Result.IsRequested;
                occurrence.IsWaiting = response.Result.IsWaiting;
                occurrence.PositionOnWaitingList = response.Result.PositionOnWaitingList;
                occurrence.AttendedClientsCount = response.Result.AttendedClientsCount;
                occurrence.Actions = response.Result.Actions;
            }

            return response;
        }

        /// <summary>
        /// Perform an action that's available on this occurrence.
        /// </summary>
        /// <param name="occurrenceId">The id of the occurrence.</param>
        /// <param name="action">The action to take.</param>
        /// <param name="onBehalfOf">The client to act for, or null.</param>
        /// <returns>The outcome of the action and the updated occurrence.</returns>
        public async Task<ActionResponse> PerformActionAsync(long occurrenceId, Action action, Api.Models.Serialize.Client.Index onBehalfOf)
        {
            // Starts with Success false and Result null, which is what comes back when no case
            // below runs.
            ActionResponse acx = new ActionResponse();

            switch (action)
            {
                case Action.Cancel:
                    {
                        // A null onBehalfOf sends a null ClientId, which acts for the signed-in
                        // member; a client gives its Id, so staff can act for that member. Every
                        // case below builds its ClientId the same way.
                        var response = await this.CancelAsync(occurrenceId, new Api.Models.Occurrences.Cancel.Request
                        {
                            ClientId = onBehalfOf == null ? (long?)null : onBehalfOf.Id
                        });

                        // Success is only a StatusCode.OK check; on any other status the overloads
                        // that take a local occurrence leave it untouched, and Result may still
                        // hold whatever the service sent back.
                        acx.Success = response.StatusCode == StatusCode.OK;
                        acx.Result = response.Occurrence;
                        break;
                    }

                case Action.Decline:
                    {
                        var response = await this.DeclineAsync(occurrenceId, new Api.Models.Occurrences.Decline.Request
                        {
                            ClientId = onBehalfOf == null ? (long?)null : onBehalfOf.Id
                        });

                        acx.Success = response.StatusCode == StatusCode.OK;
                        acx.Result = response.Occurrence;
                        break;
                    }

                case Action.Join:
                    {
                        var response = await this.JoinAsync(occurrenceId, new Api.Models.Occurrences.Join.Request
                        {
                            ClientId = onBehalfOf == null ? (long?)null : onBehalfOf.Id
                        });

                        acx.Success = response.StatusCode == StatusCode.OK;
                        acx.Result = response.Occurrence;
                        break;
                    }

                case Action.LateCancel:
                    {
                        var response = await this.LateCancelAsync(occurrenceId, new Api.Models.Occurrences.LateCancel.Request
                        {
                            ClientId = onBehalfOf == null ? (long?)null : onBehalfOf.Id
                        });

                        acx.Success = response.StatusCode == StatusCode.OK;
                        acx.Result = response.Occurrence;
                        break;
                    }

                case Action.Leave:
                    {
                        var response = await this.LeaveAsync(occurrenceId, new Api.Models.Occurrences.Leave.Request
                        {
                            ClientId = onBehalfOf == null ? (long?)null : onBehalfOf.Id
                        });

                        acx.Success = response.StatusCode == StatusCode.OK;
                        acx.Result = response.Occurrence;
                        break;
                    }

                case Action.Wait:
                    {
                        var response = await this.WaitAsync(occurrenceId, new Api.Models.Occurrences.Wait.Request
                        {
                            ClientId = onBehalfOf == null ? (long?)null : onBehalfOf.Id
                        });

                        acx.Success = response.StatusCode == StatusCode.OK;
                        acx.Result = response.Occurrence;
                        break;
                    }
            }

            // An Action value that no case handles makes no request at all and returns Success
            // false with a null Result, so callers cannot tell it apart from a failed request by
            // Success alone.
            return acx;
        }

        /// <summary>
        /// The response for an occurrence action.
        /// </summary>
        public class ActionResponse
        {
            /// <summary>
            /// Without setting anything, a new ActionResponse has Success false and Result null
            /// until PerformActionAsync fills them in.
            /// </summary>
            public ActionResponse()
            {
            }

            public Form Result { get; set; }

            public bool Success { get; set; }
        }

        /// <summary>
        /// Cancels an occurrence that the client has joined.
        /// </summary>
        /// <param name="id">The id of the occurrence.</param>
        /// <param name="request">The query to cancel an occurrence.</param>
        /// <returns>The updated occurrence.</returns>
        public async Task<Api.Models.Occurrences.Cancel.Response> CancelAsync(long id, Api.Models.Occurrences.Cancel.Request request = null)
        {
            // A null request is replaced with an empty one so a body is always sent; every method
            // below does the same.
            request = request ?? new Api.Models.Occurrences.Cancel.Request();

            // The id is put straight into the path, so occurrence 42 gives
            // "/api/unified/schedule/occurrences/42/cancel.json" once the suffix below is added.
            string url = "/api/unified/schedule/occurrences/" + string.Format("{0}", id) + "/cancel";

            // Every path in this controller ends in ".json", added after the action segment and
            // never before it.
            url += ".json";

            // make the request
            var response = await this.ServiceClient.SendAsync<Api.Models.Occurrences.Cancel.Request, Api.Models.Occurrences.Cancel.Response>(
                url,
                HttpMethod.Delete,
                request);

            return response;
        }

        /// <summary>
        /// Declines an occurrence that the client has been invited to.
        /// </summary>
        /// <param name="id">The id of the occurrence.</param>
        /// <param name="request">The query to decline an occurrence.</param>
        /// <returns>The updated occurrence.</returns>
        public async Task<Api.Models.Occurrences.Decline.Response> DeclineAsync(long id, Api.Models.Occurrences.Decline.Request request = null)
        {
            request = request ?? new Api.Models.Occurrences.Decline.Request();

            string url = "/api/unified/schedule/occurrences/" + string.Format("{0}", id) + "/decline";

            url += ".json";

            // make the request
            var response = await this.ServiceClient.SendAsync<Api.Models.Occurrences.Decline.Request, Api.Models.Occurrences.Decline.Response>(
                url,
                HttpMethod.Delete,
                request);

            return response;
        }

        /// <summary>
        /// Requests that one or more clients be added to the roster of an occurrence.
        /// </summary>
        /// <param name="id">The id of the occurrence.</param>
        /// <param name="request">Which clients to join to the occurrence.</param>
        /// <returns>The updated occurrence.</returns>
        public async Task<Api.Models.Occurrences.Join.Response> JoinAsync(long id, Api.Models.Occurrences.Join.Request request = null)
        {
            request = request ?? new Api.Models.Occurrences.Join.Request();

            // Join and wait use PUT rather than POST, so the service treats a repeated join for
            // the same client as the same request.
            string url = "/api/unified/schedule/occurrences/" + string.Format("{0}", id) + "/join";

            url += ".json";

            // make the request
            var response = await this.ServiceClient.SendAsync<Api.Models.Occurrences.Join.Request, Api.Models.Occurrences.Join.Response>(
                url,
                HttpMethod.Put,
                request);

            return response;
        }

        /// <summary>
        /// Removes one or more clients from an occurrence after it has started according to the branch's late cancel policy.
        /// </summary>
        /// <param name="id">The id of the occurrence.</param>
        /// <param name="request">Which clients to late cancel from the occurrence.</param>
        /// <returns>The updated occurrence.</returns>
        public async Task<Api.Models.Occurrences.LateCancel.Response> LateCancelAsync(long id, Api.Models.Occurrences.LateCancel.Request request = null)
        {
            request = request ?? new Api.Models.Occurrences.LateCancel.Request();

            // The path segment is "late_cancel" with an underscore, unlike the enum name
            // LateCancel, and has to match the route on the service.
            string url = "/api/unified/schedule/occurrences/" + string.Format("{0}", id) + "/late_cancel";

            url += ".json";

            // make the request
            var response = await this.ServiceClient.SendAsync<Api.Models.Occurrences.LateCancel.Request, Api.Models.Occurrences.LateCancel.Response>(
                url,
                HttpMethod.Delete,
                request);

            return response;
        }

        /// <summary>
        /// Removes one or more clients from an occurrence before it has started.
        /// </summary>
        /// <param name="id">The id of the occurrence.</param>
        /// <param name="request">Which clients to remove from the occurrence.</param>
        /// <returns>The updated occurrence.</returns>
        public async Task<Api.Models.Occurrences.Leave.Response> LeaveAsync(long id, Api.Models.Occurrences.Leave.Request request = null)
        {
            request = request ?? new Api.Models.Occurrences.Leave.Request();

            string url = "/api/unified/schedule/occurrences/" + string.Format("{0}", id) + "/leave";

            url += ".json";

            // make the request
            var response = await this.ServiceClient.SendAsync<Api.Models.Occurrences.Leave.Request, Api.Models.Occurrences.Leave.Response>(
                url,
                HttpMethod.Delete,
                request);

            return response;
        }

        /// <summary>
        /// Requests that one or more client be placed on the waiting list for an occurrence.
        /// </summary>
        /// <param name="id">The id of the occurrence.</param>
        /// <param name="request">Which clients to set as waiting for the occurrence.</param>
        /// <returns>The updated occurrence.</returns>
        public async Task<Api.Models.Occurrences.Wait.Response> WaitAsync(long id, Api.Models.Occurrences.Wait.Request request = null)
        {
            request = request ?? new Api.Models.Occurrences.Wait.Request();

            string url = "/api/unified/schedule/occurrences/" + string.Format("{0}", id) + "/wait";

            url += ".json";

            // make the request
            var response = await this.ServiceClient.SendAsync<Api.Models.Occurrences.Wait.Request, Api.Models.Occurrences.Wait.Response>(
                url,
                HttpMethod.Put,
                request);

            return response;
        }

        /// <summary>
        /// Returns the occurrence with the given id.
        /// </summary>
        /// <param name="id">The id of the occurrence.</param>
        /// <param name="request">The query to return the occurrence details.</param>
        /// <returns>The occurrence.</returns>
        public async Task<Api.Models.Occurrences.Show.Response> ShowAsync(long id, Api.Models.Occurrences.Show.Request request = null)
        {
            request = request ?? new Api.Models.Occurrences.Show.Request();

            // Show has no action segment, so the ".json" suffix goes right after the id, for
            // example "/api/unified/schedule/occurrences/42.json".
            string url = "/api/unified/schedule/occurrences/" + string.Format("{0}", id);

            url += ".json";

            // make the request
            var response = await this.ServiceClient.SendAsync<Api.Models.Occurrences.Show.Request, Api.Models.Occurrences.Show.Response>(
                url,
                HttpMethod.Get,
                request);

            return response;
        }


        /// <summary>
        /// Returns a list of occurrences.
        /// </summary>
        /// <param name="request">The query to return a list of occurrences.</param>
        /// <returns>
        /// The <code>Index.Response</code> with the matching occurrences.
        /// </returns>
        public async Task<Api.Models.Occurrences.Index.Response> IndexAsync(Api.Models.Occurrences.Index.Request request = null)
        {
            request = request ?? new Api.Models.Occurrences.Index.Request();

            // Index has neither an id nor an action; any filtering comes only from the request
            // that is sent.
            string url = "/api/unified/schedule/occurrences";

            url += ".json";

            // make the request
            var response = await this.ServiceClient.SendAsync<Api.Models.Occurrences.Index.Request, Api.Models.Occurrences.Index.Response>(
                url,
                HttpMethod.Get,
                request);

            return response;
        }
    }
}
