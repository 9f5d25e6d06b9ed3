// Stand-in for SQLite.Net-PCL (not served): the namespaces SQLite.Net, SQLite.Net.Async and
// SQLite.Net.Attributes with the members the app calls, handing the real work on to sqlite-net-pcl
// (real tables in a database file). sqlite-net matches primary keys by its own attribute type only,
// so a table whose Id carries this PrimaryKey/AutoIncrement is created with sqlite-net's implicit
// "Id" key flags.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;

namespace SQLite.Net.Attributes
{
	public class TableAttribute : SQLite.TableAttribute
	{
		public TableAttribute(string name) : base(name)
		{
		}
	}

	public class IgnoreAttribute : SQLite.IgnoreAttribute
	{
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class PrimaryKeyAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class AutoIncrementAttribute : Attribute
	{
	}
}

namespace SQLite.Net
{
	using SQLite.Net.Attributes;

	public class SQLiteConnectionWithLock : SQLite.SQLiteConnection
	{
		public SQLiteConnectionWithLock(string databasePath) : base(databasePath)
		{
		}

		public object Lock { get; } = new object();

		public int CreateTable(Type type)
		{
			var flags = SQLite.CreateFlags.None;
			var id = type.GetRuntimeProperty("Id");
			if (id != null && id.GetCustomAttribute<PrimaryKeyAttribute>() != null)
			{
				flags |= SQLite.CreateFlags.ImplicitPK;
				if (id.GetCustomAttribute<AutoIncrementAttribute>() != null)
				{
					flags |= SQLite.CreateFlags.AutoIncPK;
				}
			}
			lock (Lock)
			{
				return (int)CreateTable(type, flags);
			}
		}
	}
}

namespace SQLite.Net.Async
{
	using SQLite.Net;

	public class SQLiteAsyncConnection
	{
		readonly Func<SQLiteConnectionWithLock> connectionFactory;

		public SQLiteAsyncConnection(Func<SQLiteConnectionWithLock> connectionFactory)
		{
			this.connectionFactory = connectionFactory;
		}

		static int inFlight;

		/// <summary>How many database calls are running (the phone waits for them as for the network).</summary>
		public static int InFlight => System.Threading.Volatile.Read(ref inFlight);

		internal Task<T> RunAsync<T>(Func<SQLiteConnectionWithLock, T> work)
		{
			var connection = connectionFactory();
			System.Threading.Interlocked.Increment(ref inFlight);
			return Task.Run(() =>
			{
				try
				{
					lock (connection.Lock)
					{
						return work(connection);
					}
				}
				finally
				{
					System.Threading.Interlocked.Decrement(ref inFlight);
				}
			});
		}

		public AsyncTableQuery<T> Table<T>() where T : new()
		{
			return new AsyncTableQuery<T>(this, null);
		}

		public Task<int> InsertOrReplaceAsync(object item)
		{
			return RunAsync(connection => connection.InsertOrReplace(item));
		}

		public Task<int> DeleteAllAsync<T>()
		{
			return RunAsync(connection => connection.DeleteAll<T>());
		}
	}

	public class AsyncTableQuery<T> where T : new()
	{
		readonly SQLiteAsyncConnection connection;
		readonly Expression<Func<T, bool>> predicate;

		internal AsyncTableQuery(SQLiteAsyncConnection connection, Expression<Func<T, bool>> predicate)
		{
			this.connection = connection;
			this.predicate = predicate;
		}

		public AsyncTableQuery<T> Where(Expression<Func<T, bool>> predicate)
		{
			return new AsyncTableQuery<T>(connection, predicate);
		}

		TableQuery<T> Query(SQLiteConnectionWithLock sqlite)
		{
			var query = sqlite.Table<T>();
			return predicate == null ? query : query.Where(predicate);
		}

		public Task<T> FirstOrDefaultAsync()
		{
			return connection.RunAsync(sqlite => Query(sqlite).FirstOrDefault());
		}

		public Task<List<T>> ToListAsync()
		{
			return connection.RunAsync(sqlite => Query(sqlite).ToList());
		}
	}
}
