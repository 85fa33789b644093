// Written from its one caller, Galridex_BillPaymentToken's first constructor, which only creates it.
namespace SolvoVia.Service.BillPayment.Telecommunication
{
    public interface ITelecommunicationBillPaymentService
    {
    }

    public class TelecommunicationBillPaymentService : ITelecommunicationBillPaymentService
    {
    }
}
