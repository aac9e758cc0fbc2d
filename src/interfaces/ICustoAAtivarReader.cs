/*
 * Lists the costs to activate for one company, farm year and crop, given the period from the
 * command item.
 */
using DataTransfer.DTO;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface ICustoAAtivarReader
    {
        List<CustoAAtivarDTO> ListaCustosAAtivar(int idEmpresa, int idAnoAgricola, int idCultura,
            ComandoDeAtivacaoDeCustosDTO.PeriodoDTO periodo);
    }
}
