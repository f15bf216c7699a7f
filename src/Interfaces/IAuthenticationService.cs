/*
 * Login contract: GetLoginToken trades credentials for a Token and reports success as a bool;
 * Token, LoggedUser and LoggedInSuccessfully hold the resulting state.
 */
using Melvavel.Models;
using System.Threading.Tasks;

namespace Melvavel.Interfaces
{
    public interface IAuthenticationService
    {
        Token Token { get; set; }
        User LoggedUser { get; set; }
        bool LoggedInSuccessfully { get; set; }
        Task<bool> GetLoginToken(string username, string password);
        Task<User> GetLoggedUser(string username);
        void RequestPasswordReset(string email);
    }
}
