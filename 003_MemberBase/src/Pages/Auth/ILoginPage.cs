/*
 * Lists what a login page must do: lock the screen, report the login result, and check the
 * version.
 */
using System.Threading.Tasks;
using Member.Base.Api.Models.Sessions.Auth;

namespace Member.Base.Pages.Auth
{
    public interface ILoginPage
    {
        void LockScreen();
        void UnlockScreen();
        void OnLoginFailed();
        void OnLoginSucceeded(Response response);
        Task CheckForNewVersion();
        void BackdoorLoginAsUser(string email);
    }
}
