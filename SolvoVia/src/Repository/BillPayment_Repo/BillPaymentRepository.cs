// Written from its one caller, Galridex_BillPaymentToken's first constructor, which only creates it.
namespace SolvoVia.Repository.BillPayment_Repo
{
    public class BillPaymentRepository
    {
    }
}
