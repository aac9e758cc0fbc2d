/*
 * Lists stock balances for a company and crop; with no year argument, each balance carries its
 * own.
 */
using DataTransfer.DTO;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface ISaldoEmEstoquePorAnoDeBalancoReader
    {
        List<SaldoEmEstoquePorAnoDeBalancoDTO> ListaSaldos(int idEmpresa, int idCultura);
    }
}
