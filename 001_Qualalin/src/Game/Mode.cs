/*
 * Drives the game's top-level mode changes. Each mode is served by a manager object named after
 * the mode plus Mgr, which is reused from a persistent list, cloned from a template, or loaded
 * from an asset bundle. Startup waits for the game and library singletons, registers trophies,
 * loads fonts, game data, camera resources and save data, then makes the first transition. The
 * static thisMode records the main mode, the modes list holds every loaded manager with nowMode as
 * its last entry, and stackList is a separate push/pop list of modes. During a load, isTransit is
 * true and Joycon and touch input are off; every exit path of the loader turns them back on.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using Qualalin.Util;

//-------------------------------------------------------------------------------------------------------
namespace Qualalin.Game
{
	public class Process : SingletonMonoBehaviour<Process>
	{
		//モード//
		public enum Mode
		{
			Init = 0,
			Ci,
			Title,
			Name,
			Adv2,
			Save,
			Load,
			Option,
			SysFile,
			MemCheck,
			DatCheck,
			AutoLoad,
			AutoSave,
			Omake,
			OmkAlb,
			OmkSnd,
			OmkEve,
			OmkChr,
			Quick,
			/// <summary>
			/// Fixed at 22, so values 19 to 21 are unused and the members after it continue from
			/// 23.
			/// </summary>
			Proceed = 22,
			Talk,
			ChapTT,
			ThemaTT,
			Dictionary,
			Credit,
			AppExit,
			DownloadCheck,
			InitialCheck,
			TalkLess,
			/// <summary>
			/// Sentinel: CheckMode turns this or any larger value into Init.
			/// </summary>
			Max = 99
		}
		/// <summary>
		/// Main mode, changed only by destroying transitions; it starts as Max, so the first
		/// normalized request can never match it and be skipped.
		/// </summary>
		public static Mode thisMode = Mode.Max;
		public static Mode lastMode = Mode.Max;

		[SerializeField] private bool debugTransitDisable;

		/// <summary>
		/// Inspector-set start mode; left at Max, it becomes Init through CheckMode before Start
		/// transits.
		/// </summary>
		[SerializeField] Mode firstMode = Mode.Max;
		[SerializeField] List <Mode> stackList = new List<Mode>();
		/// <summary>
		/// Tracks the last entry of modes after each load or destroy.
		/// </summary>
		[SerializeField] Mode nowMode = Mode.Max;

		void CheckMode( ref Mode eMode )
		{
			// Example: Max, or any value above it, becomes Init; Title passes through unchanged.
			if ( eMode >= Mode.Max )
				eMode	= Mode.Init;
		}

		public Mode NowMode
		{
			get{ return SingletonMonoBehaviour<Process>.Instance.nowMode; }
		}

		[SerializeField] private GameObject	gameObj;
		[SerializeField] private List<Mode> modes;
		/// <summary>
		/// True while CoLoadManager is loading a manager; cleared on every exit path.
		/// </summary>
		public bool isTransit { get; private set; }

		//---------------------------------------------------------------------------------------
		// initializer
		//---------------------------------------------------------------------------------------
		protected override void InitAwake()
		{
			// Fresh lists, so later Add, Remove and Clear calls have a list to work on.
			SingletonMonoBehaviour<Process>.Instance.modes			= new List <Mode>();
			SingletonMonoBehaviour<Process>.Instance.started			= false;
			SingletonMonoBehaviour<Process>.Instance.stackList		= new List <Mode>();
		}

		//=======================================================================================
		// 最初のモードに遷移
		private IEnumerator Start()
		{
			// Screen goes black first, so the waiting and loading below stay hidden.
			yield return SingletonMonoBehaviour<Qualalin.Util.Fade>.Instance.CoBlackOn();

			// Each wait polls once per frame until that system reports started; the trophy, font
			// and data loads below begin only after all of them.
			while( ! SingletonMonoBehaviour<QualalinGame>.Instance.Started )
				yield return null;
			while( ! SingletonMonoBehaviour<Qualalin.Lib.QualalinLib>.Instance.adxcs.started )
				yield return null;
			while( ! SingletonMonoBehaviour<Qualalin.Lib.QualalinLib>.Instance.crifs.started )
				yield return null;
			while( ! SingletonMonoBehaviour<Qualalin.Lib.QualalinLib>.Instance.npMain.started )
				yield return null;

			// トロフィー
			SingletonMonoBehaviour<Qualalin.Lib.QualalinLib>.Instance.npMain.trophy.RegisterTrophyPack();
			// Registration finishes asynchronously, so registered is polled before going on.
			while( ! SingletonMonoBehaviour<Qualalin.Lib.QualalinLib>.Instance.npMain.trophy.registered )
				yield return null;

			// fonts.unity3d
			yield return CoLoadFonts();

			yield return SingletonMonoBehaviour<QualalinGame>.Instance.CoLoadGameData( false );
			yield return InstanceMonoBehaviour<CameraPlaySystem>.Instance.CoLoadResouces( false );
			yield return SingletonMonoBehaviour<QualalinGame>.Instance.saveMain.CoStartup();

			// ディレクトリ取得
			SingletonMonoBehaviour<QualalinGame>.Instance.PenvNameToRdev();

			SingletonMonoBehaviour<Process>.Instance.isTransit = false;

			// Normalize the start mode, then reset modes to hold only thisMode and empty the stack
			// before the first transition.
			CheckMode( ref firstMode );
			ModeAndStackClear();
			// The scene needs an object named TopCamera with a Camera; every canvas in
			// topCameraCanvasList is given it as worldCamera.
			Camera a = GameObject.Find( "TopCamera" ).GetComponent<Camera>();
			for( int i = 0, m = topCameraCanvasList.Count; i < m; ++i )
				topCameraCanvasList[i].worldCamera = a;
			// started is set just before the first transition is launched; Transit returns at once
			// because the load runs as a coroutine.
			started							= true;
			Transit( firstMode );
		}
		
		//=======================================================================================
		// フォント
		private IEnumerator CoLoadFonts()
		{
			// The bundle is loaded first, then the Fonts asset is read from that same path.
			yield return Qualalin.Util.LoadUtil.CoLoad( "data/fonts/fonts.unity3d", false, true, Mode.Max );
			yield return Qualalin.Util.LoadUtil.CoLoadAsset<GameObject>
			(
				"Fonts",
				"data/fonts/fonts.unity3d",
				( srcobj, assetname, bActive ) =>
				{
					// The clone is created with this component's gameObject passed to
					// ObjInstantiate, and its PrjFonts component is kept in fonts.
					SingletonMonoBehaviour<Process>.Instance.fonts			= Qualalin.Util.SysUtility.ObjInstantiate( srcobj, gameObject ).GetComponent<PrjFonts>();
				},
				false,
				true
			);
		}

		//--------------------------------------------------------------------------------
		// スタック、モードをクリア
		public void ModeAndStackClear()
		{
			ModeClear();
			StackClear();
		}
		public void ModeClear()
		{
			// Leaves modes holding exactly thisMode, so the next destroying transition tears down
			// that mode's manager.
			SingletonMonoBehaviour<Process>.Instance.modes.Clear();
			SingletonMonoBehaviour<Process>.Instance.modes.Add( thisMode );
			SingletonMonoBehaviour<Process>.Instance.nowMode			= thisMode;
		}
		public static void StackClear()
		{
			SingletonMonoBehaviour<Process>.Instance.stackList.Clear();
		}
		
		//=======================================================================================
		//
		// 検索用プレハブパス名取得.
		//
		string GetPrefabPath( Process.Mode eMode )
		{
			// Example: Mode.Title gives TitleMgr, the asset and object name used for lookups
			// throughout this class.
			return eMode + "Mgr";
		}

		//=======================================================================================
		string GetBundlePath( Process.Mode eMode )
		{
			// Example: Mode.Title gives mgr/title/title.unity3d; ToLower applies to the whole
			// path, mode name included.
			return ( "mgr/" + eMode + "/" + eMode + ".unity3d" ).ToLower();
		}
		
		//=======================================================================================
		// アンロードしてGC
		public IEnumerator CoUnloadAndGC( IEnumerator routine = null )
		{
			// Short delay, then unload assets nothing references, force a managed collection, and
			// wait a frame before running any follow-up routine.
			yield return new WaitForSeconds( 0.1f );
			yield return Resources.UnloadUnusedAssets();
			System.GC.Collect();
			yield return null;
			
			if ( routine != null )
				yield return routine;
			else
				yield return null;
		}
		// プロセスの削除処理
		IEnumerator CoDestroyManager( Process.Mode eMode, IEnumerator routine = null,
										Qualalin.AssetBundles.AssetBundleManager.BundleType eBundleType = Qualalin.AssetBundles.AssetBundleManager.BundleType.Max )
		{
			// Managers listed in setActiveMgrList are only deactivated so CoLoadManager can reuse
			// them; any other manager is destroyed and its bundle unloaded with the given bundle
			// type. Afterwards one entry for the mode is removed from modes, and nowMode becomes
			// the new last entry, or keeps its value if modes is empty.
			GameObject	obj				= GameObject.Find( eMode + "Mgr" );
			if ( IsSetActiveMgr( eMode ) )
			{
				if ( obj != null )
					obj.SetActive( false );
				obj							= null;
			}
			else
			{
				// 削除処理.
				if ( obj != null )
				{
					obj.SafeDestroySelf();
					obj							= null;

					// バンドルを解放する.
					Qualalin.Util.LoadUtil.Unload( eMode, eBundleType, "Process.CoDestroyManager" );
				}
			}

			// モードストックから削除
			SingletonMonoBehaviour<Process>.Instance.modes.Remove( eMode );

			// ひとつ前のモードに戻す
			if ( 0 < SingletonMonoBehaviour<Process>.Instance.modes.Count )
				SingletonMonoBehaviour<Process>.Instance.nowMode	= SingletonMonoBehaviour<Process>.Instance.modes[SingletonMonoBehaviour<Process>.Instance.modes.Count - 1];
			
			// Only a supplied routine triggers CoUnloadAndGC; without one the coroutine just waits
			// a frame.
			if ( routine != null )
				yield return CoUnloadAndGC( routine );
			else
				yield return null;
		}
		//=======================================================================================
		//
		// モード遷移.
		//
		public Coroutine Transit( Mode eMode )
		{
			// Transit replaces the current mode stack; LoadManager loads a mode on top of it
			// without changing thisMode. Both return at once with the running coroutine.
			return StartCoroutine( CoLoadManager( eMode, true ) );
		}
		//=======================================================================================
		//
		// モード読込のみ.
		//
		public Coroutine LoadManager( Mode eMode )
		{
			return StartCoroutine( CoLoadManager( eMode, false ) );
		}
		//=======================================================================================
		//
		// リクエストモードの読み込み(コルーチン).
		//
		public IEnumerator CoLoadManager( Process.Mode eMode, bool bDestroy = false )
		{
			// Input stays blocked for the whole load and is turned back on at each of the three
			// exit points.
			Lib.Joycon.enabled =		false;
			Qualalin.Util.TouchRejecter.Instance.Touch( false );

			CheckMode( ref eMode );
			
			// モードが一緒だとなにもしない.
			if ( eMode == Process.thisMode )
			{
				// A request for the current main mode ends here; the check uses thisMode, so
				// LoadManager for the main mode also does nothing.
				SingletonMonoBehaviour<Process>.Instance.isTransit	= false;
				Lib.Joycon.enabled						= true;
				Qualalin.Util.TouchRejecter.Instance.Touch( true );
				yield break;
			}
			
			// 動的ロード.
			SingletonMonoBehaviour<Process>.Instance.isTransit	= true;

			// modes is copied because CoDestroyManager removes entries from the live list. Walking
			// the copy from last to first tears down the newest managers before older ones, with
			// BundleType.None and no follow-up routine, and then a single unload and GC pass runs.
			if ( bDestroy )
			{
				// カメラプレイシステムのコンポーネントをアタッチ解除
				InstanceMonoBehaviour<CameraPlaySystem>.Instance.DettachCompornet();

				// スタックモードを破棄
				if( SingletonMonoBehaviour<Process>.Instance.modes.Count > 0 )
				{
					List <Mode> modes		= new List<Mode>( SingletonMonoBehaviour<Process>.Instance.modes );
					int m = modes.Count;
					for ( int i = m - 1; i > -1; i-- )
						yield return CoDestroyManager( modes[i], null, Qualalin.AssetBundles.AssetBundleManager.BundleType.None );
					modes					= null;
				}

				// アンロードしてGC実行
				yield return CoUnloadAndGC();
			}
			
			// すでにオブジェクトがあれば移行処理.
			GameObject	mgrobj = null;

			// Lookup order: a persistent manager from setActiveMgrList, then a clone of a template
			// named with a trailing underscore, then a load from the mode's bundle.
			if ( mgrobj == null )
			{
				for ( int i = 0, m = SingletonMonoBehaviour<Process>.Instance.setActiveMgrList.Count; i < m; i++ )
				{
					// No break, so if several entries share the name the last one wins.
					if ( SingletonMonoBehaviour<Process>.Instance.setActiveMgrList[i].name == eMode + "Mgr" )
						mgrobj			= SingletonMonoBehaviour<Process>.Instance.setActiveMgrList[i].gameObject;
				}
			}

			if ( mgrobj == null )
			{
				int m = SingletonMonoBehaviour<Process>.Instance.instantiateMgrList.Count;
				string n = eMode + "Mgr";
				for ( int i = 0; i < m; i++ )
				{
					if ( SingletonMonoBehaviour<Process>.Instance.instantiateMgrList[i].name == n + "_" )
					{
						// The template clone is renamed without the underscore, e.g. TitleMgr_
						// becomes TitleMgr, so later name lookups and CoDestroyManager find it.
						mgrobj = GameObject.Instantiate( SingletonMonoBehaviour<Process>.Instance.instantiateMgrList[i].gameObject );
						mgrobj.name = n;
						break;
					}
				}
			}

			// 生成できないなら読込.
			if ( mgrobj == null )
			{
				bool b = false;

				// The bundle for eMode is loaded, then its prefab is instantiated, named after the
				// asset and activated according to bActive; a null source leaves mgrobj null.
				yield return Qualalin.Util.LoadUtil.CoLoad( GetBundlePath( eMode ), b, true, eMode );
				yield return Qualalin.Util.LoadUtil.CoLoadAsset<GameObject>
				(
					GetPrefabPath( eMode ),
					GetBundlePath( eMode ),
					( srcobj, assetname, bActive ) =>
					{
						// モードを生成して、アクティブにする.
						if ( srcobj != null )
						{
							mgrobj	= Instantiate( srcobj );
							mgrobj.name	= assetname;
							mgrobj.SetActive( bActive );
						}
						else
						{
							mgrobj	= null;
						}
					},
					true,
					true
				);
			}
			
			// エラーならばリターン.
			if ( mgrobj == null )
			{
				// Nothing found or loaded: clear the transit flag and restore input without
				// touching thisMode or modes.
				SingletonMonoBehaviour<Process>.Instance.isTransit	= false;
				Lib.Joycon.enabled						= true;
				Qualalin.Util.TouchRejecter.Instance.Touch( true );

				yield break;
			}
			
			mgrobj.SetActive( true );
			mgrobj								= null;
			
			// Only destroying transitions change thisMode; the previous main mode goes to lastMode
			// and is taken out of modes, which has no effect if the destroy loop already removed
			// it.
			if ( bDestroy )
			{
				// モードを切り替える　
				lastMode						= Process.thisMode;
				Process.thisMode				= eMode;
				SingletonMonoBehaviour<Process>.Instance.modes.Remove( lastMode );
			}
			
			// モード配列に追加および現在のモード切替.
			SingletonMonoBehaviour<Process>.Instance.modes.Add( eMode );
			// The new mode becomes the last entry of modes and so also nowMode.
			SingletonMonoBehaviour<Process>.Instance.nowMode				= eMode;

			// フラグを全消し.
			SingletonMonoBehaviour<Process>.Instance.isTransit			= false;
			// Input comes back only after modes and nowMode are updated.
			Lib.Joycon.enabled							= true;
			Qualalin.Util.TouchRejecter.Instance.Touch( true );

			// ゲームスタートでコントローラのバグ対応.EventSystem.currentがnull対策も.
			EventSystem.current?.SetSelectedGameObject( null );
		}

		//=======================================================================================
		// スタックの操作
		//=======================================================================================
		public static void Push( Mode eMode )
		{
			// stackList is separate from modes; transitions leave it alone, and StackClear or
			// ModeAndStackClear empty it.
			SingletonMonoBehaviour<Process>.Instance.stackList.Add( eMode );
		}
		public static Mode Popd()
		{
			Mode eMode;
			// An empty stack returns thisMode and removes nothing; otherwise the last pushed mode
			// is returned and removed. Example: after Push(Option) and Push(Save), Popd gives
			// Save, then Option, then thisMode.
			if ( SingletonMonoBehaviour<Process>.Instance.stackList.Count > 0 )
				eMode						= SingletonMonoBehaviour<Process>.Instance.stackList[SingletonMonoBehaviour<Process>.Instance.stackList.Count - 1];
			else return Process.thisMode;
			SingletonMonoBehaviour<Process>.Instance.stackList.RemoveAt( SingletonMonoBehaviour<Process>.Instance.stackList.Count - 1 );
			return eMode;
		}
		
		//=======================================================================================
		public List<ManagerBase>		instantiateMgrList;
		/// <summary>
		/// Persistent managers matched by names such as TitleMgr; CoDestroyManager only deactivates
		/// these.
		/// </summary>
		public List<ManagerBase>		setActiveMgrList;
		/// <summary>
		/// Canvases whose worldCamera is set to TopCamera at startup.
		/// </summary>
		public List<Canvas>			topCameraCanvasList;
		bool IsSetActiveMgr( Process.Mode eMode )
		{
			// Linear name match against setActiveMgrList; true on the first entry named mode plus
			// Mgr.
			for ( int j = 0, m = SingletonMonoBehaviour<Process>.Instance.setActiveMgrList.Count; j < m; j++ )
			{
				if ( SingletonMonoBehaviour<Process>.Instance.setActiveMgrList[j].name == eMode + "Mgr" )
				{
					 return true;
				}
			}
			
			return false;
		}
		public ManagerBase GetSetActiveMgr( Process.Mode eMode )
		{
			for ( int j = 0, m = SingletonMonoBehaviour<Process>.Instance.setActiveMgrList.Count; j < m; j++ )
				if ( eMode + "Mgr" == SingletonMonoBehaviour<Process>.Instance.setActiveMgrList[j].name ) 
					return SingletonMonoBehaviour<Process>.Instance.setActiveMgrList[j];
			return null;
		}
		public ManagerBase GetInstantiateMgr( Process.Mode eMode )
		{
			// Matches template names with the trailing underscore, e.g. TitleMgr_, the same form
			// CoLoadManager clones from.
			for ( int j = 0, m = SingletonMonoBehaviour<Process>.Instance.instantiateMgrList.Count; j < m; j++ )
				if ( eMode + "Mgr_" == SingletonMonoBehaviour<Process>.Instance.instantiateMgrList[j].name ) 
					return SingletonMonoBehaviour<Process>.Instance.instantiateMgrList[j];
			return null;
		}
		
		//=======================================================================================
		// フォント
		public PrjFonts		fonts;
	}
}
