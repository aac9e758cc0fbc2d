using System;

namespace Infra.TypeExtension
{
    public static class IntExtension
    {
        /// <summary>
        /// The last day of this month in the given year. For example, 2 of 2024 gives 2024-02-29.
        /// </summary>
        public static DateTime UltimoDiaDoMes(this int mes, int ano)
        {
            return new DateTime(ano, mes, DateTime.DaysInMonth(ano, mes));
        }
    }
}
