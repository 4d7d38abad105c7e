/*
 * Holds one file record (path, type, download timing, version, update flag, size, two checksums, a
 * hash string and a timestamp) and converts it to and from a single tab-separated line. GetString
 * writes all ten fields, and the string constructor reads that layout back. The same constructor
 * also accepts older six- to nine-field lines, filling the missing fields with defaults. IsMatch
 * compares two records field by field, and the static GetHashStr helpers produce uppercase
 * hexadecimal strings.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;

namespace Qualalin.FileManager
{
	[Serializable]
	public partial class FileInfo
	{
		public string	path		{get; private set;}				//!< パス
		public Type		type		{get; private set;}				//!< 種類
		public Timing	timing		{get; private set;}				//!< ダウンロードタイミング
		public int		version		{get; private set;}				//!< バージョン
		public bool		update		{get; private set;}				//!< アップデートを要求するか(true要求/false不要)
		public long		size		{get; private set;}				//!< ファイルサイズ
		public uint		crc			{get; private set;}				//!< サーバからのcrc
		public string	hashstr		{get; private set;}				//!< ハッシュ文字列
		public string	timestamp	{get; private set;}				//!< タイムスタンプ
		public uint		crc32		{get; private set;}				//!< DLしてから計算するcrc32

		/// <summary>
		/// Gives public read-write access to version, whose own setter is private.
		/// </summary>
		public int Version{
			get
			{
				return version;
			}
			set
			{
				version = value;
			}
		}
		/// <summary>
		/// Exposes update as an int: true reads as 1 and false as 0. Setting 1 gives true, and any
		/// other value, such as 2, gives false.
		/// </summary>
		public int Update{
			get
			{
				if(update){
					return 1;
				}else{
				return 0;
				}
			}
			set
			{
				update = (value==1)?true:false;
			}
		}

		/// <summary>
		/// Not written by GetString, ignored by IsMatch, and reset to false by every constructor,
		/// including the copy constructor.
		/// </summary>
		public bool			chkflag;										//!< 処理用のフラグ
	}

	public partial class FileInfo
	{
		/// <summary>
		/// Defaults for a blank record; update keeps its default of false.
		/// </summary>
		public FileInfo()
		{
			path		= "";
			type		= Type.AssetBundle;
			timing		= Timing.Main;
			version		= 0;
			size		= 0;
			crc			= 0;
			hashstr		= "";
			timestamp	= "19000101123456";
			crc32		= 0;
			chkflag		= false;
		}

		/// <summary>
		/// Copies every field except chkflag.
		/// </summary>
		public FileInfo(FileInfo cFileInfo)
		{
			this.path		= cFileInfo.path;
			this.type		= cFileInfo.type;
			this.timing		= cFileInfo.timing;
			this.version	= cFileInfo.version;
			this.update		= cFileInfo.update;
			this.size		= cFileInfo.size;
			this.crc		= cFileInfo.crc;
			this.hashstr	= cFileInfo.hashstr;
			this.timestamp	= cFileInfo.timestamp;
			this.crc32		= cFileInfo.crc32;
			this.chkflag	= false;
		}

		public FileInfo(string szPath, Type eType, Timing eTiming, long lSize, uint uiCrc, string szHashStr, string szTimeStamp, uint uiCrc32)
		{
			this.path		= szPath.Replace("\\", "/");
			this.type		= eType;
			this.timing		= eTiming;
			this.version	= 0;
			this.update		= false;
			this.size		= lSize;
			this.crc		= uiCrc;
			this.hashstr	= szHashStr;
			this.timestamp	= szTimeStamp;
			this.crc32		= uiCrc32;
			this.chkflag	= false;
		}

		public FileInfo(string szStr)
		{
			// Fields are split on tabs, and the layout is chosen by how many there are. Type and
			// timing use Enum.Parse, which throws on an unknown name, while numbers that fail to
			// parse become 0.
			string[]	arrInfo		= szStr.Split('\t');
			this.path				= arrInfo[0].Replace("\\", "/");
			this.type				= (Type)Enum.Parse(typeof(Type), arrInfo[1]);
			this.timing				= (Timing)Enum.Parse(typeof(Timing), arrInfo[2]);

			long		lWorkInfo	= 0;
			uint		uiWorkInfo	= 0;
			// Six fields: path, type, timing, size, crc, hash. For example,
			// a\tAssetBundle\tMain\t1024\t77\tAB12 gives size 1024, crc 77, version 0 and update
			// false.
			if (arrInfo.Length == 6)
			{
				// 互換性のため
				this.version		= 0;
				this.update			= false;
				this.size			= long.TryParse(arrInfo[3], out lWorkInfo) ? lWorkInfo : 0;
				this.crc			= (uint)(uint.TryParse(arrInfo[4], out uiWorkInfo) ? uiWorkInfo : 0);
				this.hashstr		= arrInfo[5];
				this.timestamp		= "19000101123456";
				this.crc32			= 0;
			}
			else if (arrInfo.Length == 7)
			{
				// 互換性のため
				int		iVersion	= 0;
				// Seven fields add version before size.
				this.version		= int.TryParse(arrInfo[3], out iVersion) ? iVersion : 0;
				this.update			= false;
				this.size			= long.TryParse(arrInfo[4], out lWorkInfo) ? lWorkInfo : 0;
				this.crc			= (uint)(uint.TryParse(arrInfo[5], out uiWorkInfo) ? uiWorkInfo : 0);
				this.hashstr		= arrInfo[6];
				this.timestamp		= "19000101123456";
				this.crc32			= 0;
			}
			else if (arrInfo.Length == 8)
			{
				// 互換性のため
				int		iWorkInfo	= 0;
				// Eight fields add the update flag, where only 1 means true.
				this.version		= int.TryParse(arrInfo[3], out iWorkInfo) ? iWorkInfo : 0;
				this.update			= int.TryParse(arrInfo[4], out iWorkInfo) ? (iWorkInfo == 1 ? true : false) : false;
				this.size			= long.TryParse(arrInfo[5], out lWorkInfo) ? lWorkInfo : 0;
				this.crc			= (uint)(uint.TryParse(arrInfo[6], out uiWorkInfo) ? uiWorkInfo : 0);
				this.hashstr		= arrInfo[7];
				this.timestamp		= "19000101123456";
				this.crc32			= 0;
			}
			else if (arrInfo.Length == 9)
			{
				// 互換性のため
				int		iWorkInfo	= 0;
				this.version		= int.TryParse(arrInfo[3], out iWorkInfo) ? iWorkInfo : 0;
				this.update			= int.TryParse(arrInfo[4], out iWorkInfo) ? (iWorkInfo == 1 ? true : false) : false;
				this.size			= long.TryParse(arrInfo[5], out lWorkInfo) ? lWorkInfo : 0;
				this.crc			= (uint)(uint.TryParse(arrInfo[6], out uiWorkInfo) ? uiWorkInfo : 0);
				this.hashstr		= arrInfo[7];
				// Nine fields add the timestamp; crc32 stays 0 until a ten-field line supplies it.
				this.timestamp		= arrInfo[8];
				this.crc32			= 0;
			}
			else
			{
				// Ten or more fields, the layout that GetString writes; extra fields are ignored.
				// A line with three to five fields also lands here and throws
				// IndexOutOfRangeException on the missing indexes.
				int		iWorkInfo	= 0;
				this.version		= int.TryParse(arrInfo[3], out iWorkInfo) ? iWorkInfo : 0;
				this.update			= int.TryParse(arrInfo[4], out iWorkInfo) ? (iWorkInfo == 1 ? true : false) : false;
				this.size			= long.TryParse(arrInfo[5], out lWorkInfo) ? lWorkInfo : 0;
				this.crc			= (uint)(uint.TryParse(arrInfo[6], out uiWorkInfo) ? uiWorkInfo : 0);
				this.hashstr		= arrInfo[7];
				this.timestamp		= arrInfo[8];
				this.crc32			= (uint)(uint.TryParse(arrInfo[9], out uiWorkInfo) ? uiWorkInfo : 0);
			}
			this.chkflag			= false;
		}

		public string GetString()
		{
			// Always writes ten fields, with update as 1 or 0, so the string constructor reads the
			// line back through its last branch.
			return (path + "\t" + type + "\t" + timing + "\t" + version + "\t" + (update ? 1 : 0) + "\t" + size + "\t" + crc + "\t" + hashstr + "\t" + timestamp + "\t" + crc32);
		}


		public static string GetHashStr(int iHashCode)
		{
			// Uppercase hex without padding; for example, 255 gives "FF" and -1 gives "FFFFFFFF".
			return iHashCode.ToString("X");
		}

		public static string GetHashStr(byte[] iHash)
		{
			string	szHashStr = "";

			// SHA-1 yields 20 bytes, each written as two uppercase hex digits, so the result is
			// always 40 characters.
			SHA1CryptoServiceProvider	hashCsp	= new SHA1CryptoServiceProvider();
			byte[]						bHash	= hashCsp.ComputeHash(iHash);
			for (int ii = 0; ii < bHash.Length; ii++)
			{
				szHashStr	+= bHash[ii].ToString ("X2");
			}

			return szHashStr;
		}

		/// <summary>
		/// 他のFileInfoと内容が一致しているか調べる
		/// </summary>
		/// <param name="fi"></param>
		/// <returns></returns>
		public bool IsMatch(FileInfo fi)
		{
			// Compares the ten fields that GetString writes; chkflag is ignored.
			if(path!= fi.path){
				return false;
			}
			if(type!= fi.type){
				return false;
			}
			if(timing!= fi.timing){
				return false;
			}
			if(version!= fi.version){
				return false;
			}
			if(update!= fi.update){
				return false;
			}
			if(size!= fi.size){
				return false;
			}
			if(crc!= fi.crc){
				return false;
			}
			if(hashstr!= fi.hashstr){
				return false;
			}
			if(timestamp!= fi.timestamp){
				return false;
			}
			if(crc32!= fi.crc32){
				return false;
			}
			return true;
		}
	}
}
