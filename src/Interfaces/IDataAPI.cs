/*
 * Refit request definitions for the REST API: Refit generates the HTTP client, and each method
 * sends one request and deserialises the JSON reply into its return type. Except for the token and
 * password-reset calls, each method takes the Authorization header value from its caller on every
 * call.
 */
using Refit;
using Melvavel.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Melvavel.Interfaces
{
    public interface IDataAPI
    {
        // Authentication

        [Post("/token")]
        [Headers("Content-Type: application/x-www-form-urlencoded")]
        Task<Token> GetToken([Body(BodySerializationMethod.UrlEncoded)] Dictionary<string, object> data);

        //Users
        [Post("/Users/RequestPasswordReset")]
        [Headers("Content-Type: application/json")]
        Task<Token> RequestPasswordReset([Body] PasswordRequest request);

        /// <summary>
        /// The username argument fills the query-string placeholder; AliasAs binds it by name.
        /// </summary>
        [Get("/Users/GetByUserName?username={username}")]
        Task<User> GetUserByUsername([AliasAs("username")] string username, [Header("Authorization")] string authorizaiton);

        [Get("/Users/{id}")]
        Task<User> GetUser([AliasAs("id")] int id, [Header("Authorization")] string authorizaiton);

        [Get("/Users")]
        Task<List<User>> GetAllUsers([Header("Authorization")] string authorizaiton);

        /// <summary>
        /// AddNewUser and EditUser send the same User body, one as a POST to create and the other
        /// as a PUT.
        /// </summary>
        [Post("/Users")]
        [Headers("Content-Type: application/json")]
        Task AddNewUser([Body] User user, [Header("Authorization")] string authorizaiton);

        /// <summary>
        /// Deleting a user is a POST to the deactivation route, not an HTTP DELETE.
        /// </summary>
        [Post("/Users/DeactivateUser/{id}")]
        [Headers("Content-Type: application/json")]
        Task DeleteUser([AliasAs("id")] int id, [Header("Authorization")] string authorizaiton);

        [Put("/Users")]
        [Headers("Content-Type: application/json")]
        Task EditUser([Body] User user, [Header("Authorization")] string authorizaiton);


        // Melvavel

        [Get("/Melvavel/Results")]
        Task<List<Result>> GetResults([Header("Authorization")] string authorizaiton);

        [Get("/Melvavel/MelvavelDevices")]
        Task<List<MelvavelDevice>> GetMelvavelDevices([Header("Authorization")] string authorizaiton);

        [Get("/Melvavel/Methods")]
        Task<List<Method>> GetMethods([Header("Authorization")] string authorizaiton);

        /// <summary>
        /// Device-specific lookups put the serial number in the path, so method and result lists
        /// can be fetched per device.
        /// </summary>
        [Get("/Melvavel/Methods/GetBySerialNumber/{sn}")]
        Task<List<Method>> GetMethodsForSpecficMelvavelDevice([AliasAs("sn")] string sn, [Header("Authorization")] string authorizaiton);


        [Get("/Melvavel/Results/GetBySn/{serialnumber}")]
        Task<List<Result>> GetResultsForSpecficMelvavelDevice([AliasAs("serialnumber")] string serialnumber, [Header("Authorization")] string authorizaiton);

        /// <summary>
        /// GenerateReport returns only a Task, so no reply body is deserialised.
        /// </summary>
        [Post("/Reports/GenerateReport")]
        [Headers("Content-Type: application/json")]
        Task GenerateReport([Body] ReportParameters report, [Header("Authorization")] string authorizaiton);

        /// <summary>
        /// The route segment is named serialnumber, and the argument fills it directly.
        /// </summary>
        [Delete("/Melvavel/Results/{serialnumber}")]
        Task DeleteResult([AliasAs("serialnumber")] string serialnumber, [Header("Authorization")] string authorizaiton);

        [Delete("/Melvavel/Methods/{serialnumber}")]
        Task DeleteMethod([AliasAs("serialnumber")] string serialnumber, [Header("Authorization")] string authorizaiton);

        /// <summary>
        /// Device updates send the whole MelvavelDevice as JSON in a PUT.
        /// </summary>
        [Put("/Melvavel/MelvavelDevices")]
        [Headers("Content-Type: application/json")]
        Task UpdateDevice([Body] MelvavelDevice melvavel, [Header("Authorization")] string authorizaiton);

    }
}
