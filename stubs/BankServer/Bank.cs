// Stand-in for the bank's web service (Galridex WBS): the bank itself, kept in memory, loaded from the
// data file (bankdata.json) and written back to it after each change: customers, accounts and their
// statements, cards, loans, bills, favourites, gateways, the transfer log, the one-time codes and the SMS
// centre (console line + Outbox).
using System.Globalization;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace BankServer;

public class Settings
{
    public string WbsUsername, WbsPassword, BankCode = "099", BankName, SmsSender, VersionMessage, UpdateMessage;
    public double LastVersion = 1.0;
    public int JwtMinutes = 60, TokenSeconds = 300;
    public bool CheckDevice = true;
    public long CardToCardDailyLimit, PayaMax = 1_000_000_000, LastSanad = 7_300_000, LastRahgiri = 5_500_000;
}
public class Customer
{
    public long Code;
    public string UserName, Md5Password, NationalCode, Mobile, FirstName, LastName;
    public bool Enabled = true, MobileActive = true, WelcomeSms = true;
    public List<string> Devices = new();
    public string Name => FirstName + " " + LastName;
}
public class Row
{
    public long Id, Bardasht, Variz, Mandeh, SanadId, Rahgiri;
    public double HoursAgo;
    public DateTime At;
    public string Description;
}
public class Account
{
    public long Id, CustomerCode, Balance, Blocked, DailyTransferLimit, DailyShebaLimit, DailyCardLimit;
    public int Type, Status = 1;
    public string TypeName, Title, Sheba;
    public List<Row> Rows = new();
    public string StatusName => Status switch { 1 => "فعال", 2 => "مسدود", _ => "بسته" };
}
public class Card
{
    public string Number, ExpDate, Cvv2, BlockReasonName;
    public long AccountId;
    public int Status = 1, BlockReason;
}
public class Ghest
{
    public int No;
    public DateTime Due;
    public long Price, Paid;
    public DateTime? PaidAt;
    public long Remain => Price - Paid;
}
public class Loan
{
    public long Id, CustomerCode, TotalPrice;
    public int Type, InstallmentCount, FirstDueMonthOffset, PaidCount;
    public double PaidHoursAgo;
    public string Name, Guarantor, Introducer, BlockedName, OwningType;
    public DateTime PaidOn;
    public List<Ghest> Installments = new();
}
public class Bill
{
    public string BillId, PaymentId, Type, Name;
    public long Amount;
    public bool Paid;
    public double PaidHoursAgo;
    public DateTime? PaidAt;
}
public class Favorite { public Guid UidFavoritBankAccount; public long CustomerCode; public string DefinitionAccount, Description; public Guid FavoritAccountTypeCode; }
public class Gateway { public Guid UidIpg; public int IpgID; public string Title, UrlBankImg = "", GroupKey = "ipg"; public bool AutoSelect, Active = true; public long? MinPriceTransfer, MaxPriceTransfer; }
public class MenuItem { public string KeyCaption; public bool Active; }
public class BankInfo { public string Code, Name, Bin; }
public class OtherCard { public string Number, HolderName; }
public class OtherSheba { public string Sheba, Name, Family; }
/// <summary>One row of TblMobileTransferLog, as the app reads it.</summary>
public class LogRow
{
    public long Id;
    public Guid? UidMobileTransferLog, UserCode, MobileRegisteredDeviceCode, TokenTypeCode, MobileTransferTokenCode, Ipgcode;
    public DateTime? RequestDate, IpgconfirmDate, IpconfirmDate, BankDbconfirmDate;
    public string SourceId, DestinationId, Description, IpgRefid, DestinationName;
    public short? SourceType;
    public long? Price, SanadId, IpgOrderid, CustomerCode;
    public bool? FromIpg, Ipgconfirm, BankDbconfirm;
    public int? Charge;
    [System.Text.Json.Serialization.JsonIgnore(Condition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingDefault)]
    public double HoursAgo;
}
public class BankData
{
    public Settings Settings = new();
    public List<Customer> Customers = new();
    public List<Account> Accounts = new();
    public List<Card> Cards = new();
    public List<Loan> Loans = new();
    public List<Bill> Bills = new();
    public List<Favorite> Favorites = new();
    public List<Gateway> Gateways = new();
    public List<MenuItem> Menu = new();
    public List<BankInfo> Banks = new();
    public List<OtherCard> OtherCards = new();
    public List<OtherSheba> OtherShebas = new();
    public List<LogRow> TransferLog = new();
}
/// <summary>A one-time code asked for by GetTransferToken / GetChangeProfileToken / mobile registration.</summary>
public class Otp
{
    public Guid Code, Kind, Ipg;
    public string Pin, Source, Dest, Desc, Device;
    public long Customer, Price;
    public short SourceType;
    public DateTime At;
    public bool Used, Profile;
    public int Tries;
}
public record SmsMessage(string Mobile, string Text, DateTime Time);
/// <summary>A refusal: the route answers issuccess=false with this message.</summary>
public class Refuse(string message, object result = null) : Exception(message) { public object Result = result; }

