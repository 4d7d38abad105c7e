/*
 * Stores voice and touch-area entries for event CG images and returns every entry that belongs to
 * a given image. Each entry pairs a touch rectangle and a priority with a voice file and a
 * subtitle key. CopyFrom and Clear overwrite an existing instance in place.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Qualalin.Game
{
    public class AppGameDataEgVoiceData : AppGameDataBase
    {
        [SerializeField]
        private List<EgVoiceData> datas;

        /// <summary>
        /// 渡されたイベントCGファイル名と一致する全てのデータを返す。
        /// </summary>
        public List<EgVoiceData> GetEgVoiceData(string szEgFile)
        {
            // Scans the table linearly with exact string equality. The result is a new list, empty
            // when nothing matches, but it holds the same entry objects as the table, so changing
            // an entry through it changes the stored data.
            int i, datMax;
            List<EgVoiceData> dats = new List<EgVoiceData>();
            datMax = datas.Count;
            for (i = 0; i < datMax; i++)
            {
                if (datas[i].eventCg == szEgFile)
                {
                    dats.Add(datas[i]);
                }
            }
            return dats;
        }

        [System.Serializable]
        public class EgVoiceData
        {
            public string eventCg;      // イベントCGファイル(フォルダパス)
            public string charName;     // 顔アイコン名
            public string touchExp;     // タッチ判定:スクリプト上で参照される文字列
            public int priority;        // 優先順位
            public Vector2 touchPosi;   // タッチ判定座標
            public Vector2 touchSize;   // タッチ判定枠
            public string voiceName;    // ボイス再生:ファイル名
            public string voiceText;    // ボイス再生:字幕辞書名

            public EgVoiceData()
            {
                eventCg = "";
                charName = "";
                touchExp = "";
                priority = 0;
                touchPosi = new Vector2(0, 0);
                touchSize = new Vector2(0, 0);
                voiceName = "";
                voiceText = "";
            }

            /// <summary>
            /// Copies every field from the given entry. The vectors are set one component at a
            /// time, which gives the same values as assigning the Vector2 structs whole.
            /// </summary>
            public void CopyFrom(EgVoiceData data)
            {
                eventCg = data.eventCg;
                charName = data.charName;
                touchExp = data.touchExp;
                priority = data.priority;
                touchPosi.x = data.touchPosi.x;
                touchPosi.y = data.touchPosi.y;
                touchSize.x = data.touchSize.x;
                touchSize.y = data.touchSize.y;
                voiceName = data.voiceName;
                voiceText = data.voiceText;
            }

            /// <summary>
            /// Resets the entry to the values the parameterless constructor sets.
            /// </summary>
            public void Clear()
            {
                eventCg = "";
                charName = "";
                touchExp = "";
                priority = 0;
                touchPosi.x = 0.0f;
                touchPosi.y = 0.0f;
                touchSize.x = 0.0f;
                touchSize.y = 0.0f;
                voiceName = "";
                voiceText = "";
            }
        }

    }
}
