/*
 * Groups the repository parts that business objects and services reach through their Repositorio
 * property, plus SubmitChanges, which the in-memory version leaves empty.
 */
namespace Domain.interfaces
{
    public interface IRepositorio
    {
        IParametrosDeSistemaRepositorio ParametrosDeSistema { get; }
        IContasContabeisRepositorio ContasContabeis { get; }
        IAnosAgricolasRepositorio AnosAgricolas { get; }
        ICulturasRepositorio Culturas { get; }
        IAtivacoesDeCustosRepositorio AtivacoesDeCustos { get; }
        ILancamentosContabeisRepositorio LancamentosContabeis { get; }
        IMovimentosDeEstoqueRepositorio MovimentosDeEstoque { get; }
        void SubmitChanges();
    }
}
