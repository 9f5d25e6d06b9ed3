/*
 * Declares file helpers: a settable cache path, reading a file as a stream, opening a writer for a
 * path and creating a directory.
 */
using System.IO;

namespace App.Platform.Utils
{
	public interface IFileUtils
	{
		string CachePath { get; set; }

		Stream ReadFileAsStream (string path);

		StreamWriter GetStreamWriter (string path);

		void CreateDirectory (string path);
	}
}
