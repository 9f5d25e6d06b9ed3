/*
 * Supplies the app's IDevice on Android as a singleton provider. Display width, height and scale
 * are read from the XLabs device display on every access. IsSimulator always returns false.
 */
using App.Platform.Ioc;
using App.Platform.Utils;
using App.Platform.Ioc.SimpleAdvancedInjector;
using XLabs.Ioc;

namespace App.Platform.Android.Utils
{
    [Provides(typeof(IDevice), Singleton = true)]
    public class Device : IDevice
    {
        public Device()
        {

        }

        public bool IsSimulator() { return false; }

        public int DisplayWidth
        {
            get
            {
                // Resolving happens on each get, so an XLabs IDevice must be registered with
                // Resolver beforehand.
                return Resolver.Resolve<XLabs.Platform.Device.IDevice>().Display.Width;
            }
        }

        public int DisplayHeight
        {
            get
            {
                return Resolver.Resolve<XLabs.Platform.Device.IDevice>().Display.Height;
            }
        }

        public double DisplayScale
        {
            get
            {
                return Resolver.Resolve<XLabs.Platform.Device.IDevice>().Display.Scale;
            }
        }
    }
}
