namespace App.Platform.Forms.FSS.Renderers
{
	/// <summary>
	/// Selects the background slot of an ImageProperty.
	/// </summary>
	public interface IBackground
	{
	}
}
