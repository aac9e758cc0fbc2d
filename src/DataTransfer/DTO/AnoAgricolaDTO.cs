/*
 * Carries a farm year's input fields, which AnoAgricolaBO.Atualiza takes in.
 */
namespace DataTransfer.DTO
{
    public class AnoAgricolaDTO
    {
        public int AnoInicial { get; set; }
        public int AnoFinal { get; set; }
        public string AnoFormatado { get; set; }
        public bool Ativo { get; set; }
        public byte[] TimeStamp { get; set; }
    }
}