public static class Kind
{
    public static readonly Guid Local = new("41F0A68E-6457-4C18-A1F5-F1FEEF67645F"), Card = new("F211A3E7-7DB7-4420-8330-CA6128BD8EF8"),
        HesabToCard = new("D93DFB91-9498-43EB-876C-7A5BF8024AFA"), Sheba = new("63ADCA16-8F74-4C11-8461-B049282F2538"),
        Loan = new("E9B8084F-E590-4F34-8F43-7EBE0885CF3F"), IpgLoan = new("645C8FCF-818B-498F-82B9-E6035F9EAC10"),
        IpgDeposit = new("9052E744-471E-4CC4-8D77-8AB1C678F16B"), Bill = new("F7F8C8BB-EB4D-4463-96FA-6C38AE214C25"),
        CardBlock = new("A7EEF25F-29C1-459C-A6E3-D85AE96358BB"),
        FavCard = new("4922029A-F129-457A-A6C1-F05CE3EE5FCE"), FavHesab = new("5BB1FA6A-0570-47ED-B9CB-DE0516C55450"), FavSheba = new("C36BBE19-D755-40E1-8EB8-0A48D9D199B9");
    public static readonly Guid[] Transfers = { Local, Card, HesabToCard, Sheba, Loan, IpgLoan, IpgDeposit, Bill };
    public static string Title(Guid k) =>
        k == Local ? "انتقال وجه حساب به حساب" : k == Card ? "انتقال کارت به کارت" : k == HesabToCard ? "انتقال حساب به کارت" :
        k == Sheba ? "انتقال شبا" : k == Loan ? "پرداخت قسط وام" : k == IpgLoan ? "پرداخت قسط از درگاه" :
        k == IpgDeposit ? "واریز به حساب از درگاه" : k == Bill ? "پرداخت قبض" : k == CardBlock ? "مسدودسازی کارت" : "تراکنش";
}

public class Bank
{
    public static readonly JsonSerializerOptions Js = new()
    {
        IncludeFields = true, PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip,
        Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowReadingFromString,
    };
    static readonly PersianCalendar Pc = new();

    public BankData Data { get; }
    public Settings S => Data.Settings;
    /// <summary>Every SMS the bank sent (also printed as "SMS to 09...: text").</summary>
    public List<SmsMessage> Outbox { get; } = new();
    public Dictionary<Guid, Otp> Otps { get; } = new();
    public Dictionary<Guid, Otp> Registrations { get; } = new();
    public Dictionary<Guid, (string Src, string Dest, string Verify, string Access, DateTime At)> CardInquiries { get; } = new();
    public byte[] JwtKey { get; } = System.Security.Cryptography.RandomNumberGenerator.GetBytes(32);
    long rowSeq;
    readonly string dataFile;
    string saved;

