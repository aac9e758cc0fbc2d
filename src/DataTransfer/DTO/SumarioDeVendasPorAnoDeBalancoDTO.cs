/*
 * Total quantity sold in one balance year, read per company, farm year and crop.
 */
namespace DataTransfer.DTO
{
    public class SumarioDeVendasPorAnoDeBalancoDTO
    {
        public int AnoDeBalanco { get; set; }
        public decimal Quantidade { get; set; }
    }
}
