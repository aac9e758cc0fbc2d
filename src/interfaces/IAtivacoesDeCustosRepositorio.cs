/*
 * Persists a cost activation; the in-memory version assigns its Id on save.
 */
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
    public interface IAtivacoesDeCustosRepositorio
    {
        void SalvaAtivacao(AtivacaoDeCustosBO ativacao);
    }
}
