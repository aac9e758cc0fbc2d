/*
 * Runs AtivaCustos end to end over an in-memory repository with one command item for company 9,
 * farm year 1 and crop 1, whose formation account is 1, plus accounts for costs, stock and CMV.
 * Helpers seed a balance year's formation balance, production and sales, and stock balances.
 * Liquido nets debit minus credit on an account so each account's total effect can be checked
 * across the saved entries. Cases cover the full split, the two ways only the activation is
 * posted, the cap on a negative stock adjustment, and the lookup errors.
 */
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.ControleAgricola;
using Exemplo;
using System;
using System.Linq;
using Xunit;

public class AtivacaoDeCustosTests
{
    /// <summary>
    /// Account Ids; CONTA_CONTABIL_CMV points at Cmv.
    /// </summary>
    private const int Formacao = 1, Custos = 2, Estoque = 3, Cmv = 4;
    private readonly RepositorioEmMemoria repositorio = new RepositorioEmMemoria();
    /// <summary>
    /// The flag starts on; one test turns it off.
    /// </summary>
    private readonly ComandoDeAtivacaoDeCustosDTO comando = new ComandoDeAtivacaoDeCustosDTO { IsZerarContasDeCulturasEmFormacao = true };

    public AtivacaoDeCustosTests()
    {
        repositorio.Parametros["MES_INICIAL_DO_ANO_AGRICOLA"] = "7";
        repositorio.Parametros["CONTA_CONTABIL_CMV"] = Cmv.ToString();
        foreach (var id in new[] { Formacao, Custos, Estoque, Cmv })
            repositorio.Contas.Add(new ContaContabilBO { Id = id, CodigoReduzido = "c" + id, Nome = "n" });
        // The service finds this year by Id alone; it is given no repository or dates.
        repositorio.Anos.Add(new AnoAgricolaBO { Id = 1 });
        repositorio.CulturasCadastradas.Add(new CulturaBO { Id = 1, IdContaCulturasEmFormacao = Formacao });
        comando.Itens.Add(new ComandoDeAtivacaoDeCustosDTO.ItemDTO { IdEmpresa = 9, IdAnoAgricola = 1, IdCultura = 1,
            Periodo = new ComandoDeAtivacaoDeCustosDTO.PeriodoDTO { DataFinal = new DateTime(2024, 6, 30) } });
    }

    /// <summary>
    /// A positive balance becomes a debit and a negative one a credit, so -1000 gives credit 1000
    /// and debit 0.
    /// </summary>
    private void Ano(int ano, decimal saldoDaFormacao, decimal producao, decimal vendas)
    {
        repositorio.MovimentosContabeis.Add(new MovimentoContabilDTO { AnoDeBalanco = ano, IdConta = Formacao,
            ValorDebito = Math.Max(saldoDaFormacao, 0), ValorCredito = Math.Max(-saldoDaFormacao, 0) });
        repositorio.Producao.Add(new SumarioDeProducaoPorAnoDeBalancoDTO { AnoDeBalanco = ano, Quantidade = producao });
        repositorio.Vendas.Add(new SumarioDeVendasPorAnoDeBalancoDTO { AnoDeBalanco = ano, Quantidade = vendas });
    }

    /// <summary>
    /// Every balance sits at place 1 and posts to Estoque.
    /// </summary>
    private void Saldo(int ano, int idItem, decimal quantidade, decimal valor) =>
        repositorio.Saldos.Add(new SaldoEmEstoquePorAnoDeBalancoDTO { AnoDeBalanco = ano, IdItem = idItem, IdLocal = 1,
            QuantidadeSaldo = quantidade, ValorSaldo = valor, IdContaContabilDeEstoque = Estoque });

    private AtivacaoDeCustosService Servico() => new AtivacaoDeCustosService { Repositorio = repositorio,
        CustoAAtivarReader = repositorio, MovimentoContabilReader = repositorio, SumarioDeProducaoReader = repositorio,
        SumarioDeVendasReader = repositorio, SaldoEmEstoqueReader = repositorio };

    /// <summary>
    /// Debit minus credit, with a missing side as zero; the activation entry gives -200 on Custos
    /// and 200 on Formacao.
    /// </summary>
    private decimal Liquido(int idConta, LancamentoContabilDTO lancamento) => lancamento.Partidas
        .Where(p => p.IdContaContabil == idConta).Sum(p => (p.ValorDebito ?? 0) - (p.ValorCredito ?? 0));

    private decimal Liquido(int idConta) => repositorio.Lancamentos.Sum(l => Liquido(idConta, l));

