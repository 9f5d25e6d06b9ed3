/*
 * Subclasses must set lockedConnection in ConfigureDatabase, which runs before discovery. The
 * constructor then finds every exported type carrying SQLite's Table attribute in the app
 * assemblies and creates a table for each. Each read of Connection returns a new async wrapper
 * around the same locked connection.
 */
using System.Collections.Generic;
using SQLite.Net;
using System.Linq;
using System.Reflection;
using XLabs.Ioc;
using App.Platform.Forms;
using System;
using SQLite.Net.Async;

namespace App.Platform.Persistence
{
	public abstract class SqliteStorage
	{
		public SqliteStorage()
		{
			ConfigureDatabase();
			DiscoverEntities();        
		}

		public SQLiteAsyncConnection Connection
		{
			get { return new SQLiteAsyncConnection(() => lockedConnection); }
		}

		protected SQLiteConnectionWithLock lockedConnection;

		protected abstract void ConfigureDatabase();

		protected List<Type> entityTypes = new List<Type>();

		protected virtual void DiscoverEntities()
		{
			// An AppDomain must be registered with the Resolver before any storage is constructed.
			IEnumerable<Assembly> assemblies = Resolver.Resolve<App.Platform.Forms.AppDomain>().AppAssemblies;
			entityTypes = assemblies.SelectMany(assembly => assembly.ExportedTypes.Where(t => 
			{  
				return t.GetTypeInfo().CustomAttributes.Any(cad => 
				{ 
					return cad.AttributeType == typeof(SQLite.Net.Attributes.TableAttribute); 
				});
			})).ToList();
			foreach (Type type in entityTypes)
			{
				lockedConnection.CreateTable (type);
			}
		}
	}
}
