// Stand-in for the Visual Basic runtime members that Mono lacks (Devices.Computer with its Registry, and the
// ApplicationServices namespace): the NuGet Microsoft.VisualBasic package does not have them.
using Microsoft.Win32;

namespace Microsoft.VisualBasic.Devices
{
    public class Computer
    {
        private readonly MyServices.RegistryProxy registry = new MyServices.RegistryProxy();

        public MyServices.RegistryProxy Registry
        {
            get { return registry; }
        }
    }
}

namespace Microsoft.VisualBasic.MyServices
{
    public class RegistryProxy
    {
        public RegistryKey LocalMachine
        {
            get { return Microsoft.Win32.Registry.LocalMachine; }
        }
    }
}

namespace Microsoft.VisualBasic.ApplicationServices
{
    public class ApplicationBase
    {
    }
}
