/*
 * Persists a remembered login token in SQLite. Instance reads the first row, Save upserts by Id,
 * and DeleteAll clears the table.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using SQLite.Net.Attributes;
using XLabs.Ioc;
using App.Platform.Persistence;

namespace Member.Base.Models.Settings
{
	[Table("RememberMe")]
	public class RememberMe
	{
		public RememberMe()
		{
		}

		[PrimaryKey, AutoIncrement]
		public long? Id { get; set; }
		public string BrasaliaToken { get; set; }

		public async static Task<RememberMe> Instance()
		{
			var db = Resolver.Resolve<SqliteStorage>().Connection;
			// Returns null when nothing is stored; if several rows exist, the first one returned
			// is used.
			return await db.Table<RememberMe>().FirstOrDefaultAsync();
		}

		public async static Task Save(RememberMe rememberMe)
		{
			var db = Resolver.Resolve<SqliteStorage>().Connection;
			await db.InsertOrReplaceAsync(rememberMe);
		}

		public async static Task DeleteAll()
		{
			var db = Resolver.Resolve<SqliteStorage>().Connection;
			// Removes every row, so a later Instance call returns null.
			await db.DeleteAllAsync<RememberMe>();
		}
	}
}
