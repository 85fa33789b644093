// Stand-in for the bank's web service (Galridex WBS): /Galridex/* (app token, registration, login, menu,
// version, avatar, welcome SMS, gateways) and the payment gateway page /ipg/pay/{RequestCode}.
using System.Globalization;
using System.Net;
using System.Security.Claims;
using System.Text.Json;

namespace BankServer;

public static partial class Routes
{
    class AuthBody { public string Username, Password, DeviceHashID; }
    class RegBody { public long CustomerNatiobalCode; public string CustomerMobile, HashDeviceID; }

    static IResult Wrapped(object result) => BankServerApp.Json(new { issuccess = true, message = "", Rscode = 0, result });

    public static void Galridex(WebApplication app, Bank bank)
    {
        app.Raw(bank, "/Galridex/authenticate", false, false, r =>
        {
            var a = r.BodyAs<AuthBody>();
            bool ok = a.Username == bank.S.WbsUsername && a.Password == bank.S.WbsPassword;
            return BankServerApp.Json(new
            {
                Success = ok, Token = ok ? BankServerApp.Jwt(bank, new Claim("name", a.Username), new Claim("device", a.DeviceHashID ?? "")) : null,
                Message = ok ? "" : "نام کاربری یا رمز وب سرویس اشتباه است",
            });
        });
        app.Raw(bank, "/Galridex/CheckMobileLRegistered", false, false, r =>
            Wrapped(r.Q("DeviceHashID") != "" && bank.Data.Customers.Any(c => c.Devices.Contains(r.Q("DeviceHashID")))));
        app.Raw(bank, "/Galridex/GetMobileLastVersion", false, false, r =>
            Results.Text(bank.S.LastVersion.ToString(CultureInfo.InvariantCulture), "application/json"));
        app.Raw(bank, "/Galridex/GetMesageInfo", false, false, r =>
        {
            bool old = Version.TryParse(r.Q("APPVersion"), out var v) && Version.TryParse(bank.S.LastVersion.ToString("0.0##", CultureInfo.InvariantCulture), out var last) && v < last;
            return BankServerApp.Json(old ? bank.S.UpdateMessage : bank.S.VersionMessage);
        });
        app.Raw(bank, "/Galridex/MobileMenuBeforLogin", false, false, r => BankServerApp.Json(bank.Data.Menu));

        object Reg(bool ok, string err, bool enabled, bool active, bool hasCode, Guid? id = null, Customer c = null) => new
        {
            IsSuccess = ok, ErrorMessage = err, UserEnables = enabled, MobileActive = active, HaveNationalCode = hasCode,
            SMSSenderNumber = bank.S.SmsSender, RequestID = id?.ToString(), UserName = c?.UserName, CustomerCode = c?.Code, CustomerName = c?.Name,
        };
        app.Raw(bank, "/Galridex/Register/MobileRegisterRequest", false, false, r =>
        {
            var q = r.BodyAs<RegBody>();
            var c = bank.Data.Customers.FirstOrDefault(x => long.TryParse(x.NationalCode, out var n) && n == q.CustomerNatiobalCode);
            object a = c == null ? Reg(false, "کد ملی در سامانه بانک ثبت نشده است", false, false, false)
                : Bank.Mobile(q.CustomerMobile) != c.Mobile ? Reg(false, "شماره همراه با کد ملی مطابقت ندارد", c.Enabled, false, true)
                : !c.Enabled ? Reg(false, "کاربر غیرفعال است", false, c.MobileActive, true)
                : !c.MobileActive ? Reg(false, "سرویس همراه بانک برای این شماره فعال نیست", true, false, true)
                : string.IsNullOrWhiteSpace(q.HashDeviceID) ? Reg(false, "شناسه دستگاه ارسال نشده است", true, true, true) : null;
            if (a != null) return BankServerApp.Json(a);
            var o = new Otp { Code = Guid.NewGuid(), Pin = Bank.Pin(6), Customer = c.Code, Device = q.HashDeviceID, At = DateTime.Now };
            bank.Registrations[o.Code] = o;
            bank.Sms(c.Mobile, $"رمز یکبارمصرف {o.Pin} برای فعالسازی همراه بانک {bank.S.BankName}");
            return BankServerApp.Json(Reg(true, "", true, true, true, o.Code));
        });
        app.Raw(bank, "/Galridex/Register/MobileRegisterCheckToken", false, false, r =>
        {
            if (!Guid.TryParse(r.Q("RequestID"), out var id) || !bank.Registrations.TryGetValue(id, out var o) || o.Used || o.Device != r.Q("DeviceHashID"))
                return BankServerApp.Json(Reg(false, "درخواست فعالسازی یافت نشد", true, true, true));
            if ((DateTime.Now - o.At).TotalSeconds > bank.S.TokenSeconds) { o.Used = true; return BankServerApp.Json(Reg(false, "رمز یکبار مصرف منقضی شده است", true, true, true, id)); }
            if (o.Pin != Bank.Digits(r.Q("Token"))) { if (++o.Tries >= 3) o.Used = true; return BankServerApp.Json(Reg(false, "رمز یکبار مصرف صحیح نمی باشد", true, true, true, id)); }
            o.Used = true;
            var c = bank.CustomerOf(o.Customer);
            if (!c.Devices.Contains(o.Device)) c.Devices.Add(o.Device);
            return BankServerApp.Json(Reg(true, "", true, true, true, id, c));
        });
        app.Raw(bank, "/Galridex/MobileAuthenticate", true, false, r =>
        {
            Customer c;
            try { c = bank.Login(r.Q("UserName"), r.Q("Md5Password"), r.Q("DeviceHashID")); }
            catch (Refuse e) { return BankServerApp.Json(new { Success = false, Token = (string)null, Message = e.Message }); }
            if (c.WelcomeSms) bank.Sms(c.Mobile, $"{c.Name} عزیز، ورود شما به همراه بانک {bank.S.BankName} در {Bank.PDate(DateTime.Now)} ساعت {Bank.PTime(DateTime.Now)} انجام شد");
            return BankServerApp.Json(new
            {
                Success = true, Token = BankServerApp.Jwt(bank, new Claim("name", c.UserName), new Claim("customer", c.Code.ToString())), Message = "",
                CustomerCode = c.Code, CustomerName = c.Name, NationalCode = c.NationalCode, Mobile = c.Mobile, ShowWelcomeMessage = c.WelcomeSms,
            });
        });
        app.Api(bank, "/Galridex/GetPersonImage", null, r => new { fileContents = Convert.ToBase64String(Reports.Avatar(r.C)) });
        app.Api(bank, "/Galridex/DeactiveMobileWelComeSMS", false, r => { r.C.WelcomeSms = r.Flag("Active"); return true; });
        app.Api(bank, "/Galridex/GetIPG", "[]", r => bank.Data.Gateways.Where(g => g.Active).ToList());

        // The gateway page that the app opens in the browser: Config.PaymetURl + "/ipg/pay/" + RequestCode.
        app.MapGet("/ipg/pay/{code}", (string code) =>
        {
            lock (bank)
            {
                if (Ipg(bank, code) is not { } o) return Results.Content("<html><body dir='rtl'>درخواست پرداخت یافت نشد</body></html>", "text/html; charset=utf-8", null, 404);
                var g = bank.Data.Gateways.FirstOrDefault(x => x.UidIpg == o.Ipg);
                var what = o.Kind == Kind.IpgLoan ? $"پرداخت قسط وام {bank.Loan(long.Parse(Bank.Digits(o.Dest)))?.Name} ({o.Dest})" : $"واریز به حساب {o.Dest}";
                var state = o.Used ? "<p>این درخواست قبلا رسیدگی شده است.</p>" :
                    $"<form method='post' action='/ipg/pay/{o.Code}/confirm?ok=true'><button>پرداخت</button></form><form method='post' action='/ipg/pay/{o.Code}/confirm?ok=false'><button>انصراف</button></form>";
                return Results.Content($"<html><head><meta charset='utf-8'><title>{WebUtility.HtmlEncode(g?.Title)}</title></head><body dir='rtl'><h3>{WebUtility.HtmlEncode(g?.Title)}</h3>" +
                    $"<p>{WebUtility.HtmlEncode(what)}</p><p>مبلغ: {Bank.N(o.Price)} ریال</p><p>کد درخواست: {o.Code}</p>{state}</body></html>", "text/html; charset=utf-8");
            }
        });
        app.MapMethods("/ipg/pay/{code}/confirm", new[] { "GET", "POST" }, (string code, bool? ok) =>
        {
            lock (bank)
            {
                if (Ipg(bank, code) is not { } o) return Results.Text("درخواست پرداخت یافت نشد", "text/plain; charset=utf-8", statusCode: 404);
                if (!o.Used) SettleIpg(bank, o, ok == true);
                return Results.Text($"solvovia://ipg?FinatialPaymentID={o.Code}", "text/plain; charset=utf-8");
            }
        });
    }

