using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using App.Platform.Ioc.SimpleAdvancedInjector;

namespace App.Platform.Android.Forms
{
	/// <summary>
	/// Finds the app's assemblies itself: every assembly of the app's folder that builds on
	/// App.Platform. The app assembly holds the most derived Application that is provided, and the
	/// base assembly holds the Application it derives from.
	/// </summary>
	public class AppDomain : App.Platform.Forms.AppDomain
	{
		public AppDomain()
		{
			var platform = typeof(App.Platform.Forms.Application).Assembly;
			var assemblies = new List<Assembly> { platform };
			foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
			{
				if (ReferencesAssembly(file, platform.GetName().Name))
				{
					assemblies.Add(Assembly.Load(AssemblyName.GetAssemblyName(file)));
				}
			}
			AppAssemblies = assemblies;

			var applications = assemblies.SelectMany(assembly => assembly.ExportedTypes)
				.Where(type => type.GetCustomAttributes<ProvidesAttribute>(false).Any(provides => provides.Type == typeof(App.Platform.Forms.Application)))
				.ToList();
			var application = applications.First(type => !applications.Any(other => other != type && type.IsAssignableFrom(other)));
			AppAssembly = application.Assembly;
			BaseAssembly = applications.Where(type => type.IsAssignableFrom(application) && type != application).Select(type => type.Assembly).FirstOrDefault() ?? AppAssembly;
		}

		static bool ReferencesAssembly(string file, string name)
		{
			try
			{
				using (var stream = File.OpenRead(file))
				using (var pe = new PEReader(stream))
				{
					if (!pe.HasMetadata)
					{
						return false;
					}
					var metadata = pe.GetMetadataReader();
					return metadata.AssemblyReferences.Any(handle => metadata.GetString(metadata.GetAssemblyReference(handle).Name) == name);
				}
			}
			catch (BadImageFormatException)
			{
				return false;
			}
		}
	}
}
