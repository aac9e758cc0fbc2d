/*
 * Input of AtivaCustos: one flag for the whole command and a list of items, each naming company,
 * farm year, crop and the period handed on to the cost reader.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class ComandoDeAtivacaoDeCustosDTO
    {
        public bool IsZerarContasDeCulturasEmFormacao { get; set; }
        /// <summary>
        /// Starts as an empty list, so callers add items without creating it.
        /// </summary>
        public List<ItemDTO> Itens { get; set; } = new List<ItemDTO>();

        public class ItemDTO
        {
            public int IdEmpresa { get; set; }
            public int IdAnoAgricola { get; set; }
            public int IdCultura { get; set; }
            public PeriodoDTO Periodo { get; set; }
        }

        public class PeriodoDTO
        {
            public DateTime DataFinal { get; set; }
        }
    }
}
