// Stand-in for the caller's persistence: an in-memory IRepositorio, its parts and the five
// readers of AtivacaoDeCustosService, over plain lists. It is not part of the library.
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.ControleAgricola;
using Domain.Estoques;
using Domain.interfaces;
using System.Collections.Generic;
using System.Linq;

namespace Exemplo
{
    /// <summary>
    /// One class implements the repository, its seven parts and the five readers, so every lookup
    /// and save goes through the same public lists that callers seed and inspect directly.
    /// </summary>
    public class RepositorioEmMemoria : IRepositorio, IParametrosDeSistemaRepositorio, IContasContabeisRepositorio,
        IAnosAgricolasRepositorio, ICulturasRepositorio, IAtivacoesDeCustosRepositorio,
        ILancamentosContabeisRepositorio, IMovimentosDeEstoqueRepositorio, ICustoAAtivarReader,
        IMovimentoContabilReader, ISumarioDeProducaoPorAnoDeBalancoReader, ISumarioDeVendasPorAnoDeBalancoReader,
        ISaldoEmEstoquePorAnoDeBalancoReader
    {
        /// <summary>
        /// Values are text; the CONTA_ parameters hold an account Id as digits.
        /// </summary>
        public Dictionary<string, string> Parametros = new Dictionary<string, string>();
        public List<ContaContabilBO> Contas = new List<ContaContabilBO>();
        public List<AnoAgricolaBO> Anos = new List<AnoAgricolaBO>();
        public List<CulturaBO> CulturasCadastradas = new List<CulturaBO>();
        public List<AtivacaoDeCustosBO> Ativacoes = new List<AtivacaoDeCustosBO>();
        public List<LancamentoContabilDTO> Lancamentos = new List<LancamentoContabilDTO>();
        public List<MovimentoDeEstoqueBO> Movimentos = new List<MovimentoDeEstoqueBO>();
        public List<CustoAAtivarDTO> Custos = new List<CustoAAtivarDTO>();
        public List<MovimentoContabilDTO> MovimentosContabeis = new List<MovimentoContabilDTO>();
        public List<SumarioDeProducaoPorAnoDeBalancoDTO> Producao = new List<SumarioDeProducaoPorAnoDeBalancoDTO>();
        public List<SumarioDeVendasPorAnoDeBalancoDTO> Vendas = new List<SumarioDeVendasPorAnoDeBalancoDTO>();
        public List<SaldoEmEstoquePorAnoDeBalancoDTO> Saldos = new List<SaldoEmEstoquePorAnoDeBalancoDTO>();

        /// <summary>
        /// Each part returns this object itself, so all parts share the lists above.
        /// </summary>
        public IParametrosDeSistemaRepositorio ParametrosDeSistema => this;
        public IContasContabeisRepositorio ContasContabeis => this;
        public IAnosAgricolasRepositorio AnosAgricolas => this;
        public ICulturasRepositorio Culturas => this;
        public IAtivacoesDeCustosRepositorio AtivacoesDeCustos => this;
        public ILancamentosContabeisRepositorio LancamentosContabeis => this;
        public IMovimentosDeEstoqueRepositorio MovimentosDeEstoque => this;

        // Everything is kept as soon as it is saved, so there is nothing left to submit.
        public void SubmitChanges() { }

        /// <summary>
        /// An absent name gives null, and ValorDeParametroAsInt then fails in int.Parse with
        /// ArgumentNullException; non-numeric text gives FormatException.
        /// </summary>
        public string ValorDeParametro(string nome) => Parametros.TryGetValue(nome, out var valor) ? valor : null;
        public int ValorDeParametroAsInt(string nome) => int.Parse(ValorDeParametro(nome));

        /// <summary>
        /// An unknown Id gives null, which AdicionaPartida turns into "Conta contábil {id} não
        /// encontrada!".
        /// </summary>
        public ContaContabilBO ConsultaConta(int idConta) => Contas.FirstOrDefault(c => c.Id == idConta);

        // The parameter holds the account's Id.
        public ContaContabilBO ConsultaContaParametrizada(string nomeDoParametro) =>
            Parametros.TryGetValue(nomeDoParametro, out var idConta) ? ConsultaConta(int.Parse(idConta)) : null;

        /// <summary>
        /// Both lookups return null when no Id matches.
        /// </summary>
        public AnoAgricolaBO ConsultaAno(int idAnoAgricola) => Anos.FirstOrDefault(a => a.Id == idAnoAgricola);
        public CulturaBO Consulta(int idCultura) => CulturasCadastradas.FirstOrDefault(c => c.Id == idCultura);

        public void SalvaAtivacao(AtivacaoDeCustosBO ativacao)
        {
            // Ids follow save order, so the first activation saved gets 1, which its entries then
            // carry as IdOrigem.
            ativacao.Id = Ativacoes.Count + 1;
            Ativacoes.Add(ativacao);
        }

        /// <summary>
        /// The list keeps the very instances passed in, so readers of it see them exactly as saved.
        /// </summary>
        public void Salva(LancamentoContabilDTO lancamento) => Lancamentos.Add(lancamento);
        public void SalvaMovimento(MovimentoDeEstoqueBO movimento) => Movimentos.Add(movimento);

        // The lists hold one company, farm year and crop, so the readers filter no further.
        public List<CustoAAtivarDTO> ListaCustosAAtivar(int idEmpresa, int idAnoAgricola, int idCultura,
            ComandoDeAtivacaoDeCustosDTO.PeriodoDTO periodo) => Custos;

        /// <summary>
        /// Only the account is matched; company and farm year are ignored.
        /// </summary>
        public List<MovimentoContabilDTO> ListaMovimentosPorAnoDeBalanco(int idConta, int idEmpresa, int idAnoAgricola) =>
            MovimentosContabeis.Where(m => m.IdConta == idConta).ToList();

        /// <summary>
        /// Both summary readers declare ListaSumarios with the same parameters but different return
        /// types, so they cannot share one public method; each is an explicit implementation
        /// reachable only through its interface.
        /// </summary>
        List<SumarioDeProducaoPorAnoDeBalancoDTO> ISumarioDeProducaoPorAnoDeBalancoReader.ListaSumarios(int idEmpresa,
            int idAnoAgricola, int idCultura) => Producao;

        List<SumarioDeVendasPorAnoDeBalancoDTO> ISumarioDeVendasPorAnoDeBalancoReader.ListaSumarios(int idEmpresa,
            int idAnoAgricola, int idCultura) => Vendas;

        /// <summary>
        /// Every balance is returned, whatever its balance year.
        /// </summary>
        public List<SaldoEmEstoquePorAnoDeBalancoDTO> ListaSaldos(int idEmpresa, int idCultura) => Saldos;
    }
}
