/*
 * Processes a cost-activation command item by item. For each item it records an activation, posts
 * the entry built from the costs to activate, and commits. When the command asks to zero the
 * accounts of crops in formation, it also spreads the remaining account balance plus those costs
 * over balance years by production share. Each year's share is split between stock-value
 * adjustments and cost-of-goods-sold entries. The reader properties must be assigned before
 * AtivaCustos, which stores the command and user in fields that the private methods read.
 */
using Domain.interfaces;
using Domain.service;
using Infra.TypeExtension;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain.ContabilidadeGerencial
{
    public class AtivacaoDeCustosService : BasicService
    {
        /// <summary>
        /// Readers are set through properties; a reader left null throws NullReferenceException at
        /// its first use.
        /// </summary>
        public ICustoAAtivarReader CustoAAtivarReader { get; set; }
        public IMovimentoContabilReader MovimentoContabilReader { get; set; }
        public ISumarioDeProducaoPorAnoDeBalancoReader SumarioDeProducaoReader { get; set; }
        public ISumarioDeVendasPorAnoDeBalancoReader SumarioDeVendasReader { get; set; }
        public ISaldoEmEstoquePorAnoDeBalancoReader SaldoEmEstoqueReader { get; set; }
        /// <summary>
        /// Overwritten on each AtivaCustos call and read by ativaCustos and ajusta during that
        /// call.
        /// </summary>
        private ComandoDeAtivacaoDeCustosDTO comando;
        private int idUsuario;

        public void AtivaCustos(ComandoDeAtivacaoDeCustosDTO comando, int idUsuario)
        {
            this.comando = comando;
            this.idUsuario = idUsuario;
            // Replaces the command's own list with one ordered by year id, then by period end
            // date, so the caller sees the new order too.
            comando.Itens = comando.Itens
                .OrderBy(i => i.IdAnoAgricola)
                .ThenBy(i => i.Periodo.DataFinal)
                .ToList();
            foreach (var item in comando.Itens)
            {
                ativaCustos(item);
            }
        }

        private void ativaCustos(ComandoDeAtivacaoDeCustosDTO.ItemDTO itemDeComando)
        {
            // Lookups throw before anything is saved for this item, but items processed earlier
            // have already been committed.
            var anoAgricola = repositorio.AnosAgricolas.ConsultaAno(itemDeComando.IdAnoAgricola);
            if (anoAgricola == null) throw new Exception("Ano agrícola não encontrado!");
            anoAgricola.Repositorio = repositorio;
            var cultura = repositorio.Culturas.Consulta(itemDeComando.IdCultura);
            if (cultura == null) throw new Exception("Cultura não encontrada!");
            if (!cultura.IdContaCulturasEmFormacao.HasValue) throw new Exception("Cultura não parametrizada!");
            cultura.Repositorio = repositorio;
            var ativacao = new AtivacaoDeCustosBO()
            {
                IdEmpresa = itemDeComando.IdEmpresa,
                IdAnoAgricola = itemDeComando.IdAnoAgricola,
                IdCultura = itemDeComando.IdCultura,
                Repositorio = repositorio
            };
            // The activation is saved before its entry is built, and the account movements are
            // read before that entry is saved.
            repositorio.AtivacoesDeCustos.SalvaAtivacao(ativacao);
            var custos = CustoAAtivarReader.ListaCustosAAtivar(itemDeComando.IdEmpresa, itemDeComando.IdAnoAgricola, itemDeComando.IdCultura, itemDeComando.Periodo);
            var movimentosContabeis = MovimentoContabilReader.ListaMovimentosPorAnoDeBalanco(cultura.IdContaCulturasEmFormacao.Value, itemDeComando.IdEmpresa, itemDeComando.IdAnoAgricola);
            var lancamento = ativacao.ContabilizaAtivacao(custos, itemDeComando.Periodo.DataFinal);
            Repositorio.LancamentosContabeis.Salva(lancamento);
            if (comando.IsZerarContasDeCulturasEmFormacao)
            {
                ajusta(ativacao, itemDeComando, custos, movimentosContabeis);
            }
            // Commits once per item, so a failure in a later item leaves the earlier items in
            // place.
            Repositorio.SubmitChanges();
        }

        private void ajusta(AtivacaoDeCustosBO ativacao, ComandoDeAtivacaoDeCustosDTO.ItemDTO itemDeComando, List<CustoAAtivarDTO> custos, IEnumerable<MovimentoContabilDTO> movimentosContabeis)
        {
            var sumarios = SumarioDeProducaoReader.ListaSumarios(itemDeComando.IdEmpresa, itemDeComando.IdAnoAgricola, itemDeComando.IdCultura);
            var sumarioDeVendas = SumarioDeVendasReader.ListaSumarios(itemDeComando.IdEmpresa, itemDeComando.IdAnoAgricola, itemDeComando.IdCultura);
            var saldosEmEstoque = SaldoEmEstoqueReader.ListaSaldos(itemDeComando.IdEmpresa, itemDeComando.IdCultura);
            decimal quantidadeTotalProduzida = sumarios.Sum(p => p.Quantidade);
            // Without any production there is nothing to share out, so changes are committed and
            // no adjustment is made.
            if (quantidadeTotalProduzida == Decimal.Zero)
            {
                Repositorio.SubmitChanges();
                return;
            }
            var totalCustos = custos.Sum(c => c.Valor);
            // The account's net debit plus the costs just activated. Example: a net of -1000 and
            // costs of 1200 give an adjustment of 200.
            var valorDoAjuste = movimentosContabeis.Sum(m => m.ValorDebito - m.ValorCredito) + totalCustos;
            if (valorDoAjuste == Decimal.Zero)
            {
                return;
            }
            var mesInicialDoAnoAgricola = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("MES_INICIAL_DO_ANO_AGRICOLA");
            // The final month is the one before the starting month. Example: 7 gives 6, and 1
            // wraps to 12.
            var mesFinalDoAnoAgricola = mesInicialDoAnoAgricola <= 1 ? 12 : mesInicialDoAnoAgricola - 1;
            // ToDictionary throws ArgumentException if two production summaries share a balance
            // year; the lookups below accept repeated years.
            var produtosPorAno = sumarios.ToDictionary(p => p.AnoDeBalanco);
            var vendasLookup = sumarioDeVendas.ToLookup(p => p.AnoDeBalanco);
            var estoquesLookup = saldosEmEstoque.ToLookup(p => p.AnoDeBalanco);
            // Only balance years from the period end year onward are kept, in ascending order.
            movimentosContabeis = movimentosContabeis
                .Where(m => m.AnoDeBalanco >= itemDeComando.Periodo.DataFinal.Year)
                .OrderBy(s => s.AnoDeBalanco).ToList();
            foreach (var saldoContabil in movimentosContabeis)
            {
                var produtoNoAno = produtosPorAno.ContainsKey(saldoContabil.AnoDeBalanco) ? produtosPorAno[saldoContabil.AnoDeBalanco].Quantidade : Decimal.Zero;
                // A single remaining year takes the whole adjustment. Otherwise it takes its share
                // of total production; example: 300 of 1000 produced gives 200 × 0.3 = 60.00.
                var percentualSobreProducaoTotal = movimentosContabeis.Count() == 1 ? 1 : (produtoNoAno / quantidadeTotalProduzida);
                var valorDoAjusteDoAno = Decimal.Round(valorDoAjuste * percentualSobreProducaoTotal, 2);
                if (valorDoAjusteDoAno == Decimal.Zero) continue;
                var vendasNoAno = vendasLookup.Contains(saldoContabil.AnoDeBalanco)
                    ? vendasLookup[saldoContabil.AnoDeBalanco].Sum(v => v.Quantidade)
                    : Decimal.Zero;
                var saldoEmEstoqueNoAno = estoquesLookup.Contains(saldoContabil.AnoDeBalanco)
                    ? estoquesLookup[saldoContabil.AnoDeBalanco].Sum(e => e.QuantidadeSaldo)
                    : Decimal.Zero;
                var totalVendidoEEstocado = vendasNoAno + saldoEmEstoqueNoAno;
                // A year with neither sales nor stock gets no entries, and its share is not moved
                // to another year.
                if (totalVendidoEEstocado == Decimal.Zero) continue;
                var dataDoBalanco = mesFinalDoAnoAgricola.UltimoDiaDoMes(saldoContabil.AnoDeBalanco);
                // Example: a share of 60 with 40 sold and 60 in stock gives 24.00 to cost of goods
                // sold and leaves 36 for stock.
                var valorDoAjusteDeCmv = vendasNoAno == Decimal.Zero
                    ? Decimal.Zero
                    : Decimal.Round(valorDoAjusteDoAno * (vendasNoAno / totalVendidoEEstocado), 2);
                if (saldoEmEstoqueNoAno > Decimal.Zero)
                {
                    var valorDoAjusteComEstoque = valorDoAjusteDoAno - valorDoAjusteDeCmv;
                    var valoresDeAjusteDeEstoque = new Dictionary<(int IdItem, int IdLocal), decimal>();
                    var estoquesDoAno = estoquesLookup[saldoContabil.AnoDeBalanco].ToList();
                    foreach (var saldoDeEstoque in estoquesDoAno)
                    {
                        if (saldoDeEstoque.QuantidadeSaldo == Decimal.Zero) continue;
                        // Each item and location gets a share in proportion to its quantity.
                        // Example: 45 and 15 of 60 units split 36 into 27.00 and 9.00.
                        var valorDoAjusteDoEstoque = Decimal.Round(valorDoAjusteComEstoque * (saldoDeEstoque.QuantidadeSaldo / saldoEmEstoqueNoAno), 2);
                        if (valorDoAjusteDoEstoque < Decimal.Zero)
                        {
                            if (saldoDeEstoque.ValorSaldo < Decimal.Zero)
                            {
                                valorDoAjusteDeCmv += Math.Abs(valorDoAjusteDoEstoque);
                                continue;
                            }
                            // A reduction larger than the stock value is capped to bring that
                            // value to zero. Example: -50 against 30 becomes -30, and 20 is taken
                            // off cost of goods sold.
                            if (Math.Abs(valorDoAjusteDoEstoque) > saldoDeEstoque.ValorSaldo)
                            {
                                var diferenca = Math.Abs(valorDoAjusteDoEstoque) - saldoDeEstoque.ValorSaldo;
                                valorDoAjusteDoEstoque = -saldoDeEstoque.ValorSaldo;
                                valorDoAjusteDeCmv -= diferenca;
                            }
                        }
                        // Add throws if the same item and location pair appears twice in one
                        // year's stock.
                        valoresDeAjusteDeEstoque.Add((saldoDeEstoque.IdItem, saldoDeEstoque.IdLocal), valorDoAjusteDoEstoque);
                    }
                    // Rounding and capping differences are moved into cost of goods sold, so the
                    // stock adjustments plus that amount equal the year's share exactly.
                    var somaDosValoresDeAjuste = valoresDeAjusteDeEstoque.Values.Sum() + valorDoAjusteDeCmv;
                    var diferencaDosAjustes = valorDoAjusteDoAno - somaDosValoresDeAjuste;
                    if (diferencaDosAjustes != Decimal.Zero)
                    {
                        valorDoAjusteDeCmv += diferencaDosAjustes;
                    }
                    // One entry covers the whole stock adjustment, then one stock movement is
                    // saved for each item that got a value; items with zero quantity get neither.
                    var lancamentoDeEstoques = ativacao.ContabilizaAjusteFinanceiroDeEstoque(estoquesDoAno, valoresDeAjusteDeEstoque, dataDoBalanco);
                    Repositorio.LancamentosContabeis.Salva(lancamentoDeEstoques);
                    foreach (var saldo in estoquesDoAno)
                    {
                        if (valoresDeAjusteDeEstoque.ContainsKey((saldo.IdItem, saldo.IdLocal)))
                        {
                            var valorAjusteDoItem = valoresDeAjusteDeEstoque[(saldo.IdItem, saldo.IdLocal)];
                            var movimento = ativacao.CriaMovimentoDeAjusteFinanceiroDeEstoque(saldo, this.idUsuario, valorAjusteDoItem, dataDoBalanco);
                            Repositorio.MovimentosDeEstoque.SalvaMovimento(movimento);
                        }
                    }
                }
                // With nothing left for cost of goods sold, the next year follows.
                if (valorDoAjusteDeCmv == Decimal.Zero) continue;
                // The lookup indexer returns an empty sequence for a missing year, so a
                // cost-of-goods amount left over from stock capping is posted with an empty sales
                // list.
                var vendasDoAno = vendasLookup[saldoContabil.AnoDeBalanco].ToList();
                var lancamentoDeCmv = ativacao.ContabilizaAjusteDeCmv(valorDoAjusteDeCmv, vendasDoAno, dataDoBalanco);
                Repositorio.LancamentosContabeis.Salva(lancamentoDeCmv);
            }
        }
    }
}
