/*
 * Fetches, deletes and requests reports of results through the API, passing the authentication
 * service's current bearer token with each request. Each call creates its own HttpClient with a
 * one-minute timeout and a Refit client, and none checks connectivity or catches errors. Failures
 * therefore reach the caller as exceptions, and a call before login fails on the null Token.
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
    public class ResultService : IResultService
    {
        IAuthenticationService _authSvc;

        public ResultService(IAuthenticationService authSvc)
        {
            _authSvc = authSvc;
        }

        public async Task<List<Models.Result>> GetAllResults()
        {
            using (var client = new HttpClient(new HttpClientHandler()))
            {
                client.BaseAddress = new Uri(ApiConstant.BaseUri);
                // Increase time-out to 1 minute
                client.Timeout = TimeSpan.FromMinutes(1);

                var service = RestService.For<IDataAPI>(client);
                return await service.GetResults(_authSvc.Token.AccessToken);
            }
        }

        /// <summary>
        /// sn is passed unchanged to the device-specific results query.
        /// </summary>
        public async Task<List<Models.Result>> GetResultsForSpecficDevice(string sn)
        {
            using (var client = new HttpClient(new HttpClientHandler()))
            {
                client.BaseAddress = new Uri(ApiConstant.BaseUri);
                // Increase time-out to 1 minute
                client.Timeout = TimeSpan.FromMinutes(1);

                var service = RestService.For<IDataAPI>(client);
                return await service.GetResultsForSpecficMelvavelDevice(sn, _authSvc.Token.AccessToken);
            }
        }

        /// <summary>
        /// Returns true only after the request completes. A failure throws instead of returning
        /// false, so the result is never false.
        /// </summary>
        public async Task<bool> GenerateReport(ReportParameters report)
        {
            using (var client = new HttpClient(new HttpClientHandler()))
            {
                client.BaseAddress = new Uri(ApiConstant.BaseUri);
                // Increase time-out to 1 minute
                client.Timeout = TimeSpan.FromMinutes(1);

                var service = RestService.For<IDataAPI>(client);
                await service.GenerateReport(report, _authSvc.Token.AccessToken);
                return true;
            }
        }

        /// <summary>
        /// Nothing is returned; a failed delete surfaces only as an exception.
        /// </summary>
        public async Task DeleteResult(string id)
        {
            using (var client = new HttpClient(new HttpClientHandler()))
            {
                client.BaseAddress = new Uri(ApiConstant.BaseUri);
                // Increase time-out to 1 minute
                client.Timeout = TimeSpan.FromMinutes(1);

                var service = RestService.For<IDataAPI>(client);
                await service.DeleteResult(id, _authSvc.Token.AccessToken);
            }
        }
    }
}
