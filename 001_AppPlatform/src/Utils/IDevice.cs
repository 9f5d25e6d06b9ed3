/*
 * Declares device facts: whether it runs in a simulator, integer display width and height, and
 * display scale.
 */
namespace App.Platform.Utils
{
	public interface IDevice
	{
		bool IsSimulator ();

		int DisplayWidth { get; }

		int DisplayHeight { get; }

		double DisplayScale { get; }
	}
}
