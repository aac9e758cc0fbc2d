/*
 * Keeps a year record whose values come from a DTO, derives its start and end dates from a month
 * read from system parameters, and checks its years against a year-format parameter. Every
 * property setter raises a change notification only when the stored value actually changes. The
 * closing method uses the record's end date, formatted year and Id. It builds one journal entry
 * that brings each given account balance to zero, and it posts the net difference to the account
 * configured for profits.
 */
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Domain.ContabilidadeGerencial
{
    public class AnoAgricolaBO : BasicBO
    {
        /// <summary>
        /// Backing fields for the notifying properties below; the date fields stay at
        /// default(DateTime) until Atualiza or AlteraMesInicial gets a year above 1900.
        /// </summary>
        private int anoInicial;
        private int anoFinal;
        private bool ativo;
        private string anoFormatado;
        private DateTime dataInicial;
        private DateTime dataFinal;

        public int AnoInicial
        {
            get => anoInicial;
            set
            {
                // Equality guard: assigning the current value raises no OnPropertyChanged, so
                // reloading identical data does not signal a change.
                if (anoInicial == value) return;
                anoInicial = value;
                OnPropertyChanged(nameof(AnoInicial));
            }
        }

        public int AnoFinal
        {
            get => anoFinal;
            set
            {
                if (anoFinal == value) return;
                anoFinal = value;
                OnPropertyChanged(nameof(AnoFinal));
            }
        }

        public bool Ativo
        {
            get => ativo;
            set
            {
                if (ativo == value) return;
                ativo = value;
                OnPropertyChanged(nameof(Ativo));
            }
        }

        public string AnoFormatado
        {
            get => anoFormatado;
            set
            {
                // Ordinal comparison also treats two nulls as equal, so setting null over null
                // raises nothing.
                if (string.Equals(anoFormatado, value, StringComparison.Ordinal))
                    return;
                anoFormatado = value;
                OnPropertyChanged(nameof(AnoFormatado));
            }
        }

        public DateTime DataInicial
        {
            get => dataInicial;
            set
            {
                if (DateTime.Equals(dataInicial, value)) return;
                dataInicial = value;
                OnPropertyChanged(nameof(DataInicial));
            }
        }

        public DateTime DataFinal
        {
            get => dataFinal;
            set
            {
                if (DateTime.Equals(dataFinal, value)) return;
                dataFinal = value;
                OnPropertyChanged(nameof(DataFinal));
            }
        }

        /// <summary>
        /// Read from system parameters on every access, with no caching; a value outside 1–12 makes
        /// the DateTime constructor in Atualiza throw ArgumentOutOfRangeException.
        /// </summary>
        private int MesInicial => repositorio.ParametrosDeSistema.ValorDeParametroAsInt("MES_INICIAL_DO_ANO_AGRICOLA");

        public void Atualiza(AnoAgricolaDTO anoAgricolaDTO)
        {
            AnoInicial = anoAgricolaDTO.AnoInicial;
            AnoFinal = anoAgricolaDTO.AnoFinal;
            AnoFormatado = anoAgricolaDTO.AnoFormatado;
            Ativo = anoAgricolaDTO.Ativo;
            TimeStamp = anoAgricolaDTO.TimeStamp;
            // Years at or below 1900, including the default 0, keep whatever dates were set
            // before. Example: AnoInicial 2023 with month 7 gives DataInicial 2023-07-01 and
            // DataFinal 2024-06-30.
            if (AnoInicial <= 1900) return;
            DataInicial = new DateTime(AnoInicial, MesInicial, 1);
            DataFinal = DataInicial.AddYears(1).AddDays(-1);
        }

        /// <summary>
        /// Recomputes both dates from a caller-given month rather than the parameter; the month is
        /// not stored, so a later Atualiza goes back to the parameter's month.
        /// </summary>
        public void AlteraMesInicial(int mesInicial)
        {
            if (mesInicial < 1 || mesInicial > 12) throw new Exception("Mês incorreto!");
            if (AnoInicial <= 1900) return;
            DataInicial = new DateTime(AnoInicial, mesInicial, 1);
            DataFinal = DataInicial.AddYears(1).AddDays(-1);
        }

        /// <summary>
        /// Gathers every failing rule and throws one Exception whose message has one line per
        /// problem; with AnoInicial 0, both the missing-year and four-digit messages appear.
        /// </summary>
        public void Valida()
        {
            var sb = new StringBuilder();
            var formatoAno = repositorio.ParametrosDeSistema.ValorDeParametro("FORMATO_ANO");
            if (AnoInicial == 0)
            {
                sb.AppendLine("Ano não informado!");
            }
            if (AnoInicial < 1000 || AnoInicial > 9999)
            {
                sb.AppendLine("O ano deve possuir 4 dígitos!");
            }
            // AnoFinal is checked only when the format parameter is exactly "aaaa/aaaa"; with any
            // other format it may be 0.
            if (formatoAno == "aaaa/aaaa" && AnoFinal == 0)
            {
                sb.AppendLine("Ano final não informado!");
            }
            if (formatoAno == "aaaa/aaaa")
            {
                if (AnoFinal < 1000 || AnoFinal > 9999)
                {
                    sb.AppendLine("O ano final deve possuir 4 dígitos!");
                }
            }
            if (sb.Length > 0)
            {
                throw new Exception(sb.ToString());
            }
        }

        /// <summary>
        /// Builds the closing entry without saving it. Each movement contributes the side opposite
        /// its balance, and the profit account takes the difference between debits and credits.
        /// </summary>
        public LancamentoContabilDTO GeraLancamentoDeEncerramento(int idEmpresa,
            List<MovimentoContabilDTO> movimentos)
        {
            var contaParaLancarLucro = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_LUCROS");
            // The profit account is looked up before the loop, so a missing parameter fails before
            // any account is read.
            if (contaParaLancarLucro == null) throw new Exception("Conta de lucros e prejuízos não definida!");
            contaParaLancarLucro.Repositorio = repositorio;
            var lancamento = new LancamentoContabilDTO()
            {
                DataReferencia = DataFinal,
                Historico = "ENCERRAMENTO DO EXERCÍCIO " + AnoFormatado,
                IdAnoAgricola = Id,
                IdEmpresa = idEmpresa,
                IdOrigem = idEmpresa,
                Origem = "EncerramentoDeExercicio",
                IsTransferenciaDeSaldo = true
            };
            foreach (var movimento in movimentos)
            {
                var contaContabil = repositorio.ContasContabeis.ConsultaConta(movimento.IdConta);
                if (contaContabil == null)
                    throw new Exception(string.Format("Conta contábil {0} não encontrada!", movimento.IdConta));
                // Keeps a repository already set on the account and falls back to this object's
                // repository only when none is set.
                contaContabil.Repositorio = contaContabil.Repositorio ?? repositorio;
                // Any nature other than the exact string "CREDORA" is treated as a debit-balance
                // account.
                if (contaContabil.Natureza == "CREDORA")
                {
                    // Example: credits 500 and debits 200 give a credit balance of 300, which is
                    // debited; a negative balance is credited by its absolute value, and a zero
                    // balance adds no leg.
                    var saldoContabilCredor = movimento.ValorCredito - movimento.ValorDebito;
                    if (saldoContabilCredor != Decimal.Zero)
                    {
                        var partida = new LancamentoContabilDTO.Partida()
                        {
                            IdContaContabil = movimento.IdConta,
                            CodigoReduzidoDaContaContabil = movimento.CodigoReduzidoDaConta,
                            NomeDaContaContabil = string.Format("{0} - {1}", movimento.CodigoReduzidoDaConta,
                                movimento.NomeDaConta),
                            ValorDebito = saldoContabilCredor > 0 ? saldoContabilCredor : default(decimal?),
                            ValorCredito = saldoContabilCredor < 0 ? -saldoContabilCredor : default(decimal?)
                        };
                        lancamento.Partidas.Add(partida);
                    }
                }
                else
                {
                    // Example: debits 800 and credits 100 give 700, which is credited; a
                    // credit-side excess of 50 becomes a debit of 50.
                    var saldoContabilDevedor = movimento.ValorDebito - movimento.ValorCredito;
                    if (saldoContabilDevedor != Decimal.Zero)
                    {
                        var partida = new LancamentoContabilDTO.Partida()
                        {
                            IdContaContabil = movimento.IdConta,
                            CodigoReduzidoDaContaContabil = movimento.CodigoReduzidoDaConta,
                            NomeDaContaContabil = string.Format("{0} - {1}", movimento.CodigoReduzidoDaConta,
                                movimento.NomeDaConta),
                            ValorDebito = saldoContabilDevedor < 0 ? -saldoContabilDevedor : default(decimal?),
                            ValorCredito = saldoContabilDevedor > 0 ? saldoContabilDevedor : default(decimal?)
                        };
                        lancamento.Partidas.Add(partida);
                    }
                }
            }
            // Totals are taken before the profit leg is added, so Valor is the larger side.
            // Example: debits 700 and credits 300 give Valor 700 and a credit of 400 to the profit
            // account.
            var debitos = lancamento.Debitos.Sum(c => c.ValorDebito);
            var creditos = lancamento.Creditos.Sum(c => c.ValorCredito);
            lancamento.Valor = debitos > creditos ? debitos : creditos;
            // Credits above debits put the difference as a debit on the profit account; equal
            // totals add no profit leg.
            if (debitos < creditos)
            {
                var partidaLucros = new LancamentoContabilDTO.Partida()
                {
                    IdContaContabil = contaParaLancarLucro.Id,
                    CodigoReduzidoDaContaContabil = contaParaLancarLucro.CodigoReduzido,
                    NomeDaContaContabil = string.Format("{0} - {1}", contaParaLancarLucro.CodigoReduzido,
                        contaParaLancarLucro.Nome),
                    ValorDebito = creditos - debitos
                };
                lancamento.Partidas.Add(partidaLucros);
            }
            else if (debitos > creditos)
            {
                var partidaLucros = new LancamentoContabilDTO.Partida()
                {
                    IdContaContabil = contaParaLancarLucro.Id,
                    CodigoReduzidoDaContaContabil = contaParaLancarLucro.CodigoReduzido,
                    NomeDaContaContabil = string.Format("{0} - {1}", contaParaLancarLucro.CodigoReduzido,
                        contaParaLancarLucro.Nome),
                    ValorCredito = debitos - creditos
                };
                lancamento.Partidas.Add(partidaLucros);
            }
            return lancamento;
        }
    }
}
