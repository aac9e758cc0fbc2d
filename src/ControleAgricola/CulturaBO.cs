namespace Domain.ControleAgricola
{
    /// <summary>
    /// A crop.
    /// </summary>
    public class CulturaBO : BasicBO
    {
        /// <summary>
        /// The account that holds the crop's formation costs, when set.
        /// </summary>
        public int? IdContaCulturasEmFormacao { get; set; }
    }
}
