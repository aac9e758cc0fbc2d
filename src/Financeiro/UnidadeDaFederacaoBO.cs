using System;

namespace Domain.Financeiro
{
	/// <summary>
	/// Implements the BO class for UnidadeDaFederacao.
	/// </summary>
	public class UnidadeDaFederacaoBO : BasicBO
	{
		private string _Sigla;
		private string _Nome;

		#region Default constructor

		/// <summary>
		/// Initializes a new instance of the UnidadeDaFederacaoBO class.
		/// </summary>
		public UnidadeDaFederacaoBO() { }

		#endregion

		#region Business properties and methods

		/// <summary>
		/// Sigla
		/// </summary>
		public string Sigla
		{
			get
			{
				return this._Sigla;
			}
			set
			{
				// Ordinal comparison is case-sensitive, so a case-only change still counts as a
				// change and is reported; two nulls compare equal, so setting null over null does
				// nothing.
				if(string.Equals(_Sigla, value, StringComparison.Ordinal))
					return;
				this._Sigla = value;
				// Reported only after the field holds the new value.
				this.PropertyHasChanged(UnidadeDaFederacaoBOPropertyTypes.Sigla);
			}
		}

		/// <summary>
		/// Nome
		/// </summary>
		public string Nome
		{
			get
			{
				return this._Nome;
			}
			set
			{
				// Same rule as Sigla: unchanged values return early and raise no change notice.
				if(string.Equals(_Nome, value, StringComparison.Ordinal))
					return;
				this._Nome = value;
				this.PropertyHasChanged(UnidadeDaFederacaoBOPropertyTypes.Nome);
			}
		}
		#endregion
	}
}