    /// <summary>Loads the data file: the seeded one (times as HoursAgo, installments from their count) or one
    /// that an earlier run wrote back (times and installments as they were).</summary>
    public Bank(string dataFile)
    {
        this.dataFile = dataFile;
        Data = JsonSerializer.Deserialize<BankData>(File.ReadAllText(dataFile), Js);
        var now = DateTime.Now;
        foreach (var a in Data.Accounts)
        {
            // The data file gives the present balance; each seeded row's Mandeh is worked out from it.
            foreach (var r in a.Rows) if (r.At == default) r.At = now.AddHours(-r.HoursAgo);
            a.Rows = a.Rows.OrderBy(r => r.At).ToList();
            long m = a.Balance - a.Rows.Sum(r => r.Variz - r.Bardasht);
            foreach (var r in a.Rows)
            {
                r.Id = ++rowSeq;
                r.Mandeh = m += r.Variz - r.Bardasht;
                if (r.SanadId == 0) r.SanadId = ++S.LastSanad;
                if (r.Rahgiri == 0) r.Rahgiri = ++S.LastRahgiri;
            }
        }
        foreach (var l in Data.Loans)
        {
            if (l.PaidOn == default) l.PaidOn = now.AddHours(-l.PaidHoursAgo);
            if (l.Installments.Count > 0) continue;
            var first = Pc.AddMonths(DateTime.Today, l.FirstDueMonthOffset);
            for (int i = 0; i < l.InstallmentCount; i++)
            {
                long p = l.TotalPrice / l.InstallmentCount + (i == l.InstallmentCount - 1 ? l.TotalPrice % l.InstallmentCount : 0);
                var due = Pc.AddMonths(first, i);
                l.Installments.Add(new Ghest { No = i + 1, Due = due, Price = p, Paid = i < l.PaidCount ? p : 0, PaidAt = i < l.PaidCount ? due.AddDays(-2) : null });
            }
        }
        foreach (var b in Data.Bills.Where(b => b.Paid)) b.PaidAt ??= now.AddHours(-b.PaidHoursAgo);
        foreach (var g in Data.TransferLog)
        {
            if (g.RequestDate == null) g.RequestDate = g.BankDbconfirmDate = now.AddHours(-g.HoursAgo);
            g.HoursAgo = 0;
            g.UidMobileTransferLog ??= Guid.NewGuid();
            g.MobileTransferTokenCode ??= Guid.NewGuid();
        }
        saved = JsonSerializer.Serialize(Data, Js);
    }

    /// <summary>Writes the data back to its file when it changed, so that the next start goes on from there.</summary>
    public void Save()
    {
        lock (this)
        {
            var json = JsonSerializer.Serialize(Data, Js);
            if (json == saved) return;
            File.WriteAllText(dataFile, json);
            saved = json;
        }
    }

    // ---------- text and number helpers ----------
    public static string En(string s) => s == null ? null : new string(s.Select(ch =>
        ch >= '۰' && ch <= '۹' ? (char)('0' + ch - '۰') : ch >= '٠' && ch <= '٩' ? (char)('0' + ch - '٠') : ch).ToArray());
    public static string Digits(string s) => s == null ? "" : new string(En(s).Where(char.IsAsciiDigit).ToArray());
    public static string PDate(DateTime d) => $"{Pc.GetYear(d):0000}/{Pc.GetMonth(d):00}/{Pc.GetDayOfMonth(d):00}";
    public static string PTime(DateTime d) => d.ToString("HH:mm", CultureInfo.InvariantCulture);
    public static string N(long v) => v.ToString("#,0", CultureInfo.InvariantCulture);
    /// <summary>Reads yyyy/MM/dd (Persian when the year is below 1700, else Gregorian), also yyyyMMdd and with '-'.</summary>
    public static DateTime? ParseDate(string s)
    {
        s = En(s ?? "").Trim().Split(' ', 'T')[0];
        var p = Regex.IsMatch(s, @"^\d{8}$") ? new[] { s[..4], s[4..6], s[6..] } : Regex.Split(s, @"\D+").Where(x => x != "").ToArray();
        if (p.Length != 3 || !int.TryParse(p[0], out var y) || !int.TryParse(p[1], out var m) || !int.TryParse(p[2], out var d)) return null;
        try { return y < 1700 ? Pc.ToDateTime(y, m, d, 0, 0, 0, 0) : new DateTime(y, m, d); } catch { return null; }
    }
    public static bool Luhn(string n) => Regex.IsMatch(n ?? "", @"^\d{16}$") &&
        n.Reverse().Select((c, i) => { int x = c - '0'; if (i % 2 == 1) { x *= 2; if (x > 9) x -= 9; } return x; }).Sum() % 10 == 0;
    /// <summary>IR + 24 digits passing the ISO 13616 mod-97 check.</summary>
    public static bool ShebaOk(string s)
    {
        s = (s ?? "").Replace(" ", "").ToUpperInvariant();
        if (!Regex.IsMatch(s, @"^IR\d{24}$")) return false;
        var n = s[4..] + "1827" + s[2..4];
        int r = 0; foreach (var c in n) r = (r * 10 + (c - '0')) % 97;
        return r == 1;
    }
    public static string Mobile(string m) { var d = Digits(m); return d.Length >= 10 ? "0" + d[^10..] : d; }

