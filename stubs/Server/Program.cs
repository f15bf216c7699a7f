// Stand-in of the lab cloud REST server: the routes of the app's IDataAPI (POST /token and the /api
// routes) as an ASP.NET Core minimal API over LabStore.
//   dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080 [--outbox DIR] [--seed FILE]
// In process: var app = LabCloud.Program.Build(new[] { "--urls", "http://127.0.0.1:0", "--outbox", dir });
//             await app.StartAsync(); var baseUrl = app.Urls.First(); var store = app.Services.GetRequiredService<LabCloud.LabStore>();
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace LabCloud
{
    public class Program
    {
        const string CallerKey = "LabCloud.Caller";
        static readonly JsonSerializerOptions Output = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static void Main(string[] args) => Build(args).Run();

        /// <summary>
        /// Builds the server (not started). Options: --urls, --outbox DIR (else MELVAVEL_OUTBOX, else a
        /// new temporary folder), --seed FILE (else seed.json beside this assembly).
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);

            var outbox = builder.Configuration["outbox"];
            if (string.IsNullOrWhiteSpace(outbox)) outbox = Environment.GetEnvironmentVariable("MELVAVEL_OUTBOX");
            if (string.IsNullOrWhiteSpace(outbox))
                outbox = Path.Combine(Path.GetTempPath(), "melvavel-outbox-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            var here = Path.GetDirectoryName(typeof(Program).Assembly.Location) ?? AppContext.BaseDirectory;
            var seed = builder.Configuration["seed"];
            if (string.IsNullOrWhiteSpace(seed)) seed = Path.Combine(here, "seed.json");

            var store = new LabStore(seed, outbox);
            builder.Services.AddSingleton(store);
            var app = builder.Build();
            Console.WriteLine("Lab cloud stand-in: outbox " + store.OutboxFolder);
            Map(app, store);
            return app;
        }

        static void Map(WebApplication app, LabStore store)
        {
            // The password grant is a urlencoded form; a body under another label is refused.
            app.MapPost("/token", async (HttpRequest request) => request.HasFormContentType
                ? Send(store.IssueToken((await request.ReadFormAsync()).ToDictionary(p => p.Key, p => p.Value.ToString())))
                : Send(LabStore.Error(400, "invalid_request", "The token request must be a urlencoded form.")));

            app.MapPost("/api/Users/RequestPasswordReset", async (HttpRequest request) =>
                await ReadObject(request) is JsonObject body ? Send(store.RequestPasswordReset(body)) : BadBody());

            var api = app.MapGroup("/api").AddEndpointFilter(async (context, next) =>
            {
                var http = context.HttpContext;
                var caller = store.Authenticate(http.Request.Headers.Authorization.ToString());
                if (caller == null)
                {
                    http.Response.Headers.WWWAuthenticate = "Bearer";
                    return Send(LabStore.Error(401, "invalid_token", "Sign in first: this route needs a bearer token."));
                }
                http.Items[CallerKey] = caller.Value;
                return await next(context);
            });

            api.MapGet("/Users", (HttpContext c) => Send(store.ListUsers(Caller(c))));
            api.MapGet("/Users/GetByUserName", (HttpContext c) => Send(store.GetUserByName(Caller(c), c.Request.Query["username"].ToString())));
            api.MapGet("/Users/{id:int}", (HttpContext c, int id) => Send(store.GetUser(Caller(c), id)));
            api.MapPost("/Users", async (HttpContext c) =>
                await ReadObject(c.Request) is JsonObject body ? Send(store.AddUser(Caller(c), body)) : BadBody());
            api.MapPut("/Users", async (HttpContext c) =>
                await ReadObject(c.Request) is JsonObject body ? Send(store.EditUser(Caller(c), body)) : BadBody());
            api.MapPost("/Users/DeactivateUser/{id:int}", (HttpContext c, int id) => Send(store.DeactivateUser(Caller(c), id)));

            api.MapGet("/Melvavel/MelvavelDevices", (HttpContext c) => Send(store.ListDevices(Caller(c))));
            api.MapPut("/Melvavel/MelvavelDevices", async (HttpContext c) =>
                await ReadObject(c.Request) is JsonObject body ? Send(store.UpdateDevice(Caller(c), body)) : BadBody());

            api.MapGet("/Melvavel/Methods", (HttpContext c) => Send(store.ListMethods(Caller(c), null)));
            api.MapGet("/Melvavel/Methods/GetBySerialNumber/{sn}", (HttpContext c, string sn) => Send(store.ListMethods(Caller(c), sn)));
            api.MapDelete("/Melvavel/Methods/{id}", (HttpContext c, string id) => Send(store.DeleteMethod(Caller(c), id)));

            api.MapGet("/Melvavel/Results", (HttpContext c) => Send(store.ListResults(Caller(c), null)));
            api.MapGet("/Melvavel/Results/GetBySn/{serialnumber}", (HttpContext c, string serialnumber) => Send(store.ListResults(Caller(c), serialnumber)));
            api.MapDelete("/Melvavel/Results/{id}", (HttpContext c, string id) => Send(store.DeleteResult(Caller(c), id)));

            api.MapPost("/Reports/GenerateReport", async (HttpContext c) =>
                await ReadObject(c.Request) is JsonObject body ? Send(store.GenerateReport(Caller(c), body)) : BadBody());
        }

        static int Caller(HttpContext c) => (int)c.Items[CallerKey];

        static IResult Send(Reply reply) =>
            reply.Body == null
                ? Results.StatusCode(reply.Status)
                : Results.Content(reply.Body.ToJsonString(Output), "application/json; charset=utf-8", Encoding.UTF8, reply.Status);

        static IResult BadBody() => Send(LabStore.Error(400, "invalid_request", "The body must be a JSON object."));

        static async Task<string> ReadText(HttpRequest request)
        {
            using var reader = new StreamReader(request.Body, Encoding.UTF8);
            return await reader.ReadToEndAsync();
        }

        static async Task<JsonObject> ReadObject(HttpRequest request)
        {
            try { return JsonNode.Parse(await ReadText(request)) as JsonObject; }
            catch (JsonException) { return null; }
        }
    }
}
