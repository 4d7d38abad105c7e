/*
 * One row of the backlog list. SetData fills the row from a script message as one of three kinds:
 * a spoken line with name and voice icon, a branch choice shown in brackets, or a plain text line.
 * The owning Adv2UiBacklog supplies the selected row index that drives highlighting each frame.
 * VoicePlay starts the voice through SoundUtil and, when that succeeds, arms the icon animation,
 * which Update then advances while the same cue is playing. Clicks on the jump and voice icons are
 * forwarded to the backlog only for the selected row.
 */
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Adv;
using Qualalin.Util;


namespace Qualalin.Adv2
{
    /// <summary>
    /// バックログ バックログのUIのウィンドウです
    /// </summary>
    public class Adv2UiLogWindow : MonoBehaviour
    {
        /// <summary>バックログへの参照</summary>
        [SerializeField] Adv2UiBacklog uiBacklog;
        /// <summary>自分が何番目のウィンドウかを表すのインデックス</summary>
        [SerializeField] int index;
        /// <summary>バックログの配列への参照インデックス</summary>
        [SerializeField] int dataIndex;

        /// <summary>メッセージテキスト</summary>
        [SerializeField] Text messTxt;
        /// <summary>名前テキスト</summary>
        [SerializeField] Text nameTxt;

        /// <summary>メッセージ背景</summary>
        [SerializeField] Image mwndImg;
        /// <summary>名前背景</summary>
        [SerializeField] Image nwndImg;
        /// <summary>ジャンプアイコン</summary>
        [SerializeField] Image jumpImg;
        /// <summary>ボイスアイコン</summary>
        [SerializeField] Image voisImg;

        /// <summary>ボイスアニメスプライト</summary>
        [SerializeField] System.Collections.Generic.List<Sprite> voisSprts;

        /// <summary>
        /// Fallback voice icon animation, played when no sprite frames are assigned.
        /// </summary>
        [SerializeField] AnimationScale voisAnimScale;

        //============================================================================================================//

        /// <summary>キャラ</summary>
        [SerializeField] string vno;
        /// <summary>
        /// Voice id passed to SoundUtil.AdvVoiPlay together with vno; reset to the "VID_NON" string
        /// when the row has no voice.
        /// </summary>
        [SerializeField] string vid;

        /// <summary>分岐 0:メッセージ 1:分岐</summary>
        [SerializeField] bool isBranch = false;

        //============================================================================================================//

        /// <summary>ボイス再生中か</summary>
        [SerializeField] bool isPlaying = false;
        /// <summary>アニメの経過時間</summary>
        [SerializeField] float animTime = 0.0f;
        /// <summary>アニメパターン</summary>
        [SerializeField] int animPat = 0;
        /// <summary>アニメの持続時間</summary>
        const float AnimDuration = 1.0f / (75.0f / 10);

        //============================================================================================================//

        /// <summary>非選択時の色</summary>
        [SerializeField] Color nonActiveColor;
        /// <summary>選択時の色</summary>
        [SerializeField] Color activeColor;
        /// <summary>メッセージの文字色 非選択時</summary>
        [SerializeField] Color fontColorMessageNA;
        /// <summary>メッセージの文字色 選択時</summary>
        [SerializeField] Color fontColorMessageA;
        /// <summary>名前の文字色 非選択時</summary>
        [SerializeField] Color fontColorNameNA;
        /// <summary>名前の文字色 選択時</summary>
        [SerializeField] Color fontColorNameA;
        /// <summary>分岐の文字色 非選択時</summary>
        [SerializeField] Color fontColorBranchNA;
        /// <summary>分岐の文字色 選択時</summary>
        [SerializeField] Color fontColorBranchA;

        //============================================================================================================//

        /// <summary> データのインデックスを取得</summary>
        public int DataIndex { get { return dataIndex; } }

        //============================================================================================================//

