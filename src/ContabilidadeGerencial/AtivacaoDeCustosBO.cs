using DataTransfer.DTO;
using Domain.Estoques;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain.ContabilidadeGerencial
{
    /// <summary>
    /// One activation of a crop's formation costs in a farm year, and the entries it posts.
    /// </summary>
    public class AtivacaoDeCustosBO : BasicBO
    {
        public int IdEmpresa { get; set; }
        public int IdAnoAgricola { get; set; }
        public int IdCultura { get; set; }

        private int IdContaCulturasEmFormacao => repositorio.Culturas.Consulta(IdCultura).IdContaCulturasEmFormacao.Value;

        /// <summary>
        /// Credits each cost to its own account and debits their total to the formation account.
        /// </summary>
        public LancamentoContabilDTO ContabilizaAtivacao(List<CustoAAtivarDTO> custos, DateTime data)
        {
            var lancamento = CriaLancamento("ATIVAÇÃO DE CUSTOS", data);
            foreach (var custo in custos)
            {
                AdicionaPartida(lancamento, custo.IdContaContabil, -custo.Valor);
            }
            AdicionaPartida(lancamento, IdContaCulturasEmFormacao, custos.Sum(c => c.Valor));
            return Fecha(lancamento);
        }

        /// <summary>
        /// Posts each stock value on its balance's stock account, against the formation account.
        /// </summary>
        public LancamentoContabilDTO ContabilizaAjusteFinanceiroDeEstoque(List<SaldoEmEstoquePorAnoDeBalancoDTO> saldos,
            Dictionary<(int IdItem, int IdLocal), decimal> valores, DateTime data)
        {
            var lancamento = CriaLancamento("AJUSTE FINANCEIRO DE ESTOQUE", data);
            foreach (var valor in valores)
            {
                var saldo = saldos.First(s => s.IdItem == valor.Key.IdItem && s.IdLocal == valor.Key.IdLocal);
                AdicionaPartida(lancamento, saldo.IdContaContabilDeEstoque, valor.Value);
            }
            AdicionaPartida(lancamento, IdContaCulturasEmFormacao, -valores.Values.Sum());
            return Fecha(lancamento);
        }

        /// <summary>
        /// Posts the value on the cost of goods sold account, against the formation account.
        /// </summary>
        public LancamentoContabilDTO ContabilizaAjusteDeCmv(decimal valor, List<SumarioDeVendasPorAnoDeBalancoDTO> vendas,
            DateTime data)
        {
            var contaCmv = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_CMV");
            if (contaCmv == null) throw new Exception("Conta de CMV não definida!");
            var lancamento = CriaLancamento("AJUSTE DE CMV", data);
            AdicionaPartida(lancamento, contaCmv.Id, valor);
            AdicionaPartida(lancamento, IdContaCulturasEmFormacao, -valor);
            return Fecha(lancamento);
        }

        /// <summary>
        /// A movement that changes the stock's value and not its quantity.
        /// </summary>
        public MovimentoDeEstoqueBO CriaMovimentoDeAjusteFinanceiroDeEstoque(SaldoEmEstoquePorAnoDeBalancoDTO saldo,
            int idUsuario, decimal valor, DateTime data)
        {
            return new MovimentoDeEstoqueBO()
            {
                IdEmpresa = IdEmpresa,
                IdItem = saldo.IdItem,
                IdLocal = saldo.IdLocal,
                DataMovimento = data,
                IdUsuario = idUsuario,
                Quantidade = Decimal.Zero,
                Valor = valor,
                Repositorio = repositorio
            };
        }

        private LancamentoContabilDTO CriaLancamento(string historico, DateTime data)
        {
            return new LancamentoContabilDTO()
            {
                DataReferencia = data,
                Historico = historico,
                IdAnoAgricola = IdAnoAgricola,
                IdEmpresa = IdEmpresa,
                IdOrigem = Id,
                Origem = "AtivacaoDeCustos"
            };
        }

        /// <summary>
        /// A positive value is a debit and a negative one a credit. A zero value adds no line.
        /// </summary>
        private void AdicionaPartida(LancamentoContabilDTO lancamento, int idConta, decimal valor)
        {
            if (valor == Decimal.Zero) return;
            var conta = repositorio.ContasContabeis.ConsultaConta(idConta);
            if (conta == null)
                throw new Exception(string.Format("Conta contábil {0} não encontrada!", idConta));
            lancamento.Partidas.Add(new LancamentoContabilDTO.Partida()
            {
                IdContaContabil = idConta,
                CodigoReduzidoDaContaContabil = conta.CodigoReduzido,
                NomeDaContaContabil = string.Format("{0} - {1}", conta.CodigoReduzido, conta.Nome),
                ValorDebito = valor > 0 ? valor : default(decimal?),
                ValorCredito = valor < 0 ? -valor : default(decimal?)
            });
        }

        /// <summary>
        /// The entry's value is the larger side, as in the closing entry.
        /// </summary>
        private static LancamentoContabilDTO Fecha(LancamentoContabilDTO lancamento)
        {
            var debitos = lancamento.Debitos.Sum(c => c.ValorDebito);
            var creditos = lancamento.Creditos.Sum(c => c.ValorCredito);
            lancamento.Valor = debitos > creditos ? debitos : creditos;
            return lancamento;
        }
    }
}
