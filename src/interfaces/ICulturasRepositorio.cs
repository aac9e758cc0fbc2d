/*
 * Looks up a crop by Id; the in-memory version returns null when absent.
 */
using Domain.ControleAgricola;

namespace Domain.interfaces
{
    public interface ICulturasRepositorio
    {
        CulturaBO Consulta(int idCultura);
    }
}
