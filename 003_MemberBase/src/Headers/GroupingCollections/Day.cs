using System.Collections.Generic;
using System.Collections.ObjectModel;
using NodaTime;

namespace Member.Base.Headers.GroupingCollections
{
    /// <summary>
    /// Represents a subsection of a given type for the day.
    /// </summary>
    public class Day<T> : ObservableCollection<T>
    {
        public LocalDate Date { get; set; }

        /// <param name="date">The date of the day</param>
        /// <param name="items">Items that belong to this day</param>
        public Day(LocalDate date, IEnumerable<T> items)
        {
            Date = date;

            // Items are added one at a time, and each Add raises a collection change notification.
            // A null sequence throws here.
            foreach (var item in items)
            {
                this.Add(item);
            }
        }
    }
}