    // ---------- look-ups ----------
    public Customer CustomerOf(long code) => Data.Customers.FirstOrDefault(c => c.Code == code);
    public Account Account(string id) => long.TryParse(Digits(id), out var v) && Digits(id) != "" ? Data.Accounts.FirstOrDefault(a => a.Id == v) : null;
    public Account Account(long id) => Data.Accounts.FirstOrDefault(a => a.Id == id);
    public Card Card(string number) { var d = Digits(number); return Data.Cards.FirstOrDefault(c => c.Number == d); }
    public Loan Loan(long id) => Data.Loans.FirstOrDefault(l => l.Id == id);
    public Account AccountBySheba(string sheba) => Data.Accounts.FirstOrDefault(a => string.Equals(a.Sheba, sheba?.Replace(" ", ""), StringComparison.OrdinalIgnoreCase));
    public BankInfo BankByCard(string card) => Data.Banks.FirstOrDefault(b => Digits(card).StartsWith(b.Bin));
    public BankInfo BankBySheba(string sheba) { var d = Digits(sheba); return d.Length == 24 ? Data.Banks.FirstOrDefault(b => b.Code == d[2..5]) : null; }
    public Account OwnAccount(Customer c, string id)
    {
        var a = Account(id);
        if (a == null || a.CustomerCode != c.Code) throw new Refuse("شماره حساب مبدا صحیح نمی باشد");
        return a;
    }
    public Card OwnCard(Customer c, string number, bool active = true)
    {
        var k = Card(number);
        if (k == null || Account(k.AccountId)?.CustomerCode != c.Code) throw new Refuse("شماره کارت صحیح نمی باشد");
        if (active && k.Status != 1) throw new Refuse("کارت مسدود است: " + k.BlockReasonName);
        return k;
    }
    /// <summary>Holder name of a card held here or listed among the other banks' cards; null when unknown.</summary>
    public string CardHolder(string number)
    {
        var d = Digits(number);
        if (!Luhn(d)) return null;
        var k = Card(d);
        if (k != null) return k.Status == 1 ? CustomerOf(Account(k.AccountId).CustomerCode).Name : null;
        return Data.OtherCards.FirstOrDefault(o => o.Number == d)?.HolderName;
    }

    // ---------- customers ----------
    public Customer Login(string user, string md5, string device)
    {
        var c = Data.Customers.FirstOrDefault(x => string.Equals(x.UserName, user?.Trim(), StringComparison.OrdinalIgnoreCase));
        if (c == null || !string.Equals(c.Md5Password, md5?.Trim(), StringComparison.OrdinalIgnoreCase)) throw new Refuse("نام کاربری و یا کلمه عبور اشتباه است");
        if (!c.Enabled) throw new Refuse("کاربر غیرفعال است");
        if (S.CheckDevice && !c.Devices.Contains(device ?? "")) throw new Refuse("این دستگاه برای کاربر ثبت نشده است");
        return c;
    }

    // ---------- SMS centre and one-time codes ----------
    public void Sms(string mobile, string text)
    {
        var m = new SmsMessage(mobile, text, DateTime.Now);
        Outbox.Add(m);
        Console.WriteLine($"SMS to {mobile}: {text}");
    }
    /// <summary>The first run of digits of the last SMS sent to this mobile (what the phone auto-fills).</summary>
    public string LastSmsCode(string mobile) { lock (this) return Outbox.LastOrDefault(m => m.Mobile == Mobile(mobile)) is { } m ? Regex.Match(En(m.Text), @"\d+").Value : null; }
    public static string Pin(int n) => string.Concat(Enumerable.Range(0, n).Select(_ => System.Security.Cryptography.RandomNumberGenerator.GetInt32(10)));

