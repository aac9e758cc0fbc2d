/*
 * One account movement in a balance year, with non-nullable debit and credit that default to zero.
 */
namespace DataTransfer.DTO
{
    public class MovimentoContabilDTO
    {
        public int AnoDeBalanco { get; set; }
        public int IdConta { get; set; }
        public string CodigoReduzidoDaConta { get; set; }
        public string NomeDaConta { get; set; }
        public decimal ValorDebito { get; set; }
        public decimal ValorCredito { get; set; }
    }
}
