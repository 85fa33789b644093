// Stand-in for the bank's web service (Galridex WBS): /GalridexCustomerAccount/* (accounts, balances, statement
// and its PDF, one-time codes, account to account transfer, transfer log, receipts, favourites) and
// /GalridexCustomerProfile/* (password change).
using System.Globalization;
using System.Text.RegularExpressions;

namespace BankServer;

public static partial class Routes
{
    class KV { public string Key, Value; }

    static object HesabOf(Bank b, Account a, int i = 1) => new
    {
        ID = i, fldHesabID = a.Id, fldMainOwner = a.CustomerCode, fldName = a.Title, fldNameF = b.CustomerOf(a.CustomerCode)?.Name, fldMainGrp = a.Type,
        fldMojoodi = (double)a.Balance, fldMasdoodi = (double)a.Blocked, bardasht = (double)b.Withdrawable(a), fldHesabTypeName = a.TypeName, Gardesh = true,
        HesabType = a.Type, fldHesabStatusCode = a.Status, fldHesabStatusName = a.StatusName, Sheba = a.Sheba,
    };
    static object RowOf(Account a, Row r) => new
    {
        ID = r.Id, HesabID = a.Id, Rahgiri = r.Rahgiri, Date = Bank.PDate(r.At), Time = Bank.PTime(r.At), Bardasht = r.Bardasht, Variz = r.Variz,
        Mandeh = r.Mandeh, SanadID = r.SanadId.ToString(), Description = r.Description,
    };
    static List<Row> LastN(Req r, Account a)
    {
        var n = r.L("Tcount");
        if (n < 1) throw new Refuse("تعداد گردش صحیح نمی باشد");
        return a.Rows.OrderByDescending(x => x.At).ThenByDescending(x => x.Id).Take((int)Math.Min(n, 300)).ToList();
    }
    static (List<Row> Rows, string Period) Between(Req r, Account a)
    {
        var from = Bank.ParseDate(r.Q("fromDate")) ?? throw new Refuse("تاریخ شروع صحیح نمی باشد");
        var to = Bank.ParseDate(r.Q("toDate")) ?? throw new Refuse("تاریخ پایان صحیح نمی باشد");
        if (from > to) throw new Refuse("تاریخ سمت راست باید کمتر از چپ باشد");
        return (a.Rows.Where(x => x.At >= from && x.At < to.AddDays(1)).OrderByDescending(x => x.At).ThenByDescending(x => x.Id).ToList(), $"{Bank.PDate(from)} - {Bank.PDate(to)}");
    }
    static object TokenOf(Otp o) => new { Token = o.Pin, RequestCode = o.Code, Message = "رمز یکبارمصرف به شماره همراه شما پیامک شد" };

    /// <summary>GetTransferToken (both controllers): checks the source for the kind, remembers the request, sends the code by SMS.</summary>
    static object TransferToken(Req r, string destParam)
    {
        Bank b = r.B; var c = r.C; var kind = r.G("TokenTypeCode"); var src = r.Q("SourceID"); var price = r.L("Price"); var dest = r.Q(destParam); var ipg = r.G("IPGCode");
        short.TryParse(r.Q("SourceType"), out var stype);
        if (price < 0) throw new Refuse("مبلغ وارد شده صحیح نمی باشد");
        if (kind == Kind.IpgLoan || kind == Kind.IpgDeposit)
        {
            var g = b.Data.Gateways.FirstOrDefault(x => x.UidIpg == ipg && x.Active) ?? throw new Refuse("درگاه پرداخت تعریف نشده است");
            if (price < (g.MinPriceTransfer ?? 1) || price > (g.MaxPriceTransfer ?? long.MaxValue)) throw new Refuse("مبلغ خارج از محدوده مجاز درگاه است");
            if (kind == Kind.IpgLoan)
            {
                var l = long.TryParse(Bank.Digits(dest), out var id) ? b.Loan(id) : null;
                if (l == null || price > Bank.Unpaid(l).Sum(x => x.Remain)) throw new Refuse("شماره وام یا مبلغ صحیح نمی باشد");
            }
            else if ((b.Account(dest) ?? b.Account(src)) is not { Status: not 3 }) throw new Refuse("حساب مقصد صحیح نمی باشد");
        }
        else if (kind == Kind.Card || kind == Kind.CardBlock) b.OwnCard(c, src);
        else if (kind == Guid.Empty) { if (b.Account(src)?.CustomerCode != c.Code) b.OwnCard(c, src); }
        else if (Kind.Transfers.Contains(kind)) b.OwnAccount(c, src);
        else throw new Refuse("نوع تراکنش صحیح نمی باشد");
        return TokenOf(b.Issue(c, kind, Bank.Digits(src), stype, price, dest, r.Q("Description"), ipg));
    }

