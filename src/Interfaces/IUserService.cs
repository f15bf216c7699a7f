/*
 * User management contract; add, edit and delete return success as a bool, while
 * GetUserPermissions and GetLoggedUser answer synchronously.
 */
using Melvavel.Enums;
using Melvavel.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Melvavel.Interfaces
{
    public interface IUserService
    {
        Task<List<User>> GetAllUsers();
        Task<User> GetUserByUsername(string username);
        Task<User> GetUser(int id);
        Task<bool> AddNewUser(User user);
        Task<bool> EditUser(User user);
        Task<bool> DeleteUser(int id);
        Task<User> GetCurrentUser();
        Permissions GetUserPermissions();
        User GetLoggedUser();
    }
}
