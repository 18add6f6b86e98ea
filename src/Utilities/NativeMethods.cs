/*
 * Declares P/Invoke signatures for user32 and gdi32 calls that get the desktop or foreground
 * window handle, a window's device context, and a BitBlt block copy between device contexts.
 */
using System;
using System.Runtime.InteropServices;

namespace dorroTix.Utilities {
    class NativeMethods {
        
        [DllImport("user32.dll")]
        public static extern IntPtr GetDesktopWindow();

        [DllImport("user32.dll")]
        public static extern IntPtr GetWindowDC(IntPtr hwnd);

        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("gdi32.dll")]
        public static extern UInt64 BitBlt(IntPtr hDestDC, int x, int y, int nWidth, int nHeight, IntPtr hSrcDC, Int32 xSrc, Int32 ySrc, Int32 dwRop);
    }
}
