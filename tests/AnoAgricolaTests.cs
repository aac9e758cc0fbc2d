/*
 * Checks the farm year and state business objects against an in-memory repository; xUnit builds a
 * new instance for each fact, so parameter edits in one test don't carry over. The constructor
 * supplies a July start, the two-part year format and account 5 as the profit account, along with
 * revenue and CMV accounts. Tests cover change notices, dates derived from the start month,
 * validation messages, and the closing entry with its failures.
 */
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.Financeiro;
using Exemplo;
using System;
using System.Collections.Generic;
using Xunit;

public class AnoAgricolaTests
{
    private readonly RepositorioEmMemoria repositorio = new RepositorioEmMemoria();

    public AnoAgricolaTests()
    {
        repositorio.Parametros["MES_INICIAL_DO_ANO_AGRICOLA"] = "7";
        repositorio.Parametros["FORMATO_ANO"] = "aaaa/aaaa";
        repositorio.Parametros["CONTA_CONTABIL_LUCROS"] = "5";
        // The parameter value is parsed as an Id, so "5" selects this account.
        repositorio.Contas.Add(new ContaContabilBO { Id = 5, CodigoReduzido = "2.4", Nome = "Lucros", Natureza = "CREDORA" });
        repositorio.Contas.Add(new ContaContabilBO { Id = 6, CodigoReduzido = "4.1", Nome = "Receita", Natureza = "CREDORA" });
        repositorio.Contas.Add(new ContaContabilBO { Id = 7, CodigoReduzido = "3.2", Nome = "CMV", Natureza = "DEVEDORA" });
    }

    /// <summary>
    /// AnoFormatado is always "2023/2024" and anoFinal defaults to 0, so Ano(0) leaves both years
    /// empty for the validation test.
    /// </summary>
    private AnoAgricolaBO Ano(int anoInicial, int anoFinal = 0)
    {
        var ano = new AnoAgricolaBO { Repositorio = repositorio };
        ano.Atualiza(new AnoAgricolaDTO { AnoInicial = anoInicial, AnoFinal = anoFinal, AnoFormatado = "2023/2024" });
        return ano;
    }

    /// <summary>
    /// The second "sp" raises nothing, the upper-case "SP" raises again because the case differs,
    /// and the repeated Nome raises nothing.
    /// </summary>
    [Fact]
    public void UnidadeDaFederacao_notifica_so_mudanca_real()
    {
        var uf = new UnidadeDaFederacaoBO();
        var notificados = new List<string>();
        uf.PropertyChanged += (s, e) => notificados.Add(e.PropertyName);
        uf.Sigla = "sp";
        uf.Sigla = "sp";
        uf.Sigla = "SP";
        uf.Nome = "São Paulo";
        uf.Nome = "São Paulo";
        Assert.Equal(new[] { "Sigla", "Sigla", "Nome" }, notificados);
        Assert.Equal("SP", uf.Sigla);
    }

    /// <summary>
    /// With start month 7, 2023 gives 2023-07-01 to 2024-06-30; a later update with AnoInicial 1900
    /// changes the year field while DataInicial keeps its value.
    /// </summary>
    [Fact]
    public void Atualiza_parte_do_mes_inicial_e_ano_ate_1900_mantem_as_datas()
    {
        var ano = Ano(2023, 2024);
        Assert.Equal(new DateTime(2023, 7, 1), ano.DataInicial);
        Assert.Equal(new DateTime(2024, 6, 30), ano.DataFinal);
        Assert.Equal(2024, ano.AnoFinal);
        ano.Atualiza(new AnoAgricolaDTO { AnoInicial = 1900 });
        Assert.Equal(1900, ano.AnoInicial);
        Assert.Equal(new DateTime(2023, 7, 1), ano.DataInicial);
    }

    /// <summary>
    /// Months 0 and 13 both throw "Mês incorreto!", and the failed calls leave the January dates
    /// intact.
    /// </summary>
    [Fact]
    public void AlteraMesInicial_move_as_datas_e_recusa_mes_errado()
    {
        var ano = Ano(2023);
        ano.AlteraMesInicial(1);
        Assert.Equal(new DateTime(2023, 1, 1), ano.DataInicial);
        Assert.Equal(new DateTime(2023, 12, 31), ano.DataFinal);
        Assert.Equal("Mês incorreto!", Assert.Throws<Exception>(() => ano.AlteraMesInicial(0)).Message);
        Assert.Equal("Mês incorreto!", Assert.Throws<Exception>(() => ano.AlteraMesInicial(13)).Message);
        Assert.Equal(new DateTime(2023, 1, 1), ano.DataInicial);
    }

