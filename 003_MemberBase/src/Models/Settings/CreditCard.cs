/*
 * A SQLite-backed record that holds a user's saved card token and last four digits. Its static
 * helpers resolve the shared connection to read or upsert a card.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using SQLite.Net.Attributes;
using XLabs.Ioc;
using App.Platform.Persistence;

namespace Member.Base.Models.Settings
{
	[Table("CreditCard")]
	public class CreditCard
	{
		public CreditCard()
		{
		}

		[AutoIncrement, PrimaryKey]
		public long? Id { get; set; }
		public long UserId { get; set; }
		public string StripeToken { get; set; }
		public string LastFourNumbers { get; set; }


		public static async Task<CreditCard> SavedForUser(long userId)
		{
			var db = Resolver.Resolve<SqliteStorage>().Connection;
			// Returns the first card whose UserId matches, or null when none is stored.
			return await db.Table<CreditCard>().Where(cc => cc.UserId.Equals(userId)).FirstOrDefaultAsync();
		}

		public async static Task Save(CreditCard creditCard)
		{
			var db = Resolver.Resolve<SqliteStorage>().Connection;
			// InsertOrReplace keys on the primary key Id, so a card with an existing Id overwrites
			// that row.
			await db.InsertOrReplaceAsync(creditCard);
		}

	}
}
