/*
 * Reads a system parameter by name, as text or parsed to an integer.
 */
namespace Domain.interfaces
{
    public interface IParametrosDeSistemaRepositorio
    {
        string ValorDeParametro(string nome);
        int ValorDeParametroAsInt(string nome);
    }
}