    /// <summary>Card-block codes have 5 digits (the block page's code field takes 5), the others 6.</summary>
    public Otp Issue(Customer c, Guid kind, string source, short stype, long price, string dest, string desc, Guid ipg, bool profile = false)
    {
        var o = new Otp { Code = Guid.NewGuid(), Pin = Pin(kind == Kind.CardBlock ? 5 : 6), Customer = c.Code, Kind = kind, Source = source ?? "", SourceType = stype, Price = price, Dest = dest ?? "", Desc = desc, Ipg = ipg, At = DateTime.Now, Profile = profile };
        Otps[o.Code] = o;
        if (!profile)
            Data.TransferLog.Add(new LogRow
            {
                Id = Data.TransferLog.Count == 0 ? 1 : Data.TransferLog.Max(r => r.Id) + 1, UidMobileTransferLog = Guid.NewGuid(), TokenTypeCode = kind,
                MobileTransferTokenCode = o.Code, RequestDate = o.At, SourceId = o.Source, SourceType = stype, DestinationId = o.Dest, Description = desc,
                Price = price, FromIpg = ipg != Guid.Empty, Ipgcode = ipg == Guid.Empty ? null : ipg, CustomerCode = c.Code, BankDbconfirm = false,
            });
        var what = profile ? "تغییر رمز عبور" : Kind.Title(kind);
        Sms(c.Mobile, $"رمز یکبارمصرف {o.Pin} برای {what}" + (price > 0 ? $" به مبلغ {N(price)} ریال" : "") + $" - بانک {S.BankName}");
        return o;
    }
    /// <summary>Checks a one-time code against its request; the caller marks it used when the work is done.</summary>
    public Otp Check(Customer c, string requestCode, string pin, Guid[] kinds, string source = null, long? price = null, bool profile = false)
    {
        if (!Guid.TryParse(requestCode, out var g) || !Otps.TryGetValue(g, out var o) || o.Customer != c.Code || o.Profile != profile) throw new Refuse("کد درخواست صحیح نمی باشد");
        if (o.Used) throw new Refuse("رمز یکبارمصرف قبلا استفاده شده است");
        if ((DateTime.Now - o.At).TotalSeconds > S.TokenSeconds) throw new Refuse("رمز یکبارمصرف منقضی شده است");
        if (o.Pin != Digits(pin)) { if (++o.Tries >= 3) o.Used = true; throw new Refuse("رمز یکبارمصرف اشتباه است"); }
        if (kinds != null && o.Kind != Guid.Empty && !kinds.Contains(o.Kind)) throw new Refuse("رمز یکبارمصرف برای این عملیات نیست");
        if (source != null && Digits(o.Source) != Digits(source)) throw new Refuse("مبدا با درخواست رمز یکبارمصرف یکی نیست");
        if (price != null && o.Price != price) throw new Refuse("مبلغ با درخواست رمز یکبارمصرف یکی نیست");
        return o;
    }
    public LogRow LogOf(Otp o) => Data.TransferLog.First(r => r.MobileTransferTokenCode == o.Code);
    /// <summary>Marks the request done and its log row confirmed.</summary>
    public LogRow Complete(Otp o, Guid kind, long sanad, long price, long fee, string dest, string destName, string desc)
    {
        o.Used = true;
        var r = LogOf(o);
        r.TokenTypeCode = kind; r.SanadId = sanad; r.Price = price; r.Charge = (int)fee; r.DestinationId = dest; r.DestinationName = destName;
        r.Description = desc; r.BankDbconfirm = true; r.BankDbconfirmDate = DateTime.Now;
        return r;
    }

    // ---------- money ----------
    public long Withdrawable(Account a) => a.Status == 1 ? Math.Max(0, a.Balance - a.Blocked) : 0;
    public long NewSanad() => ++S.LastSanad;
    public void Post(Account a, long bardasht, long variz, string desc, long sanad)
    {
        a.Balance += variz - bardasht;
        a.Rows.Add(new Row { Id = ++rowSeq, At = DateTime.Now, Bardasht = bardasht, Variz = variz, Mandeh = a.Balance, SanadId = sanad, Rahgiri = ++S.LastRahgiri, Description = desc });
    }
    /// <summary>Today's confirmed total (amount + fee) of one kind, from one account (or, for card to card, one customer).</summary>
    public long TodaySum(Guid kind, Account src, long customer) => Data.TransferLog
        .Where(r => r.BankDbconfirm == true && r.BankDbconfirmDate?.Date == DateTime.Today && r.TokenTypeCode == kind &&
                    (kind == Kind.Card ? r.CustomerCode == customer : Digits(r.SourceId) == src.Id.ToString()))
        .Sum(r => (r.Price ?? 0) + (r.Charge ?? 0));
    public long DailyLimit(Guid kind, Account src) =>
        kind == Kind.Local ? src.DailyTransferLimit : kind == Kind.Sheba ? src.DailyShebaLimit : kind == Kind.HesabToCard ? src.DailyCardLimit :
        kind == Kind.Card ? S.CardToCardDailyLimit : long.MaxValue;
    public bool UnderLimit(Guid kind, Account src, long customer, long add) => TodaySum(kind, src, customer) + add <= DailyLimit(kind, src);

