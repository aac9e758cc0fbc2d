/*
 * Persists one accounting entry as built.
 */
using DataTransfer.DTO;

namespace Domain.interfaces
{
    public interface ILancamentosContabeisRepositorio
    {
        void Salva(LancamentoContabilDTO lancamento);
    }
}
