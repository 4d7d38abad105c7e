/*
 * Keeps fixed-size save stores for bit flags, bool flags, ints and branch labels, plus a global
 * container that groups them. Each store is built with a usable count (max) and a storage size.
 * max and buflen are NonSerialized, so after deserialization they must be restored through
 * LoadPostprocess. Until then every range check rejects the index, and ReadByte and WriteByte see
 * zero length. WriteByte turns a store into bytes and returns their MD5 hash as well. ReadByte
 * merges bytes back into the store. NotePrm.SavePreprocess fills playtime, load mode and the trust
 * ranking on the global note before a save.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using DG.Tweening;

using Qualalin;

namespace Qualalin.Game
{
	// セーブ基底クラス SaveDataBase は SaveDataBase.cs にある
	/*-------------------------------------*/
	// GLOBAL セーブ基底クラス
	[System.Serializable]
	public abstract class GlobalSaveBase  {
		/// <summary>
		/// Clears every value held by the object back to its default.
		/// </summary>
		public abstract	void	InitData();
		/// <summary>
		/// Brings derived values up to date before the object is written.
		/// </summary>
		public abstract	void	SavePreprocess();
		/// <summary>
		/// Restores the counts that serialization does not keep; iMax is the usable count and iSize
		/// the storage size.
		/// </summary>
		public abstract	void	LoadPostprocess(int iMax=0, int iSize=0);
	}
	/*-------------------------------------*/
	// ビットフラグ
	[System.Serializable]
	public class BitFlag : SaveDataBase {
		[SerializeField]
		private		byte[]	buf;
		[NonSerialized]
		private		int		max;
		[NonSerialized]
		private		int		bufmax;
		[NonSerialized]
		private		int		buflen;
		public	BitFlag() {
			buf		= new byte[0];
			max		= 0;
			bufmax	= 0;
			buflen	= 0;
		}
		/// <summary>
		/// iMax flags are usable out of iSize*8 bits of storage. Every access fails unless iMax is
		/// at most the limit it is checked against.
		/// </summary>
		public	BitFlag( int iMax, int iSize ) {
			buf		= new byte[iSize];
			max		= iMax;
			bufmax	= iSize * 8;
			buflen	= iSize;
		}
		// 全消去
		public	override	void	InitData()	{ Array.Clear( buf, 0, buf.Length ); }
		public	override	void	SavePreprocess() {}
		// 設定済みの最大数を返す
		public	override	int		Max() { return max; }
		// バッファ数を返す
		public	override	int		Length() { return buf.Length; }
		// サイズをbyte配列で返す
		public	override	byte[]	ByteLength() { return BitConverter.GetBytes( buf.Length ); }
		// 書込み
		public	override	byte[]	WriteByte( out byte[] abyHashValue ) {
			// Returns the live array itself rather than a copy, together with the MD5 of its
			// current contents.
			abyHashValue = new MD5CryptoServiceProvider().ComputeHash( buf );
			return buf;
		}
		public	override	void	ReadByte( byte[] abyBuf ) {
			// Merges by OR, so a bit set in either memory or the incoming bytes stays set. Only
			// the shorter of buflen and the input length is read.
			int		n = buflen;
			if ( abyBuf.Length < n ) { n = abyBuf.Length; }
			for ( int i=0; i<n; i++ ) { buf[i] |= abyBuf[i]; }
		}
		public	override	void	LoadPostprocess(int iMax=0, int iSize=0) {
			max		= iMax;
			bufmax	= iSize * 8;
			buflen	= iSize;
		}
		// 範囲チェック
		private	bool	Chk( int iIndex, int iBufSize ) {
			// Rejects every index when the configured count exceeds the storage passed in. With
			// max 0, any non-negative index fails.
			if ( max    > iBufSize ) return false;
			if ( iIndex >=    max ) return false;
			return true;
		}
		// １ビット落とす
		public	void	Clr( int iIndex ) {
			if ( !Chk( iIndex, bufmax ) ) return;
			// Flat bit index: index>>3 picks the byte and index&7 the bit. For example, index 13
			// goes to byte 1, bit 5.
			buf[iIndex>>3] &= (byte)~( 1 << ( iIndex & 7 ) );
		}
		// １ビット立てる
		public	void	Set( int iIndex ) {
			if ( !Chk( iIndex, bufmax ) ) return;
			buf[iIndex>>3] |= (byte)( 1 << ( iIndex & 7 ) );
		}
		// １ビットチェック
		public	bool	Get( int iIndex ) {
			if ( !Chk( iIndex, bufmax ) ) return false;
			if ( ( buf[iIndex>>3] & (byte)( 1 << ( iIndex & 7 ) ) ) == 0 ) return false;
			return true;
		}
		// １ビット落とす
		public	void	Clr( int iIndex, int iValue ) {
			// Byte-addressed form: iIndex is a byte position checked against buflen, and iValue&7
			// picks the bit within it.
			if ( !Chk( iIndex, buflen ) ) return;
			buf[iIndex] &= (byte)~( 1 << ( iValue & 7 ) );
		}
		// １ビット立てる
		public	void	Set( int iIndex, int iValue ) {
			if ( !Chk( iIndex, buflen ) ) return;
			buf[iIndex] |= (byte)( 1 << ( iValue & 7 ) );
		}
		// １ビットチェック
		public	bool	Get( int iIndex, int iValue ) {
			if ( !Chk( iIndex, buflen ) ) return false;
			if ( ( buf[iIndex] & (byte)( 1 << ( iValue & 7 ) ) ) == 0 ) return false;
			return true;
		}
		// 配列コピー
		public	void	CopyFrom( byte[] array ) { Array.Copy( array, buf, buflen ); }
		public	void	CopyTo( byte[] array )   { Array.Copy( buf, array, buflen ); }
	}
	/*-------------------------------------*/
	// BOOLフラグ
	[System.Serializable]
	public class BoolFlag : SaveDataBase {
		[SerializeField]
		private		bool[]	buf;
		[NonSerialized]
		private		int		max;
		[NonSerialized]
		private		int		buflen;
		public	BoolFlag() {
			buf		= new bool[0];
			max		= 0;
			buflen	= 0;
		}
		public	BoolFlag( int iMax, int iSize ) {
			buf		= new bool[iSize];
			max		= iMax;
			buflen	= iSize;
		}
		// 全消去
		public	override	void	InitData()	{ Array.Clear( buf, 0, buf.Length ); }
		public	override	void	SavePreprocess() {}
		// 設定済みの最大数を返す
		public	override	int		Max() { return max; }
		// バッファ数を返す
		public	override	int		Length() { return buf.Length; }
		// サイズをbyte配列で返す
		public	override	byte[]	ByteLength() { return BitConverter.GetBytes( buf.Length ); }
		// 書込み
		public	override	byte[]	WriteByte( out byte[] abyHashValue ) {
			// Each flag becomes one byte, 1 or 0, so the saved length is buflen.
			byte[]	abyBuf = new byte[buflen];
			for( int i=0; i<buflen; i++ ) {
				if ( buf[i] ) abyBuf[i] = 1;
				else          abyBuf[i] = 0;
			}
			abyHashValue = new MD5CryptoServiceProvider().ComputeHash( abyBuf );
			return abyBuf;
		}
		public	override	void	ReadByte( byte[] abyBuf ) {
			int		n = buflen;
			if ( abyBuf.Length < n ) { n = abyBuf.Length; }
			// Any non-zero byte reads as true, and ORing means flags already set in memory are
			// never cleared by a load.
			for ( int i=0; i<n; i++ ) { buf[i] |= BitConverter.ToBoolean( abyBuf, i ); }
		}
		public	override	void	LoadPostprocess(int iMax=0, int iSize=0) {
			max		= iMax;
			buflen	= iSize;
		}
		// 範囲チェック
		private	bool	Chk( int iIndex, int iBufSize ) {
			if ( max    > iBufSize ) return false;
			if ( iIndex >=    max   ) return false;
			// Unlike BitFlag, a negative index is rejected here.
			if ( iIndex < 0         ) return false;
			return true;
		}
		// フラグを落とす
		public	void	Clr( int iIndex ) {
			if ( !Chk( iIndex, buflen ) ) return;
			buf[iIndex] = false;
		}
		// フラグを立てる
		public	void	Set( int iIndex ) {
			if ( !Chk( iIndex, buflen ) ) return;
			buf[iIndex] = true;
		}
		// フラグをチェック
		public	bool	Get( int iIndex ) {
			if ( !Chk( iIndex, buflen ) ) return false;
			return buf[iIndex];
		}
		// 配列コピー
		public	void	CopyFrom( byte[] array ) {
			int		l = array.Length;
			int		j = 0;
			for ( int i=0; i<l; i++ ) {
				for ( int n=0; n<8; n++ ) {
					buf[j++] = ( ( array[i] & ( 1 << n ) ) == 0 ? false : true );
				}
			}
		}
		/// <summary>
		/// Packs flags eight per byte, low bit first. Bits are ORed into the target, so a false
		/// flag leaves whatever bit was already in array.
		/// </summary>
		public	void	CopyTo( byte[] array ) {
			int		l = buf.Length;
			int		j = 0;
			int		k = 0;
			for ( int i=0; i<l; i++ ) {
				if ( buf[i] ) { array[j] |= (byte)(1 << k); }
				if ( ++k >= 8 ) { k = 0; j++; }	// 8bit越えたら配列をすすめる
			}
		}
	}
	/*-------------------------------------*/
	// 知ってるシーン選択肢フラグ(ジャンプのため)
	[System.Serializable]
	public class Branchs : SaveDataBase {
		/// <summary>
		/// Each label has the form script@branch@selected; at most one copy of each is kept.
		/// </summary>
		public	List<string>	lbl;
		public	int				max;
		/// <summary>
		/// Fixed byte length of the saved form; the joined labels are cut or zero-padded to it.
		/// </summary>
		public	int				bufmax;
		public	Branchs( int iMax, int iBufMax ) {
			lbl     = new List<string>( iMax );
			max     = iMax;
			bufmax  = iBufMax;
		}
		// 全消去
		public	override	void	InitData() { lbl.Clear(); }
		public	override	void	SavePreprocess() {}
		public	override	void	LoadPostprocess(int iMax=0, int iSize=0) {}
		// 設定済みの最大数を返す
		public	override	int		Max() { return 0; }
		// バッファ数を返す
		public	override	int		Length() { return bufmax; }
		// サイズをbyte配列で返す
		public	override	byte[]	ByteLength() { return BitConverter.GetBytes( Length() ); }
		// 書込み
		public	override	byte[]	WriteByte( out byte[] abyHashValue ) {
			byte[]	buf;
			using ( MemoryStream ms = new MemoryStream() ) {
				using ( BinaryWriter bw = new BinaryWriter( ms ) ) {
					byte[]	bytes = Encoding.UTF8.GetBytes( string.Join( ",", lbl.ToArray() ) );
					// When the joined labels are longer than bufmax, only the leading whole labels
					// that fit are written.
					int		rem = bufmax - bytes.Length;
					if ( rem < 0 ) {
						int		cut = Array.LastIndexOf( bytes, (byte)',', bufmax );
						Array.Resize( ref bytes, cut < 0 ? 0 : cut );
						rem = bufmax - bytes.Length;
					}
					if ( rem >= 0 ) {
						bw.Write( bytes );
						byte[]	zero = new byte[rem];
						for ( int i=0; i<rem; i++ ) zero[i] = 0;
						bw.Write( zero );
					}
					buf = ms.ToArray();
					abyHashValue = new MD5CryptoServiceProvider().ComputeHash( buf );
					return buf;
				}
			}
		}
		public	override	void	ReadByte( byte[] abyVal ) {
			using ( MemoryStream ms = new MemoryStream( abyVal ) ) {
				using ( BinaryReader br = new BinaryReader( ms ) ) {
					// The trailing zero padding is trimmed before splitting. Labels are then added
					// only if missing, so a load unions with what is in memory.
					string[]	strAns = Encoding.UTF8.GetString( abyVal ).TrimEnd( '\0' ).Split(',');
					int			len = strAns.Length;
					for ( int i=0; i<len; i++ ) {
						if ( !lbl.Contains( strAns[i] ) ) lbl.Add( strAns[i] );
					}
				}
			}
		}
		public	void Clr( string szScrpt, int iBranchIndx, int iSelectedIndx ) {
			// Removes only when present, and builds the same key format used by Set and Get.
			if (  Get( szScrpt, iBranchIndx, iSelectedIndx ) ) lbl.Remove( szScrpt + "@" + iBranchIndx + "@" + iSelectedIndx );
		}
		public	void Set( string szScrpt, int iBranchIndx, int iSelectedIndx ) {
			// Skipping an existing key keeps the list free of duplicates.
			if ( !Get( szScrpt, iBranchIndx, iSelectedIndx ) ) lbl.Add( szScrpt + "@" + iBranchIndx + "@" + iSelectedIndx );
		}
		public	bool Get( string szScrpt, int iBranchIndx, int iSelectedIndx ) {
			return lbl.Contains( szScrpt + "@" + iBranchIndx + "@" + iSelectedIndx );
		}
	}
	/*-------------------------------------*/
	// INT配列
	[System.Serializable]
	public class	IntFlag : SaveDataBase {
		[SerializeField]
		private		int[]	buf;
		[NonSerialized]
		private		int		max;
		[NonSerialized]
		private		int		buflen;
		public	IntFlag() {
			buf		= new int[0];
			max		= 0;
			buflen	= 0;
		}
		public	IntFlag( int iMax, int iSize ) {
			buf		= new int[iSize];
			max		= iMax;
			buflen	= iSize;
		}
		// 全消去
		public	override	void	InitData()	{ Array.Clear( buf, 0, buf.Length ); }
		public	override	void	SavePreprocess() {}
		// 設定済みの最大数を返す
		public	override	int		Max() { return max; }
		// バッファ数を返す
		public	override	int		Length() { return buf.Length; }
		// サイズをbyte配列で返す
		public	override	byte[]	ByteLength() { return BitConverter.GetBytes( buf.Length ); }
		// 書込み
		public	override	byte[]	WriteByte( out byte[] abyHashValue ) {
			// Each value takes four bytes in BitConverter's byte order, laid out back to back.
			byte[]	abyBuf = new byte[buflen*4];
			for ( int i=0; i<buflen; i++ ) {
				byte[]	ary = BitConverter.GetBytes( buf[i] );
				for ( int j=0; j<4; j++ ) { abyBuf[i*4+j] = ary[j]; }
			}
			abyHashValue = new MD5CryptoServiceProvider().ComputeHash( abyBuf );
			return abyBuf;
		}
		public	override	void	ReadByte( byte[] abyBuf ) {
			int		n = buflen;
			// Reads only whole four-byte values. Unlike the flag stores, this overwrites entries
			// instead of merging them.
			if ( abyBuf.Length / 4 < n ) { n = abyBuf.Length / 4; }
			for ( int i=0; i<n; i++ ) { buf[i] = BitConverter.ToInt32( abyBuf, i*4 ); }
		}
		public	override	void	LoadPostprocess(int iMax=0, int iSize=0) {
			max		= iMax;
			buflen	= iSize;
		}
		// パラメタ上限チェック
		public	void		CheckLimit() {
			// Clamps only the first max entries to 0 through 10000; slots past max are left as
			// they are.
			for ( int i=0; i<max; i++ ) {
				if ( buf[i] < 0 ) { buf[i] = 0;         }	// 0未満
				else if ( buf[i] >= 10000 ) { buf[i] = 10000; }	// 1万以上
			}
		}
		// 範囲チェック
		private	bool	Chk( int iIndex, int iBufSize ) {
			if ( max    > iBufSize ) return false;
			if ( iIndex >=    max   ) return false;
			return true;
		}
		// 数値を0にする
		public	void	Clr( int iIndex, int iValue ) {
			if ( !Chk( iIndex, buflen ) ) return;
			// iValue is not used; the entry is always set to 0.
			buf[iIndex] = 0;
		}
		// 数値を設定する
		public	void	Set( int iIndex, int iValue ) {
			if ( !Chk( iIndex, buflen ) ) return;
			buf[iIndex] = iValue;
		}
		// 数値を返す
		public	int		Get( int iIndex ) {
			if ( !Chk( iIndex, buflen ) ) return 0;
			return buf[iIndex];
		}
		// 数値を加算する
		public	void	Add( int iIndex, int iValue ) {
			if ( !Chk( iIndex, buflen ) ) return;
			buf[iIndex] += iValue;
		}
		// 数値を減算する
		public	void	Sub( int iIndex, int iValue ) {
			if ( !Chk( iIndex, buflen ) ) return;
			buf[iIndex] -= iValue;
		}
		// 配列コピー
		public	void	CopyFrom( int[] array ) { Array.Copy( array, buf, buflen ); }
		public	void	CopyTo( int[] array )   { Array.Copy( buf, array, buflen ); }
	}
	/*-------------------------------------*/
	// グローバルセーブパラメタ
	[System.Serializable]
	public class GlobalSaveData : GlobalSaveBase {
		/// <summary>
		/// Each flag store uses only its MAX count for access. The larger BUFSIZE sets the array
		/// length and the saved byte count.
		/// </summary>
		public const int GBL_GFLAG_MAX			= 98;		// グローバルセーブデータ最大数
		public const int GBL_CCTER_MAX			= 8;
		public const int GBL_GFLAG_BUFSIZE		= 1024;
		public const int GBL_CCTER_BUFSIZE		= 64;
		public const int GBL_SCRIPTS_MAX		= 200+1;	// シナリオ数の最大数
		public const int GBL_SCRIPTS_BUFSIZE	= 512;		// シナリオバッファのサイズ
		public PrjNote		note;
		public BoolFlag		gflag;
		public IntFlag		ccter;
		public BoolFlag		scripts;		// これまでの読了ファイルのフラグ
		public BoolFlag		script2;
		public	GlobalSaveData() {
			// The trust-sized note argument here is 11 slots.
			note	= new PrjNote( 11 );
			gflag	= new BoolFlag( GBL_GFLAG_MAX, GBL_GFLAG_BUFSIZE );
			ccter	= new IntFlag( GBL_CCTER_MAX, GBL_CCTER_BUFSIZE );
			scripts	= new BoolFlag( GBL_SCRIPTS_MAX, GBL_SCRIPTS_BUFSIZE );
			script2	= new BoolFlag( GBL_SCRIPTS_MAX, GBL_SCRIPTS_BUFSIZE );
		}
		// セーブデータのクリア
		public	override	void	InitData() {
			note.InitData();
			gflag.InitData();
			ccter.InitData();
			scripts.InitData();
			script2.InitData();
		}
		// 保存の前処理
		public	override	void	SavePreprocess() {
			note.SavePreprocess();
			gflag.SavePreprocess();
			ccter.SavePreprocess();
			scripts.SavePreprocess();
			script2.SavePreprocess();
		}
		public	override	void	LoadPostprocess(int iMax=0, int iSize=0) {
			// Restores the counts that deserialization leaves at zero. Without this, every gflag,
			// ccter and script lookup returns false or 0.
			gflag.LoadPostprocess( GBL_GFLAG_MAX, GBL_GFLAG_BUFSIZE );
			ccter.LoadPostprocess( GBL_CCTER_MAX, GBL_CCTER_BUFSIZE );
			scripts.LoadPostprocess( GBL_SCRIPTS_MAX, GBL_SCRIPTS_BUFSIZE );
			script2.LoadPostprocess( GBL_SCRIPTS_MAX, GBL_SCRIPTS_BUFSIZE );
		}
		// 保存直前のパラメタ上限チェック
		public	virtual		void	CheckLimit() {
			// Trust values are held to 0 through 99 and ccter to 0 through 10000, which keeps the
			// trust ranking encoding in range.
			note.CheckLimit();
			ccter.CheckLimit();
		}
		public	virtual		string	GetNames() {
			// Family name and given name joined by a tab.
			return note.lname+"\t"+note.fname;
		}
	}
	/*-------------------------------------*/
	// プロジェクト固有パラメタ
	[System.Serializable]
	public class	NotePrm : GlobalSaveBase {
		public int							version;					// セーブデータのバージョン
		public PrjAssign.Chapter			chapter;					// 章
		public PrjAssign.Chaprun			chaprun;					// 章の中の通し番号
		public int[]						trust;						// しんらい度
		public int[]						trustUpper;					// しんらい度の順番
		public int							trustSum;					// しんらい度の合計
		public int							playtime;					// あそんでいた時間
		public Process.Mode					loadmode;					// ゲームスタート時のセーブ
		public string						lname;						// 主人公の姓
		public string						fname;						// 主人公の名
		public	string						heroine;					// ヒロイン
		public	NotePrm( int iTrustMax ) {
			version		= 0;
			chapter		= PrjAssign.Chapter.START;
			chaprun		= PrjAssign.Chaprun.START;
			// trust holds per-character values, and trustUpper holds the character indices ordered
			// from highest trust down.
			trust		= new int[iTrustMax];
			trustUpper	= new int[iTrustMax];
			trustSum	= 0;
			playtime	= 0;
			loadmode	= Process.Mode.Init;
			lname		= "";
			fname		= "";
			heroine		= "ID_NON";
		}
		// データ初期化
		public	override void InitData() {
			version		= 0;
			chapter		= PrjAssign.Chapter.START;
			chaprun		= PrjAssign.Chaprun.START;
			Array.Clear( trust, 0, trust.Length );
			Array.Clear( trustUpper, 0, trustUpper.Length );
			trustSum	= 0;
			playtime	= 0;
			loadmode	= Process.Mode.Init;
			lname		= "";
			fname		= "";
			heroine		= "ID_NON";
		}	
		// コピー
		public	virtual void ValueCopy( NotePrm cSrcNote ) {
			version		= cSrcNote.version;
			chapter		= cSrcNote.chapter;
			chaprun		= cSrcNote.chaprun;
			// Copies by this instance's lengths, so the source arrays must be at least as long.
			for ( int i=0; i<trust.Length; i++ ) {	trust[i]	= cSrcNote.trust[i];	}
			for ( int i=0; i<trustUpper.Length; i++ ) {	trustUpper[i]	= cSrcNote.trustUpper[i];	}
			trustSum	= cSrcNote.trustSum;
			playtime	= cSrcNote.playtime;
			loadmode	= cSrcNote.loadmode;
			lname		= cSrcNote.lname;
			fname		= cSrcNote.fname;
			heroine		= cSrcNote.heroine;
		}
		// 信頼度の数値をソートする
		public	virtual	void		Trust() {
			// Works on the global note held by QualalinGame, not on this instance, so calling Trust
			// on any other NotePrm still updates the global one.
			for ( int i=0; i<QualalinGame.Instance.gbal.note.trust.Length; i++ ) {
				// Packs value and index into one int: value*100 plus 99-index. This needs trust in
				// 0 through 99 and fewer than 100 entries.
				QualalinGame.Instance.gbal.note.trustUpper[i] = QualalinGame.Instance.gbal.note.trust[i] * 100 + ( 99 - i );
			}
			Array.Sort<int>( QualalinGame.Instance.gbal.note.trustUpper );
			// A descending sort puts the highest trust first. On ties the smaller index wins,
			// because 99-index is larger.
			Array.Reverse( QualalinGame.Instance.gbal.note.trustUpper );
			for ( int i=0; i<QualalinGame.Instance.gbal.note.trust.Length; i++ ) {
				// Decodes back to indices. Example: trust [5, 9, 5] gives keys 599, 998, 597,
				// which sort to 998, 599, 597 and decode to indices 1, 0, 2.
				QualalinGame.Instance.gbal.note.trustUpper[i] = 99 - ( QualalinGame.Instance.gbal.note.trustUpper[i] % 100 );
			}
			
			QualalinGame.Instance.gbal.note.trustSum = 0;
			for ( int i=0; i<QualalinGame.Instance.gbal.note.trust.Length; i++ ) {
				// trustSum is recomputed from scratch as the plain total of every trust entry.
				QualalinGame.Instance.gbal.note.trustSum += QualalinGame.Instance.gbal.note.trust[i];
			}
		}
		// セーブ直前
		public	override void SavePreprocess() {
			// Playtime and mode are copied into the global note before Trust runs, so the saved
			// note carries the current ranking and sum.
			ProceedMgr.CheckNoEnd();
			QualalinGame.Instance.gbal.note.playtime		= QualalinGame.Instance.GetPlaytime();
			QualalinGame.Instance.gbal.note.loadmode		= Process.thisMode;
			Trust();
		}
		// ロード直後
		public	override void LoadPostprocess(int iMax=0, int iSize=0) {
		}
		// パラメタ上限チェック
		public	virtual		void	CheckLimit() {
			for ( int i=0; i<trust.Length; i++ ) {
				if ( trust[i] < 0 ) { trust[i] = 0;  }	// 0未満
				else if ( trust[i] > 99 ) { trust[i] = 99; }	// 99超
			}
		}
	}
}
