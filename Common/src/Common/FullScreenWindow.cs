/*
 * Toggles a form between its normal layout and a borderless, topmost window that covers the
 * primary screen. SetFullScreen saves the window state, border style, topmost flag, bounds and
 * back colour before changing them, and ExitFullScreen writes those saved values back. The
 * isFullScreen flag turns repeated calls to either method into no-ops, so the saved values are
 * never overwritten with full-screen ones.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;

namespace Common
{
    public class FullScreenWindow
    {
        // Constants for win32 calls
        // Arguments needed for win32 call, may change in the future
        private static IntPtr HWND_TOP = IntPtr.Zero;
        /// <summary>
        /// Win32 flag that makes SetWindowPos show the window as it places it.
        /// </summary>
        private const int SWP_SHOWWINDOW = 0x0040; // Display window
        // end win32 flags in C#

        // Holds form we are maximizing
        private Form currentForm;
        // Holds old border style
        private FormWindowState winState;
        private FormBorderStyle brdStyle;
        private bool topMost;
        private Rectangle bounds;
        private Color backColor;
        // Store the state of the form
        private bool isFullScreen = false;

        // Win32 call
        [DllImport("user32.dll")]
        public static extern void SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter, int X, int Y,
            int width, int height, uint flags);
        // end Win32 call

        public bool IsFullScreen
        {
            get
            {
                return isFullScreen;
            }
        }

        public FullScreenWindow(Form inputForm)
        {
            currentForm = inputForm;
        }
        public void SetFullScreen(Color backgroundColor)
        {
            if (!isFullScreen)
            {
                winState = currentForm.WindowState;
                brdStyle = currentForm.FormBorderStyle;
                topMost = currentForm.TopMost;
                bounds = currentForm.Bounds;
                backColor = currentForm.BackColor;

                currentForm.FormBorderStyle = FormBorderStyle.None;
                currentForm.BackColor = backgroundColor;
                currentForm.TopMost = true;

                // HWND_TOP places the window at the top of the Z order, sized from the origin to
                // the primary screen's bounds. With several monitors it always covers the primary
                // one.
                SetWindowPos(currentForm.Handle, HWND_TOP, 0, 0, Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height, SWP_SHOWWINDOW);
                isFullScreen = true;
            }
        }

        public void ExitFullScreen()
        {
            if (isFullScreen)
            {
                // SetFullScreen never changes WindowState, so this restore only matters if the
                // state was changed while in full screen.
                currentForm.WindowState = winState;
                currentForm.FormBorderStyle = brdStyle;
                currentForm.TopMost = topMost;
                currentForm.Bounds = bounds;
                currentForm.BackColor = backColor;

                isFullScreen = false;
            }
        }
    }
}
