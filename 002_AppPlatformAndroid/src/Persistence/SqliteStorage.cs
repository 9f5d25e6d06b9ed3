using System.IO;
using App.Platform.Ioc.SimpleAdvancedInjector;
using SQLite.Net;

namespace App.Platform.Android.Persistence
{
	/// <summary>
	/// The app's database: one file in the app's files folder, with a table for each [Table] type.
	/// </summary>
	[Provides(typeof(App.Platform.Persistence.SqliteStorage), Singleton = true)]
	public class SqliteStorage : App.Platform.Persistence.SqliteStorage
	{
		protected override void ConfigureDatabase()
		{
			lockedConnection = new SQLiteConnectionWithLock(Path.Combine(Xamarin.Forms.Forms.Context.FilesDir, "app.db"));
		}
	}
}
