/*
 * One cost to activate: its account and the value credited there.
 */
namespace DataTransfer.DTO
{
    public class CustoAAtivarDTO
    {
        public int IdContaContabil { get; set; }
        public decimal Valor { get; set; }
    }
}