    static Otp Ipg(Bank bank, string code) =>
        Guid.TryParse(code, out var g) && bank.Otps.TryGetValue(g, out var o) && (o.Kind == Kind.IpgLoan || o.Kind == Kind.IpgDeposit) ? o : null;

    /// <summary>Pays (loan installments or a deposit to the account) or cancels an IPG request; the log row keeps the outcome.</summary>
    static void SettleIpg(Bank bank, Otp o, bool ok)
    {
        var row = bank.LogOf(o);
        row.IpgconfirmDate = DateTime.Now;
        row.Ipgconfirm = ok;
        o.Used = true;
        if (!ok) { Console.WriteLine($"[bank] IPG {o.Code}: cancelled"); return; }
        row.IpgOrderid = bank.S.LastRahgiri + 1;
        row.IpgRefid = Bank.Pin(12);
        try
        {
            var g = bank.Data.Gateways.First(x => x.UidIpg == o.Ipg);
            var sanad = bank.NewSanad();
            if (o.Kind == Kind.IpgLoan)
            {
                var l = bank.Loan(long.Parse(Bank.Digits(o.Dest))) ?? throw new Refuse("وام یافت نشد");
                bank.PayLoan(l, o.Price);
                bank.Complete(o, Kind.IpgLoan, sanad, o.Price, 0, l.Id.ToString(), l.Name, $"پرداخت قسط وام {l.Id} از {g.Title}");
            }
            else
            {
                var a = bank.Account(o.Dest) ?? bank.Account(o.Source) ?? throw new Refuse("حساب یافت نشد");
                bank.Post(a, 0, o.Price, $"واریز از {g.Title} - شماره پیگیری {row.IpgRefid}", sanad);
                bank.Complete(o, Kind.IpgDeposit, sanad, o.Price, 0, a.Id.ToString(), bank.CustomerOf(a.CustomerCode)?.Name, $"واریز به حساب {a.Id} از {g.Title}");
            }
        }
        catch (Refuse e) { Console.WriteLine($"[bank] IPG {o.Code}: {e.Message}"); }
    }
}
