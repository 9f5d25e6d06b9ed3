/*
 * Turns an embedded assembly resource into a real file. ContainsResource checks the manifest
 * first. MaterializeResourceAsync copies the stream to cache/resources/assembly/name on the first
 * request and returns that same path on later ones.
 */
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using App.Platform.Forms.Resources;
using App.Platform.Ioc.SimpleAdvancedInjector;

namespace App.Platform.Android.Utils
{
	/// <summary>
	/// Writes an embedded resource to a file in the app's cache folder, once, and gives its path.
	/// </summary>
	[Provides(typeof(IResourceMaterializer), Singleton = true)]
	public class ResourceMaterializer : IResourceMaterializer
	{
		public bool ContainsResource(string resourceName, Assembly assembly)
		{
			return assembly.GetManifestResourceInfo(resourceName) != null;
		}

		public async Task<string> MaterializeResourceAsync(string resourceName, Assembly assembly)
		{
			// The assembly's name is part of the path, so resources with the same name from
			// different assemblies do not overwrite each other.
			var path = Path.Combine(Xamarin.Forms.Forms.Context.CacheDir, "resources", assembly.GetName().Name, resourceName);
			if (!File.Exists(path))
			{
				// The folder is created first because File.Create fails when the folder is
				// missing.
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				using (var resource = assembly.GetManifestResourceStream(resourceName))
				using (var file = File.Create(path))
				{
					await resource.CopyToAsync(file);
				}
			}
			return path;
		}
	}
}
