using Domain.interfaces;

namespace Domain.service
{
    /// <summary>
    /// Base of the services: the repository they work through.
    /// </summary>
    public class BasicService
    {
        protected IRepositorio repositorio;

        public IRepositorio Repositorio
        {
            get => repositorio;
            set => repositorio = value;
        }
    }
}
