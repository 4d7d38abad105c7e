/*
 * Reads and writes whole text files in a named encoding. FileIO resolves names through
 * Cmn.GetFullPath and reports write failures as false, while FileIO2 opens the given path directly
 * and lets I/O exceptions reach the caller. Both Load methods return an empty string when the file
 * is absent, and both classes take their encoding from GetEncoding.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace Qualalin.Util.DataUtil
{
	/// <summary>
	/// テキストファイルを操作するクラス
	/// </summary>	
	public class FileIO
	{
        public static Encoding GetEncoding(string name)
        {
            // UTF-8 is built by hand with false so no byte-order mark is written; any other name
            // goes to Encoding.GetEncoding, which throws for a name it does not know.
            if (name == "UTF-8")
            {
                return new System.Text.UTF8Encoding(false);
            }
            else
            {
                return Encoding.GetEncoding(name);
            }
        }

        public static void DummyToSave(string filename, string datastr)
        {
            // Always writes UTF-8 and ignores whether the write succeeded.
            Save(filename, datastr, "UTF-8");
        }

		//--------------------------------------------------
		// テキストファイルに書き込む
		//--------------------------------------------------
		// ファイル名＆文字コード設定
		// @Param filename: 出力先のファイル名
        // @Param szEncodingName: エンコーディング
		public static bool Save( string filename, string datastr, string szEncodingName = "UTF-8")
		{
            string FULL_PATH = Cmn.GetFullPath(filename);

			//テキストファイルの書き込みを行う
            try
            {
                // FileMode.Create truncates an existing file, so the text replaces the old
                // contents instead of being appended.
                using (FileStream fs = new FileStream(FULL_PATH, FileMode.Create, FileAccess.Write))
                using (StreamWriter writer = new StreamWriter(fs, GetEncoding(szEncodingName)))
                {
                    writer.Write(datastr);
                }
                return true;
            }
            catch (Exception)
            {
                // Any exception, including an unknown encoding name or an unreachable path, is
                // swallowed and reported only as false.
                return false;
            }
		}

		//--------------------------------------------------
		// テキストファイルを読む＆取得
		//--------------------------------------------------
		// ファイル名＆文字コード設定
		// @Param filename: 入力元のファイル名
        // @Param szEncodingName: エンコーディング
		public static string Load(string filename, string szEncodingName = "UTF-8" )
		{
            filename = Cmn.GetFullPath(filename);

			string str = "";
            // A missing file gives an empty string, so callers cannot tell it apart from an empty
            // file.
            if (FileExist(filename) == false)
                return str;

            // Unlike Save, read errors here are not caught and reach the caller.
            using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
            using (StreamReader reader = new StreamReader(fs, GetEncoding(szEncodingName)))
            {
                str = reader.ReadToEnd();
            }
            return str;
		}

        public static bool FileExist(string filename) { return File.Exists(Cmn.GetFullPath(filename)); }
	}

    public class FileIO2
    {
        public static void Save(string filename, string datastr, string szEncodingName = "UTF-8")
        {
            System.IO.Path.GetFullPath(filename);

            //テキストファイルの書き込みを行う
            using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
            using (StreamWriter writer = new StreamWriter(fs, FileIO.GetEncoding(szEncodingName)))
            {
                writer.Write(datastr);
            }
        }

        public static string Load(string filename, string szEncodingName = "UTF-8")
        {
            System.IO.Path.GetFullPath(filename);

            string str = "";
            if (FileExist(filename) == false)
                return str;

            using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
            using (StreamReader reader = new StreamReader(fs, FileIO.GetEncoding(szEncodingName)))
            {
                str = reader.ReadToEnd();
            }
            return str;
        }

        public static bool FileExist(string filename) { return File.Exists(System.IO.Path.GetFullPath(filename)); }

    }
}
