namespace App.Platform.Forms.FSS.Renderers
{
	/// <summary>
	/// Selects the icon slot of an ImageProperty.
	/// </summary>
	public interface IIcon
	{
	}
}