    /// <summary>Moves money: debits price + fee from src, credits dst when it is held here, writes both statements and confirms the log row.</summary>
    public long Transfer(Customer c, Otp o, Guid kind, Account src, long price, long fee, Account dst, string dest, string destName, string outDesc, string inDesc)
    {
        if (price < 1) throw new Refuse("حداقل مبلغ انتقال 1 ریال است");
        if (src.Status != 1) throw new Refuse($"امکان انتقال به دلیل وضعیت حساب ({src.StatusName}) وجود ندارد");
        if (price + fee > Withdrawable(src)) throw new Refuse("موجودی قابل برداشت کافی نیست");
        if (!UnderLimit(kind, src, c.Code, price + fee)) throw new Refuse("مبلغ از سقف انتقال روزانه بیشتر است");
        if (dst != null && (dst.Status == 3 || dst.Id == src.Id)) throw new Refuse("حساب مقصد صحیح نمی باشد");
        var sanad = NewSanad();
        Post(src, price, 0, outDesc, sanad);
        if (fee > 0) Post(src, fee, 0, "کارمزد " + Kind.Title(kind), sanad);
        if (dst != null) Post(dst, 0, price, inDesc, sanad);
        Complete(o, kind, sanad, price, fee, dest, destName, outDesc);
        return sanad;
    }

    /// <summary>Card network fee (rials): 0 to a card of this bank; to another bank 7,200 up to 10,000,000
    /// and 2,600 more for each started 1,000,000 above that. For an IR sheba the Paya fee. -1 for a wrong sheba,
    /// a negative amount or no card digits; whether the card exists is the card inquiry's answer, not the fee's.</summary>
    public long Karmozd(long price, string number)
    {
        if (number != null && number.Trim().StartsWith("IR", StringComparison.OrdinalIgnoreCase)) return ShebaOk(number.Trim()) ? PayaFee(price) : -1;
        var d = Digits(number);
        if (d.Length == 0 || price < 0) return -1;
        if (Card(d) != null) return 0;
        return price <= 10_000_000 ? 7_200 : 7_200 + (price - 10_000_000 + 999_999) / 1_000_000 * 2_600;
    }
    /// <summary>Paya (up to PayaMax): 0.01% of the amount, at least 2,400 and at most 25,000 rials.
    /// Satna (above PayaMax): 0.02%, at least 20,000 and at most 350,000 rials.</summary>
    public long PayaFee(long price) => price <= S.PayaMax ? Math.Clamp(price / 10_000, 2_400, 25_000) : Math.Clamp(price / 5_000, 20_000, 350_000);

    // ---------- loans ----------
    public static IEnumerable<Ghest> Unpaid(Loan l) => l.Installments.Where(g => g.Remain > 0).OrderBy(g => g.No);
    public static IEnumerable<Ghest> Late(Loan l) => Unpaid(l).Where(g => g.Due < DateTime.Today);
    /// <summary>Pays the oldest unpaid installments first.</summary>
    public void PayLoan(Loan l, long amount)
    {
        if (amount < 1 || amount > Unpaid(l).Sum(g => g.Remain)) throw new Refuse("مبلغ پرداخت بیشتر از مانده وام است");
        foreach (var g in Unpaid(l).ToList())
        {
            var p = Math.Min(amount, g.Remain);
            g.Paid += p; amount -= p;
            if (g.Remain == 0) g.PaidAt = DateTime.Now;
            if (amount == 0) break;
        }
    }
    public long Offer(Loan l) { var late = Late(l).Sum(g => g.Remain); return late > 0 ? late : Unpaid(l).FirstOrDefault()?.Remain ?? 0; }
}
