using System.Net;

namespace App.Platform
{
	public static class HtmlUtility
	{
		/// <summary>
		/// Decodes HTML entities, e.g. "&amp;amp;" to "&amp;"; null stays null.
		/// </summary>
		public static string ExpandHtmlEntities(string html)
		{
			return html == null ? null : WebUtility.HtmlDecode(html);
		}
	}
}
