// Stand-in of the lab cloud REST server: its state and the rules of each route. The data are JSON
// documents (JsonObject) loaded from seed.json; every answer is computed from them and from the
// requests before it (tokens issued, users added/edited/deactivated, devices changed, IsDeleted
// flags, files written to the outbox). One lock guards everything.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace LabCloud
{
    /// <summary>A status code and an optional JSON body.</summary>
    public sealed record Reply(int Status, JsonNode Body);

    /// <summary>
    /// The server's in-memory data. Registered as a singleton; tests read the current state through
    /// the snapshot properties (deep copies, in store form: users keep Password and IsDeactivated,
    /// results keep MethodId).
    /// </summary>
    public sealed class LabStore
    {
        public const int TokenLifetimeSeconds = 3600;
        const string Specials = "!@#$%^&*(){}[]-_=+`~,<.>?";
        static readonly string[] ReportFormats =
        {
            "AssembledReport", "CsvReport", "SecuredPDF", "TripPdfReport", "TripCsvReport",
            "MelvavelPdfReport", "MelvavelCsvReport", "PumpPdfReport"
        };

        readonly object gate = new object();
        readonly List<JsonObject> accounts, users, deviceModels, devices, methods, results;
        readonly Dictionary<string, (int UserId, DateTime Expires)> tokens = new Dictionary<string, (int, DateTime)>();
        readonly Dictionary<int, string> resetCodes = new Dictionary<int, string>();
        int outboxCount;

        public LabStore(string seedPath, string outboxFolder)
        {
            var seed = JsonNode.Parse(File.ReadAllText(seedPath), null,
                new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }).AsObject();
            accounts = Load(seed, "Accounts");
            users = Load(seed, "Users");
            deviceModels = Load(seed, "DeviceModels");
            devices = Load(seed, "Devices");
            methods = Load(seed, "Methods");
            results = Load(seed, "Results");
            Directory.CreateDirectory(outboxFolder);
            OutboxFolder = Path.GetFullPath(outboxFolder);
        }

        static List<JsonObject> Load(JsonObject seed, string name) =>
            (seed[name] as JsonArray ?? new JsonArray()).Select(n => (JsonObject)n.DeepClone()).ToList();

        // ---- what a test can read -------------------------------------------------------------

        public string OutboxFolder { get; }
        public IReadOnlyList<string> OutboxFiles => Directory.GetFiles(OutboxFolder).OrderBy(f => f, StringComparer.Ordinal).ToList();
        public IReadOnlyList<JsonObject> Users => Snapshot(users);
        public IReadOnlyList<JsonObject> Devices => Snapshot(devices);
        public IReadOnlyList<JsonObject> Methods => Snapshot(methods);
        public IReadOnlyList<JsonObject> Results => Snapshot(results);

        IReadOnlyList<JsonObject> Snapshot(List<JsonObject> list)
        {
            lock (gate) return list.Select(o => (JsonObject)o.DeepClone()).ToList();
        }

        // ---- token and authorization ----------------------------------------------------------

        /// <summary>POST /token: the password grant, from a form body.</summary>
        public Reply IssueToken(IDictionary<string, string> form)
        {
            form.TryGetValue("grant_type", out var grant);
            form.TryGetValue("username", out var name);
            form.TryGetValue("password", out var password);
            lock (gate)
            {
                if (grant != "password")
                    return Error(400, "invalid_grant", "The grant type must be password.");
                var user = ActiveUserByName(name);
                if (user == null || Str(user, "Password") != password)
                    return Error(400, "invalid_grant", "The user name or password is incorrect.");
                var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();
                tokens[token] = (Int(user, "Id"), DateTime.UtcNow.AddSeconds(TokenLifetimeSeconds));
                return new Reply(200, new JsonObject
                {
                    ["access_token"] = token,
                    ["token_type"] = "bearer",
                    ["expires_in"] = TokenLifetimeSeconds
                });
            }
        }

        /// <summary>The id of the active user whose unexpired token the header carries, or null.</summary>
        public int? Authenticate(string authorization)
        {
            if (string.IsNullOrWhiteSpace(authorization)) return null;
            var parts = authorization.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != 2 || !parts[0].Equals("bearer", StringComparison.OrdinalIgnoreCase)) return null;
            lock (gate)
            {
                if (!tokens.TryGetValue(parts[1].Trim(), out var entry)) return null;
                if (entry.Expires < DateTime.UtcNow) { tokens.Remove(parts[1].Trim()); return null; }
                var user = UserById(entry.UserId);
                return user == null || Bool(user, "IsDeactivated") ? null : entry.UserId;
            }
        }

        // ---- users ----------------------------------------------------------------------------

        public Reply ListUsers(int caller)
        {
            lock (gate)
            {
                var account = AccountOf(caller);
                return Ok(new JsonArray(users.Where(u => Int(u, "AccountId") == account && !Bool(u, "IsDeactivated"))
                    .Select(u => (JsonNode)UserView(u)).ToArray()));
            }
        }

        public Reply GetUser(int caller, int id)
        {
            lock (gate)
            {
                var user = UserInAccount(caller, id);
                return user == null ? NotFound($"No user {id} in this account.") : Ok(UserView(user));
            }
        }

        public Reply GetUserByName(int caller, string username)
        {
            lock (gate)
            {
                var user = ActiveUserByName(username);
                return user == null || Int(user, "AccountId") != AccountOf(caller)
                    ? NotFound($"No user named {username} in this account.")
                    : Ok(UserView(user));
            }
        }

        /// <summary>POST /api/Users: a new user in the caller's account (admins only).</summary>
        public Reply AddUser(int caller, JsonObject body)
        {
            lock (gate)
            {
                if (!Bool(UserById(caller), "IsAdmin")) return Error(403, "forbidden", "Only an administrator can add users.");
                var first = Text(Field(body, "FirstName"));
                var last = Text(Field(body, "LastName"));
                var email = Text(Field(body, "Email"))?.Trim();
                var username = Text(Field(body, "Username"))?.Trim();
                if (string.IsNullOrWhiteSpace(username)) username = email;
                if (string.IsNullOrWhiteSpace(first) || string.IsNullOrWhiteSpace(last) || string.IsNullOrWhiteSpace(email))
                    return Error(400, "invalid_request", "FirstName, LastName and Email are required.");
                if (!LooksLikeEmail(email)) return Error(400, "invalid_email", $"{email} is not an e-mail address.");
                var problem = PasswordProblem(Text(Field(body, "Password")));
                if (problem != null) return Error(400, "invalid_password", problem);
                if (NameTaken(email, 0) || NameTaken(username, 0))
                    return Error(400, "duplicate_email", $"The e-mail {email} is already in use.");
                var user = new JsonObject
                {
                    ["Id"] = users.Select(u => Int(u, "Id")).DefaultIfEmpty(0).Max() + 1,
                    ["AccountId"] = AccountOf(caller),
                    ["Email"] = email,
                    ["Username"] = username,
                    ["Password"] = Text(Field(body, "Password")),
                    ["FirstName"] = first.Trim(),
                    ["LastName"] = last.Trim(),
                    ["IsAdmin"] = BoolOf(Field(body, "IsAdmin")) ?? false,
                    ["IsSmsEnabled"] = BoolOf(Field(body, "IsSmsEnabled")) ?? false,
                    ["IsPushEnabled"] = BoolOf(Field(body, "IsPushEnabled")) ?? false,
                    ["IsEmailEnabled"] = BoolOf(Field(body, "IsEmailEnabled")) ?? false,
                    ["CountryCode"] = Text(Field(body, "CountryCode")),
                    ["PhoneNumber"] = Text(Field(body, "PhoneNumber")),
                    ["UserLocations"] = new JsonArray(),
                    ["UserPreferences"] = Field(body, "UserPreferences") is JsonArray prefs ? prefs.DeepClone() : new JsonArray(),
                    ["IsDeactivated"] = false
                };
                users.Add(user);
                return Ok(UserView(user));
            }
        }

        /// <summary>PUT /api/Users: by the body's Id; a null Password keeps the old one.</summary>
        public Reply EditUser(int caller, JsonObject body)
        {
            lock (gate)
            {
                var id = IntOf(Field(body, "Id"));
                if (id == null) return Error(400, "invalid_request", "The user's Id is required.");
                var user = UserInAccount(caller, id.Value);
                if (user == null) return NotFound($"No user {id} in this account.");
                var callerIsAdmin = Bool(UserById(caller), "IsAdmin");
                if (id != caller && !callerIsAdmin) return Error(403, "forbidden", "Only an administrator can edit other users.");

                foreach (var name in new[] { "FirstName", "LastName", "Email" })
                    if (Has(body, name) && string.IsNullOrWhiteSpace(Text(Field(body, name))))
                        return Error(400, "invalid_request", $"{name} cannot be empty.");
                var email = Has(body, "Email") ? Text(Field(body, "Email")).Trim() : null;
                if (email != null && !LooksLikeEmail(email)) return Error(400, "invalid_email", $"{email} is not an e-mail address.");
                if (email != null && NameTaken(email, id.Value))
                    return Error(400, "duplicate_email", $"The e-mail {email} is already in use.");
                var username = Text(Field(body, "Username"))?.Trim();
                if (!string.IsNullOrWhiteSpace(username) && NameTaken(username, id.Value))
                    return Error(400, "duplicate_email", $"The user name {username} is already in use.");
                var password = Text(Field(body, "Password"));
                if (password != null)
                {
                    var problem = PasswordProblem(password);
                    if (problem != null) return Error(400, "invalid_password", problem);
                    user["Password"] = password;
                }

                if (email != null) user["Email"] = email;
                if (!string.IsNullOrWhiteSpace(username)) user["Username"] = username;
                if (Has(body, "FirstName")) user["FirstName"] = Text(Field(body, "FirstName")).Trim();
                if (Has(body, "LastName")) user["LastName"] = Text(Field(body, "LastName")).Trim();
                if (Has(body, "CountryCode")) user["CountryCode"] = Text(Field(body, "CountryCode"));
                if (Has(body, "PhoneNumber")) user["PhoneNumber"] = Text(Field(body, "PhoneNumber"));
                foreach (var flag in new[] { "IsSmsEnabled", "IsPushEnabled", "IsEmailEnabled" })
                    if (BoolOf(Field(body, flag)) is bool value) user[flag] = value;
                if (callerIsAdmin && BoolOf(Field(body, "IsAdmin")) is bool admin) user["IsAdmin"] = admin;
                if (Field(body, "UserPreferences") is JsonArray prefs) user["UserPreferences"] = prefs.DeepClone();
                return Ok(UserView(user));
            }
        }

        /// <summary>POST /api/Users/DeactivateUser/{id}: no longer listed, can no longer sign in.</summary>
        public Reply DeactivateUser(int caller, int id)
        {
            lock (gate)
            {
                if (!Bool(UserById(caller), "IsAdmin")) return Error(403, "forbidden", "Only an administrator can deactivate users.");
                var user = UserInAccount(caller, id);
                if (user == null) return NotFound($"No user {id} in this account.");
                if (id == caller) return Error(400, "invalid_request", "You cannot deactivate your own user.");
                user["IsDeactivated"] = true;
                foreach (var token in tokens.Where(t => t.Value.UserId == id).Select(t => t.Key).ToList()) tokens.Remove(token);
                return new Reply(200, null);
            }
        }

        /// <summary>
        /// POST /api/Users/RequestPasswordReset (no token): {Email} mails a reset code to the outbox;
        /// {Email, Code, Password} with that code sets the new password. An unknown address gets the
        /// same answer as a known one, and no mail.
        /// </summary>
        public Reply RequestPasswordReset(JsonObject body)
        {
            var email = Text(Field(body, "Email"))?.Trim();
            var code = Text(Field(body, "Code"));
            var password = Text(Field(body, "Password"));
            if (string.IsNullOrWhiteSpace(email)) return Error(400, "invalid_request", "Email is required.");
            lock (gate)
            {
                var user = users.FirstOrDefault(u => !Bool(u, "IsDeactivated") && Same(Str(u, "Email"), email));
                if (!string.IsNullOrEmpty(code))
                {
                    if (user == null || !resetCodes.TryGetValue(Int(user, "Id"), out var expected) || expected != code)
                        return Error(400, "invalid_code", "The reset code is not valid.");
                    var problem = PasswordProblem(password);
                    if (problem != null) return Error(400, "invalid_password", problem);
                    user["Password"] = password;
                    resetCodes.Remove(Int(user, "Id"));
                    WriteOutbox("password-changed", $"To: {Str(user, "Email")}\nSubject: Your Melvavel password was changed\n" +
                        $"Date: {DateTime.Now:yyyy-MM-dd HH:mm:ss}\n\nHello {Str(user, "FirstName")},\n\n" +
                        "the password of your Melvavel user was changed with a reset code.\n");
                    return Ok(new JsonObject { ["message"] = "The password was changed." });
                }
                if (user != null)
                {
                    var newCode = RandomNumberGenerator.GetInt32(100000, 1000000).ToString(CultureInfo.InvariantCulture);
                    resetCodes[Int(user, "Id")] = newCode;
                    var company = Str(accounts.FirstOrDefault(a => Int(a, "Id") == Int(user, "AccountId")), "CompanyName");
                    WriteOutbox("password-reset", $"To: {Str(user, "Email")}\nSubject: Reset your Melvavel password\n" +
                        $"Date: {DateTime.Now:yyyy-MM-dd HH:mm:ss}\n\nHello {Str(user, "FirstName")},\n\n" +
                        $"someone asked to reset the password of your Melvavel user ({Str(user, "Username")}, {company}).\n" +
                        $"Your reset code is {newCode}.\n\nIf you did not ask for this, ignore this mail: your password stays as it is.\n");
                }
                return Ok(new JsonObject { ["message"] = "If the address belongs to a user, a reset mail was sent." });
            }
        }

        // ---- devices, methods, results --------------------------------------------------------

        public Reply ListDevices(int caller)
        {
            lock (gate)
            {
                var account = AccountOf(caller);
                return Ok(new JsonArray(devices.Where(d => Int(d, "AccountId") == account).Select(d => d.DeepClone()).ToArray()));
            }
        }

        /// <summary>PUT /api/Melvavel/MelvavelDevices: by the body's Id; Name and GroupId change.</summary>
        public Reply UpdateDevice(int caller, JsonObject body)
        {
            lock (gate)
            {
                var id = Text(Field(body, "Id"));
                var device = devices.FirstOrDefault(d => Str(d, "Id") == id && Int(d, "AccountId") == AccountOf(caller));
                if (device == null) return NotFound($"No device {id} in this account.");
                if (Has(body, "Name"))
                {
                    var name = Text(Field(body, "Name"));
                    if (string.IsNullOrWhiteSpace(name)) return Error(400, "invalid_request", "A device needs a name.");
                    device["Name"] = name.Trim();
                }
                if (Has(body, "GroupId"))
                {
                    var group = Text(Field(body, "GroupId"));
                    device["GroupId"] = string.IsNullOrWhiteSpace(group) ? null : group.Trim();
                }
                return Ok(device.DeepClone());
            }
        }

        /// <summary>The account's methods not deleted, all of them or those of one serial number.</summary>
        public Reply ListMethods(int caller, string serialNumber)
        {
            lock (gate)
            {
                var account = AccountOf(caller);
                return Ok(new JsonArray(methods
                    .Where(m => Int(m, "AccountId") == account && !Bool(m, "IsDeleted"))
                    .Where(m => serialNumber == null || Str(m, "SerialNumber") == serialNumber)
                    .Select(m => m.DeepClone()).ToArray()));
            }
        }

        public Reply DeleteMethod(int caller, string id) => MarkDeleted(methods, caller, id, "method");

        /// <summary>The account's results not deleted, each holding its method and its device's model and location.</summary>
        public Reply ListResults(int caller, string serialNumber)
        {
            lock (gate)
            {
                var account = AccountOf(caller);
                return Ok(new JsonArray(results
                    .Where(r => Int(r, "AccountId") == account && !Bool(r, "IsDeleted"))
                    .Where(r => serialNumber == null || Str(r, "SerialNumber") == serialNumber)
                    .Select(r => (JsonNode)ResultView(r)).ToArray()));
            }
        }

        public Reply DeleteResult(int caller, string id) => MarkDeleted(results, caller, id, "result");

        Reply MarkDeleted(List<JsonObject> list, int caller, string id, string what)
        {
            lock (gate)
            {
                var item = list.FirstOrDefault(o => Str(o, "Id") == id && Int(o, "AccountId") == AccountOf(caller) && !Bool(o, "IsDeleted"));
                if (item == null) return NotFound($"No {what} {id} in this account.");
                item["IsDeleted"] = true;
                return new Reply(200, null);
            }
        }

        /// <summary>
        /// POST /api/Reports/GenerateReport: SerialNumber holds result ids, ReportType the ReportFormat
        /// (number or name). Writes one plain-text file to the outbox.
        /// </summary>
        public Reply GenerateReport(int caller, JsonObject body)
        {
            var ids = (Field(body, "SerialNumber") as JsonArray)?.Select(Text).Where(s => !string.IsNullOrWhiteSpace(s)).ToList()
                      ?? new List<string>();
            var recipients = (Text(Field(body, "Recipients")) ?? "")
                .Split(new[] { ';', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();
            var format = ReportFormatOf(Field(body, "ReportType"));
            var password = Text(Field(body, "Password"));
            if (ids.Count == 0) return Error(400, "invalid_request", "No result was named for the report.");
            if (recipients.Count == 0) return Error(400, "invalid_request", "The report has no recipients.");
            if (format == null) return Error(400, "invalid_request", "Unknown report type.");
            lock (gate)
            {
                var account = AccountOf(caller);
                var chosen = new List<JsonObject>();
                foreach (var id in ids)
                {
                    var result = results.FirstOrDefault(r => Str(r, "Id") == id && Int(r, "AccountId") == account && !Bool(r, "IsDeleted"));
                    if (result == null) return Error(400, "invalid_request", $"Unknown result id {id}.");
                    chosen.Add(result);
                }
                var text = new StringBuilder();
                text.Append("Melvavel report\n");
                text.Append($"Format: {ReportFormats[format.Value]} ({format.Value})\n");
                text.Append($"Recipients: {string.Join("; ", recipients)}\n");
                text.Append($"Password protected: {(string.IsNullOrEmpty(password) ? "no" : "yes")}\n");
                text.Append($"Requested by: {Str(UserById(caller), "Username")}\n");
                text.Append($"Requestor: {Text(Field(body, "Requestor"))}\n");
                text.Append($"Request created: {Text(Field(body, "RequestCreated"))}\n");
                text.Append($"Results: {string.Join(", ", ids)}\n\n");
                text.Append("ResultId,ResultName,MethodMode,SerialNumber,Date,Part,Index,X,Value,Units\n");
                foreach (var r in chosen) AppendReadings(text, r);
                var file = WriteOutbox("report-" + ReportFormats[format.Value], text.ToString());
                return Ok(new JsonObject { ["File"] = Path.GetFileName(file) });
            }
        }

        void AppendReadings(StringBuilder text, JsonObject r)
        {
            var head = string.Join(",", new[] { Str(r, "Id"), Str(r, "Name"), Str(r, "MethodModeName"), Str(r, "SerialNumber"), Str(r, "Date") }.Select(Csv));
            void Row(string part, int index, double? x, double? value, string units) =>
                text.Append($"{head},{part},{index},{Num(x)},{Num(value)},{Csv(units)}\n");

            if (r["SingleDataPointResult"] is JsonObject single)
                Row("single", 0, DoubleOf(single["Wavelength"]), DoubleOf(single["Reading"]?["Value"]), Text(single["Reading"]?["MeasurementMode"]));
            if (r["MultipleDataPointResult"] is JsonObject multiple && multiple["Readings"] is JsonArray readings)
            {
                var start = DoubleOf(multiple["StartWavelength"]);
                var end = DoubleOf(multiple["EndWavelength"]);
                var step = DoubleOf(multiple["Interval"]);
                var wavelengths = MethodOf(r)?["Wavelengths"] as JsonArray;
                for (var i = 0; i < readings.Count; i++)
                {
                    // A spectrum runs from Start by Interval; a kinetics run stays on one wavelength
                    // and steps in time; without an Interval the method's wavelengths name the points.
                    double? x = start != null && step != null ? (end == null || end == start ? i * step : start + i * step)
                        : wavelengths != null && i < wavelengths.Count ? DoubleOf(wavelengths[i]) : null;
                    Row("multiple", i, x, DoubleOf(readings[i]?["Value"]), Text(readings[i]?["MeasurementMode"]));
                }
            }
            if (r["Curve"] is JsonObject curve && curve["Points"] is JsonArray points)
                for (var i = 0; i < points.Count; i++)
                    Row("curve", i, DoubleOf(points[i]?["XValue"]), DoubleOf(points[i]?["YValue"]),
                        $"{Text(curve["XUnitsName"])}/{Text(curve["YUnitsName"])}");
        }

        // ---- views ----------------------------------------------------------------------------

        JsonObject UserView(JsonObject user)
        {
            var view = (JsonObject)user.DeepClone();
            view.Remove("Password");
            view.Remove("IsDeactivated");
            view["Account"] = accounts.FirstOrDefault(a => Int(a, "Id") == Int(user, "AccountId"))?.DeepClone();
            return view;
        }

        JsonObject ResultView(JsonObject result)
        {
            var view = (JsonObject)result.DeepClone();
            view.Remove("MethodId");
            view["Method"] = MethodOf(result)?.DeepClone();
            var device = devices.FirstOrDefault(d => Str(d, "SerialNumber") == Str(result, "SerialNumber") && Int(d, "AccountId") == Int(result, "AccountId"));
            var model = deviceModels.FirstOrDefault(m => Str(m, "Id") == Str(device, "DeviceModelId"));
            view["DeviceModelName"] = Str(model, "Name") ?? Str(device, "DeviceModelId");
            view["LocationName"] = Str(device, "LocationName");
            return view;
        }

        JsonObject MethodOf(JsonObject result) => methods.FirstOrDefault(m => Str(m, "Id") == Str(result, "MethodId"));

        // ---- lookups and rules ----------------------------------------------------------------

        JsonObject UserById(int id) => users.FirstOrDefault(u => Int(u, "Id") == id);
        int AccountOf(int userId) => Int(UserById(userId), "AccountId");

        JsonObject UserInAccount(int caller, int id)
        {
            var user = UserById(id);
            return user != null && !Bool(user, "IsDeactivated") && Int(user, "AccountId") == AccountOf(caller) ? user : null;
        }

        /// <summary>An active user whose Username or Email is the name given (any case).</summary>
        JsonObject ActiveUserByName(string name) =>
            string.IsNullOrWhiteSpace(name) ? null
            : users.FirstOrDefault(u => !Bool(u, "IsDeactivated") && Same(Str(u, "Username"), name.Trim()))
              ?? users.FirstOrDefault(u => !Bool(u, "IsDeactivated") && Same(Str(u, "Email"), name.Trim()));

        bool NameTaken(string name, int exceptId) =>
            users.Any(u => Int(u, "Id") != exceptId && !Bool(u, "IsDeactivated") && (Same(Str(u, "Email"), name) || Same(Str(u, "Username"), name)));

        /// <summary>The app's rules: at least 6 characters, a digit, one of its specials, a letter.</summary>
        static string PasswordProblem(string p)
        {
            if (string.IsNullOrEmpty(p)) return "A password is required.";
            if (p.Length < 6) return "The password must have at least 6 characters.";
            if (!p.Any(char.IsDigit)) return "The password must contain a digit.";
            if (!p.Any(c => Specials.Contains(c))) return "The password must contain a special character.";
            if (!p.Any(char.IsLetter)) return "The password must contain a letter.";
            return null;
        }

        static bool LooksLikeEmail(string s)
        {
            var at = s.IndexOf('@');
            return at > 0 && at == s.LastIndexOf('@') && s.IndexOf('.', at) > at + 1 && !s.EndsWith(".") && !s.Contains(' ');
        }

        static int? ReportFormatOf(JsonNode node)
        {
            var number = IntOf(node);
            if (number != null) return number >= 0 && number < ReportFormats.Length ? number : null;
            var name = Text(node);
            var index = Array.FindIndex(ReportFormats, f => Same(f, name));
            return index < 0 ? null : index;
        }

        string WriteOutbox(string kind, string text)
        {
            outboxCount++;
            var path = Path.Combine(OutboxFolder, $"{outboxCount:D4}-{kind}.txt");
            File.WriteAllText(path, text, new UTF8Encoding(false));
            return path;
        }

        // ---- JSON helpers (request bodies match property names in any case) -------------------

        public static Reply Error(int status, string error, string description) =>
            new Reply(status, new JsonObject { ["error"] = error, ["error_description"] = description });

        static Reply Ok(JsonNode body) => new Reply(200, body);
        static Reply NotFound(string description) => Error(404, "not_found", description);

        static bool Same(string a, string b) => a != null && b != null && string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        static bool Has(JsonObject o, string name) => o != null && o.Any(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase));

        static JsonNode Field(JsonObject o, string name) =>
            o?.FirstOrDefault(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase)).Value;

        static string Str(JsonObject o, string name) => Text(o?[name]);
        static int Int(JsonObject o, string name) => IntOf(o?[name]) ?? 0;
        static bool Bool(JsonObject o, string name) => BoolOf(o?[name]) ?? false;

        static string Text(JsonNode n)
        {
            if (n is not JsonValue v) return null;
            return v.TryGetValue(out string s) ? s : v.ToJsonString();
        }

        static int? IntOf(JsonNode n)
        {
            if (n is not JsonValue v) return null;
            if (v.TryGetValue(out int i)) return i;
            return v.TryGetValue(out string s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : null;
        }

        static bool? BoolOf(JsonNode n)
        {
            if (n is not JsonValue v) return null;
            if (v.TryGetValue(out bool b)) return b;
            return v.TryGetValue(out string s) && bool.TryParse(s, out b) ? b : null;
        }

        static double? DoubleOf(JsonNode n)
        {
            if (n is not JsonValue v) return null;
            if (v.TryGetValue(out double d)) return d;
            return v.TryGetValue(out string s) && double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : null;
        }

        static string Num(double? d) => d?.ToString("0.######", CultureInfo.InvariantCulture) ?? "";

        static string Csv(string s)
        {
            if (s == null) return "";
            return s.IndexOfAny(new[] { ',', '"', '\n' }) < 0 ? s : "\"" + s.Replace("\"", "\"\"") + "\"";
        }
    }
}
