/*
 * Reads and updates device records through the API, using the token held by the authentication
 * service. Each call creates its own HttpClient and Refit client, so no connection state is shared
 * between calls. Only the device list checks connectivity first, and it returns null when offline.
 */
using Refit;
using Melvavel.Helper;
using Melvavel.Interfaces;
using Melvavel.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;

namespace Melvavel.Services
{
    public class MelvavelService : IMelvavelService
    {
        IAuthenticationService _authSvc;

        public MelvavelService(IAuthenticationService authSvc)
        {
            _authSvc = authSvc;
        }

        public async Task UpdateMelvavelDevice(MelvavelDevice device)
        {
            using (var client = new HttpClient(new HttpClientHandler()))
            {
                client.BaseAddress = new Uri(ApiConstant.BaseUri);
                var service = RestService.For<IDataAPI>(client);
                // No connectivity check or timeout change is made here, so an offline call fails
                // inside the request.
                await service.UpdateDevice(device, _authSvc.Token.AccessToken);
            }
        }

        public async Task<List<MelvavelDevice>> GetMelvavelDevices()
        {
            // Offline, the result is null rather than an empty list, and callers must handle both.
            if (!DoIHaveInternet())
                return null;
 
            using (var client = new HttpClient(new HttpClientHandler()))
            {
                client.BaseAddress = new Uri(ApiConstant.BaseUri);
                // Increase time-out to 1 minute
                client.Timeout = TimeSpan.FromMinutes(1);

                var service = RestService.For<IDataAPI>(client);
                return await service.GetMelvavelDevices(_authSvc.Token.AccessToken);
            }
        }

        /// <summary>
        /// Works the same as AuthenticationService.DoIHaveInternet: true when unsupported, and it
        /// disposes the plugin after each check.
        /// </summary>
        public bool DoIHaveInternet()
        {
            if (!CrossConnectivity.IsSupported)
                return true;

            var connectivity = CrossConnectivity.Current;
            try
            {
                return connectivity.IsConnected;
            }
            finally
            {
                CrossConnectivity.Dispose();
            }
        }
    }
}
