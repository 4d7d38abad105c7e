/*
 * Saves screenshots as PNG files into a ScreenShot folder derived from the streaming assets path,
 * creating that folder when it is absent. Shot names the file from the given name or the product
 * name, plus a time stamp from GetDateStr or the given date. CoShot waits one frame before
 * capturing and adds the date only when one is given.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Qualalin
{
	public static class ScreenShots
	{
		public static string GetOutPath()
		{
			// Replaces the editor path suffix with a sibling ScreenShot folder. Where the path
			// lacks that suffix, it is used as is. Slashes become the platform's separator.
			return Application.streamingAssetsPath.Replace("Assets/StreamingAssets", "ScreenShot").Replace('/', Path.DirectorySeparatorChar);
		}

		/// <summary> スクリーンショット撮影 </summary>
		public static void Shot(string szOutName = "" , string szDate = "")
		{
			//出力先情報生成
			string		outpath = GetOutPath();

			//なければ作成
			if (!Directory.Exists(outpath))		{ Directory.CreateDirectory(outpath); }

			if (szOutName == "")		{ szOutName = Application.productName; }

			// An empty szDate means the current time is used, so each call gets a new name down to
			// the millisecond.
			string szDateNow = ( szDate == "" )?  GetDateStr() : szDate;

			//connect outpath
			string		szFileName = szOutName + "_screenshot_" + szDateNow + ".png";
			ScreenCapture.CaptureScreenshot(Path.Combine(outpath, szFileName));

			Debug.Log("<color=yellow>screenshots::" + szFileName + "</color>");
		}

		public static IEnumerator CoShot( string szOutName = "", string szDate = "" )
		{
			string		outpath = GetOutPath();

			//なければ作成
			if ( !Directory.Exists( outpath ) )         { Directory.CreateDirectory( outpath ); }

			if ( szOutName == "" )						{ szOutName = Application.productName; }

			yield return null;

			//---

			string		szFileName = szOutName + "_screenshot" + (( szDate == "" )? "" : "_" + szDate ) + ".png";
			ScreenCapture.CaptureScreenshot(Path.Combine(outpath, szFileName));

			Debug.Log("<color=yellow>screenshots::" + szFileName + "</color>");
		}

		/// <summary>現在日時を文字列にして返す</summary>
		public static string GetDateStr()
		{
			string strFormat =  "D02";
			DateTime		date = DateTime.Now;
			// Yields yyMMddHHmmss plus four-digit milliseconds, 16 characters in all. For example,
			// month 3 becomes 03, millisecond 12 becomes 0012, and the four-digit year keeps only
			// its last two digits.
			string szDate = date.Year.ToString(strFormat).Substring( 2 , 2 ) +  //2011
							date.Month.ToString(strFormat)		+
							date.Day.ToString(strFormat)		+
							date.Hour.ToString(strFormat)		+
							date.Minute.ToString(strFormat)		+
							date.Second.ToString(strFormat)		+
							date.Millisecond.ToString( "D04" );

			return szDate;
		}
	}
}
