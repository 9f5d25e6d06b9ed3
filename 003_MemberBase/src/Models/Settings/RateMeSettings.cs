/*
 * Stores the rate-prompt state as a single SQLite row: which answer the user gave, and counts of
 * bookings and workouts. Instance reads the first row, or creates and saves a default one when the
 * table is empty. Save writes the row back with insert-or-replace keyed on Id.
 */
using System;
using App.Platform.Persistence;
using Member.Base.Api;
using XLabs.Ioc;
using SQLite.Net.Attributes;
using SQLite.Net.Async;
using System.Threading.Tasks;

namespace Member.Base.Models.Settings
{
    [Table("RateMeSettings")]
    public class RateMeSettings
    {
        /// <summary>
        /// Nullable, so a new object has no key until AutoIncrement assigns one.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public long? Id { get; set; }

        public bool YesPressed { get; set; }

        public bool LaterPressed { get; set; }

        public bool NoPressed { get; set; }

        public int BookingCount { get; set; }

        public int WorkoutCount { get; set; }

        public static async Task<RateMeSettings> Instance()
        {
            var connection = Resolver.Resolve<SqliteStorage>().Connection;

            // Only the first row is ever read, so the table is treated as holding one settings
            // record.
            var result = await connection.Table<RateMeSettings>().FirstOrDefaultAsync();
            if (result == null)
            {
                // WorkoutCount is not set here and keeps its default of zero.
                result = new RateMeSettings();
                result.YesPressed = false;
                result.LaterPressed = false;
                result.NoPressed = false;
                result.BookingCount = 0;
                await Save(result);                
            }
            return result;
        }

        public static async Task Save(RateMeSettings rateMeSettings)
        {
            var connection = Resolver.Resolve<SqliteStorage>().Connection;
            await connection.InsertOrReplaceAsync(rateMeSettings);
        }
    }
}
