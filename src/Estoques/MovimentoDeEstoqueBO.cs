using System;

namespace Domain.Estoques
{
    /// <summary>
    /// A movement of an item's stock at a place.
    /// </summary>
    public class MovimentoDeEstoqueBO : BasicBO
    {
        public int IdEmpresa { get; set; }
        public int IdItem { get; set; }
        public int IdLocal { get; set; }
        public DateTime DataMovimento { get; set; }
        public int IdUsuario { get; set; }
        public decimal Quantidade { get; set; }
        public decimal Valor { get; set; }
    }
}
