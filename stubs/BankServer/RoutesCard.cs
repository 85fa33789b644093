// Stand-in for the bank's web service (Galridex WBS): /GalridexCustomerCard/* (cards, PIN2, blocking, card
// limits, receipts), /GalridexShetab/* (card network: card inquiry, card to card, fees, sheba inquiry and
// Paya/Satna transfer) and /GalridexZalvotoNovinCardController/* (account to card).
namespace BankServer;

public static partial class Routes
{
    static string Mask(string card) { var d = Bank.Digits(card); return d.Length == 16 ? d[..6] + "******" + d[12..] : d; }

    public static void Card(WebApplication app, Bank bank)
    {
        const string C = "/GalridexCustomerCard/";
        app.Api(bank, C + "CustomerCardList", "[]", r => bank.Data.Cards.Select(k => (k, a: bank.Account(k.AccountId))).Where(x => x.a.CustomerCode == r.C.Code)
            .Select((x, i) => new
            {
                ID = i + 1, mojodi = (double)x.a.Balance, HesabID = x.a.Id, CustomerCode = r.C.Code, HesabType = x.a.Type, CardNumber = x.k.Number,
                EXPDate = x.k.ExpDate, CVV2 = x.k.Cvv2, fldHesabTypeName = x.a.TypeName, CardStatus = x.k.Status, CardStatusName = x.k.Status == 1 ? "فعال" : "مسدود",
                BlockReason = x.k.BlockReasonName,
            }).ToList());
        app.Api(bank, C + "GetCardOTP2", "", r =>
        {
            var k = bank.OwnCard(r.C, r.Q("CardNumber"));
            var price = r.L("price");
            if (price < 1) throw new Refuse("مبلغ وارد شده صحیح نمی باشد");
            var pin = Bank.Pin(7);
            bank.Sms(r.C.Mobile, $"رمز دوم پویا {pin} کارت {Mask(k.Number)} برای مبلغ {Bank.N(price)} ریال، معتبر تا 2 دقیقه - بانک {bank.S.BankName}");
            return pin;
        });
        app.Api(bank, C + "CardDeactive", false, r =>
        {
            var k = bank.OwnCard(r.C, r.Q("cardNumber"), active: false);
            if (k.Status != 1) throw new Refuse("کارت قبلا مسدود شده است");
            var reason = (int)r.L("cardDeactiveReason");
            if (reason is < 1 or > 3) throw new Refuse("لطفا دلیل مسدودسازی را انتخاب فرمایید");
            var o = bank.Check(r.C, r.Q("RequestCode"), r.Q("Token"), new[] { Kind.CardBlock }, k.Number);
            k.Status = 2; k.BlockReason = reason; k.BlockReasonName = reason switch { 3 => "سرقت", 2 => "مفقودی", _ => "سایر" };
            bank.Complete(o, Kind.CardBlock, 0, 0, 0, k.Number, r.C.Name, $"مسدودسازی کارت {Mask(k.Number)} به دلیل {k.BlockReasonName}");
            bank.Sms(r.C.Mobile, $"کارت {Mask(k.Number)} به دلیل {k.BlockReasonName} مسدود شد - بانک {bank.S.BankName}");
            return true;
        });
        app.Api(bank, C + "CheckMaxCardToCardTransferForToday", false, r => bank.UnderLimit(Kind.Card, null, r.C.Code, r.L("price")));
        app.Api(bank, C + "CardToIban", null, r =>
        {
            var k = bank.Card(r.Q("CardNumber"));
            var a = k == null ? null : bank.Account(k.AccountId);
            return new { IsCorrect = a != null, CardNumber = Bank.Digits(r.Q("CardNumber")), IBAN = a?.Sheba, BankName = a == null ? null : "بانک " + bank.S.BankName, OwnerName = a == null ? null : bank.CustomerOf(a.CustomerCode).Name };
        });
        app.Raw(bank, C + "Report_Card_Transfer", true, true, r => Results.File(Reports.Receipt(bank, r.C, "CARD TO CARD RECEIPT", r.BodyAs<Reception>()), "image/png"));
        app.Raw(bank, C + "Report_Shaba_Transfer", true, true, r => Results.File(Reports.Receipt(bank, r.C, "SHEBA TRANSFER RECEIPT", r.BodyAs<Reception>()), "image/png"));

        const string S = "/GalridexShetab/";
        app.Api(bank, S + "Galridex_Sadad_GetCardInfo", null, r =>
        {
            var src = bank.OwnCard(r.C, r.Q("cardSource"));
            var dest = Bank.Digits(r.Q("cardDestination"));
            var holder = dest == src.Number ? null : bank.CardHolder(dest);
            if (holder == null) return new { IsCorrect = false, cardHolderName = "", BankName = "", GalridexUID = "", SadadAccessToken = "", VerifyID = "" };
            var uid = Guid.NewGuid();
            var inq = (src.Number, dest, Bank.Pin(8), Convert.ToHexString(System.Security.Cryptography.RandomNumberGenerator.GetBytes(16)), DateTime.Now);
            bank.CardInquiries[uid] = inq;
            return (object)new
            {
                IsCorrect = true, cardHolderName = holder, BankName = bank.BankByCard(dest)?.Name ?? "", GalridexUID = uid.ToString(), SadadAccessToken = inq.Item4,
                VerifyID = inq.Item3, FundTransName = "انتقال وجه کارت به کارت", SourceInfo = Mask(src.Number), SourceLocation = "", TptInfo = "", AppVersion = "",
            };
        });
        app.Api(bank, S + "Galridex_Sadad_CardTransfer", "", r =>
        {
            var src = bank.OwnCard(r.C, r.Q("cardSource"));
            var dest = Bank.Digits(r.Q("cardDestination"));
            var price = r.L("Price");
            if (!Guid.TryParse(r.Q("GalridexUID"), out var uid) || !bank.CardInquiries.TryGetValue(uid, out var inq) || inq.Src != src.Number || inq.Dest != dest ||
                inq.Verify != r.Q("VerifyID") || inq.Access != r.Q("SadadAccessToken") || (DateTime.Now - inq.At).TotalMinutes > 10)
                throw new Refuse("استعلام کارت مقصد معتبر نیست");
            var holder = bank.CardHolder(dest) ?? throw new Refuse("کارت مقصد صحیح نمی باشد");
            var o = bank.Check(r.C, r.Q("RequestCode"), r.Q("GalridexToken"), new[] { Kind.Card }, src.Number, price);
            var dk = bank.Card(dest);
            var sanad = bank.Transfer(r.C, o, Kind.Card, bank.Account(src.AccountId), price, bank.Karmozd(price, dest), dk == null ? null : bank.Account(dk.AccountId), dest, holder,
                $"انتقال کارت به کارت از {Mask(src.Number)} به {Mask(dest)} {holder}", $"انتقال کارت به کارت از {Mask(src.Number)} {r.C.Name}");
            bank.CardInquiries.Remove(uid);
            return sanad.ToString();
        });
        app.Api(bank, S + "Galridex_CardTo_Card_KarmozdCalculator", -1L, r => bank.Karmozd(r.L("price"), r.Q("CardNumber")));
        app.Api(bank, S + "Galridex_Paya_KarmozdCalculator", null, r =>
        {
            var sheba = r.Q("ShabaID").ToUpperInvariant();
            if (!Bank.ShebaOk(sheba)) throw new Refuse("شماره شبا صحیح نمی باشد");
            var price = r.L("Price");
            bool paya = price <= bank.S.PayaMax;
            return new
            {
                Bankcode = int.Parse(Bank.Digits(sheba)[2..5]), TransferWage = (int)bank.PayaFee(price), PayaContractingPartyCode = "59160EC0-DA48-4AB8-A325-5C4C41147F42",
                IsPaya = paya ? 1 : 0, PayaTranferType = r.Has("payaTranferType") ? r.Q("payaTranferType") : "4519FBA3-CE43-4502-9424-17DED2629F78",
                PayaContractingPartyName = paya ? "سامانه پایا" : "سامانه ساتنا", PaymentAccountId = "", PaymentAccountBankCode = int.Parse(bank.S.BankCode),
            };
        });
        app.Api(bank, S + "GetCustomerShabaInfo", null, r =>
        {
            bank.OwnAccount(r.C, r.Q("hesabId"));
            var sheba = r.Q("ShabaID").ToUpperInvariant();
            var a = Bank.ShebaOk(sheba) ? bank.AccountBySheba(sheba) : null;
            var owner = a == null ? null : bank.CustomerOf(a.CustomerCode);
            var other = Bank.ShebaOk(sheba) ? bank.Data.OtherShebas.FirstOrDefault(x => x.Sheba == sheba) : null;
            return new { IsCorrect = owner != null || other != null, Name = owner?.FirstName ?? other?.Name ?? "", Family = owner?.LastName ?? other?.Family ?? "", BankName = bank.BankBySheba(sheba)?.Name };
        });
        app.Api(bank, S + "GetCardInfo", null, r =>
        {
            var d = Bank.Digits(r.Q("CardNumber"));
            var holder = bank.CardHolder(d);
            return new { IsCorrect = holder != null, CardNumber = d, cardHolderName = holder ?? "", BankName = bank.BankByCard(d)?.Name ?? "" };
        });
        app.Api(bank, S + "Customer_Account_To_Shaba", new { RefID = -1, Result = false }, r =>
        {
            // The transfer is the one named by RequestCode: its source, amount, sheba and description come from GetTransferToken.
            var o = bank.Check(r.C, r.Q("RequestCode"), r.Q("GalridexToken"), new[] { Kind.Sheba });
            var src = bank.OwnAccount(r.C, o.Source);
            var sheba = o.Dest.Replace(" ", "").ToUpperInvariant();
            if (!Bank.ShebaOk(sheba)) throw new Refuse("شماره شبا صحیح نمی باشد");
            var dst = bank.AccountBySheba(sheba);
            var other = bank.Data.OtherShebas.FirstOrDefault(x => x.Sheba == sheba);
            var name = dst != null ? bank.CustomerOf(dst.CustomerCode).Name : other != null ? other.Name + " " + other.Family : r.Q("DestinationName");
            var via = o.Price <= bank.S.PayaMax ? "پایا" : "ساتنا";
            var desc = string.IsNullOrEmpty(o.Desc) ? "" : " - " + o.Desc;
            var sanad = bank.Transfer(r.C, o, Kind.Sheba, src, o.Price, bank.PayaFee(o.Price), dst, sheba, name, $"انتقال {via} به شبای {sheba} {name}{desc}", $"واریز {via} از حساب {src.Id} {r.C.Name}{desc}");
            return new { RefID = (int)sanad, Result = true };
        });
        app.Api(bank, S + "CheckMaxShebaTransferForToday", false, r => bank.UnderLimit(Kind.Sheba, bank.OwnAccount(r.C, r.Q("HesabID")), r.C.Code, r.L("price")));

        const string Z = "/GalridexZalvotoNovinCardController/";
        app.Api(bank, Z + "ZalvotoNovin_CardOwner", null, r =>
        {
            var d = Bank.Digits(r.Q("CardNumber"));
            var holder = bank.CardHolder(d);
            return new { IsCorrect = holder != null, cardHolderName = holder ?? "", TotalWage = holder == null ? 0 : bank.Karmozd(r.L("price"), d), BankName = bank.BankByCard(d)?.Name ?? "" };
        });
        app.Api(bank, Z + "CheckMaxHesabToCardTransferForToday", false, r => bank.UnderLimit(Kind.HesabToCard, bank.OwnAccount(r.C, r.Q("HesabID")), r.C.Code, r.L("price")));
        app.Api(bank, Z + "GetTransferToken", null, r => TransferToken(r, "CardNumber"));
        app.Api(bank, Z + "CardTransferFromHesab", -1L, r =>
        {
            var src = bank.OwnAccount(r.C, r.Q("HesabID_Source"));
            var card = Bank.Digits(r.Q("CardNumber"));
            var price = r.L("Price");
            var holder = bank.CardHolder(card) ?? throw new Refuse("شماره کارت مقصد صحیح نمی باشد");
            var o = bank.Check(r.C, r.Q("RequestCode"), r.Q("Token"), new[] { Kind.HesabToCard }, src.Id.ToString(), price);
            var dk = bank.Card(card);
            var desc = r.Q("Description") is { Length: > 0 } d ? " - " + d : "";
            return bank.Transfer(r.C, o, Kind.HesabToCard, src, price, bank.Karmozd(price, card), dk == null ? null : bank.Account(dk.AccountId), card, holder,
                $"انتقال حساب به کارت {Mask(card)} {holder}{desc}", $"واریز از حساب {src.Id} {r.C.Name}{desc}");
        });
        app.Raw(bank, Z + "Report_Hesab_To_Card_Transfer", true, true, r => Results.File(Reports.Receipt(bank, r.C, "ACCOUNT TO CARD RECEIPT", r.BodyAs<Reception>()), "image/png"));
    }
}
