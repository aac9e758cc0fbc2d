/*
 * Total quantity produced by the crop in one balance year.
 */
namespace DataTransfer.DTO
{
    public class SumarioDeProducaoPorAnoDeBalancoDTO
    {
        public int AnoDeBalanco { get; set; }
        public decimal Quantidade { get; set; }
    }
}
