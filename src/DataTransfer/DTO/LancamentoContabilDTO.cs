/*
 * Holds an accounting entry: header fields plus lines, each with an optional debit or credit.
 * Debitos and Creditos filter the lines by which side has a value, and AtivacaoDeCustosBO sums
 * them to set Valor to the larger side.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
    public class LancamentoContabilDTO
    {
        public DateTime DataReferencia { get; set; }
        public string Historico { get; set; }
        public int IdAnoAgricola { get; set; }
        public int IdEmpresa { get; set; }
        public int IdOrigem { get; set; }
        public string Origem { get; set; }
        public bool IsTransferenciaDeSaldo { get; set; }
        public decimal? Valor { get; set; }
        /// <summary>
        /// Getter only, so lines are added to this list in place, as AdicionaPartida does.
        /// </summary>
        public List<Partida> Partidas { get; } = new List<Partida>();

        /// <summary>
        /// The lines with a debit value.
        /// </summary>
        public IEnumerable<Partida> Debitos => Partidas.Where(p => p.ValorDebito.HasValue);

        /// <summary>
        /// The lines with a credit value.
        /// </summary>
        public IEnumerable<Partida> Creditos => Partidas.Where(p => p.ValorCredito.HasValue);

        public class Partida
        {
            public int IdContaContabil { get; set; }
            public string CodigoReduzidoDaContaContabil { get; set; }
            public string NomeDaContaContabil { get; set; }
            /// <summary>
            /// Null marks an unused side; AdicionaPartida fills exactly one side per line and skips
            /// zero values.
            /// </summary>
            public decimal? ValorDebito { get; set; }
            public decimal? ValorCredito { get; set; }
        }
    }
}
