/*
 * Stores, per user id, whether the tutorial is finished, in a SQLite table reached through the IoC
 * container. TutorialCompletionFor returns the first matching row, inserting a not-completed row
 * when none exists. CompleteFor fetches or creates that row, sets Completed and saves again, so a
 * new user costs two writes. Save is protected, so outside callers change state only through
 * CompleteFor.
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
	[Table("TutorialCompletion")]
	public class TutorialCompletion
	{
		[PrimaryKey, AutoIncrement]
		public long? Id { get; set; }
		public long UserId { get; set; }
		public bool Completed { get; set; }

		#region instance

		public static async Task<TutorialCompletion> TutorialCompletionFor(long userId)
		{
			SQLiteAsyncConnection sql = Resolver.Resolve<SqliteStorage>().Connection;
			// Nothing here makes UserId unique; if duplicates exist, FirstOrDefault returns one of
			// them arbitrarily.
			var query = sql.Table<TutorialCompletion>().Where(t => t.UserId.Equals(userId));
			TutorialCompletion result = await query.FirstOrDefaultAsync();
			if (result == null)
			{
				result = new TutorialCompletion
				{
					UserId = userId,
					Completed = false
				};

				await TutorialCompletion.Save(result);
			}
			return result;
		}

		public static async AsyncTask CompleteFor(long userId)
		{
			TutorialCompletion result = await TutorialCompletion.TutorialCompletionFor(userId);
			result.Completed = true;
			// InsertOrReplace matches on the Id the row got when it was first saved, so this
			// overwrites rather than adds.
			await TutorialCompletion.Save(result);
		}

		#endregion

		#region save

		protected static async AsyncTask Save(TutorialCompletion tutorialCompletion)
		{
			SQLiteAsyncConnection sql = Resolver.Resolve<SqliteStorage>().Connection;

			await sql.InsertOrReplaceAsync(tutorialCompletion);
		}

		#endregion

	}
}
