/*
 * An item's stock balance at a place for one balance year, with the account its value adjustments
 * post to.
 */
namespace DataTransfer.DTO
{
    public class SaldoEmEstoquePorAnoDeBalancoDTO
    {
        public int AnoDeBalanco { get; set; }
        public int IdItem { get; set; }
        public int IdLocal { get; set; }
        public decimal QuantidadeSaldo { get; set; }
        public decimal ValorSaldo { get; set; }
        public int IdContaContabilDeEstoque { get; set; }
    }
}
