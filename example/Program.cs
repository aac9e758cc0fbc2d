/*
 * Seeds an in-memory repository with system parameters and six accounts, then runs the business
 * objects in sequence and prints what they produce. The steps are change notices from a state, a
 * farm year's dates and validation errors, a closing entry, and a cost activation whose saved
 * entries and stock movements are listed. The farm year is reset to a July start before it closes
 * the books and before it is added to the repository, so later dates follow that start.
 */
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.ControleAgricola;
using Domain.Financeiro;
using Exemplo;
using System;
using System.Collections.Generic;

var repositorio = new RepositorioEmMemoria();
// Month 7 makes the farm year run July to June, so 2023 gives 2023-07-01 to 2024-06-30.
repositorio.Parametros["MES_INICIAL_DO_ANO_AGRICOLA"] = "7";
repositorio.Parametros["FORMATO_ANO"] = "aaaa/aaaa";
// The account parameters hold account Ids that ConsultaContaParametrizada parses: "5" picks Lucros
// e prejuízos and "4" picks CMV.
repositorio.Parametros["CONTA_CONTABIL_LUCROS"] = "5";
repositorio.Parametros["CONTA_CONTABIL_CMV"] = "4";
foreach (var (id, codigo, nome, natureza) in new[] { (1, "1.1", "Culturas em formação", "DEVEDORA"),
    (2, "3.1", "Custos de produção", "DEVEDORA"), (3, "1.2", "Estoque de produtos", "DEVEDORA"),
    (4, "3.2", "CMV", "DEVEDORA"), (5, "2.4", "Lucros e prejuízos", "CREDORA"), (6, "4.1", "Receita de vendas", "CREDORA") })
    repositorio.Contas.Add(new ContaContabilBO { Id = id, CodigoReduzido = codigo, Nome = nome, Natureza = natureza });

var uf = new UnidadeDaFederacaoBO();
// The tests expect a notice only when a value really changes, and the switch to upper case still
// counts, so this prints Sigla twice and Nome once.
uf.PropertyChanged += (s, e) => Console.WriteLine("Alterado: " + e.PropertyName);
uf.Sigla = "sp";
uf.Sigla = "sp";
uf.Sigla = "SP";
uf.Nome = "São Paulo";

var ano = new AnoAgricolaBO { Id = 1, Repositorio = repositorio };
ano.Atualiza(new AnoAgricolaDTO { AnoInicial = 2023, AnoFinal = 2024, AnoFormatado = "2023/2024", Ativo = true });
Console.WriteLine($"Ano {ano.AnoFormatado}: {ano.DataInicial:yyyy-MM-dd} a {ano.DataFinal:yyyy-MM-dd}");
// Month 1 moves the dates onto the calendar year, 2023-01-01 to 2023-12-31.
ano.AlteraMesInicial(1);
Console.WriteLine($"Início em janeiro: {ano.DataInicial:yyyy-MM-dd} a {ano.DataFinal:yyyy-MM-dd}");
// Back to July, so the closing entry and the activation use the July-to-June year; 13 is then
// refused with "Mês incorreto!" and the dates stay as they are.
ano.AlteraMesInicial(7);
try { ano.AlteraMesInicial(13); } catch (Exception e) { Console.WriteLine(e.Message); }
// Validation gathers every error into one message, one per line, and throws it once.
try { new AnoAgricolaBO { AnoInicial = 23, Repositorio = repositorio }.Valida(); }
catch (Exception e) { Console.Write("Validação:\n" + e.Message); }

// A missing debit or credit prints as blank; names are left-aligned in 30 columns and amounts
// right-aligned in 8.
void Imprime(LancamentoContabilDTO lancamento)
{
    Console.WriteLine($"{lancamento.DataReferencia:yyyy-MM-dd} {lancamento.Historico} ({lancamento.Valor})");
    foreach (var p in lancamento.Partidas)
        Console.WriteLine($"  {p.NomeDaContaContabil,-30} D {p.ValorDebito,8} C {p.ValorCredito,8}");
}
// Each movement is reversed against the Lucros account: revenue 800 is debited, CMV 500 credited
// and the 300 profit credited to account 5, with Valor 800, as the matching test asserts.
Imprime(ano.GeraLancamentoDeEncerramento(1, new List<MovimentoContabilDTO> {
    new MovimentoContabilDTO { IdConta = 6, CodigoReduzidoDaConta = "4.1", NomeDaConta = "Receita de vendas", ValorCredito = 800 },
    new MovimentoContabilDTO { IdConta = 4, CodigoReduzidoDaConta = "3.2", NomeDaConta = "CMV", ValorDebito = 500 } }));

repositorio.Anos.Add(ano);
repositorio.CulturasCadastradas.Add(new CulturaBO { Id = 1, IdContaCulturasEmFormacao = 1 });
repositorio.Custos.Add(new CustoAAtivarDTO { IdContaContabil = 2, Valor = 200 });
repositorio.MovimentosContabeis.Add(new MovimentoContabilDTO { AnoDeBalanco = 2024, IdConta = 1, ValorDebito = 400 });
repositorio.MovimentosContabeis.Add(new MovimentoContabilDTO { AnoDeBalanco = 2025, IdConta = 1, ValorDebito = 600 });
repositorio.Producao.Add(new SumarioDeProducaoPorAnoDeBalancoDTO { AnoDeBalanco = 2024, Quantidade = 300 });
repositorio.Producao.Add(new SumarioDeProducaoPorAnoDeBalancoDTO { AnoDeBalanco = 2025, Quantidade = 700 });
repositorio.Vendas.Add(new SumarioDeVendasPorAnoDeBalancoDTO { AnoDeBalanco = 2024, Quantidade = 60 });
repositorio.Vendas.Add(new SumarioDeVendasPorAnoDeBalancoDTO { AnoDeBalanco = 2025, Quantidade = 700 });
repositorio.Saldos.Add(new SaldoEmEstoquePorAnoDeBalancoDTO { AnoDeBalanco = 2024, IdItem = 10, IdLocal = 1,
    QuantidadeSaldo = 40, ValorSaldo = 100, IdContaContabilDeEstoque = 3 });
// Every reader is the same repository object, so the service reads the lists seeded above.
var servico = new AtivacaoDeCustosService { Repositorio = repositorio, CustoAAtivarReader = repositorio,
    MovimentoContabilReader = repositorio, SumarioDeProducaoReader = repositorio, SumarioDeVendasReader = repositorio,
    SaldoEmEstoqueReader = repositorio };
var comando = new ComandoDeAtivacaoDeCustosDTO { IsZerarContasDeCulturasEmFormacao = true };
comando.Itens.Add(new ComandoDeAtivacaoDeCustosDTO.ItemDTO { IdEmpresa = 1, IdAnoAgricola = 1, IdCultura = 1,
    Periodo = new ComandoDeAtivacaoDeCustosDTO.PeriodoDTO { DataFinal = new DateTime(2024, 6, 30) } });
// The second argument is the user id stamped on each stock movement.
servico.AtivaCustos(comando, 7);
repositorio.Lancamentos.ForEach(Imprime);
foreach (var m in repositorio.Movimentos)
    Console.WriteLine($"Movimento de estoque {m.DataMovimento:yyyy-MM-dd}: item {m.IdItem}, local {m.IdLocal}, " +
        $"quantidade {m.Quantidade}, valor {m.Valor}, usuário {m.IdUsuario}");
