using Domain.interfaces;
using System;
using System.ComponentModel;

namespace Domain
{
    /// <summary>
    /// Base of the business objects: identity, the repository they work through and the change
    /// notice.
    /// </summary>
    public class BasicBO : INotifyPropertyChanged
    {
        protected IRepositorio repositorio;

        public event PropertyChangedEventHandler PropertyChanged;

        public int Id { get; set; }

        public byte[] TimeStamp { get; set; }

        public IRepositorio Repositorio
        {
            get => repositorio;
            set => repositorio = value;
        }

        protected void OnPropertyChanged(string propriedade)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propriedade));
        }

        protected void PropertyHasChanged(Enum propriedade)
        {
            OnPropertyChanged(propriedade.ToString());
        }
    }
}
