/*
 * Looks up a farm year by Id; the in-memory version returns null when absent.
 */
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
    public interface IAnosAgricolasRepositorio
    {
        AnoAgricolaBO ConsultaAno(int idAnoAgricola);
    }
}