    [Fact]
    public void AtivaCustos_ativa_e_reparte_o_saldo_por_todos_os_anos_de_balanco()
    {
        repositorio.Custos.Add(new CustoAAtivarDTO { IdContaContabil = Custos, Valor = 200 });
        Ano(2024, 400, 300, 60);
        Ano(2025, 600, 700, 420);
        Saldo(2024, 10, 40, 50);
        Saldo(2025, 11, 420, 50);
        // User 7 is stamped on each stock movement.
        Servico().AtivaCustos(comando, 7);
        var l = repositorio.Lancamentos;
        Assert.Equal(new[] { "ATIVAÇÃO DE CUSTOS", "AJUSTE FINANCEIRO DE ESTOQUE", "AJUSTE DE CMV", "AJUSTE FINANCEIRO DE ESTOQUE", "AJUSTE DE CMV" },
            l.Select(x => x.Historico));
        // 144 + 216 + 420 + 420 = 1200, the 200 activated plus 400 and 600 already on Formacao;
        // the yearly 360 and 840 are 30% and 70% of it, matching production 300 and 700.
        Assert.Equal(new[] { 200m, 144m, 216m, 420m, 420m }, l.Select(x => x.Valor.Value));
        // Within 2024, 144 and 216 are 40% and 60% of 360, matching stock 40 and sales 60; in
        // 2025, stock 420 and sales 420 split 840 evenly.
        Assert.Equal(new[] { 30, 30, 30, 30, 30 }, l.Select(x => x.DataReferencia.Day));
        // Every entry falls on day 30, in its balance year.
        Assert.Equal(new[] { 2024, 2024, 2024, 2025, 2025 }, l.Select(x => x.DataReferencia.Year));
        // IdOrigem 1 is the Id the first saved activation receives.
        Assert.All(l, x => Assert.Equal((9, 1, "AtivacaoDeCustos", 1), (x.IdEmpresa, x.IdAnoAgricola, x.Origem, x.IdOrigem)));
        // Every entry balances, debits equal to credits.
        Assert.All(l, x => Assert.Equal(x.Debitos.Sum(p => p.ValorDebito), x.Creditos.Sum(p => p.ValorCredito)));
        Assert.Equal((-200m, 200m), (Liquido(Custos, l[0]), Liquido(Formacao, l[0])));
        Assert.Equal((144m + 420m, 216m + 420m), (Liquido(Estoque), Liquido(Cmv)));
        // Formacao nets 200 - 1200 = -1000, clearing its balance along with the newly activated
        // 200.
        Assert.Equal(-1000m, Liquido(Formacao));
        // Movements change value only, with zero quantity, carrying the user and company of the
        // command.
        Assert.Equal(new[] { (10, 144m, 0m, 7, 9), (11, 420m, 0m, 7, 9) },
            repositorio.Movimentos.Select(m => (m.IdItem, m.Valor, m.Quantidade, m.IdUsuario, m.IdEmpresa)));
    }

    /// <summary>
    /// The first run has no production in 2024 and the second has the flag off; each posts only the
    /// activation entry and no stock movement.
    /// </summary>
    [Fact]
    public void AtivaCustos_sem_zerar_ou_sem_producao_salva_so_a_ativacao()
    {
        repositorio.Custos.Add(new CustoAAtivarDTO { IdContaContabil = Custos, Valor = 200 });
        Ano(2024, 400, 0, 60);
        Saldo(2024, 10, 40, 50);
        Servico().AtivaCustos(comando, 7);
        comando.IsZerarContasDeCulturasEmFormacao = false;
        // Production is now 300, so only the flag keeps the adjustments out.
        repositorio.Producao[0].Quantidade = 300;
        Servico().AtivaCustos(comando, 7);
        Assert.Equal(new[] { "ATIVAÇÃO DE CUSTOS", "ATIVAÇÃO DE CUSTOS" }, repositorio.Lancamentos.Select(x => x.Historico));
        Assert.Empty(repositorio.Movimentos);
    }

    [Fact]
    public void AtivaCustos_limita_o_ajuste_negativo_ao_valor_do_estoque()
    {
        // A credit balance of 1000 is spread as negative adjustments.
        Ano(2024, -1000, 100, 50);
        Saldo(2024, 10, 25, 100);
        // Item 11 has a negative value and gets no movement.
        Saldo(2024, 11, 25, -5);
        Servico().AtivaCustos(comando, 7);
        // Stock takes at most its positive value, -100; the other -900 lands on CMV, and both
        // offset the 1000 on Formacao.
        Assert.Equal((-100m, -900m, 1000m), (Liquido(Estoque), Liquido(Cmv), Liquido(Formacao)));
        Assert.Equal(new[] { (10, -100m) }, repositorio.Movimentos.Select(m => (m.IdItem, m.Valor)));
    }

    /// <summary>
    /// Checks the errors in turn: unknown year, unknown crop, then a crop without a formation
    /// account.
    /// </summary>
    [Fact]
    public void AtivaCustos_recusa_ano_ou_cultura_ausentes_e_cultura_sem_conta_de_formacao()
    {
        comando.Itens[0].IdAnoAgricola = 2;
        Assert.Equal("Ano agrícola não encontrado!", Assert.Throws<Exception>(() => Servico().AtivaCustos(comando, 7)).Message);
        comando.Itens[0].IdAnoAgricola = 1;
        comando.Itens[0].IdCultura = 2;
        Assert.Equal("Cultura não encontrada!", Assert.Throws<Exception>(() => Servico().AtivaCustos(comando, 7)).Message);
        repositorio.CulturasCadastradas.Add(new CulturaBO { Id = 2 });
        Assert.Equal("Cultura não parametrizada!", Assert.Throws<Exception>(() => Servico().AtivaCustos(comando, 7)).Message);
        // None of the failures leaves an activation or an entry saved.
        Assert.Empty(repositorio.Ativacoes);
        Assert.Empty(repositorio.Lancamentos);
    }
}
