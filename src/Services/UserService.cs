/*
 * Manages user records through the API with the authentication service's bearer token, and answers
 * questions about the logged-in user from that service's cached LoggedUser. The network methods
 * create their own HttpClient and Refit client with the default timeout, catch nothing, and need a
 * token from a completed login. The methods returning bool give true once the request completes
 * and throw on failure, so they never return false.
 */
using Refit;
using Melvavel.Enums;
using Melvavel.Helper;
using Melvavel.Interfaces;
using Melvavel.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Melvavel.Services
{
    public class UserService : IUserService
    {
        readonly IAuthenticationService _authSvc;

        public UserService(IAuthenticationService _authService)
        {
            _authSvc = _authService;
        }
 
        public async Task<List<User>> GetAllUsers()
        {
            using (var client = new HttpClient(new HttpClientHandler()))
            {
                client.BaseAddress = new Uri(ApiConstant.BaseUri);
                var service = RestService.For<IDataAPI>(client);
                return await service.GetAllUsers(_authSvc.Token.AccessToken);
            }
        }

        public async Task<User> GetUserByUsername(string username)
        {
            using (var client = new HttpClient(new HttpClientHandler()))
            {
                client.BaseAddress = new Uri(ApiConstant.BaseUri);
                var service = RestService.For<IDataAPI>(client);
                return await service.GetUserByUsername(username, _authSvc.Token.AccessToken);
            }
        }

        public async Task<User> GetUser(int id)
        {
            using (var client = new HttpClient(new HttpClientHandler()))
            {
                client.BaseAddress = new Uri(ApiConstant.BaseUri);
                var service = RestService.For<IDataAPI>(client);
                return await service.GetUser(id, _authSvc.Token.AccessToken);
            }
        }

        /// <summary>
        /// The same true-or-throw pattern applies to EditUser and DeleteUser below.
        /// </summary>
        public async Task<bool> AddNewUser(User user)
        {
            using (var client = new HttpClient(new HttpClientHandler()))
            {
                client.BaseAddress = new Uri(ApiConstant.BaseUri);
                var service = RestService.For<IDataAPI>(client);
                await service.AddNewUser(user, _authSvc.Token.AccessToken);
                return true;
            }
        }

        public async Task<bool> EditUser(User user)
        {
            using (var client = new HttpClient(new HttpClientHandler()))
            {
                client.BaseAddress = new Uri(ApiConstant.BaseUri);
                var service = RestService.For<IDataAPI>(client);
                await service.EditUser(user, _authSvc.Token.AccessToken);
                return true;
            }
        }

        public async Task<bool> DeleteUser(int id)
        {
            using (var client = new HttpClient(new HttpClientHandler()))
            {
                client.BaseAddress = new Uri(ApiConstant.BaseUri);
                var service = RestService.For<IDataAPI>(client);
                await service.DeleteUser(id, _authSvc.Token.AccessToken);
                return true;
            }
        }

        /// <summary>
        /// Decided only by IsAdmin on the cached user. Before login that is the empty User created
        /// by the authentication service, so the result reflects its default IsAdmin value.
        /// </summary>
        public Permissions GetUserPermissions()
        {
            if (!_authSvc.LoggedUser.IsAdmin)
                return Permissions.User;
            return Permissions.Admin;
        }

        /// <summary>
        /// Fetches a fresh copy from the server using the cached username. GetLoggedUser below
        /// returns the cached object without a request.
        /// </summary>
        public async Task<User> GetCurrentUser()
        {
            return await GetUserByUsername(_authSvc.LoggedUser.Username);
        }

        public User GetLoggedUser()
        {
            return _authSvc.LoggedUser;
        }
    }
}
