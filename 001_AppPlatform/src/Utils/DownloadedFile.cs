/*
 * Maps a downloaded-file record to a SQLite table and gives static helpers to read and write it.
 * Each helper resolves SqliteStorage through the XLabs Resolver, so it must be registered before
 * any call. ForUrl returns the first row with a matching Url, All loads every row, and Save
 * inserts or replaces.
 */
using System.Threading.Tasks;
using SQLite.Net.Attributes;
using System.Collections.Generic;
using App.Platform.Persistence;
using XLabs.Ioc;

namespace App.Platform.Utils
{
	[Table("App_Platform_Utils_DownloadedFile")]
	public class DownloadedFile
	{
		[PrimaryKey, AutoIncrement]
		public long? Id { get; set; }

		public string Url { get; set; }

		public string Path { get; set; }

		public double Progress { get; set; }

		public static async Task<DownloadedFile> ForUrl (string url)
		{
			var connection = Resolver.Resolve<SqliteStorage> ().Connection;
			// FirstOrDefaultAsync yields null when no row has that Url.
			return await connection.Table<DownloadedFile> ()
				.Where (x => x.Url == url)
				.FirstOrDefaultAsync ();
		}

		public static async Task<IEnumerable<DownloadedFile>> All ()
		{
			var connection = Resolver.Resolve<SqliteStorage> ().Connection;
			return await connection.Table<DownloadedFile> ().ToListAsync ();
		}

		public static async Task Save (DownloadedFile downloadedFile)
		{
			var connection = Resolver.Resolve<SqliteStorage> ().Connection;
			await connection.InsertOrReplaceAsync (downloadedFile);
		}
	}
}
