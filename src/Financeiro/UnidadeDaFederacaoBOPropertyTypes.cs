namespace Domain.Financeiro
{
	/// <summary>
	/// The properties of UnidadeDaFederacaoBO that raise a change notice.
	/// </summary>
	public enum UnidadeDaFederacaoBOPropertyTypes
	{
		Sigla,
		Nome
	}
}
