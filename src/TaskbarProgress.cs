/*
 * Drives the progress indicator on the application's taskbar button through the ITaskbarList3 COM
 * interface. ayarla must run first: it creates the COM object and turns the feature on only on OS
 * version 6.1 or later. durumAyarla and yuzdeAyarla do nothing until then. Both send to the window
 * handle AppCore.Handle, and any COM failure turns the feature off for the rest of the run.
 */
#region


using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

#endregion

namespace melsario
{
    public static partial class TaskbarProgress
    {
        private static ITaskbarList3 taskbarList = null;
        private static bool enabled = false;

        public static void ayarla()
        {
            try
            {
                taskbarList = (ITaskbarList3)(new TaskbarInstance());
                enabled = Environment.OSVersion.Version >= new Version(6, 1);
            }
            catch
            {
                taskbarList = null;
                enabled = false;
            }
        }

        public static void durumAyarla(TaskbarStates durum)
        {
            if (enabled && taskbarList != null)
            {
                try { taskbarList.SetProgressState(AppCore.Handle, durum); }
                catch { enabled = false; }
            }
        }

        public static void yuzdeAyarla(int i)
        {
            if (enabled && taskbarList != null)
            {
                // The value is sent out of a total of 100, so i is read as a percentage; for
                // example, 40 fills the bar to 40 percent.
                try { if (enabled) taskbarList.SetProgressValue(AppCore.Handle, (ulong)i, 100); }
                catch { enabled = false; }
            }
        }

        /// <summary>
        /// The methods are declared in slot order, with the inherited ITaskbarList and
        /// ITaskbarList2 methods first, because a COM interface declared as InterfaceIsIUnknown is
        /// called by position. Removing or reordering one would make the calls land on the wrong
        /// method.
        /// </summary>
        [ComImport, GuidAttribute("ea1afb91-9e28-4b86-90e9-9e9f8a5eefaf"),
        InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
        private interface ITaskbarList3
        {
            // ITaskbarList
            [PreserveSig]
            void HrInit();
            [PreserveSig]
            void AddTab(IntPtr hwnd);
            [PreserveSig]
            void DeleteTab(IntPtr hwnd);
            [PreserveSig]
            void ActivateTab(IntPtr hwnd);
            [PreserveSig]
            void SetActiveAlt(IntPtr hwnd);

            // ITaskbarList2
            [PreserveSig]
            void MarkFullscreenWindow(IntPtr hwnd, [MarshalAs(UnmanagedType.Bool)] bool fFullscreen);

            // ITaskbarList3
            [PreserveSig]
            void SetProgressValue(IntPtr hwnd, UInt64 ullCompleted, UInt64 ullTotal);
            [PreserveSig]
            void SetProgressState(IntPtr hwnd, TaskbarStates state);
        }

        /// <summary>
        /// These are the values passed to SetProgressState; they are flags, and 0 clears the
        /// indicator.
        /// </summary>
        public enum TaskbarStates
        {
            NoProgress = 0,
            Indeterminate = 0x1,
            Normal = 0x2,
            Error = 0x4,
            Paused = 0x8
        }
    }
}
