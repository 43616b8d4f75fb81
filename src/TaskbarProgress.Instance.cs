using System.Runtime.InteropServices;

namespace melsario
{
    public static partial class TaskbarProgress
    {
        /// <summary>
        /// The shell's TaskbarList COM class. Where there is no COM (Mono), creating it throws and
        /// ayarla leaves taskbar progress off.
        /// </summary>
        [ComImport, Guid("56FDF344-FD6D-11d0-958A-006097C9A090"), ClassInterface(ClassInterfaceType.None)]
        private class TaskbarInstance
        {
        }
    }
}
