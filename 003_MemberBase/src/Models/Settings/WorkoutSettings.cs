/*
 * Stores one SQLite row per workout, holding that workout's selected song ids as a single
 * comma-separated string. SongIds converts between that string and a sequence of ids. ForWorkout
 * returns the saved row for a workout, or first creates and saves an empty one. Both static
 * methods resolve SqliteStorage from the container on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SQLite.Net.Attributes;
using App.Platform.Persistence;
using XLabs.Ioc;

namespace Member.Base.Models.Settings
{
    [Table("WorkoutSettings")]
    public class WorkoutSettings
    {
        public WorkoutSettings()
        {
        }

        [PrimaryKey, AutoIncrement]
        public long? Id { get; set; }

        public long WorkoutId { get; set; }

        public string SelectedIds { get; set; }

        /// <summary>
        /// Kept out of the table by Ignore, so only SelectedIds is stored. Reading "a,,b" gives
        /// ["a","b"]; null or empty gives no ids. Writing ["a","b"] stores "a,b", so an id that
        /// contains a comma comes back split in two.
        /// </summary>
        [Ignore]
        public IEnumerable<string> SongIds
        {
            get
            {
                return (SelectedIds ?? string.Empty).Split(new []{','}, StringSplitOptions.RemoveEmptyEntries);
            }
            set
            {
                SelectedIds = string.Join(",", value);
            }
        }

        /// <summary>
        /// Get-or-create: if no row exists, the returned settings have already been written with an
        /// empty selection. Later calls for the same workout then find that row.
        /// </summary>
        public static async Task<WorkoutSettings> ForWorkout(long workoutId)
        {
            var sqliteContext = Resolver.Resolve<SqliteStorage>();
            var asyncConnection = sqliteContext.Connection;
            var items = asyncConnection.Table<WorkoutSettings>().Where(ws => ws.WorkoutId.Equals(workoutId));
            var result = await items.FirstOrDefaultAsync();
            if (result == null)
            {
                result = new WorkoutSettings()
                {
                    WorkoutId = workoutId,
                    SelectedIds = string.Empty
                };

                await Save(result);
            }
            return result;
        }

        public static async Task Save(WorkoutSettings workoutSettings)
        {
            var sqliteContext = Resolver.Resolve<SqliteStorage>();
            var asyncConnection = sqliteContext.Connection;
            // Replaces a row that has the same primary key, otherwise inserts one.
            await asyncConnection.InsertOrReplaceAsync(workoutSettings);
        }
    }
}
