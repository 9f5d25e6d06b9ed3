namespace ParseApp
{
	/// <summary>An app built on Member.Base whose configuration holds Parse keys (test values).</summary>
	public class Application : Member.Base.Application
	{
	}
}
