/*
 * Wraps the session endpoints of a unified API. Each method swaps a null request for a new, empty
 * request object, builds a path under /api/unified/sessions with a .json suffix, and hands it with
 * a fixed HTTP verb to the inherited ServiceClient. The awaited result is the deserialized
 * response model. The methods keep no fields of their own, so calls need no set order here. Auth
 * and account switching share one response model.
 */
using App.Platform.Api;

namespace Member.Base.Api.Controllers
{
    public class SessionsController : Controller
    {
        /// <summary>
        /// Changes user password
        /// </summary>
        /// <param name="request"></param>
        /// <returns>Change password response</returns>
        public async System.Threading.Tasks.Task<Models.Sessions.ChangePassword.Response> ChangePasswordAsync( Models.Sessions.ChangePassword.Request request = null )
        {
            // Defaulting to an empty request lets callers omit the argument, so a request object
            // is always passed on rather than null.
            request = request ?? new Models.Sessions.ChangePassword.Request();

            var url = "/api/unified/sessions/change_password";
            url = url + ".json";

            // Password changes go out as PUT, like account switching and password restore.
            return await ServiceClient.SendAsync<Models.Sessions.ChangePassword.Request, Models.Sessions.ChangePassword.Response>( url, System.Net.Http.HttpMethod.Put, request );
        }

        /// <summary>
        /// Switch account
        /// </summary>
        /// <param name="request"></param>
        /// <returns>Auth response with user data</returns>
        public async System.Threading.Tasks.Task<Member.Base.Api.Models.Sessions.Auth.Response> SwitchAccountAsync( Member.Base.Api.Models.Sessions.SwitchAccount.Request request = null )
        {
            // Switching reuses the Auth response type, so its result can be handled exactly like a
            // fresh AuthAsync login.
            request = request ?? new Member.Base.Api.Models.Sessions.SwitchAccount.Request();

            var url = "/api/unified/sessions/switch_account";
            url = url + ".json";

            return await ServiceClient.SendAsync<Member.Base.Api.Models.Sessions.SwitchAccount.Request, Member.Base.Api.Models.Sessions.Auth.Response>( url, System.Net.Http.HttpMethod.Put, request );
        }

        /// <summary>
        /// Destroy user session
        /// </summary>
        public async System.Threading.Tasks.Task DestroyAsync()
        {
            var url = "/api/unified/sessions";
            url = url + ".json";

            // Uses the non-generic SendAsync with DELETE and no request or response model, so the
            // returned task carries no value.
            await ServiceClient.SendAsync( url, System.Net.Http.HttpMethod.Delete );
        }

        /// <summary>
        /// Takes user credentials and returns auth response.
        /// </summary>
        /// <param name="request"></param>
        /// <returns>Auth response with user data</returns>
        public async System.Threading.Tasks.Task<Models.Sessions.Auth.Response> AuthAsync( Models.Sessions.Auth.Request request = null )
        {
            request = request ?? new Models.Sessions.Auth.Request();

            var url = "/api/unified/sessions/auth";
            url = url + ".json";

            // Login is one of two POST calls here, alongside sign-up; the other methods use PUT,
            // DELETE or nothing else.
            return await ServiceClient.SendAsync<Models.Sessions.Auth.Request, Models.Sessions.Auth.Response>( url, System.Net.Http.HttpMethod.Post, request );
        }

        /// <summary>
        /// Create sign up request
        /// </summary>
        /// <param name="request"></param>
        /// <returns>Sign up response</returns>
        public async System.Threading.Tasks.Task<Models.Sessions.SignUp.Response> SignUpAsync( Models.Sessions.SignUp.Request request = null )
        {
            request = request ?? new Models.Sessions.SignUp.Request();

            var url = "/api/unified/sessions/sign_up";
            url = url + ".json";

            return await ServiceClient.SendAsync<Models.Sessions.SignUp.Request, Models.Sessions.SignUp.Response>( url, System.Net.Http.HttpMethod.Post, request );
        }

        /// <summary>
        /// Restores user password
        /// </summary>
        /// <param name="request"></param>
        /// <returns>Forgot password response</returns>
        public async System.Threading.Tasks.Task<Models.Sessions.ForgotPassword.Response> ForgotPasswordAsync( Models.Sessions.ForgotPassword.Request request = null )
        {
            request = request ?? new Models.Sessions.ForgotPassword.Request();

            // The route segment is restore_password, not forgot_password, so renaming the method
            // must leave this path unchanged.
            var url = "/api/unified/sessions/restore_password";
            url = url + ".json";

            return await ServiceClient.SendAsync<Models.Sessions.ForgotPassword.Request, Models.Sessions.ForgotPassword.Response>( url, System.Net.Http.HttpMethod.Put, request );
        }
    }
}
