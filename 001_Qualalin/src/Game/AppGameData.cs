using UnityEngine;
using Qualalin.Option;

namespace Qualalin.Game
{
    /// <summary>
    /// ゲームデータ
    /// </summary>
    public class AppGameData : MonoBehaviour
    {
        /// <summary>
        /// 新学周スクリプトフラグリスト
        /// </summary>
        public AppGameDataScInf scInf = null;

        /// <summary>
        /// 新学周スクリプトラベルリスト
        /// </summary>
        public AppGameDataScLbl scLbl = null;

        /// <summary>
        /// オプションその他ID
        /// </summary>
        public OptionGameDataElseID elseID = null;

        /// <summary>
        /// 背景と昼夜対応リスト
        /// </summary>
        public AppGameDataBkDate bkDate = null;

        /// <summary>
        /// クリアイベント存在
        /// </summary>
        public AppGameDataEventExist eventExist = null;

        /// <summary>
        /// クリアイベントテーブル
        /// </summary>
        public AppGameDataEventTbl eventTbl = null;

        /// <summary>
        /// 終了イベントテーブル
        /// </summary>
        public AppGameDataChapEplg proceedEplog = null;

        /// <summary>
        /// チャプター設定
        /// </summary>
        public AppGameDataChapProg proceedChap = null;

        /// <summary>
        /// キャラクターステータス
        /// </summary>
        public AppGameDataStatusCid statusCid = null;

        /// <summary>
        /// 進行会話テーブル
        /// </summary>
        public AppGameDataTalkTbl talkTbl = null;

        /// <summary>
        /// 好感度アップ会話テーブル
        /// </summary>
        public AppGameDataTalkSuz talkSuz = null;

        /// <summary>
        /// 辞典データ
        /// </summary>
        public AppGameDataDictData dictData = null;

        /// <summary>
        /// 辞典同名リスト
        /// </summary>
        public AppGameDataDictSame dictSame = null;

        /// <summary>
        /// 辞典タブ
        /// </summary>
        public AppGameDataDictTabData dictTabData = null;

        /// <summary>
        /// キャラクター別イベントボイス
        /// </summary>
        public AppGameDataEgVoiceData egVoice = null;

        /// <summary>
        /// 会話データ
        /// </summary>
        public AppGameDataTalkData talkData = null;
    }
}
