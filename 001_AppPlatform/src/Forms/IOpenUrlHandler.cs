/*
 * Declares a single handler that takes a URL string and returns a bool.
 */
using System;

namespace App.Platform.Forms
{
	public interface IOpenUrlHandler
	{
		bool HandleUrl (String url);
	}
}
