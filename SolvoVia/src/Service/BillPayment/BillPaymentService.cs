// Written from its one caller, Galridex_BillPaymentToken's first constructor, which only creates it;
// bills are inquired and paid through GalridexWBS.BillValidate / BillPayment.
namespace SolvoVia.Service.BillPayment
{
    public interface IBillPaymentService
    {
    }

    public class BillPaymentService : IBillPaymentService
    {
    }
}
