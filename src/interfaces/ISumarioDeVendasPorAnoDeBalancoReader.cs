/*
 * Lists sales totals per balance year for one company, farm year and crop.
 */
using DataTransfer.DTO;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface ISumarioDeVendasPorAnoDeBalancoReader
    {
        List<SumarioDeVendasPorAnoDeBalancoDTO> ListaSumarios(int idEmpresa, int idAnoAgricola, int idCultura);
    }
}
