/*
 * Lists one account's movements for a company and farm year, each tagged with its balance year.
 */
using DataTransfer.DTO;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface IMovimentoContabilReader
    {
        List<MovimentoContabilDTO> ListaMovimentosPorAnoDeBalanco(int idConta, int idEmpresa, int idAnoAgricola);
    }
}
