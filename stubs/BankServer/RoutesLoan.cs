// Stand-in for the bank's web service (Galridex WBS): /GalridexCustomerLoan/* (loans, installments, offer,
// installment payment from an account, receipt) and /GalridexBillPayment/* (bill inquiry and payment, receipt).
namespace BankServer;

public static partial class Routes
{
    static object VamOf(Bank b, Loan l)
    {
        var unpaid = Bank.Unpaid(l).ToList();
        var late = Bank.Late(l).ToList();
        return new
        {
            ID = l.Id, fldVamID = l.Id, fldName = l.Name, fldVamTotalPrice = l.TotalPrice, fldNextSarresidDate = unpaid.Count > 0 ? Bank.PDate(unpaid[0].Due) : "",
            fldDelayedGhest = (long)late.Count, fldDelayedPrice = (double)late.Sum(g => g.Remain), fldSanadPardakhtDate = Bank.PDate(l.PaidOn),
            fldRemaint = (double)unpaid.Sum(g => g.Remain), fldGhestNO = l.Installments.Count, fldPaidGhestNO = l.Installments.Count(g => g.Remain == 0),
            fldzamen = l.Guarantor, fldMoarefName = l.Introducer, fldMasdoodname = l.BlockedName, fldOwningType = l.OwningType, Vamtype = l.Type, CustomerCode = l.CustomerCode,
        };
    }
    static object BillInfoOf(Bill b) => new
    {
        b.Type, b.Amount, isPayable = !b.Paid, PaidDate = b.PaidAt is { } d ? Bank.PDate(d) + " " + Bank.PTime(d) : "", Image = "", BillName = b.Name, BillID = b.BillId, PaymentId = b.PaymentId,
    };
    static Bill BillOf(Bank bank, Req r) =>
        bank.Data.Bills.FirstOrDefault(b => b.BillId == Bank.Digits(r.Q("BillID")) && b.PaymentId == Bank.Digits(r.Q("PaymentId"))) ?? throw new Refuse("شناسه قبض یا شناسه پرداخت صحیح نمی باشد");

    public static void Loan(WebApplication app, Bank bank)
    {
        const string L = "/GalridexCustomerLoan/";
        Loan LoanOf(Req r, string n = "LoanID") => bank.Loan(r.L(n)) ?? throw new Refuse("شماره وام صحیح نمی باشد");
        app.Api(bank, L + "CustomerHaveLoan", false, r => bank.Data.Loans.Any(l => l.CustomerCode == r.C.Code && Bank.Unpaid(l).Any()));
        app.Api(bank, L + "CustomerActiveLoanList", "[]", r => bank.Data.Loans.Where(l => l.CustomerCode == r.C.Code && Bank.Unpaid(l).Any()).Select(l => VamOf(bank, l)).ToList());
        app.Api(bank, L + "LoanInstallments", "[]", r =>
        {
            var l = LoanOf(r);
            if (l.CustomerCode != r.C.Code) throw new Refuse("شماره وام صحیح نمی باشد");
            return l.Installments.Select(g => new
            {
                ID = g.No, VamID = l.Id, SaresidDate = Bank.PDate(g.Due), Price = g.Price, SanadPrice = g.Paid, Remain = g.Remain, IsPaid = g.Remain == 0,
                PaidDate = g.PaidAt is { } d ? Bank.PDate(d) : "", Status = g.Remain == 0 ? "پرداخت شده" : g.Due < DateTime.Today ? "معوق" : "پرداخت نشده",
            }).ToList();
        });
        // By loan ID for any payer: the app sends its own CustomerCode also for a loan it paid for another customer.
        app.Api(bank, L + "LoanDetails", null, r => VamOf(bank, LoanOf(r)), anyCustomerCode: true);
        app.Api(bank, L + "Offer_Price_For_LoanPayment", null, r =>
        {
            var l = LoanOf(r);
            if (!Bank.Unpaid(l).Any()) throw new Refuse("وام تسویه شده است");
            return new { LoanID = l.Id, OfferPricePayment = bank.Offer(l), CustomerCode = l.CustomerCode, LoanName = l.Name, CustomerName = bank.CustomerOf(l.CustomerCode)?.Name };
        });
        app.Api(bank, L + "Loan_Financial_Deposit_Document", 0L, r =>
        {
            var src = bank.OwnAccount(r.C, r.Q("HesabID_Source"));
            var l = LoanOf(r, "LoadID");
            var price = r.L("Price");
            var o = bank.Check(r.C, r.Q("RequestCode"), r.Q("Token"), new[] { Kind.Loan }, src.Id.ToString(), price);
            if (price > Bank.Unpaid(l).Sum(g => g.Remain)) throw new Refuse("مبلغ پرداخت بیشتر از مانده وام است");
            var sanad = bank.Transfer(r.C, o, Kind.Loan, src, price, 0, null, l.Id.ToString(), l.Name, $"پرداخت قسط وام {l.Id} {l.Name}", null);
            bank.PayLoan(l, price);
            return sanad;
        }, anyCustomerCode: true);
        app.Raw(bank, L + "Report_LoanPayment", true, true, r => Results.File(Reports.Receipt(bank, r.C, "LOAN PAYMENT RECEIPT", r.BodyAs<Reception>()), "image/png"));

        const string B = "/GalridexBillPayment/";
        app.Api(bank, B + "BillValidate", "", r =>
        {
            bank.OwnAccount(r.C, r.Q("HesabID"));
            var b = BillOf(bank, r);
            return b.Paid ? throw new Refuse("این قبض قبلا پرداخت شده است", BillInfoOf(b)) : BillInfoOf(b);
        });
        app.Api(bank, B + "BillPayment", "", r =>
        {
            var src = bank.OwnAccount(r.C, r.Q("HesabID"));
            var b = BillOf(bank, r);
            if (b.Paid) throw new Refuse("این قبض قبلا پرداخت شده است", BillInfoOf(b));
            var price = r.L("Price");
            if (price != b.Amount) throw new Refuse("مبلغ با مبلغ قبض یکی نیست");
            var o = bank.Check(r.C, r.Q("RequestCode"), r.Q("Token"), new[] { Kind.Bill }, src.Id.ToString(), price);
            var sanad = bank.Transfer(r.C, o, Kind.Bill, src, price, 0, null, b.BillId, b.Name, $"پرداخت {b.Name} شناسه قبض {b.BillId} شناسه پرداخت {b.PaymentId}", null);
            b.Paid = true; b.PaidAt = DateTime.Now;
            return new
            {
                HesabType = src.Type.ToString(), refid = sanad.ToString(), HesabId = src.Id.ToString(), BillID = b.BillId, PaymentId = b.PaymentId, BillName = b.Name,
                Price = price.ToString(), PaymentDatetime = Bank.PDate(b.PaidAt.Value) + " " + Bank.PTime(b.PaidAt.Value),
            };
        });
        app.Raw(bank, B + "Report_BillPayment", true, true, r => Results.File(Reports.Receipt(bank, r.C, "BILL PAYMENT RECEIPT", r.BodyAs<Reception>()), "image/png"));
    }
}
