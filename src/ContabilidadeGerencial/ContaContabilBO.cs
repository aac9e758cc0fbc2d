namespace Domain.ContabilidadeGerencial
{
    /// <summary>
    /// An account of the chart of accounts.
    /// </summary>
    public class ContaContabilBO : BasicBO
    {
        public string CodigoReduzido { get; set; }
        public string Nome { get; set; }

        /// <summary>
        /// "CREDORA" for a credit-balance account, another nature otherwise.
        /// </summary>
        public string Natureza { get; set; }
    }
}
