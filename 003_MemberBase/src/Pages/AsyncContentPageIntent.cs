/*
 * Declares an empty class that has only a parameterless constructor.
 */
using Newtonsoft.Json;

namespace Member.Base.Pages
{
	public class AsyncContentPageIntent
	{
		public AsyncContentPageIntent()
		{
		}
	}
}
