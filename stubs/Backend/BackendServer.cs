// Stand-in for the trust's REST backend at http://203.0.113.10, which the project does not have: the
// scholarship portal and shared lists (velbeno_testing1, docs_testing1), Mediclaim_Api, Merit_Api and
// the static photo, upload and gallery paths, answering every call the app makes. It keeps what the
// app sends in memory for the life of the process and answers from that; the reference lists come
// from data.json. The app reaches it through a proxy, so targets arrive in absolute form.
//
// Credentials: registration sends no password. A user's username is the key the app checks before
// registering (scholarship: the bank account number; merit and mediclaim: the document number), and
// the password is the mobile number given at registration.
// A portal's userid is also its record key (scholarship Stud_Id, mediclaim ID_Increment).
using System.Globalization;
using System.Net;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Http.Features;
using Row = System.Collections.Generic.Dictionary<string, object?>;

namespace Backend
{
    public static class BackendServer
    {
        /// <summary>Starts a server with a fresh store on http://127.0.0.1:{port}.</summary>
        public static WebApplication Start(int port)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.ConfigureKestrel(k =>
            {
                k.Listen(IPAddress.Loopback, port);
                k.Limits.MaxRequestBodySize = null; // uploads and photos come as base64 inside JSON
            });
            var app = builder.Build();
            app.Run(new Store(Path.Combine(AppContext.BaseDirectory, "data.json")).Handle);
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }
    }

    public static class Program
    {
        public static void Main() =>
            BackendServer.Start(int.TryParse(Environment.GetEnvironmentVariable("BACKEND_PORT"), out var port) ? port : 5080).WaitForShutdown();
    }

    sealed record Data(List<string> Jamats, List<State> States, List<Bank> Banks, JsonElement News, JsonElement Messages, string Gallery);
    sealed record State(string StateName, List<District> Districts);
    sealed record District(int DistrictId, string DistrictName, List<string> SubDistricts);
    sealed record Bank(string BankName, string City, string Branch, string IFSC);

    /// <summary>One portal's users; its profile photos live under PhotoPath.</summary>
    sealed record Portal(string PhotoPath)
    {
        public List<Row> Users { get; } = new();

        public Row? Find(string? id) => Users.Find(u => u["userid"]!.ToString() == id);

        public Row? Named(string? username) => Users.Find(u => (string?)u["username"] == username);
    }

    /// <summary>The decoded path arguments, the query and the JSON body of one request.</summary>
    sealed class Call(string[] args, IQueryCollection query, JsonElement body)
    {
        public string[] A => args;

        public string this[int i] => args[i];

        public string? Query(string name) => ((string?)query[name])?.Trim();

        public string? Str(string name) => Prop(name) is { ValueKind: not (JsonValueKind.Null or JsonValueKind.Undefined) } v
            ? (v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText())?.Trim() : null;

        public byte[] Bytes(string name) => Prop(name) is { ValueKind: JsonValueKind.String } v ? v.GetBytesFromBase64() : [];

        JsonElement Prop(string name) => body.ValueKind == JsonValueKind.Object
            ? body.EnumerateObject().FirstOrDefault(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase)).Value : default;
    }

    sealed class Store
    {
        const string Ok = "Updated Successfully", Failed = "Failed", Iso = "yyyy-MM-dd'T'HH:mm:ss";
        const string V = "velbeno_testing1/", M = "Mediclaim_Api/", R = "Merit_Api/";

        // Field lists name each value as the app's classes spell it; a suffix gives its type
        // (:i int, :d double, :m decimal, :t a date sent as MM-dd-yyyy and answered ISO).
        const string PersonalSpec = "Mother_Name AadharNo MobNo emailId gender telno address state city area pincode singleparent singleparent_yes is_handi is_handi_yes RentedResidence Landmark DOB:t DistrictName";
        const string FamilySpec = "Mname Father_Occ Father_Add Father_Mob Father_Email Mother_Name Mother_occ Mother_Add Mother_Mob Mother_Email No_of_Eaerning_Person:i No_of_Non_Earning_Person:i total:i Qual_10th:i No_of_Person_Curr_Persuing_Edu:i Annual_income:d House_Own Rent_Per_Month:d Elect_BillAmt:d";
        const string BankSpec = "Bank_Name BankCity Branch_Name Bank_IFSC_Code BankAccountName";
        const string SchoolSpec = "Stud_Id Financial_Year GRNO School_Name School_Add School_Email School_Fees_Pay_Type School_Fees:d School_Telno School_Type Percentage Standard_Id OtherStandard";
        const string MedPersonalSpec = "Fname Mname Lname Mother_Name MobNo Jamat DocumentName DocumentNo Gender telno Address State City Pincode DistrictName Occptn_Head_Family No_of_Eaerning_Person:i Total_Family_Member:i Total_Family_Income:m";
        const string MedBankSpec = BankSpec + " BankAccNo";
        const string ClaimSpec = "DoctorName HospitalName TelephoneNo MobileNo FaxNo EmailID Address Disease_Name StudID:i PatientName PatientAge IsHelp HelpYes helpORG helpRECV";
        const string MeritSpec = "LastName FirstName MiddleName MotherName EmailId MobileNo DOB:t Address State District City Pincode JamatName AdharCardNo TelNo BankName BankCity BranchName AccountNo IFSC BankAccountName SchoolName SchoolAddress Percentage:m Standard Gender UserID:i";

        static readonly JsonSerializerOptions Json = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        // A 1x1 white PNG: the placeholder for missing art.
        static readonly byte[] Blank = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGP4DwABAQEAsTj2FAAAAABJRU5ErkJggg==");

        readonly object gate = new();
        readonly Data data;
        readonly Dictionary<string, (int Count, Func<Call, object?> Run)> routes = new(StringComparer.OrdinalIgnoreCase);
        readonly Portal trust = new("Trust_Student_Portal/Photo/"), med = new("Trust_Mediclaim/Photo/"), merit = new("MeritList/Photo/");
        readonly Dictionary<string, Row> details = new();       // 1:1 records by "table/key"
        readonly Dictionary<string, List<Row>> tables = new();  // appended rows by table
        readonly Dictionary<string, byte[]> files = new();      // stored bytes by the path that serves them

        public Store(string dataFile)
        {
            data = JsonSerializer.Deserialize<Data>(File.ReadAllText(dataFile))!;

            // reference lists; the app asks district/{picker position + 1}, hence StateId 1..N
            On("GET", V + "GetJamat", 0, c => data.Jamats.Select(j => new { jamat_Name = j }));
            On("GET", V + "states", 0, c => data.States.Select((s, i) => new { StateId = i + 1, s.StateName }));
            On("GET", V + "district", 1, c => (int.TryParse(c[0], out var n) && n >= 1 && n <= data.States.Count ? data.States[n - 1].Districts : [])
                .Select(d => new { d.DistrictId, d.DistrictName }));
            On("GET", V + "city", 1, c => data.States.SelectMany(s => s.Districts).Where(d => d.DistrictId.ToString() == c[0])
                .SelectMany(d => d.SubDistricts.Select((name, i) => new { SubDistrictsId = d.DistrictId * 100 + i + 1, SubDistrictsName = name })));
            On("GET", V + "GetBankName", 0, c => data.Banks.Select(b => b.BankName).Distinct().Select(n => new { BankName = n }));
            On("GET", V + "GetBankCityName", 1, c => Banks(c).Select(b => b.City).Distinct().Select(n => new { City = n }));
            On("GET", V + "GetBranchName", 2, c => Banks(c).Select(b => b.Branch).Distinct().Select(n => new { Branch = n }));
            On("GET", V + "GetIfsc", 3, c => Banks(c).Select(b => new { b.IFSC }));
            On("GET", V + "GetNews", 0, c => data.News);
            On("GET", V + "GetMessage", 0, c => data.Messages);
            On("GET", "Trust_Student_Portal/PhotoGallary.aspx", 0, c => Results.Content(data.Gallery, "text/html; charset=utf-8"));

            // scholarship portal
            Accounts(V, trust, "api/GetTrustLognChck", 8, user: 6, password: 4, (u, id, a) =>
            {
                Fill(u, "Fname Lname", a[0], a[2]);
                u["Stud_Id"] = id.ToString();
                u["IsConfirm"] = 0;
                var personal = Fill(Fill(new Row(), "Lname Fname Mname Jamat", a[2], a[0], a[1], a[5]), PersonalSpec);
                details["personal/" + id] = Fill(personal, "AadharNo MobNo emailId", a[7], a[4], a[3]);
                details["family/" + id] = Fill(new Row(), FamilySpec);
                details["bank/" + id] = Fill(Fill(new Row(), "BankAccNo", a[6]), BankSpec);
            });
            On("PUT", V + "test", 20, c => Update("personal/" + c[0], PersonalSpec, c.A[1..]));
            On("GET", V + "GetPersonal", 1, c => Detail("personal/" + c[0]));
            On("PUT", V + "family", 20, c => Update("family/" + c[0], FamilySpec, c.A[1..]));
            On("GET", V + "GetFamily", 1, c => Detail("family/" + c[0]));
            On("PUT", V + "Bank", 6, c => Update("bank/" + c[0], BankSpec, c.A[1..]));
            On("GET", V + "GetBank", 1, c => Detail("bank/" + c[0]));
            On("POST", V + "InsSchool", 13, c => Add("school", "SchoolID", trust.Find(c[0]), SchoolSpec, c.A, "School Details Filled Successfully",
                r => Stamp(r, "Created_date", "Created_by", "Modified_date", "Modified_by")));
            On("GET", V + "GetSchool", 1, c => Rows("school", "Stud_Id", c[0]));
            On("PUT", V + "IsConfirm", 1, c =>
            {
                if (trust.Find(c[0]) is not { } user) return Failed;
                user["IsConfirm"] = 1;
                return Ok;
            });
            On("POST", "docs_testing1/api/File", 0, c => Add("docs", "Stud_Image_ID", trust.Find(c.Str("Stud_Id")), "Stud_Id ImageName ContentType DocumentType",
                [c.Str("Stud_Id"), c.Str("ImageName"), c.Str("ContentType"), c.Str("DocumentType")], "Success", r =>
                {
                    r["ImageName"] = $"{r["Stud_Image_ID"]}_{Safe(r["ImageName"])}";
                    Stamp(r, "Created_date");
                    files["docs_testing1/" + r["Stud_Image_ID"]] = c.Bytes("Image");
                }));
            On("GET", "docs_testing1/GetDoc", 1, c => Rows("docs", "Stud_Id", c[0]));
            On("GET", "docs_testing1/GetDocDownload", 1, c => Download("docs_testing1/" + c[0]));

            // mediclaim portal
            Accounts(M, med, "api/GetRegisterCheck", 7, user: 5, password: 3, (u, id, a) =>
            {
                Fill(u, "Fname Lname", a[0], a[2]);
                u["ID_Increment"] = id;
                var personal = new Row { ["ID_Increment"] = id, ["Stud_Id"] = id.ToString(), ["Total_Amount_Requird"] = 0m };
                details["medpersonal/" + id] = Fill(Fill(Fill(personal, MedPersonalSpec), MedBankSpec), "Fname Mname Lname MobNo Jamat DocumentNo DocumentName", a);
            });
            On("PUT", M + "Personal", 20, c => Update("medpersonal/" + c[19], MedPersonalSpec, c.A[..19]));
            On("PUT", M + "Bank", 7, c => Update("medpersonal/" + c[6], MedBankSpec, c.A[..6]));
            On("GET", M + "GETpersonal", 1, c => Detail("medpersonal/" + c[0]));
            On("POST", M + "Mediclaim", 15, c => Add("mediclaim", "MediclaimID", med.Find(c[8]), ClaimSpec, c.A, Ok, r => Stamp(r, "CreatedDate", "ModifiedDate", "approval")));
            On("GET", M + "GETmediclaim", 1, c => Rows("mediclaim", "StudID", c[0]));
            On("POST", M + "FollowUP", 5, c => Add("followup", "FollowUpID", med.Find(c[4]), "FollowUpName MothlyReqAmt:d FromDate:t ToDate:t StudID:i", c.A, Ok,
                r => Stamp(r, "CreatedDate", "ModifiedDate", "approval")));
            On("GET", M + "GETfolloup", 1, c => Rows("followup", "StudID", c[0]));
            On("POST", M + "Medicine", 5, c => Add("medicine", "MedicineID", med.Find(c[4]), "Dieseas MedicineName Quantity Amount:d StudID:i", c.A, Ok));
            On("GET", M + "GETmedicine", 1, c => Rows("medicine", "StudID", c[0]));
            Documents(M, med, "Trust_Mediclaim/Uploads/");

            // merit portal
            Accounts(R, merit, "api/GetRegisterCheck", 7, user: 5, password: 3, (u, id, a) =>
            {
                Fill(u, "FirstName MiddleName LastName MobileNo JamatName", a);
                u["DocumentName"] = a[6];
            });
            On("POST", R + "api/Merit1", 0, c => Add("merit", "MeritListID", merit.Find(c.Query("UserID")), MeritSpec,
                MeritSpec.Split(' ').Select(f => c.Query(f.Split(':')[0]) ?? "").ToArray(), "Inserted Successfully"));
            On("GET", R + "GetMerit", 1, c => Rows("merit", "UserID", c[0]));
            Documents(R, merit, "MeritList/Uploads/");
        }

        /// <summary>Login, register check, register, profile photo update and photo download of a portal.</summary>
        void Accounts(string prefix, Portal p, string check, int fields, int user, int password, Action<Row, int, string[]> seed)
        {
            On("GET", prefix + "login", 2, c => p.Users.Find(u => (string?)u["username"] == c[0] && (string?)u["password"] == c[1]) is { } found
                ? new[] { found } : Results.Json("Invalid", Json, statusCode: 401));
            On("GET", prefix + check, 0, c => p.Named(c.Query("userId")) == null ? "New" : "Exist");
            On("POST", prefix + "register", fields, c =>
            {
                if (p.Named(c[user]) != null) return "Already Registered";
                var id = p.Users.Count + 1;
                var row = new Row { ["username"] = c[user], ["password"] = c[password], ["userid"] = id, ["Image"] = "" };
                seed(row, id, c.A);
                p.Users.Add(row);
                return "Registeration Done Successfully";
            });
            On("PUT", prefix + "api/UpdateprofilePic", 0, c =>
            {
                var name = c.Str("imageName");
                if (p.Named(c.Str("Username")) is not { } found || string.IsNullOrEmpty(name)) return "User not found";
                files[p.PhotoPath + name] = c.Bytes("databyte");
                found["Image"] = name;
                return Ok;
            });
            On("GET", p.PhotoPath.TrimEnd('/'), 1, c => files.TryGetValue(p.PhotoPath + c[0], out var photo) ? Results.Bytes(photo) : Results.Bytes(Blank, "image/png"));
        }

        /// <summary>Document upload, list and download of the mediclaim and merit portals.</summary>
        void Documents(string prefix, Portal p, string uploads)
        {
            On("POST", prefix + "api/File", 0, c => Add(prefix + "docs", "DocumentID", p.Find(c.Str("FileID")), "UserID:i DocumentName",
                [c.Str("FileID"), c.Str("docname")], "Success", r =>
                {
                    r["FileName"] = $"{r["DocumentID"]}_{Safe(c.Str("FileName"))}";
                    Stamp(r, "CreatedDate", "CreatedBy", "ModifiedBy", "ModifiedDate");
                    files[uploads + r["FileName"]] = c.Bytes("databyte");
                }));
            On("GET", prefix + "GetDoc", 1, c => Rows(prefix + "docs", "UserID", c[0]));
            On("GET", uploads.TrimEnd('/'), 1, c => Download(uploads + c[0]));
        }

        void On(string method, string route, int count, Func<Call, object?> run) => routes[method + " " + route] = (count, run);

        public async Task Handle(HttpContext ctx)
        {
            // Route on the raw path: split on '/', then decode and trim each segment.
            var target = ctx.Features.Get<IHttpRequestFeature>()!.RawTarget;
            var scheme = target.IndexOf("://", StringComparison.Ordinal);
            if (scheme >= 0) target = target.IndexOf('/', scheme + 3) is var slash and >= 0 ? target[slash..] : "/";
            var seg = target.Split('?')[0].Split('/')[1..].Select(s => Uri.UnescapeDataString(s).Trim()).ToArray();
            var n = seg.Length > 2 && seg[1].Equals("api", StringComparison.OrdinalIgnoreCase) ? 3 : Math.Min(seg.Length, 2);
            if (!routes.TryGetValue(ctx.Request.Method + " " + string.Join('/', seg[..n]), out var route))
            {
                ctx.Response.StatusCode = 404;
                return;
            }
            var args = seg[n..];
            if (args.Length == route.Count + 1 && args[^1] == "") args = args[..^1]; // optional trailing slash
            var body = default(JsonElement);
            if (!HttpMethods.IsGet(ctx.Request.Method))
            {
                try { body = (await JsonDocument.ParseAsync(ctx.Request.Body)).RootElement; }
                catch (JsonException) { }
            }
            IResult result;
            lock (gate)
            {
                var answer = args.Length == route.Count ? route.Run(new Call(args, ctx.Request.Query, body)) : Failed;
                result = answer as IResult ?? Results.Text(JsonSerializer.Serialize(answer, Json), "application/json");
            }
            await result.ExecuteAsync(ctx);
        }

        IEnumerable<Bank> Banks(Call c) => data.Banks.Where(b => b.BankName == c[0] && (c.A.Length < 2 || b.City == c[1]) && (c.A.Length < 3 || b.Branch == c[2]));

        object Update(string key, string spec, string[] values)
        {
            if (!details.TryGetValue(key, out var row)) return Failed;
            Fill(row, spec, values);
            return Ok;
        }

        Row[] Detail(string key) => details.TryGetValue(key, out var row) ? [row] : [];

        List<Row> Table(string name) => tables.TryGetValue(name, out var rows) ? rows : tables[name] = new();

        List<Row> Rows(string table, string key, string id) => Table(table).Where(r => Convert.ToString(r[key], CultureInfo.InvariantCulture) == id).ToList();

        object Add(string table, string idField, Row? owner, string spec, string?[] values, string ok, Action<Row>? more = null)
        {
            if (owner == null) return Failed;
            var rows = Table(table);
            var row = Fill(new Row { [idField] = rows.Count + 1 }, spec, values);
            more?.Invoke(row);
            rows.Add(row);
            return ok;
        }

        object Download(string path) => files.TryGetValue(path, out var bytes) ? Results.Bytes(bytes) : Results.NotFound();

        /// <summary>Sets the fields of spec from values in order; missing values give the type's default, an empty text null (as ASP.NET binds it).</summary>
        static Row Fill(Row row, string spec, params string?[] values)
        {
            var fields = spec.Split(' ');
            for (var i = 0; i < fields.Length; i++)
            {
                var name = fields[i].Split(':');
                var value = i < values.Length ? values[i] : null;
                row[name[0]] = name.Length == 1 ? (value == "" ? null : value) : name[1] switch
                {
                    "i" => (int)Number(value),
                    "d" => Number(value),
                    "m" => (decimal)Number(value),
                    _ => value == null ? null : (DateTime.TryParseExact(value, "MM-dd-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d)
                        ? d : DateTime.MinValue).ToString(Iso, CultureInfo.InvariantCulture),
                };
            }
            return row;
        }

        static double Number(string? s) =>
            double.TryParse(s?.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) && double.IsFinite(d) ? d : 0;

        /// <summary>The first field gets the current time, the others null.</summary>
        static void Stamp(Row row, string created, params string[] empty)
        {
            row[created] = DateTime.Now.ToString(Iso, CultureInfo.InvariantCulture);
            foreach (var field in empty) row[field] = null;
        }

        static string Safe(object? name) => Regex.Replace(name?.ToString() ?? "", "[^A-Za-z0-9._-]", "_");
    }
}
