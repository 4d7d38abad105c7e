/*
 * Builds paths inside Unity's persistent data folder for a given file name, creating that folder
 * first if it does not exist, so callers can write straight to the returned path.
 */
using System.IO;
using UnityEngine;

namespace Qualalin.Util.DataUtil
{
	/// <summary>
	/// Fileを共通化
	/// </summary>
	public class Cmn
	{
		/// <summary>ファイルパス</summary>
		public static string GetFullPath(string filename)
		{
			string rootPath = GetDatasPath();
			if (!Directory.Exists(rootPath))
			{
				Directory.CreateDirectory(rootPath);
			}
			return Path.Combine(rootPath, filename);
		}

        /// <summary>ファイルパス</summary>
        public static string GetDatasPath()
        {
            return Application.persistentDataPath;
        }




    }//class
}//namespace
