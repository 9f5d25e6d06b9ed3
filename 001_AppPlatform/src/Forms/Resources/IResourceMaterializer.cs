/*
 * Declares a check for whether an assembly holds a named resource, and an asynchronous step that
 * materializes it and yields a string.
 */
using System.Reflection;
using System.Threading.Tasks;
using App.Platform.Utils;

namespace App.Platform.Forms.Resources
{
	public interface IResourceMaterializer
	{
		bool ContainsResource (string resourceName, Assembly assembly);

		Task<string> MaterializeResourceAsync (string resourceName, Assembly assembly);
	}
}
