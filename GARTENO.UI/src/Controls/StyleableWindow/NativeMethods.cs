/*
 * Declares the user32 calls for a window's system menu: fetching it, showing it as a popup,
 * enabling or disabling items, and posting window messages.
 */
using System;
using System.Runtime.InteropServices;

namespace GARTENO.UI.Controls.StyleableWindow
{
    internal static class NativeMethods
    {
        /// <summary>
        /// Only this import sets SetLastError, so Marshal.GetLastWin32Error is meaningful only
        /// after this call.
        /// </summary>
        [DllImport( "user32.dll", CharSet = CharSet.Auto, SetLastError = true )]
        internal static extern IntPtr GetSystemMenu( IntPtr hWnd, bool bRevert );

        [DllImport( "user32.dll" )]
        internal static extern int TrackPopupMenuEx( IntPtr hmenu, uint fuFlags, int x, int y, IntPtr hwnd, IntPtr lptpm );

        [DllImport( "user32.dll" )]
        internal static extern IntPtr PostMessage( IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam );

        [DllImport( "user32.dll" )]
        internal static extern bool EnableMenuItem( IntPtr hMenu, uint uIDEnableItem, uint uEnable );
    }
}
