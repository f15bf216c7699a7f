/*
 * Lists and deletes methods through the API, passing the authentication service's current bearer
 * token with each request. Each call creates its own HttpClient with a one-minute timeout and
 * generates a Refit client over it. None of the calls checks connectivity or catches errors, so
 * network and API failures reach the caller as exceptions, and a call made before login fails on
 * the null Token.
 */
using Refit;
using Melvavel.Helper;
using Melvavel.Interfaces;
using Melvavel.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Melvavel.Services
{
    public class MethodService : IMethodService
    {
        IAuthenticationService _authSvc;

        public MethodService(IAuthenticationService authSvc)
        {
            _authSvc = authSvc;
        }

        public async Task DeleteMethod(string id)
        {
            using (var client = new HttpClient(new HttpClientHandler()))
            {
                client.BaseAddress = new Uri(ApiConstant.BaseUri);
                // Increase time-out to 1 minute
                client.Timeout = TimeSpan.FromMinutes(1);

                var service = RestService.For<IDataAPI>(client);
                await service.DeleteMethod(id, _authSvc.Token.AccessToken);
            }
        }

        public async Task<List<Method>> GetAllMethods()
        {
            using (var client = new HttpClient(new HttpClientHandler()))
            {
                client.BaseAddress = new Uri(ApiConstant.BaseUri);
                // Increase time-out to 1 minute
                client.Timeout = TimeSpan.FromMinutes(1);

                var service = RestService.For<IDataAPI>(client);
                return await service.GetMethods(_authSvc.Token.AccessToken);
            }
        }

        /// <summary>
        /// sn is passed unchanged to the device-specific method query.
        /// </summary>
        public async Task<List<Method>> GetMethodsForSpeceficDevice(string sn)
        {
            using (var client = new HttpClient(new HttpClientHandler()))
            {
                client.BaseAddress = new Uri(ApiConstant.BaseUri);
                // Increase time-out to 1 minute
                client.Timeout = TimeSpan.FromMinutes(1);

                var service = RestService.For<IDataAPI>(client);
                return await service.GetMethodsForSpecficMelvavelDevice(sn, _authSvc.Token.AccessToken);
            }
        }
    }
}
