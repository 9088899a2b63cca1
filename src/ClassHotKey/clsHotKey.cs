/*
 * Relays WM_HOTKEY messages from a WPF window to subscribers through one shared instance. Callers
 * set hwnd, then call setHwnd to hook WndProc into that window's HwndSource. Each hot key message
 * raises sendmsghook with its wParam.
 */
using System;
using System.Windows.Interop;

namespace ClassHotKey {
	public class clsHK {
		private const int WM_HOTKEY = 0x0312;

		public delegate void MSGHooK(IntPtr msg);

		public IntPtr hwnd;
		public event MSGHooK sendmsghook;

		public void setHwnd() {
			IntPtr h = hwnd;
			HwndSource source = HwndSource.FromHwnd(h);
			source.AddHook(new HwndSourceHook(WndProc));
		}

		private static clsHK sharedInstance;
		public static clsHK SharedInstance() {
			if (sharedInstance == null)
				sharedInstance = new clsHK();
			return sharedInstance;
		}

		private clsHK() {

		}

		public virtual System.IntPtr WndProc(System.IntPtr hwnd, int msg, System.IntPtr wParam, System.IntPtr lParam, ref bool handled) {
			if (msg == WM_HOTKEY) {
				MSGHooK handler = sendmsghook;
				if (handler != null)
					handler(wParam);
			}
			// Returns zero and leaves handled unchanged, so other hooks still see every message.
			return IntPtr.Zero;
		}
	}
}
