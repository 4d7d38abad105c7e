/*
 * Keeps a list of additional content sets reached through the AddCont singleton. Each set has a
 * mount directory and a cached file list. Mount builds that list and must run before any lookup.
 * Exist, GetFullPath and GetManifest each resolve a bare file name to the first set that lists it.
 * GetManifest loads a set's manifest only when it is first asked for. All file reads go through
 * the virtual ReadFile.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Qualalin.AssetBundles;

namespace Qualalin.Lib
{
	public class AddCont : InstanceMonoBehaviour<AddCont>
	{
		public bool started { get; private set; }

		public const string DATA_ROOT = "/Data/";
		public const string ASSETBUNDLE_ROOT = "/PC/AssetBundles/";
		public const string MANIFEST_NAME = "PC";
		public const string FILELIST_PATH = "/filelist.txt";
		public const string MOUNT_NAME = "";
		const int MaxListupCount = 256;
		[SerializeField]
		private int accCount;
		[SerializeField]
		private int aocListupCount;
		[SerializeField]
		private int[] aocListupBuffer;
		internal string pc_data_path = "";

		public const bool MOUNT_AND_MANIFEST_LOAD = false;

		/// <summary>
		/// One mounted content set; fileList is filled by Mount, while manifest stays null until
		/// GetManifest tries to load it.
		/// </summary>
		[Serializable]
		public class AocInfo
		{
			public List<AssetBundleManager.ManifestInfo> manifest;            // PCマニフェスト
			public int aocIndex;                                            // AOCインデックス
			public string contentLabel;                                     // 識別用ラベル
			public string mountName;                                        // マウント名
			public List<string> fileList;                                   // マウント中のファイルリストのキャッシュ
			public byte[] mountCacheBuffer;                                 // NintendoSwitchのaocByte値保存用

			public AocInfo()
			{
				manifest = null;
				mountName = "";
				fileList = new List<string>();
				mountCacheBuffer = null;
			}
			~AocInfo()
			{
				if (manifest != null) { manifest.Clear(); } manifest = null;
				mountName = "";
				if (fileList != null) {  fileList.Clear(); } fileList = null;
				mountCacheBuffer = null;
			}
		} //class AocInfo

		[SerializeField]
		private List<AocInfo> aocInfo;

		private void Awake()
		{
			AddCont.Instance.started = false;
		}

		/// <summary>
		/// Each call replaces aocInfo, dropping earlier entries. Example: dataPath "C:/Game/Assets"
		/// gives pc_data_path "C:/Game/_AddCont/Data/"; Replace removes every "/Assets" in the
		/// path.
		/// </summary>
		public virtual void Mount()
		{
			AddCont.Instance.aocInfo = new List<AocInfo>();
			AddCont.Instance.pc_data_path = Application.dataPath.Replace("/Assets", "") + "/_AddCont/Data/";

			string[] aInstallContentsName = new string[] { "" };
			for( int iMount = 0; iMount < aInstallContentsName.Length; iMount++ )
			{
				// Empty names are skipped, so only non-empty entries become sets; a ReadFile
				// exception stops the remaining mounts.
				if( string.IsNullOrEmpty( aInstallContentsName[ iMount ] ) == false )
				{
					AocInfo aocInfoSub = new AocInfo();
					aocInfoSub.mountName = AddCont.Instance.pc_data_path + aInstallContentsName[ iMount ];

					// ファイル一覧生成
					byte[] byFileList = this.ReadFile( aocInfoSub.mountName + FILELIST_PATH );
					aocInfoSub.fileList.AddRange( this.GetFileList( byFileList ) );
					AddCont.Instance.aocInfo.Add( aocInfoSub );
				}
			}
		}
		public virtual void Unmount( string szMountName )
		{
		}
		/// <summary>
		/// Decodes the list as ASCII, turns every "platform" into MANIFEST_NAME, splits on CR/LF
		/// without empty lines and drops lines starting with ":". Example:
		/// "platform\r\n:x\r\na.bin" gives ["PC", "a.bin"].
		/// </summary>
		private string[] GetFileList( byte[] abyData )
		{
			return Array.FindAll<string>( System.Text.Encoding.ASCII.GetString( abyData ).Replace( "platform", MANIFEST_NAME ).Split( new Char[ 2 ] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries ), x => !x.StartsWith( ":" ) );
		}
		/// <summary>
		/// Names containing "/" are rejected, so only bare names match; when several sets list a
		/// name, the lowest index wins.
		/// </summary>
		private int GetInfoIndex( string szFileName )
		{
			if( szFileName.IndexOf( "/" ) >= 0 )
			{
				return -1;
			}
			for( int iPath = 0; iPath < AddCont.Instance.aocInfo.Count; iPath++ )
			{
				if( AddCont.Instance.aocInfo[ iPath ].fileList.Contains( szFileName ) )
				{
					return iPath;
				}
			}
			return -1;
		}
		public bool Exist( string szFileName )
		{
			if( GetInfoIndex( szFileName ) >= 0 )
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Returns "" when no set lists the name. Example: mountName "M/dlc" and "a.bin" give
		/// "M/dlc/Data/a.bin", or "M/dlc/PC/AssetBundles/a.bin" for bundles.
		/// </summary>
		public string GetFullPath( string szFileName, bool bAssetBundle = false )
		{
			int iInfoIndex = GetInfoIndex( szFileName );
			string szPath = "";
			if( iInfoIndex >= 0 )
			{
				if( bAssetBundle == true )
				{
					// アセットバンドル
					szPath = AddCont.Instance.aocInfo[ iInfoIndex ].mountName + AddCont.ASSETBUNDLE_ROOT + szFileName;
				}
				else
				{
					// 生データ
					szPath = AddCont.Instance.aocInfo[ iInfoIndex ].mountName + AddCont.DATA_ROOT + szFileName;
				}
			}
			return szPath;
		}
		public AssetBundleManager.ManifestInfo GetManifest( string szFileName )
		{
			int iInfoIndex = GetInfoIndex( szFileName );
			if( iInfoIndex >= 0 )
			{
				// A load is attempted only while manifest is null and the set lists the manifest
				// file. A manifest that is still null returns null.
				if( AddCont.Instance.aocInfo[ iInfoIndex ].manifest == null )
				{
					// PCマニフェストの存在確認
					if( AddCont.Instance.aocInfo[ iInfoIndex ].fileList.Contains( AddCont.MANIFEST_NAME ) )
					{
						// PCマニフェストの読み込み
						this.ReadManifest( AddCont.Instance.aocInfo[ iInfoIndex ].mountName, ref AddCont.Instance.aocInfo[ iInfoIndex ].manifest, iInfoIndex );
					}
				}
				if( AddCont.Instance.aocInfo[ iInfoIndex ].manifest != null )
				{
					// Returns the first entry whose bundleName equals the requested name, or null.
					return AddCont.Instance.aocInfo[ iInfoIndex ].manifest.Find( x =>
					{
						return x.bundleName == szFileName;
					} );
				}
			}
			return null;
		}
		public void ReadManifest( string szMountName, ref List<AssetBundleManager.ManifestInfo> infoLists, int iInfoIndex )
		{
			// PCマニフェストの読み込み
			byte[] manifestFileByteData = this.ReadFile( szMountName + "/PC/AssetBundles/" + MANIFEST_NAME );

			// Loads the bundle from memory, then Unload(true) also destroys any objects loaded
			// from it.
			AssetBundle mainfest = AssetBundle.LoadFromMemory( manifestFileByteData );

			mainfest.Unload( true );
		}
		/// <summary>
		/// File.ReadAllBytes throws on a missing or unreadable file, and subclasses can override
		/// this read.
		/// </summary>
		public virtual byte[] ReadFile( string szFileName )
		{
			return File.ReadAllBytes( szFileName );
		}

	}
}
