/*
 * Persists one stock movement as built.
 */
using Domain.Estoques;

namespace Domain.interfaces
{
    public interface IMovimentosDeEstoqueRepositorio
    {
        void SalvaMovimento(MovimentoDeEstoqueBO movimento);
    }
}