        /// <summary>
        /// Adv2UiLogWindow前処理
        /// </summary>
        private void Update()
        {
            // The voice icon animation runs only after a successful VoicePlay has set isPlaying.
            if (this.isPlaying)
            {
                // The row animates only while the VOI player's current cue name equals this row's
                // vno. Once another cue is current, AnimClear resets this row's flag, frame and
                // timer.
                if (Qualalin.Lib.QualalinLib.Instance.adxcs.VOI.GetCueName() == this.vno)
                {
                    if (SoundUtil.Voi.IsPlaying())
                    {
                        if (this.voisSprts != null && this.voisSprts.Count > 0)
                        {
                            // Sprite frames advance every AnimDuration, 1/7.5 ≈ 0.133 s, which at
                            // 60 frames per second is a new sprite about every eighth frame. The
                            // timer resets to zero instead of carrying over the remainder.
                            if ((this.animTime += Time.deltaTime) >= Adv2UiLogWindow.AnimDuration)
                            {
                                // Wraps the frame index. Because VoicePlay starts at 0 and the
                                // first tick already increments, three sprites play in the order
                                // 1, 2, 0, 1 and so on.
                                if (++this.animPat >= this.voisSprts.Count)
                                {
                                    this.animPat = 0;
                                }
                                this.voisImg.sprite = this.voisSprts[this.animPat];
                                this.animTime = 0.0f;
                            }
                        }
                        else if (this.voisAnimScale != null)
                        {
                            // Without sprite frames, the scale animation is asked to play on every
                            // frame the voice is playing.
                            this.voisAnimScale.Play();
                        }
                    }
                }
                else
                {
                    this.AnimClear();
                }
            }

            // A row counts as selected when the backlog's selected index equals this row's index
            // and wheel input is not in progress. Rows therefore drop their highlight while the
            // wheel is in use.
            if (this.uiBacklog.SelectIndex == this.index && !this.uiBacklog.IsInputWheel())
            {
                // The message background color doubles as the highlight state: colors are
                // rewritten only when it differs, that is, when the selection changed. SetData
                // reads the same color to pick matching text colors.
                if (this.mwndImg.color != this.activeColor)
                {
                    this.mwndImg.color = this.activeColor;
                    this.nwndImg.color = this.activeColor;
                    // Branch rows keep their own text color pair in both states.
                    this.messTxt.color = this.isBranch ? this.fontColorBranchA : this.fontColorMessageA;
                    this.nameTxt.color = this.fontColorNameA;
                    this.jumpImg.color = this.activeColor;
                    this.voisImg.color = this.activeColor;
                }
            }
            else
            {
                if (this.mwndImg.color != this.nonActiveColor)
                {
                    this.mwndImg.color = this.nonActiveColor;
                    this.nwndImg.color = this.nonActiveColor;
                    this.messTxt.color = this.isBranch ? this.fontColorBranchNA : this.fontColorMessageNA;
                    this.nameTxt.color = this.fontColorNameNA;
                    this.jumpImg.color = this.nonActiveColor;
                    this.voisImg.color = this.nonActiveColor;
                }
            }
        }

        /// <summary>
        /// ボイスアニメクリア
        /// </summary>
        private void AnimClear()
        {
            //	再生中フラグを戻す
            this.isPlaying = false;
            //	アニメパターンを戻す
            this.animPat = 0;
            //	アニメ時間をクリア
            this.animTime = 0.0f;
            //	ボイスアイコンアニメクリア
            if (this.voisAnimScale != null) { this.voisAnimScale.Stop(); this.voisAnimScale.Clear(); }
        }

        /// <summary>
        /// クリア
        /// </summary>
        /// <param name="szMess">メッセージ</param>
        /// <param name="bJump">ジャンプ可能フラグ</param>
        private void Clear(string szMess = "", bool bJump = false)
        {
            //	メッセージクリア
            this.messTxt.text = szMess;

            //	名前をクリア
            this.nameTxt.text = "";

            //	名前枠アイコン 非表示
            this.nwndImg.gameObject.SetActive(false);

            //	ジャンプアイコン表示
            this.jumpImg.gameObject.SetActive(bJump);

            //	ボイスアイコン 非表示
            this.voisImg.gameObject.SetActive(false);

            //	ボイス号数クリア
            this.vno = "";
            // "VID_NON" is the no-voice value, also written in SetData's branch case.
            this.vid = "VID_NON";

            //	分岐クリア
            this.isBranch = false;

            //	アニメクリア
            this.AnimClear();
        }