    static bool FavOk(Guid type, string def) =>
        type == Kind.FavHesab ? Regex.IsMatch(def ?? "", @"^\d{5,20}$") : type == Kind.FavCard ? Bank.Luhn(Bank.Digits(def)) : type == Kind.FavSheba && Bank.ShebaOk(def);

    public static void Account(WebApplication app, Bank bank)
    {
        const string A = "/GalridexCustomerAccount/";
        app.Api(bank, A + "CustumersAccounts", "[]", r => bank.Data.Accounts.Where(a => a.CustomerCode == r.C.Code && a.Status != 3).Select((a, i) => HesabOf(bank, a, i + 1)).ToList());
        app.Api(bank, A + "AccountBalance", 0, r => (double)bank.OwnAccount(r.C, r.Q("HesabID")).Balance);
        app.Api(bank, A + "AccountBalance2", null, r => HesabOf(bank, bank.OwnAccount(r.C, r.Q("HesabID"))));
        app.Api(bank, A + "GetHesabStatus", null, r =>
        {
            var a = bank.OwnAccount(r.C, r.Q("HesabID"));
            return new { fldHesabStatusCode = a.Status, fldHesabStatusName = a.StatusName };
        });
        app.Api(bank, A + "Amount_To_Be_Bwithdrawn", null, r =>
        {
            var a = bank.OwnAccount(r.C, r.Q("HesabID"));
            return new { Active = a.Status == 1, AmountWithdrawn = bank.Withdrawable(a) };
        });
        app.Api(bank, A + "CheckMaxTransferForToday", false, r => bank.UnderLimit(Kind.Local, bank.OwnAccount(r.C, r.Q("HesabID")), r.C.Code, r.L("price")));
        app.Api(bank, A + "GeCustomerByHesabID", null, r =>
        {
            var a = bank.Account(r.Q("HesabID"));
            var owner = a == null || a.Status == 3 ? null : bank.CustomerOf(a.CustomerCode);
            return new { IsValid = owner != null, CustomerName = owner?.Name ?? "", CustomerCode = owner?.Code ?? 0 };
        });
        app.Api(bank, A + "Account_The_Last_n_Rounds", "[]", r => { var a = bank.OwnAccount(r.C, r.Q("HesabID")); return LastN(r, a).Select(x => RowOf(a, x)).ToList(); });
        app.Api(bank, A + "Account_Turnover_Up_To_Date", "[]", r => { var a = bank.OwnAccount(r.C, r.Q("HesabID")); return Between(r, a).Rows.Select(x => RowOf(a, x)).ToList(); });
        app.Raw(bank, A + "Account_The_Last_n_RoundsPDF", true, true, r =>
        {
            var a = bank.OwnAccount(r.C, r.Q("HesabID"));
            var rows = LastN(r, a);
            return Results.File(Reports.StatementPdf(bank, a, $"LAST {rows.Count}", rows), "application/pdf", $"statement-{a.Id}.pdf");
        });
        app.Raw(bank, A + "Account_Turnover_Up_To_DatePDF", true, true, r =>
        {
            var a = bank.OwnAccount(r.C, r.Q("HesabID"));
            var (rows, period) = Between(r, a);
            return Results.File(Reports.StatementPdf(bank, a, period, rows), "application/pdf", $"statement-{a.Id}.pdf");
        });
        app.Api(bank, A + "GetTransferToken", null, r => TransferToken(r, "DestinationID"));
        app.Api(bank, A + "Account_Financial_Deposit_Document", 0L, r =>
        {
            var src = bank.OwnAccount(r.C, r.Q("HesabID_Source"));
            var price = r.L("Price");
            var dst = bank.Account(r.Q("HesabID_Destination")) ?? throw new Refuse("حساب مقصد صحیح نمی باشد");
            var o = bank.Check(r.C, r.Q("RequestCode"), r.Q("Token"), new[] { Kind.Local }, src.Id.ToString(), price);
            var name = bank.CustomerOf(dst.CustomerCode).Name;
            var desc = r.Q("Description") is { Length: > 0 } d ? " - " + d : "";
            return bank.Transfer(r.C, o, Kind.Local, src, price, 0, dst, dst.Id.ToString(), name, $"انتقال به حساب {dst.Id} {name}{desc}", $"انتقال از حساب {src.Id} {r.C.Name}{desc}");
        });
        app.Api(bank, A + "GetMobileTransferLog", null, r =>
            bank.Data.TransferLog.FirstOrDefault(x => x.MobileTransferTokenCode == r.G("MobileTransferTokenCode") && x.CustomerCode == r.C.Code) ?? throw new Refuse("تراکنش یافت نشد"));
        app.Api(bank, A + "Customer_MobileTransferLog", "[]", r =>
        {
            var rows = bank.Data.TransferLog.Where(x => x.CustomerCode == r.C.Code && x.BankDbconfirm == true && Kind.Transfers.Contains(x.TokenTypeCode ?? Guid.Empty))
                .OrderByDescending(x => x.BankDbconfirmDate).AsEnumerable();
            int count = int.MaxValue;
            foreach (var f in r.BodyAs<List<KV>>())
            {
                var v = (Bank.En(f.Value) ?? "").Split(',');
                switch (f.Key?.ToLowerInvariant())
                {
                    case "count": count = int.TryParse(v[0], out var n) ? n : throw new Refuse("تعداد صحیح نمی باشد"); break;
                    case "date":
                        if (v.Length != 2 || !DateTime.TryParseExact(v[0].Trim(), "MM-dd-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d1) ||
                            !DateTime.TryParseExact(v[1].Trim(), "MM-dd-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d2)) throw new Refuse("بازه تاریخ صحیح نمی باشد");
                        rows = rows.Where(x => x.BankDbconfirmDate?.Date >= d1 && x.BankDbconfirmDate?.Date <= d2); break;
                    case "price":
                        if (v.Length != 2 || !long.TryParse(v[0], out var p1) || !long.TryParse(v[1], out var p2)) throw new Refuse("بازه مبلغ صحیح نمی باشد");
                        rows = rows.Where(x => x.Price >= p1 && x.Price <= p2); break;
                }
            }
            return rows.Take(count).ToList();
        });
        app.Raw(bank, A + "Report_Local_Transfer", true, true, r => Results.File(Reports.Receipt(bank, r.C, "TRANSFER RECEIPT", r.BodyAs<Reception>()), "image/png"));

        app.Api(bank, A + "GeFavorit_BankAccount", "[]", r => bank.Data.Favorites.Where(f => f.CustomerCode == r.C.Code).ToList());
        app.Api(bank, A + "AddFavorit_BankAccount", false, r =>
        {
            var type = r.G("FavoritAccountTypeCode"); var def = r.Q("DefinitionAccount"); var desc = r.Q("Description");
            if (!FavOk(type, def) || desc == "") throw new Refuse("اطلاعات علاقه مندی صحیح نمی باشد");
            if (bank.Data.Favorites.Any(f => f.CustomerCode == r.C.Code && f.FavoritAccountTypeCode == type && Bank.Digits(f.DefinitionAccount) == Bank.Digits(def)))
                throw new Refuse("این مورد قبلا در علاقه مندی ها ثبت شده است");
            bank.Data.Favorites.Add(new Favorite { UidFavoritBankAccount = Guid.NewGuid(), CustomerCode = r.C.Code, DefinitionAccount = def, Description = desc, FavoritAccountTypeCode = type });
            return true;
        });
        Favorite Fav(Req r) => bank.Data.Favorites.FirstOrDefault(f => f.UidFavoritBankAccount == r.G("UID_Favorit_BankAccount") && f.CustomerCode == r.C.Code) ?? throw new Refuse("علاقه مندی یافت نشد");
        app.Api(bank, A + "DeleteFavorit_BankAccount", false, r => bank.Data.Favorites.Remove(Fav(r)));
        app.Api(bank, A + "UpdateFavorit_BankAccount", false, r =>
        {
            var f = Fav(r);
            var def = r.Has("DefinitionAccount") ? r.Q("DefinitionAccount") : f.DefinitionAccount;
            if (!FavOk(f.FavoritAccountTypeCode, def) || r.Q("Description") == "") throw new Refuse("اطلاعات علاقه مندی صحیح نمی باشد");
            f.DefinitionAccount = def; f.Description = r.Q("Description");
            return true;
        });

        const string P = "/GalridexCustomerProfile/";
        app.Api(bank, P + "GetChangeProfileToken", null, r => TokenOf(bank.Issue(r.C, Guid.Empty, "", 0, 0, "", "تغییر رمز عبور", Guid.Empty, profile: true)));
        app.Api(bank, P + "UserChangePassword", false, r =>
        {
            var o = bank.Check(r.C, r.Q("RequestCode"), r.Q("Token"), null, profile: true);
            var md5 = r.Q("NewMd5Password");
            if (!Regex.IsMatch(md5, "^[0-9a-fA-F]{32}$")) throw new Refuse("رمز عبور جدید صحیح نمی باشد");
            r.C.Md5Password = md5.ToLowerInvariant();
            o.Used = true;
            bank.Sms(r.C.Mobile, $"رمز عبور همراه بانک شما در {Bank.PDate(DateTime.Now)} ساعت {Bank.PTime(DateTime.Now)} تغییر کرد - بانک {bank.S.BankName}");
            return true;
        });
    }
}
