/*
 * Adjusts the native window through user32 calls, finding it by a title equal to
 * Application.productName. Awake applies the constant defaults: the title bar is kept, and the
 * window is resized to 1920x1080 at (0, 0) without centring. ChangeStyle can strip the caption
 * bits from the window style, and it can resize and move the window with the size clamped to the
 * current screen resolution.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;

namespace Qualalin.Util
{
	public class WindowControl : MonoBehaviour
	{
		const bool isHideTitleBar = false;
		const bool isChangeSize = true;
		const bool isCenterPosi = false;

		//今はウィンドウサイズそのまま
		const int x = 0;
		const int y = 0;
		const int width = 1920;
		const int height = 1080;

		public static int GWL_STYLE = -16;
		public static int WS_CHILD = 0x40000000;
		public static int WS_BORDER = 0x00800000;
		public static int WS_DLGFRAME = 0x00400000;
		/// <summary>
		/// Clearing both the border bit and the dialog-frame bit removes the title bar.
		/// </summary>
		public static int WS_CAPTION = WS_BORDER | WS_DLGFRAME;

		[DllImport("user32.dll")]
		private static extern bool SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int Y, int cx, int cy, int wFlags);
		[DllImport("user32.dll")]
		public static extern IntPtr FindWindow(System.String className, System.String windowName);
		[DllImport("user32.dll")]
		public static extern int SetWindowLong(System.IntPtr hWnd, int nIndex, int dwNewLong);
		[DllImport("user32.dll")]
		public static extern int GetWindowLong(System.IntPtr hWnd, int nIndex);

		void Awake()
		{
			ChangeDefaultStyle();
		}

		public static void ChangeDefaultStyle()
		{
			ChangeStyle(isHideTitleBar, isChangeSize, isCenterPosi, width, height, x, y);

		}

		public static void ChangeStyle(bool bHideTitleBar = false, bool bChangeSize = false, bool bCenterPos = false, int iWidth = 0, int iHeight = 0, int iX = 0, int iY = 0)
		{
			IntPtr winHwnd = FindWindow(null, Application.productName);

			if (bHideTitleBar)
			{
				int tempWinHwnd = GetWindowLong(winHwnd, GWL_STYLE);
				SetWindowLong(winHwnd, GWL_STYLE, tempWinHwnd & ~WS_CAPTION);
			}

			// For example, on a 1366x768 screen a 1920x1080 request becomes 1366x768, and centring
			// then gives (0, 0). On a 2560x1440 screen, centring 1920x1080 gives (320, 180).
			if (bChangeSize)
			{
				//画面サイズを超えないように
				if (iWidth > Screen.currentResolution.width)
				{
					iWidth = Screen.currentResolution.width;
				}
				if (iHeight > Screen.currentResolution.height)
				{
					iHeight = Screen.currentResolution.height;
				}
				if (bCenterPos)
				{
					iX = (Screen.currentResolution.width - iWidth) / 2;
					iY = (Screen.currentResolution.height - iHeight) / 2;
				}
				// The last flag argument is 0 when both sizes are nonzero and 1 when either size
				// is zero.
				SetWindowPos(winHwnd, 0, iX, iY, iWidth, iHeight, ((iWidth * iHeight != 0) ? 0 : 1));
			}
		}
	}

}