        /// <summary>
        /// データセット
        /// </summary>
        /// <param name="iIndex">バックログウィンドウへのインデックス</param>
        /// <param name="iDataIndex">データリストへのインデックス</param>
        /// <param name="cMsg">メッセージ</param>
        /// <param name="bJump">ジャンプ可能フラグ</param>
        public void SetData(int iIndex, int iDataIndex, Qualalin.Adv.AdvScript.Data.Message cMsg, bool bJump)
        {
            //	インデックス取得
            this.index = iIndex;
            // dataIndex is exposed through DataIndex and checked by CheckJump, where a negative
            // value disables jumping.
            this.dataIndex = iDataIndex;

            //	アニメクリア
            this.AnimClear();

            // A null message blanks the row and hides the jump icon.
            if (cMsg == null)
            {
                //	何もない場合はクリア
                this.Clear();
                return;
            }

            //	メッセージ表示    
            switch (cMsg.function)
            {
                // Message command: the only case that falls through to the shared tail below,
                // which sets the name frame, jump icon and voice data.
                case "XMESS":
                    {
                        this.messTxt.text = string.Join("\n", Adv2CmdXMESS.ConvMessStr(cMsg.GetMess()));
                        // The text color follows the current highlight state, read from the
                        // background color that Update maintains.
                        this.messTxt.color = this.mwndImg.color == this.activeColor ? this.fontColorMessageA : this.fontColorMessageNA;

                        string szName = Adv2CmdXMESS.ConvNameStr(cMsg.GetName());
                        // Labels in the first group are blanked, so the tail hides the name frame.
                        // Labels in the second and third groups are replaced by ConvNameStr
                        // applied to fixed template strings, in a different order per group. Any
                        // other name is shown as converted.
                        switch (szName)
                        {
                            case "ト書き":
                            case "Stage Directions":
                            case "旁白":
                                szName = "";
                                break;
                            case "主人公":
                            case "主角":
                                szName = Adv2CmdXMESS.ConvNameStr("XLNAME&XFNAME");
                                break;
                            case "Heroine":
                                szName = Adv2CmdXMESS.ConvNameStr("XFNAME XLNAME");
                                break;
                            default:
                                break;
                        }

                        //	名前表示
                        this.nameTxt.text = szName;
                        this.nameTxt.color = this.mwndImg.color == this.activeColor ? this.fontColorNameA : this.fontColorNameNA;
                        break;
                    }

                // Choice commands show the first argument inside 【】 in branch colors, with no
                // name, no voice, and the jump icon shown regardless of bJump. This case returns
                // before the shared tail.
                case "MSTD":    //	基本セレクト
                case "MRND":    //	ランダムセレクト
                    {
                        //	分岐メッセージ
                        this.messTxt.text = "【" + Adv2CmdXMESS.ConvMessStr(cMsg.GetArgument(0)) + "】";
                        this.messTxt.color = this.mwndImg.color == this.activeColor ? this.fontColorBranchA : this.fontColorBranchNA;

                        //	名前クリア
                        this.nameTxt.text = "";
                        this.nameTxt.color = this.mwndImg.color == this.activeColor ? this.fontColorNameA : this.fontColorNameNA;

                        //	名前枠アイコン 非表示
                        this.nwndImg.gameObject.SetActive(false);

                        //	ジャンプアイコン表示
                        this.jumpImg.gameObject.SetActive(true);

                        //	ボイスアイコン 非表示
                        this.voisImg.gameObject.SetActive(false);

                        //	ボイスデータクリア
                        this.vno = "";
                        this.vid = "VID_NON";

                        //	分岐をセット
                        this.isBranch = true;
                        return;
                    }

                // Any other command shows only its first argument, via Clear, with the jump icon
                // hidden because Clear's bJump defaults to false.
                default: //	それ以外は汎用
                    {
                        //	メッセージだけ表示
                        this.Clear(cMsg.GetArgument(0));
                        return;
                    }
            }

            //	名前枠アイコン
            this.nwndImg.gameObject.SetActive(this.nameTxt.text != "");

            //	ジャンプアイコン
            this.jumpImg.gameObject.SetActive(bJump);

            //	スプライト
            if (this.voisSprts != null && this.voisSprts.Count > 0) { this.voisImg.sprite = this.voisSprts[0]; }
            //	アニメリセット
            if (this.voisAnimScale != null) { this.voisAnimScale.Stop(); }
            //	ボイスアイコン アクティブ設定
            this.voisImg.gameObject.SetActive(cMsg.voice != "");

            //	ボイス情報コピー
            this.vno = cMsg.voice;
            // vno is compared against the player's cue name in Update, and both values are passed
            // to AdvVoiPlay when the row's voice is replayed.
            this.vid = cMsg.vid;

            //	分岐 0:メッセージ 1:分岐
            this.isBranch = false;
        }

        /// <summary>
        /// 「ジャンプ」クリック時の処理
        /// </summary>
        public void OnClickedJump()
        {
            //	選択中以外は処理しない
            if (this.index != this.uiBacklog.SelectIndex) { return; }

            // Only the selected row forwards the click, passing its window index rather than
            // dataIndex.
            this.uiBacklog.OnClickedJump(this.index);
        }

        /// <summary>
        /// 「ボイス再生」クリック時の処理
        /// </summary>
        public void OnClickedVois()
        {
            //	選択中以外は処理しない
            if (this.index != this.uiBacklog.SelectIndex) { return; }

            // Same selected-row rule as OnClickedJump.
            this.uiBacklog.OnClickedVois(this.index);
        }

        /// <summary>
        /// ボイスプレイ MessageManagerからの呼び出し
        /// </summary>
        public void VoicePlay()
        {
            //	ADXボイス再生
            if (SoundUtil.AdvVoiPlay(this.vid, this.vno))
            {
                // A repeated VoicePlay while already animating keeps the current frame and timer.
                // On a first start, animTime is set to 1.0, above AnimDuration, so the very next
                // Update switches sprites at once.
                if (!this.isPlaying)
                {
                    //	再生中フラグを立てる
                    this.isPlaying = true;

                    //	アニメパターン初期化
                    this.animPat = 0;

                    //	アニメ時間をセット
                    this.animTime = 1.0f;    // 最初はすぐ更新
                }
            }
        }

        /// <summary>
        /// ジャンプ可否チェック
        /// </summary>
        public bool CheckJump()
        {
            //	ジャンプアクティブ チェック
            if (!this.jumpImg.gameObject.activeSelf) { return false; }

            // Jumping needs both a visible jump icon and a non-negative data index. A row filled
            // from a null message fails the first test.
            if (this.dataIndex < 0) { return false; }

            return true;
        }
    }
}
