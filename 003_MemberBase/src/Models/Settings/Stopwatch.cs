/*
 * Keeps a single stopwatch setting row in the app's SQLite store, reached through the IoC
 * container. Instance reads the first row and, if the table is empty, saves a new row with
 * Countdown off before returning it. Save writes with InsertOrReplace, keyed on Id.
 */
using System.Linq.Expressions;
using System.Threading.Tasks;
using App.Platform.Persistence;
using AsyncTask = System.Threading.Tasks.Task;
using SQLite.Net.Attributes;
using SQLite.Net.Async;
using XLabs.Ioc;

namespace Member.Base.Models.Settings
{
	[Table("Stopwatch")]
	public class Stopwatch
	{
		[PrimaryKey, AutoIncrement]
		public long? Id { get; set; }
		public bool Countdown { get; set; }
		

		#region instance

		public static async Task<Stopwatch> Instance()
		{
			SQLiteAsyncConnection sql = Resolver.Resolve<SqliteStorage>().Connection;
			var query = sql.Table<Stopwatch>();
			// No ordering is applied, so if the table ever holds several rows, which one is
			// returned is unspecified.
			Stopwatch result = await query.FirstOrDefaultAsync();
			if (result == null)
			{
				result = new Stopwatch
				{
					Countdown = false
				};

				await Stopwatch.Save(result);
			}
			return result;
		}

		#endregion

		#region save

		public static async AsyncTask Save(Stopwatch stopwatch)
		{
			SQLiteAsyncConnection sql = Resolver.Resolve<SqliteStorage>().Connection;

			await sql.InsertOrReplaceAsync(stopwatch);
		}

		#endregion

	}
}
