/*
 * Finds an account by Id or through a parameter holding its Id; the in-memory version returns null
 * when nothing matches.
 */
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
    public interface IContasContabeisRepositorio
    {
        ContaContabilBO ConsultaConta(int idConta);
        ContaContabilBO ConsultaContaParametrizada(string nomeDoParametro);
    }
}
