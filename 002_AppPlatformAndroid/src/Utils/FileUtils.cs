/*
 * Thin IFileUtils wrapper over System.IO: it opens an existing file for reading, returns a writer
 * that overwrites the file, and creates a directory with any missing parents; CachePath is only
 * stored.
 */
using App.Platform.Ioc.SimpleAdvancedInjector;
using App.Platform.Utils;

using System.IO;

namespace App.Platform.Android.Utils {
	[Provides(typeof(IFileUtils), Singleton = true)]
	public class FileUtils : IFileUtils {
		public FileUtils() {

		}

		public string CachePath { get; set; }

		public Stream ReadFileAsStream(string path) {
			return new FileStream(path, FileMode.Open);
		}

		public StreamWriter GetStreamWriter(string path) {
			return new StreamWriter(path, false);
        }

		public void CreateDirectory(string path) {
			Directory.CreateDirectory(path);
        }     
	}
}
