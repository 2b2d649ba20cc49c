using System;
using System.Windows;
using System.Windows.Interop;

namespace GARTENO.UI.Controls.StyleableWindow
{
    /// <summary>
    /// Shows a window's system menu at a point given in screen pixels and then runs the command the
    /// user picks.
    /// </summary>
    public static class SystemMenuManager
    {
        /// <summary>
        /// TrackPopupMenuEx is called with TPM_RETURNCMD, so it returns the chosen command id
        /// instead of posting it. Zero means the menu was dismissed; any other id is posted to the
        /// window as WM_SYSCOMMAND so the window performs it.
        /// </summary>
        public static void ShowMenu(Window targetWindow, Point menuLocation)
        {
            if (targetWindow == null)
            {
                throw new ArgumentNullException("TargetWindow is null.");
            }

            // Evaluate the current TargetWindow.
            int x;
            int y;

            // Convert.ToInt32 rounds to the nearest even integer, so 10.5 becomes 10 and 11.5
            // becomes 12. It throws OverflowException for values outside the int range and for
            // NaN.
            try
            {
                // Cast the values of the Point.
                x = Convert.ToInt32(menuLocation.X);
                y = Convert.ToInt32(menuLocation.Y);
            }
            catch (OverflowException)
            {
                // In case of an overflow exception, just set the values at 0:0.
                x = 0;
                // Falls back to the screen origin so that the menu still opens.
                y = 0;
            }

            // Specify the message (WM_SYSCOMMAND).
            uint message = 0x0112;

            // Specify the alignment flag (TPM_LEFTALIGN).
            uint alignment = 0;

            // Return the selected command instead of posting it.
            uint returnCommand = 0x0100;

            // Get the source of the TargetWindow.
            IntPtr targetWindowSource = new WindowInteropHelper(targetWindow).Handle;

            // Save the action taken by the user via the SysMenu.
            int userActionResult = NativeMethods.TrackPopupMenuEx(NativeMethods.GetSystemMenu(targetWindowSource, false),
                                                                  alignment | returnCommand,
                                                                  x,
                                                                  y,
                                                                  targetWindowSource,
                                                                  IntPtr.Zero);

            // Check whether the user action was a cancel, the "Default" base(0).
            if (userActionResult == 0)
            {
                // Abort this process.
                return;
            }

            // Finish the execution of the selected SystemMenu command.
            NativeMethods.PostMessage(targetWindowSource,
                                      message,
                                      new IntPtr(userActionResult),
                                      IntPtr.Zero);
        }
    }
}
