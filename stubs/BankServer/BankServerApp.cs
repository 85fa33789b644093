// Stand-in for the bank's web service (Galridex WBS): builds the server, the JWT of /Galridex/authenticate,
// the bearer check, the customer check and the GalridexWBSReturn wrapper every route answers in.
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text.Json;
using Microsoft.IdentityModel.Tokens;

namespace BankServer;

/// <summary>A request as the routes see it: query (names case-insensitive), body, and the checked customer.</summary>
public class Req(HttpContext ctx, Bank bank, string body)
{
    public HttpContext Ctx = ctx;
    public Bank B = bank;
    public string Body = body;
    public Customer C;
    public bool Has(string n) => !string.IsNullOrWhiteSpace(Ctx.Request.Query[n]);
    public string Q(string n) => Bank.En(Ctx.Request.Query[n].ToString()).Trim();
    public long L(string n) => long.TryParse(Bank.Digits(Q(n)) == "" ? "x" : Q(n), out var v) ? v : throw new Refuse($"مقدار {n} صحیح نمی باشد");
    public Guid G(string n) => Guid.TryParse(Q(n), out var g) ? g : Guid.Empty;
    public bool Flag(string n) => bool.TryParse(Q(n), out var v) && v;
    public T BodyAs<T>() where T : new()
    {
        try { return string.IsNullOrWhiteSpace(Body) ? new T() : JsonSerializer.Deserialize<T>(Body, Bank.Js) ?? new T(); }
        catch (JsonException) { throw new Refuse("بدنه درخواست صحیح نمی باشد"); }
    }
}

public static class BankServerApp
{
    /// <summary>The bank of the last app built (state, Outbox of SMS); BankOf(app) for a given app.</summary>
    public static Bank Bank { get; private set; }
    public static Bank BankOf(WebApplication app) => app.Services.GetRequiredService<Bank>();
    /// <summary>The address the started app listens on (after StartAsync; useful with port 0).</summary>
    public static string Address(WebApplication app) => app.Urls.First();

    /// <summary>Command line: --urls http://127.0.0.1:PORT [--data FILE]; env BANKSERVER_URLS / BANKSERVER_DATA.</summary>
    public static WebApplication Build(string[] args)
    {
        string Arg(string name) { int i = Array.IndexOf(args, name); return i >= 0 && i + 1 < args.Length ? args[i + 1] : null; }
        var url = Arg("--urls") ?? Environment.GetEnvironmentVariable("BANKSERVER_URLS") ?? "http://127.0.0.1:5080";
        var data = Arg("--data") ?? Environment.GetEnvironmentVariable("BANKSERVER_DATA") ?? Path.Combine(AppContext.BaseDirectory, "bankdata.json");
        return Build(url, data);
    }

    /// <summary>Builds (does not start) the bank on url, which must be on 127.0.0.1, with a bank loaded from dataFile and
    /// written back to it after each request that changed it.</summary>
    public static WebApplication Build(string url, string dataFile)
    {
        var u = new Uri(url);
        if (u.Host != "127.0.0.1" && u.Host != "localhost") throw new ArgumentException("The bank stand-in listens on 127.0.0.1 only: " + url);
        var b = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
        b.WebHost.UseUrls($"http://127.0.0.1:{u.Port}");
        b.Logging.ClearProviders();
        var bank = new Bank(dataFile);
        b.Services.AddSingleton(bank);
        var app = b.Build();
        app.Use(async (ctx, next) => { await next(); bank.Save(); });
        Bank = bank;
        Routes.Galridex(app, bank);
        Routes.Account(app, bank);
        Routes.Card(app, bank);
        Routes.Loan(app, bank);
        return app;
    }

    // ---------- JWT ----------
    static TokenValidationParameters Params(Bank bank) => new()
    {
        ValidIssuer = "GalridexWBS", ValidAudience = "SolvoVia", IssuerSigningKey = new SymmetricSecurityKey(bank.JwtKey), ClockSkew = TimeSpan.FromSeconds(5),
    };
    public static string Jwt(Bank bank, params Claim[] claims)
    {
        var now = DateTime.UtcNow;
        var h = new JwtSecurityTokenHandler();
        return h.WriteToken(h.CreateJwtSecurityToken("GalridexWBS", "SolvoVia", new ClaimsIdentity(claims), now, now.AddMinutes(bank.S.JwtMinutes), now,
            new SigningCredentials(new SymmetricSecurityKey(bank.JwtKey), SecurityAlgorithms.HmacSha256)));
    }
    public static bool BearerOk(Bank bank, HttpContext ctx)
    {
        var a = ctx.Request.Headers.Authorization.ToString();
        if (!a.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)) return false;
        try { new JwtSecurityTokenHandler().ValidateToken(a[7..].Trim(), Params(bank), out _); return true; }
        catch (Exception) { return false; }
    }

    // ---------- answers ----------
    public static IResult Json(object o) => Results.Text(JsonSerializer.Serialize(o, Bank.Js), "application/json; charset=utf-8");
    /// <summary>Booleans, numbers and plain strings go into result as they are; objects and lists as a JSON string.</summary>
    static IResult Wrap(bool ok, string message, int code, object v) =>
        Json(new { issuccess = ok, message, Rscode = code, result = v is null or string or bool or int or long or double ? v : JsonSerializer.Serialize(v, Bank.Js) });

    /// <summary>A wrapper route: bearer (401 without), customer (UserName, Md5Password, DeviceHashID), CustomerCode = caller
    /// unless anyCustomerCode; a Refuse answers issuccess=false with result = its Result or fail.</summary>
    public static void Api(this WebApplication app, Bank bank, string path, object fail, Func<Req, object> h, bool anyCustomerCode = false) =>
        app.MapPost(path, async (HttpContext ctx) =>
        {
            if (!BearerOk(bank, ctx)) return Results.StatusCode(401);
            var body = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
            lock (bank)
            {
                var r = new Req(ctx, bank, body);
                try
                {
                    r.C = bank.Login(r.Q("UserName"), r.Q("Md5Password"), r.Q("DeviceHashID"));
                    if (!anyCustomerCode && r.Has("CustomerCode") && r.L("CustomerCode") != r.C.Code) throw new Refuse("کد مشتری با کاربر یکی نیست");
                    return Wrap(true, "عملیات با موفقیت انجام شد", 0, h(r));
                }
                catch (Refuse e)
                {
                    Console.WriteLine($"[bank] {path}: {e.Message}");
                    return Wrap(false, e.Message, 1, e.Result ?? fail);
                }
            }
        });

    /// <summary>A route with its own answer shape (raw JSON, bytes, text). login: check the customer first.
    /// A Refuse answers 400 with its message (the client then returns its default).</summary>
    public static void Raw(this WebApplication app, Bank bank, string path, bool bearer, bool login, Func<Req, IResult> h) =>
        app.MapPost(path, async (HttpContext ctx) =>
        {
            if (bearer && !BearerOk(bank, ctx)) return Results.StatusCode(401);
            var body = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
            lock (bank)
            {
                var r = new Req(ctx, bank, body);
                try
                {
                    if (login) r.C = bank.Login(r.Q("UserName"), r.Q("Md5Password"), r.Q("DeviceHashID"));
                    return h(r);
                }
                catch (Refuse e)
                {
                    Console.WriteLine($"[bank] {path}: {e.Message}");
                    return Results.Text(e.Message, "text/plain; charset=utf-8", statusCode: 400);
                }
            }
        });
}
