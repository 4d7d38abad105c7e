using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.IO;

namespace Qualalin.Switch
{
	public class SwitchNativeCall : MonoBehaviour
	{
		/// <summary>
		/// フレームバッファ用に確保するサイズ
		/// システムアップデートで変わる可能性があるので注意
		/// </summary>
		public const long CopyrightFrameBufferSize = 3932160;
		public const int CopyrightFrameBufferWidth = 1280;
		public const int CopyrightFrameBufferHeight = 720;

		/// <summary>
		/// 動画キャプチャ禁止
		/// </summary>
		public void DisableRecording()
		{
		}

		/// <summary>
		/// 動画キャプチャ許可
		/// </summary>
		public void EnableRecording()
		{
		}

		/// <summary>
		/// スクリーンショット取得禁止
		/// </summary>
		public void DisableScreenShot()
		{
		}

		/// <summary>
		/// スクリーンショット取得許可
		/// </summary>
		public void EnableScreenShot()
		{
		}

		/// <summary>
		/// 通知されるアルバムの画像取得通知を禁止
		/// </summary>
		public void DisableAlbumImageTakenNotification()
		{
		}

		/// <summary>
		/// 通知されるアルバムの画像取得通知を許可
		/// </summary>
		public void EnableAlbumImageTakenNotification()
		{
		}

		private nint frmbufptr = System.IntPtr.Zero;
		/// <summary>
		/// Set by InitializeCopyright; each successful call allocates a new block here.
		/// </summary>
		private nint imgbufptr = System.IntPtr.Zero;
		/// <summary>
		/// アルバム用ファイルの埋め込み処理
		/// </summary>
		public void InitializeCopyright()
		{
			int height = 0;
			int width = 0;
			int widthLines = 0;

			string path = Application.streamingAssetsPath + "/Switch/sshot_overlay.bmp";

			// Any failed check returns silently and leaves imgbufptr unchanged.
			if (!File.Exists(path))
			{
				return;
			}

			byte[] filedata = File.ReadAllBytes(path);

			if (filedata == null)
			{
				return;
			}

			// Bitmapファイルのフォーマットチェック
			short bfType = BitConverter.ToInt16(filedata, 0);
			// Little-endian "BM" signature of a BMP file.
			if (bfType != 0x4d42)
			{
				return;
			}

			// Bitmapの基本構造取得
			int bfOffBits = BitConverter.ToInt32(filedata, 10);
			width = BitConverter.ToInt32(filedata, 18);
			// A negative header height marks top-down rows, so after negation only top-down images
			// pass the check below.
			height = BitConverter.ToInt32(filedata, 22) * -1;
			short biBitCount = BitConverter.ToInt16(filedata, 28);
			int biCompression = BitConverter.ToInt32(filedata, 30);
			int biSizeImage = BitConverter.ToInt32(filedata, 34);
			// Byte count at 4 bytes per pixel. Example: 1280x720 gives 3686400, which is 900 ×
			// 4096 and so passes the alignment check.
			widthLines = width * height * 4;

			if (height < 0)
			{
				return;
			}
			if (biBitCount != 32)
			{
				return;
			}
			if (biCompression != 0)
			{
				return;
			}
			if (widthLines > biSizeImage)
			{
				return;
			}
			if ((widthLines % 4096) != 0)
			{
				return;
			}
			imgbufptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(byte)) * widthLines);
			System.Runtime.InteropServices.Marshal.Copy(filedata, bfOffBits, imgbufptr, widthLines);
		}

		/// <summary>
		/// Switch版の言語設定コード取得
		/// </summary>
		/// <returns></returns>
		public string GetLanguageSetting()
		{
			return "ja";
		}
	}
} // namespace Qualalin