    [Fact]
    public void Valida_reune_todos_os_erros_e_so_checa_ano_final_no_formato_aaaa_aaaa()
    {
        // Ano(0) yields all four messages, each followed by a newline, hence the trailing empty
        // string in the join.
        var erro = Assert.Throws<Exception>(() => Ano(0).Valida()).Message;
        Assert.Equal(string.Join(Environment.NewLine, "Ano não informado!", "O ano deve possuir 4 dígitos!",
            "Ano final não informado!", "O ano final deve possuir 4 dígitos!", ""), erro);
        Ano(2023, 2024).Valida();
        // With format "aaaa" an empty final year passes, so the final-year checks apply only to
        // "aaaa/aaaa".
        repositorio.Parametros["FORMATO_ANO"] = "aaaa";
        Ano(2023).Valida();
    }

    /// <summary>
    /// Code "c" + id and name "n" make the expected line name "c6 - n", so movement lines take
    /// their name from the movement, while the profit line takes "2.4 - Lucros" from the account
    /// record.
    /// </summary>
    private static MovimentoContabilDTO Movimento(int idConta, decimal debito, decimal credito) =>
        new MovimentoContabilDTO { IdConta = idConta, CodigoReduzidoDaConta = "c" + idConta, NomeDaConta = "n",
            ValorDebito = debito, ValorCredito = credito };

    /// <summary>
    /// Revenue credit 800 and CMV debit 500 are reversed into debit 800 and credit 500; the 300
    /// difference is credited to profits and Valor is the larger side, 800, dated 2024-06-30.
    /// </summary>
    [Fact]
    public void GeraLancamentoDeEncerramento_zera_os_saldos_contra_a_conta_de_lucros()
    {
        var ano = Ano(2023);
        var lucro = ano.GeraLancamentoDeEncerramento(1, new List<MovimentoContabilDTO> { Movimento(6, 0, 800), Movimento(7, 500, 0) });
        Assert.Equal(new DateTime(2024, 6, 30), lucro.DataReferencia);
        Assert.Equal(800, lucro.Valor);
        Assert.Collection(lucro.Partidas,
            p => Assert.Equal((6, 800m, (decimal?)null, "c6 - n"), (p.IdContaContabil, p.ValorDebito.Value, p.ValorCredito, p.NomeDaContaContabil)),
            p => Assert.Equal((7, (decimal?)null, 500m), (p.IdContaContabil, p.ValorDebito, p.ValorCredito.Value)),
            p => Assert.Equal((5, (decimal?)null, 300m, "2.4 - Lucros"), (p.IdContaContabil, p.ValorDebito, p.ValorCredito.Value, p.NomeDaContaContabil)));
        // Revenue 300 against account 7's net 500 (510 debit, 10 credit) is a 200 loss debited to
        // profits; Valor is 500 and the 10/10 pair adds no fourth line.
        var prejuizo = ano.GeraLancamentoDeEncerramento(1, new List<MovimentoContabilDTO> { Movimento(6, 0, 300), Movimento(7, 500, 0), Movimento(7, 10, 10) });
        Assert.Equal(500, prejuizo.Valor);
        Assert.Equal(3, prejuizo.Partidas.Count);
        Assert.Equal((5, 200m), (prejuizo.Partidas[2].IdContaContabil, prejuizo.Partidas[2].ValorDebito.Value));
    }

    /// <summary>
    /// Account 99 fails with its Id in the message; once the profit parameter is removed even an
    /// empty list fails, so that check does not depend on the movements.
    /// </summary>
    [Fact]
    public void GeraLancamentoDeEncerramento_recusa_conta_desconhecida_e_conta_de_lucros_ausente()
    {
        var ano = Ano(2023);
        var desconhecida = Assert.Throws<Exception>(() => ano.GeraLancamentoDeEncerramento(1, new List<MovimentoContabilDTO> { Movimento(99, 1, 0) }));
        Assert.Equal("Conta contábil 99 não encontrada!", desconhecida.Message);
        repositorio.Parametros.Remove("CONTA_CONTABIL_LUCROS");
        var semLucros = Assert.Throws<Exception>(() => ano.GeraLancamentoDeEncerramento(1, new List<MovimentoContabilDTO>()));
        Assert.Equal("Conta de lucros e prejuízos não definida!", semLucros.Message);
    }
}
