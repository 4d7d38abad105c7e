/*
 * Runs screen effect commands given as string arrays. Play strips a leading "Type." from args[0],
 * parses it as a Type and hands the array to a handler. The handler picks a CameraPlay overload
 * from the argument count, converts each string through GetTime, GetX, GetY, GetFloat, GetInt or
 * GetColor, and skips the effect call while SceneSkip is set. Each handler then calls SetState.
 * For advanced commands, SetState stamps matching CameraPlayBase components on
 * CameraPlay.CurrentCamera with a new identifier, records it in stateList, and Play returns that
 * identifier. Awake must run first, and shader and texture lookups need resources assigned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Qualalin.Util;

namespace Qualalin.Game
{
    /// <summary>
    /// A singleton MonoBehaviour. CoLoadResouces, GetShader and GetTexture all reach resources
    /// through InstanceMonoBehaviour&lt;CameraPlaySystem&gt;.Instance rather than through this, so
    /// they read the instance registered under that base class.
    /// </summary>
    public class CameraPlaySystem : InstanceMonoBehaviour<CameraPlaySystem>
    {
        // 種別
        public enum Type
        {
            /// <summary>
            /// Play compares args[0], minus any "Type." text, with these names through
            /// Enum.IsDefined. That check needs an exact, case-sensitive match, so script text must
            /// spell an entry exactly as written here. SetState also builds a component type name
            /// from the same text, for example Zoom_ON becomes CameraPlay_Zoom.
            /// </summary>
            None,                       // (処理なし)

            BloodHit,           // 画面に飛び散る血
            Blur,               // 画面をぼかす
            Blur_ON,            // 画面をぼかす(開始)
            Blur_OFF,           // 画面をぼかす(終了)
            BulletHole,         // 画面にBulletHoleを描く
            Chromatical,        // 画面を色ズレさせる
            Chromatical_ON,     // 画面を色ズレさせる(開始)
            Chromatical_OFF,    // 画面を色ズレさせる(終了)
            Colored_ON,         // 画面を白む
            Colored_OFF,        // 画面の効果を戻す
            DropWater,          // 画面に残像
            Drunk_ON,           // 酔っぱらい(開始)
            Drunk_OFF,          // 酔っぱらい(終了)
            FishEye,            // 魚眼レンズ
            FlyVision_ON,       // ハエの複眼 (開始)
            FlyVision_OFF,      // ハエの複眼 (終了)
            Glitch,             // ノイズ
            Glitch2,
            Glitch3,
            Glitch_ON,          // ノイズ(開始)
            Glitch_OFF,         // ノイズ(終了)
            Glitch2_ON,          // ノイズ2(開始)
            Glitch2_OFF,         // ノイズ2(終了)
            Hit,                // 被弾(画面を光らせる)
            Infrared_ON,        // 赤外線カメラ
            Infrared_OFF,       // 赤外線カメラ
            Inverse_ON,       // 画面を反転させる(開始)
            Inverse_OFF,      // 画面を反転させる(終了)
            MangaFlash,         // マンガっぽいフラッシュ
            MangaFlash_ON,      // マンガっぽいフラッシュ
            MangaFlash_OFF,     // マンガっぽいフラッシュ
            NightVision_ON,     // 暗視(開始)
            NightVision_OFF,    // 暗視(終了)
            Noise,              // ノイズ
            Noise_ON,           // ノイズ
            Noise_OFF,          // ノイズ
            Pinch,              // ブラックアウト(空)
            Pitch,              // ブラックアウト(空)
            Pixel_ON,           // ピクセル
            Pixel_OFF,          // ピクセル
            Radial,             // ラジアルブラー
            Radial_ON,          // ラジアルブラー
            Radial_OFF,         // ラジアルブラー
            /// <summary>
            /// Play routes this entry to EarthQuakeShake, while Shake_ON and Shake_OFF go to the
            /// command-style handlers.
            /// </summary>
            Shake,              // 地震
            Shake_ON,           // 地震
            Shake_OFF,          // 地震
            Shockwave,          // 衝撃波
            SniperScope_ON,     // スナイパースコープ
            SniperScope_OFF,    // スナイパースコープ
            Thermavision_ON,    // サーマルビジョン
            Thermavision_OFF,   // サーマルビジョン
            WidescreenH_ON,     // 画面を黒くする(開始)
            WidescreenH_OFF,    // 画面を黒くする(終了)
            XRay,               // エックス線
            Zoom,               // ズーム
            Zoom_ON,            // ズーム(開始)
            Zoom_OFF,           // ズーム(終了)
        }

        /// <summary>
        /// SetState registers each counted effect as None. The parameterless DeleteState removes
        /// entries whose stored value is Exit or higher. Busy and Idle are written only through
        /// ChangeState from outside this class.
        /// </summary>
        public enum State { None, Busy, Idle, Exit }

        // それぞれRectangleTarget付属のテクスチャ・シェーダー配列(Inspector設定用)
        [SerializeField]
        private List<Shader> shaders;
        [SerializeField]
        private List<Texture2D> textures;

        // スキップ系設定
        public bool SceneSkip;
        /// <summary>
        /// When set, GetTime halves every parsed or defaulted time, for example "2.0" becomes 1.0.
        /// Literal defaults that handlers pass straight to CameraPlay are not affected.
        /// DettachCompornet clears this flag along with SceneSkip.
        /// </summary>
        public bool MsgSkip;
        /// <summary>
        /// When set, GetTime returns its 0.001 floor for every time argument, so re-applied effects
        /// finish almost at once. DettachCompornet clears it.
        /// </summary>
        public bool IsRestore;

        // 各種設定の規定値
        public const float DEFAULT_TIME = 0.25f;
        public const float DEFAULT_DIST = 1.0f;
        /// <summary>
        /// These are centre coordinates used when X or Y text fails to parse. GetY still inverts
        /// its default, and 1 - 0.5 stays 0.5.
        /// </summary>
        public const float DEFAULT_X = 0.5f;
        public const float DEFAULT_Y = 0.5f;

        public const float DEFAULT_W = 0.25f;
        /// <summary>
        /// GetHeight returns this value directly when parsing fails. It is already a screen
        /// fraction and is not divided by SCREEN_H again; it equals 180 / 720.
        /// </summary>
        public const float DEFAULT_H = 0.25f;
        public const float SCREEN_W = 1280f;
        /// <summary>
        /// GetHeight divides parsed pixel heights by this value to turn them into screen fractions,
        /// for example 360 becomes 0.5.
        /// </summary>
        public const float SCREEN_H = 720f;

        // プライベート変数
        [SerializeField]
        private CameraPlayResources resources;      // インスペクター上で必要

        /// <summary>
        /// Maps each counted identifier to a State stored as an int. SetState adds entries,
        /// GetState and ChangeState read and write them, and both DeleteState overloads remove
        /// them. Awake creates the dictionary, so all of these need Awake to have run.
        /// </summary>
        private Dictionary<uint, int> stateList;        // 現在再生中のカメラ演出一覧
        /// <summary>
        /// The last identifier handed out. SetState pre-increments it and skips 0 on wraparound, so
        /// the first counted effect after a reset gets 1. DettachCompornet resets it to 0.
        /// </summary>
        private uint cntidentifier;         // インクリメント用変数
        /// <summary>
        /// The identifier Play returns for advanced commands. Play clears it before dispatch and
        /// SetState clears it on entry. It stays 0 unless a matching component is found.
        /// </summary>
        private uint advidentifier;         // 上級コマンド用変数
        /// <summary>
        /// Copied from Play's bAdvCmd before dispatch. SetState does nothing at all unless this is
        /// true, so non-advanced calls never touch components or stateList.
        /// </summary>
        private bool isadvcmd;

        /// <summary>
        /// TrimEnd removes every trailing 'f', so "1.5f" parses as 1.5. A string such as "ff" trims
        /// to empty, fails to parse, and falls back to the method's default.
        /// </summary>
        private char[] floattrim = new char[] { 'f' };


        /*-----------------
        　関数テーブル
        -----------------*/
        // int型へ型変換
        private int GetInt(string szArg)
        {
            int iResult;

            // Any unparsable text, including a float such as "1.5", yields 0. GetColor therefore
            // turns a bad channel into 0 rather than into an error.
            if (int.TryParse(szArg, out iResult) == false)
                iResult = 0;

            return iResult;
        }

        // float型へ型変換
        private float GetFloat(string szArg)
        {
            float fResult;

            // Unlike the other converters, a parse failure here gives 1.0f. That is the fallback
            // for every generic float argument such as scale or strength.
            if (float.TryParse(szArg.TrimEnd(floattrim), out fResult) == false)
                fResult = 1.0f;

            return fResult;
        }

        // float時間型へ型変換
        private float GetTime(string szArg)
        {
            float fResult;

            // Time arguments default to DEFAULT_TIME (0.25) when unparsable, before the skip
            // adjustments below are applied.
            if (float.TryParse(szArg.TrimEnd(floattrim), out fResult) == false)
                fResult = DEFAULT_TIME;

            // 高速化するぜ
            if (MsgSkip == true)
                fResult *= 0.5f;

            // 一瞬で終わるぜ
            if (IsRestore == true)
                fResult = 0.0f;

            // 不正な値だとまずいぜ
            if (fResult < 0.001f)
                fResult = 0.001f;

            return fResult;
        }

        // float画面高さ型へ型変換
        private float GetHeight(string szArg)
        {
            float fResult;

            // Parsed values are treated as pixels on a 720-tall screen and divided by SCREEN_H.
            // For example "180" gives 0.25. The fallback DEFAULT_H skips the division because it
            // is already a fraction.
            if (float.TryParse(szArg.TrimEnd(floattrim), out fResult) == false)
                fResult = DEFAULT_H;
            else
                fResult /= SCREEN_H;

            return fResult;
        }

        // X座標型 (float)へ型変換
        private float GetX(string szArg)
        {
            float fResult;

            // There is no inversion or range clamp. A value outside 0 to 1 passes through
            // unchanged.
            if (float.TryParse(szArg.TrimEnd(floattrim), out fResult) == false)
                fResult = DEFAULT_X;

            return fResult;
        }

        // Y座標型 (float)へ型変換
        private float GetY(string szArg)
        {
            float fResult;

            if (float.TryParse(szArg.TrimEnd(floattrim), out fResult) == false)
                fResult = DEFAULT_Y;

            // The Y axis is flipped. Script value 0.2 reaches CameraPlay as 0.8, and an unparsable
            // value gives 1 - 0.5 = 0.5. Callers pass script coordinates in, and the flipped value
            // goes out to every X/Y overload.
            return 1.0f - fResult;
        }

        // 色情報 (float)へ型変換
        private Color GetColor(string szR, string szG, string szB, string szA)
        {
            // Each channel is parsed as an integer from 0 to 255 and divided by 255. For example
            // "255","128","0","255" gives (1, about 0.502, 0, 1). Channels that fail to parse
            // become 0, so a bad alpha string gives a fully transparent colour.
            float fR = GetInt(szR) / 255f;
            float fG = GetInt(szG) / 255f;
            float fB = GetInt(szB) / 255f;
            float fA = GetInt(szA) / 255f;

            return new Color(fR, fG, fB, fA);
        }

        /*********************************
         * CameraEffects
         *********************************/
        private bool BlackWhite_ON(string[] args)
        {
            // Every effect handler follows this shape. args[0] is the command name and args.Length
            // picks the overload. An unsupported count returns false before SetState, so nothing
            // is registered. SceneSkip only suppresses the CameraPlay call; state bookkeeping
            // below still runs.
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.BlackWhite_ON();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.BlackWhite_ON(GetTime(args[1]));
                    break;
                default:
                    return false;
            }

            // With the default bCount of true, SetState gives an advanced command's component a
            // fresh identifier and adds it to stateList. The _OFF and one-shot handlers pass false
            // instead.
            SetState(args);
            return true;
        }

        private bool BlackWhite_OFF(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.BlackWhite_OFF();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.BlackWhite_OFF(GetTime(args[1]));
                    break;
                default:
                    return false;
            }

            // For an _OFF command, SetState only looks up the existing identifier of the matching
            // component so Play can return it. bCount plays no part on that path.
            SetState(args, false);
            return true;
        }

        private bool BloodHit(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.BloodHit();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.BloodHit(GetTime(args[1]));
                    break;
                case 3:
                    if (SceneSkip == false)
                        CameraPlay.BloodHit(GetTime(args[1]), GetFloat(args[2]));
                    break;
                // Seven arguments means name, four colour channels (0 to 255), a time, and one
                // float.
                case 7:
                    if (SceneSkip == false)
                        CameraPlay.BloodHit(GetColor(args[1], args[2], args[3], args[4]), GetTime(args[5]), GetFloat(args[6]));
                    break;
                case 8:
                    if (SceneSkip == false)
                    {
                        int iImgNo = GetInt(args[7]);
                        // Eight arguments adds an image index. Only 0 through 6 are kept, and
                        // anything else, including unparsable text, which GetInt turns into 0,
                        // uses image 0.
                        if (iImgNo < 0 || 6 < iImgNo)
                            iImgNo = 0;
                        CameraPlay.BloodHit(GetColor(args[1], args[2], args[3], args[4]), GetTime(args[5]), GetFloat(args[6]), iImgNo);
                    }
                    break;
                default:
                    return false;
            }

            // A one-shot effect. Passing false means an advanced call stamps the component with
            // identifier 0 instead of a counted one.
            SetState(args, false);
            return true;
        }

        private bool Blur(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.Blur();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.Blur(GetTime(args[1]));
                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        /// <summary>
        /// This starts a lasting blur, so a successful advanced call registers a counted
        /// identifier. Blur_OFF is the matching stop command.
        /// </summary>
        private bool Blur_ON(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    // These literal defaults go straight to CameraPlay without GetTime, so MsgSkip
                    // and IsRestore do not shorten them. Only an explicit time argument is
                    // adjusted.
                    if (SceneSkip == false)
                        CameraPlay.BlurCmd_ON(0.5f, 5.0f);
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.BlurCmd_ON(GetTime(args[1]), 5.0f);
                    break;
                case 3:
                    if (SceneSkip == false)
                        CameraPlay.BlurCmd_ON(GetTime(args[1]), GetFloat(args[2]));
                    break;
                default:
                    return false;
            }

            SetState(args);
            return true;
        }

        private bool Blur_OFF(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    // The 0.5 default stop time bypasses GetTime, unlike the value parsed in the
                    // two-argument case.
                    if (SceneSkip == false)
                        CameraPlay.BlurCmd_OFF(0.5f);
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.BlurCmd_OFF(GetTime(args[1]));
                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        private bool BulletHole(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.BulletHole();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.BulletHole(GetTime(args[1]));
                    break;
                // Argument count decides the meaning of args[1]. With three arguments it is a time
                // followed by a float. With four or five it is an X coordinate, followed by Y and
                // then the time.
                case 3:
                    if (SceneSkip == false)
                        CameraPlay.BulletHole(GetTime(args[1]), GetFloat(args[2]));
                    break;
                case 4:
                    if (SceneSkip == false)
                        CameraPlay.BulletHole(GetX(args[1]), GetY(args[2]), GetTime(args[3]));
                    break;
                case 5:
                    if (SceneSkip == false)
                        CameraPlay.BulletHole(GetX(args[1]), GetY(args[2]), GetTime(args[3]), GetFloat(args[4]));
                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        private bool Chromatical(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.Chromatical();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.Chromatical(GetTime(args[1]));
                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        private bool Chromatical_ON(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    // The 3.0 default is used for both starting and stopping chromatic shift, and
                    // it is passed without GetTime adjustment.
                    if (SceneSkip == false)
                        CameraPlay.ChromaticalCmd_ON(3.0f);
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.ChromaticalCmd_ON(GetTime(args[1]));
                    break;
                default:
                    return false;
            }

            SetState(args);
            return true;
        }

        private bool Chromatical_OFF(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.ChromaticalCmd_OFF(3.0f);
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.ChromaticalCmd_OFF(GetTime(args[1]));
                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        private bool Colored_ON(string[] args)
        {
            switch (args.Length)
            {
                // Colour and time overloads are told apart by length alone. Two arguments means a
                // time only, and five means RGBA only, leaving the time to CameraPlay's default.
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.Colored_ON();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.Colored_ON(GetTime(args[1]));
                    break;
                // Five arguments gives RGBA channels from 0 to 255 that GetColor scales to 0 to 1.
                case 5:
                    if (SceneSkip == false)
                        CameraPlay.Colored_ON(GetColor(args[1], args[2], args[3], args[4]));
                    break;
                case 6:
                    if (SceneSkip == false)
                        CameraPlay.Colored_ON(GetColor(args[1], args[2], args[3], args[4]), GetTime(args[5]));
                    break;
                default:
                    return false;
            }
            // Colored_ON is registered with a counted identifier so Colored_OFF can later find it
            // by name.
            SetState(args);
            return true;
        }

        private bool Colored_OFF(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.Colored_OFF();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.Colored_OFF(GetTime(args[1]));
                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        private bool DropWater(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.DropWater();
                    break;
                // Coordinates are only accepted as a pair. A two-argument DropWater call falls to
                // the default case and returns false.
                case 3:
                    if (SceneSkip == false)
                        CameraPlay.DropWater(GetX(args[1]), GetY(args[2]));
                    break;
                case 4:
                    if (SceneSkip == false)
                        CameraPlay.DropWater(GetX(args[1]), GetY(args[2]), GetTime(args[3]));
                    break;
                case 5:
                    if (SceneSkip == false)
                        CameraPlay.DropWater(GetX(args[1]), GetY(args[2]), GetTime(args[3]), GetFloat(args[4]));
                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        /// <summary>
        /// Accepts either a bare preset name or one prefixed with "Drunk_Preset.". The prefix is
        /// removed first, then the rest must exactly match a CameraPlay.Drunk_Preset name. On
        /// failure ePreset is left untouched and false is returned.
        /// </summary>
        private bool TryParseDrunkPreset(string szArg, ref CameraPlay.Drunk_Preset ePreset)
        {
            szArg = szArg.Replace("Drunk_Preset.", "");
            if (System.Enum.IsDefined(typeof(CameraPlay.Drunk_Preset), szArg) == true)
            {
                // Parsing happens only after IsDefined has confirmed the name, so Enum.Parse does
                // not throw here.
                ePreset = (CameraPlay.Drunk_Preset)System.Enum.Parse(typeof(CameraPlay.Drunk_Preset), szArg);
                return true;
            }

            return false;
        }

        private bool Drunk_ON(string[] args)
        {
            CameraPlay.Drunk_Preset ePreset = CameraPlay.Drunk_Preset.Default;

            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.Drunk_ON();
                    break;
                // If the preset text is not recognised, no effect starts, but the handler still
                // reaches SetState and returns true.
                case 2:
                    if (SceneSkip == false && TryParseDrunkPreset(args[1], ref ePreset) == true)
                        CameraPlay.Drunk_ON(ePreset);
                    break;
                case 3:
                    if (SceneSkip == false && TryParseDrunkPreset(args[1], ref ePreset) == true)
                        CameraPlay.Drunk_ON(ePreset, GetTime(args[2]));
                    break;
                default:
                    return false;
            }

            SetState(args);
            return true;
        }

        private bool Drunk_OFF(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.Drunk_OFF();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.Drunk_OFF(GetTime(args[1]));
                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        private bool FishEye(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.FishEye();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.FishEye(GetTime(args[1]));
                    break;
                case 3:
                    if (SceneSkip == false)
                        CameraPlay.FishEye(GetTime(args[1]), GetFloat(args[2]));
                    break;
                case 4:
                    if (SceneSkip == false)
                        CameraPlay.FishEye(GetX(args[1]), GetY(args[2]), GetTime(args[3]));
                    break;
                case 5:
                    if (SceneSkip == false)
                        CameraPlay.FishEye(GetX(args[1]), GetY(args[2]), GetTime(args[3]), GetFloat(args[4]));
                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        /// <summary>
        /// Colour overloads take 0 to 255 channels. As with the other handlers, five arguments
        /// means colour only and six adds a time after the colour.
        /// </summary>
        private bool FlashLight(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.FlashLight();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.FlashLight(GetTime(args[1]));
                    break;
                case 5:
                    if (SceneSkip == false)
                        CameraPlay.FlashLight(GetColor(args[1], args[2], args[3], args[4]));
                    break;
                case 6:
                    if (SceneSkip == false)
                        CameraPlay.FlashLight(GetColor(args[1], args[2], args[3], args[4]), GetTime(args[5]));
                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        private bool FlyVision_ON(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.FlyVision_ON();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.FlyVision_ON(GetTime(args[1]));
                    break;
                case 3:
                    if (SceneSkip == false)
                        CameraPlay.FlyVision_ON(GetTime(args[1]), GetFloat(args[2]));
                    break;
                // Four arguments means a time and two generic floats. Both floats fall back to 1.0
                // when they fail to parse.
                case 4:
                    if (SceneSkip == false)
                        CameraPlay.FlyVision_ON(
                            GetTime(args[1]),
                            GetFloat(args[2]),
                            GetFloat(args[3]));
                    break;
                default:
                    return false;
            }

            SetState(args);
            return true;
        }

        private bool FlyVision_OFF(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.FlyVision_OFF();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.FlyVision_OFF(GetTime(args[1]));
                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        private bool Glitch(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.Glitch();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.Glitch(GetTime(args[1]));
                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        private bool Glitch2(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.Glitch2();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.Glitch2(GetTime(args[1]));
                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        private bool Glitch3(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.Glitch3();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.Glitch3(GetTime(args[1]));
                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        /// <summary>
        /// a holds CameraPlay's own boolean result and becomes SetState's bCount. An advanced call
        /// registers a counted identifier only when GlitchCmd_ON reports true. While SceneSkip is
        /// set, a stays false.
        /// </summary>
        private bool Glitch_ON(string[] args)
        {
            bool a = false;

            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        a = CameraPlay.GlitchCmd_ON(0.5f, 5.0f);
                    break;
                // There is no two-argument form. The time and the float must be given together, or
                // the command falls to the default case.
                case 3:
                    if (SceneSkip == false)
                        a = CameraPlay.GlitchCmd_ON(GetTime(args[1]), GetFloat(args[2]));

                    break;
                default:
                    return false;
            }

            SetState(args, a);
            return true;
        }

        private bool Glitch_OFF(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.GlitchCmd_OFF(0.5f);
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.GlitchCmd_OFF(GetTime(args[1]));
                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        /// <summary>
        /// This uses the same pattern as Glitch_ON: the result of Glitch2Cmd_ON decides whether an
        /// identifier is counted. Unlike Glitch_ON, a lone time argument is accepted.
        /// </summary>
        private bool Glitch2_ON(string[] args)
        {
            bool a = false;

            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        a = CameraPlay.Glitch2Cmd_ON(0.5f);
                    break;
                case 2:
                    if (SceneSkip == false)
                        a = CameraPlay.Glitch2Cmd_ON(GetTime(args[1]));

                    break;
                default:
                    return false;
            }

            SetState(args, a);
            return true;
        }

        private bool Glitch2_OFF(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.Glitch2Cmd_OFF(0.5f);
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.Glitch2Cmd_OFF(GetTime(args[1]));
                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        private bool Hit(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.Hit();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.Hit(GetTime(args[1]));
                    break;
                case 5:
                    if (SceneSkip == false)
                        CameraPlay.Hit(GetColor(args[1], args[2], args[3], args[4]));
                    break;
                case 6:
                    if (SceneSkip == false)
                        CameraPlay.Hit(GetColor(args[1], args[2], args[3], args[4]), GetTime(args[5]));
                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        private bool Infrared_ON(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.Infrared_ON();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.Infrared_ON(GetTime(args[1]));
                    break;
                default:
                    return false;
            }

            SetState(args);
            return true;
        }

        private bool Infrared_OFF(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.Infrared_OFF();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.Infrared_OFF(GetTime(args[1]));
                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        private bool Inverse_ON(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.Inverse_ON();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.Inverse_ON(GetTime(args[1]));
                    break;
                default:
                    return false;
            }

            SetState(args, true);
            return true;
        }

        private bool Inverse_OFF(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.Inverse_OFF();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.Inverse_OFF(GetTime(args[1]));
                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        // デフォルト値
        private Color MangaFlash_Color = Color.white;
        /// <summary>
        /// These are the defaults for MangaFlash_ON and MangaFlash_OFF when an argument is omitted.
        /// The colour is a field rather than a const because a Color struct cannot be a C#
        /// constant.
        /// </summary>
        private const float MangaFlash_Time = 0.2f;
        private const int MangaFlash_Speed = 5;

        private bool MangaFlash(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.MangaFlash();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.MangaFlash(GetTime(args[1]));
                    break;
                case 3:
                    if (SceneSkip == false)
                        CameraPlay.MangaFlash(GetX(args[1]), GetY(args[2]));
                    break;
                case 4:
                    if (SceneSkip == false)
                        CameraPlay.MangaFlash(GetX(args[1]), GetY(args[2]), GetTime(args[3]));
                    break;
                // The nine-argument form is X, Y, time, an integer from GetInt, and then four RGBA
                // channels. Any count between five and eight is rejected.
                case 9:
                    if (SceneSkip == false)
                        CameraPlay.MangaFlash(GetX(args[1]), GetY(args[2]), GetTime(args[3]), GetInt(args[4]), GetColor(args[5], args[6], args[7], args[8]));
                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        private bool MangaFlash_ON(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    // With no coordinates the flash is centred at 0.5, 0.5. These values are
                    // passed directly and do not go through GetY's inversion, which leaves 0.5
                    // unchanged anyway.
                    if (SceneSkip == false)
                        CameraPlay.MangaFlashCmd_ON(0.5f, 0.5f, MangaFlash_Time, MangaFlash_Speed, MangaFlash_Color);
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.MangaFlashCmd_ON(0.5f, 0.5f, GetTime(args[1]), MangaFlash_Speed, MangaFlash_Color);
                    break;
                case 3:
                    if (SceneSkip == false)
                        CameraPlay.MangaFlashCmd_ON(GetX(args[1]), GetY(args[2]), MangaFlash_Time, MangaFlash_Speed, MangaFlash_Color);
                    break;
                case 4:
                    if (SceneSkip == false)
                        CameraPlay.MangaFlashCmd_ON(GetX(args[1]), GetY(args[2]), GetTime(args[3]), MangaFlash_Speed, MangaFlash_Color);
                    break;
                case 9:
                    if (SceneSkip == false)
                        CameraPlay.MangaFlashCmd_ON(GetX(args[1]), GetY(args[2]), GetTime(args[3]), GetInt(args[4]), GetColor(args[5], args[6], args[7], args[8]));
                    break;
                default:
                    return false;
            }

            SetState(args);
            return true;
        }

        private bool MangaFlash_OFF(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    // The stop time defaults to MangaFlash_Time (0.2), passed without the MsgSkip
                    // or IsRestore adjustment.
                    if (SceneSkip == false)
                        CameraPlay.MangaFlashCmd_OFF(MangaFlash_Time);
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.MangaFlashCmd_OFF(GetTime(args[1]));
                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        /// <summary>
        /// Mirrors TryParseDrunkPreset for CameraPlay.NightVision_Preset. The "NightVision_Preset."
        /// prefix is optional, and an unknown name leaves ePreset unchanged and returns false.
        /// </summary>
        private bool TryParseNightVisionPreset(string szArg, ref CameraPlay.NightVision_Preset ePreset)
        {
            szArg = szArg.Replace("NightVision_Preset.", "");
            if (System.Enum.IsDefined(typeof(CameraPlay.NightVision_Preset), szArg) == true)
            {
                ePreset = (CameraPlay.NightVision_Preset)System.Enum.Parse(typeof(CameraPlay.NightVision_Preset), szArg);
                return true;
            }

            return false;
        }

        private bool NightVision_ON(string[] args)
        {
            CameraPlay.NightVision_Preset ePreset = CameraPlay.NightVision_Preset.Night_Vision_FX;

            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.NightVision_ON();
                    break;
                // The single argument is tried first as a preset name and then as a time. Text
                // that is neither starts nothing, yet the handler still registers state and
                // returns true.
                case 2:
                    if (SceneSkip == false)
                    {
                        if (TryParseNightVisionPreset(args[1], ref ePreset) == true)
                            CameraPlay.NightVision_ON(ePreset);
                        else
                        {
                            float time;
                            // This only tests that the text is numeric. GetTime then parses it
                            // again so the MsgSkip, IsRestore and 0.001 floor rules still apply.
                            if (float.TryParse(args[1].TrimEnd(floattrim), out time) == true)
                            {
                                CameraPlay.NightVision_ON(GetTime(args[1]));
                            }
                        }
                    }
                    break;
                case 3:
                    if (SceneSkip == false && TryParseNightVisionPreset(args[1], ref ePreset) == true)
                        CameraPlay.NightVision_ON(ePreset, GetTime(args[2]));
                    break;
                default:
                    return false;
            }

            SetState(args);
            return true;
        }

        private bool NightVision_OFF(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.NightVision_OFF();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.NightVision_OFF(GetTime(args[1]));
                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        private bool Noise(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.Noise();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.Noise(GetTime(args[1]));
                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        private bool Noise_ON(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.NoiseCmd_ON(0.5f, 0.5f);
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.NoiseCmd_ON(GetTime(args[1]), 0.5f);
                    break;
                case 3:
                    if (SceneSkip == false)
                        CameraPlay.NoiseCmd_ON(GetTime(args[1]), GetInt(args[2]) * 5.0f / 255.0f);
                    break;
                default:
                    return false;
            }

            SetState(args);
            return true;
        }

        private bool Noise_OFF(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.NoiseCmd_OFF(0.5f);
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.NoiseCmd_OFF(GetTime(args[1]));

                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        /// <summary>
        /// Pixel_ON's result becomes bCount, so an advanced call only gets a counted identifier
        /// when CameraPlay reports success.
        /// </summary>
        private bool Pixel_ON(string[] args)
        {
            bool a = false;

            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        a = CameraPlay.Pixel_ON();
                    break;
                case 2:
                    if (SceneSkip == false)
                        a = CameraPlay.Pixel_ON(GetTime(args[1]));
                    break;
                case 3:
                    // In the three-argument form the float comes before the time. That is the
                    // reverse of most handlers, which put the time first.
                    if (SceneSkip == false)
                        a = CameraPlay.Pixel_ON(GetFloat(args[1]), GetTime(args[2]));
                    break;
                default:
                    return false;
            }

            SetState(args, a);
            return true;
        }

        /// <summary>
        /// Returns nothing. An unsupported count exits silently without SetState, in the same way
        /// the boolean handlers exit with false.
        /// </summary>
        private void Pixel_OFF(string[] args)
        {
            switch (args.Length)
            {
                case 1:

                    if (SceneSkip == false)
                        CameraPlay.Pixel_OFF();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.Pixel_OFF(GetTime(args[1]));
                    break;
                default:
                    return;
            }

            SetState(args, false);
        }

        private bool Radial(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.Radial();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.Radial(GetTime(args[1]));
                    break;
                case 5:
                    if (SceneSkip == false)
                        CameraPlay.Radial(GetX(args[1]), GetY(args[2]), GetTime(args[3]), GetFloat(args[4]));
                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        private bool Radial_ON(string[] args)
        {
            bool a = false;

            switch (args.Length)
            {
                // Only the bare form and the five-argument form (X, Y, time, float) are accepted.
                // The bare defaults go to CameraPlay without GetTime adjustment.
                case 1:
                    if (SceneSkip == false)
                        a = CameraPlay.RadialCmd_ON(0.5f, 0.5f, 4.0f, 1.0f);
                    break;
                case 5:
                    if (SceneSkip == false)
                        a = CameraPlay.RadialCmd_ON(GetX(args[1]), GetY(args[2]), GetTime(args[3]), GetFloat(args[4]));
                    break;
                default:
                    return false;
            }

            SetState(args, a);
            return true;
        }

        /// <summary>
        /// Returns nothing. A wrong argument count exits before SetState, so no identifier is
        /// looked up for Play to return.
        /// </summary>
        private void Radial_OFF(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.RadialCmd_OFF(0.5f);
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.RadialCmd_OFF(GetTime(args[1]));
                    break;
                default:
                    return;
            }

            SetState(args, false);
        }

        /// <summary>
        /// Every argument here goes through GetFloat, not GetTime, so MsgSkip and IsRestore do not
        /// shorten this shake. Unparsable values become 1.0.
        /// </summary>
        private bool EarthQuakeShake(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.EarthQuakeShake();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.EarthQuakeShake(GetFloat(args[1]));
                    break;
                case 3:
                    if (SceneSkip == false)
                        CameraPlay.EarthQuakeShake(GetFloat(args[1]), GetFloat(args[2]));
                    break;
                case 4:
                    if (SceneSkip == false)
                        CameraPlay.EarthQuakeShake(GetFloat(args[1]), GetFloat(args[2]), GetFloat(args[3]));
                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        private bool Shake_ON(string[] args)
        {
            bool a = false;

            switch (args.Length)
            {
                // The four-argument form is a time then two floats. The result of ShakeCmd_ON
                // decides whether an advanced call counts an identifier.
                case 1:
                    if (SceneSkip == false)
                        a = CameraPlay.ShakeCmd_ON(1.0f, 15.0f, 2.0f);
                    break;
                case 4:
                    if (SceneSkip == false)
                        a = CameraPlay.ShakeCmd_ON(GetTime(args[1]), GetFloat(args[2]), GetFloat(args[3]));
                    break;
                default:
                    return false;
            }

            SetState(args, a);
            return true;
        }

        private bool Shake_OFF(string[] args)
        {
            switch (args.Length)
            {
                // Only the bare command is accepted. Any extra argument makes this return false
                // without stopping the shake or looking up its identifier.
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.ShakeCmd_OFF();
                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        private bool Shockwave(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.Shockwave();
                    break;
                // As with DropWater, coordinates must come as a pair, so a lone second argument is
                // rejected.
                case 3:
                    if (SceneSkip == false)
                        CameraPlay.Shockwave(GetX(args[1]), GetY(args[2]));
                    break;
                case 4:
                    if (SceneSkip == false)
                        CameraPlay.Shockwave(GetX(args[1]), GetY(args[2]), GetTime(args[3]));
                    break;
                case 5:
                    if (SceneSkip == false)
                        CameraPlay.Shockwave(GetX(args[1]), GetY(args[2]), GetTime(args[3]), GetFloat(args[4]));
                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        private bool SniperScope_ON(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.SniperScope_ON();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.SniperScope_ON(GetTime(args[1]));
                    break;
                default:
                    return false;
            }

            SetState(args);
            return true;
        }

        private bool SniperScope_OFF(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.SniperScope_OFF();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.SniperScope_OFF(GetTime(args[1]));
                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        private bool Thermavision_ON(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.Thermavision_ON();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.Thermavision_ON(GetTime(args[1]));
                    break;
                default:
                    return false;
            }

            SetState(args);
            return true;
        }

        private bool Thermavision_OFF(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.Thermavision_OFF();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.Thermavision_OFF(GetTime(args[1]));
                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        private bool WidescreenH_ON(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.WidescreenH_ON();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.WidescreenH_ON(GetTime(args[1]));
                    break;
                // Five arguments is colour only and six adds a time. Seven adds a height in pixels
                // that GetHeight turns into a screen fraction, for example 90 becomes 0.125.
                case 5:
                    if (SceneSkip == false)
                        CameraPlay.WidescreenH_ON(GetColor(args[1], args[2], args[3], args[4]));
                    break;
                case 6:
                    if (SceneSkip == false)
                        CameraPlay.WidescreenH_ON(GetColor(args[1], args[2], args[3], args[4]), GetTime(args[5]));
                    break;
                case 7:
                    if (SceneSkip == false)
                        CameraPlay.WidescreenH_ON(GetColor(args[1], args[2], args[3], args[4]), GetTime(args[5]), GetHeight(args[6]));
                    break;
                default:
                    return false;
            }

            SetState(args);
            return true;
        }

        private bool WidescreenH_OFF(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.WidescreenH_OFF();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.WidescreenH_OFF(GetTime(args[1]));
                    break;
                case 5:
                    if (SceneSkip == false)
                        CameraPlay.WidescreenH_OFF(GetColor(args[1], args[2], args[3], args[4]));
                    break;
                case 6:
                    if (SceneSkip == false)
                        CameraPlay.WidescreenH_OFF(GetColor(args[1], args[2], args[3], args[4]), GetTime(args[5]));
                    break;

                default:
                    return false;
            }

            // WidescreenH_OFF accepts the same colour forms as the start command, apart from the
            // height.
            SetState(args, false);
            return true;
        }

        private bool XRay(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.XRay();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.XRay(GetTime(args[1]));
                    break;
                case 3:
                    if (SceneSkip == false)
                        CameraPlay.XRay(GetX(args[1]), GetY(args[2]));
                    break;
                case 4:
                    if (SceneSkip == false)
                        CameraPlay.XRay(GetX(args[1]), GetY(args[2]), GetTime(args[3]));
                    break;
                // Nine arguments is X, Y, time, an integer, and RGBA. Ten appends a second
                // integer. Both integers fall back to 0 when unparsable.
                case 9:
                    if (SceneSkip == false)
                        CameraPlay.XRay(GetX(args[1]), GetY(args[2]), GetTime(args[3]), GetInt(args[4]), GetColor(args[5], args[6], args[7], args[8]));
                    break;
                case 10:
                    if (SceneSkip == false)
                        CameraPlay.XRay(GetX(args[1]), GetY(args[2]), GetTime(args[3]), GetInt(args[4]), GetColor(args[5], args[6], args[7], args[8]), GetInt(args[9]));
                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        private bool Zoom(string[] args)
        {

            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.Zoom();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.Zoom(GetTime(args[1]));
                    break;
                case 3:
                    if (SceneSkip == false)
                        CameraPlay.Zoom(GetTime(args[1]), GetFloat(args[2]));
                    break;
                case 4:
                    if (SceneSkip == false)
                        CameraPlay.Zoom(GetX(args[1]), GetY(args[2]), GetTime(args[3]));
                    break;
                case 5:
                    if (SceneSkip == false)
                        CameraPlay.Zoom(GetX(args[1]), GetY(args[2]), GetTime(args[3]), GetFloat(args[4]));
                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        /// <summary>
        /// Unlike the other start handlers, the return value here follows CameraPlay's result. A
        /// false from ZoomCmd_ON, or SceneSkip being set, skips SetState entirely and returns
        /// false.
        /// </summary>
        private bool Zoom_ON(string[] args)
        {
            bool a = false;

            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        a = CameraPlay.ZoomCmd_ON();
                    break;
                case 2:
                    if (SceneSkip == false)
                        a = CameraPlay.ZoomCmd_ON(GetTime(args[1]));
                    break;
                case 3:
                    if (SceneSkip == false)
                        a = CameraPlay.ZoomCmd_ON(GetTime(args[1]), GetFloat(args[2]));
                    break;
                case 4:
                    if (SceneSkip == false)
                        a = CameraPlay.ZoomCmd_ON(GetX(args[1]), GetY(args[2]), GetTime(args[3]));
                    break;
                case 5:
                    if (SceneSkip == false)
                        a = CameraPlay.ZoomCmd_ON(GetX(args[1]), GetY(args[2]), GetTime(args[3]), GetFloat(args[4]));
                    break;
                default:
                    return false;
            }

            if (a == true)
                SetState(args);
            return a;
        }

        private bool Zoom_OFF(string[] args)
        {
            switch (args.Length)
            {
                case 1:
                    if (SceneSkip == false)
                        CameraPlay.ZoomCmd_OFF();
                    break;
                case 2:
                    if (SceneSkip == false)
                        CameraPlay.ZoomCmd_OFF(GetTime(args[1]));
                    break;
                default:
                    return false;
            }

            SetState(args, false);
            return true;
        }

        /// <summary>
        /// Exposes the last identifier handed out, so it returns 0 until the first counted advanced
        /// command or after DettachCompornet.
        /// </summary>
        public uint CntIdenfifier { get { return cntidentifier; } }

        /// <summary>カメラ演出の状態を登録する</summary>
        public void SetState(string[] aszArgs, bool bCount = true)
        {
            // advidentifier is cleared on every call, so a non-advanced call or a failed name
            // match leaves Play returning 0.
            advidentifier = 0;
            if (isadvcmd == true)
            {
                // aszArgs[0] is used without a length check. Play has already rejected null and
                // empty arrays before any handler calls this.
                string szName = aszArgs[0];
                szName = szName.Replace("Type.", "");  // 改良版対応

                CameraPlayBase[] components = CameraPlay.CurrentCamera.GetComponents<CameraPlayBase>();
                int iLength = components.Length;

                // The _OFF test happens before any suffix is removed. Replace removes every
                // occurrence of "_ON" and "_OFF", not just a trailing one. For example
                // "Type.Zoom_OFF" becomes "CameraPlay_Zoom" with bDel set to true.
                bool bDel = szName.EndsWith("_OFF");
                szName = szName.Replace("_ON", "");
                szName = szName.Replace("_OFF", "");

                szName = "CameraPlay_" + szName;
                // Scans every CameraPlayBase on the current camera without stopping at the first
                // match. Each component whose runtime type name equals the built name, or that
                // name plus "Cmd", is updated, and advidentifier ends up holding the last match.
                for (int i = 0; i < iLength; i++)
                {
                    // Compares against the full type name given by ToString. This call runs after
                    // the handler's CameraPlay call, so it sees whatever components that call left
                    // on the camera.
                    string szMyname = components[i].GetType().ToString();
                    if (szName == szMyname || szName + "Cmd" == szMyname)
                    {
                        // A stop command does not change the identifier or stateList. It only
                        // reports the running effect's identifier so the caller can track it
                        // through GetState.
                        if (bDel == true)
                            advidentifier = components[i].identifier;
                        else
                        {
                            if (bCount == true)
                            {
                                // 加算
                                cntidentifier++;
                                // 0 is reserved for untracked components, because the bCount ==
                                // false path writes 0 and GetIdentifier returns 0 when nothing is
                                // found. So after wraparound the counter moves on to 1.
                                if (cntidentifier == 0)
                                {
                                    // 時間差で0チェンジが送られた場合等
                                    cntidentifier++;
                                }
                                components[i].identifier = cntidentifier;

                                // Because identifiers are reissued after wraparound or after
                                // DettachCompornet, the key may already exist. It is overwritten
                                // to None instead of calling Add, which would throw on a duplicate
                                // key.
                                if (stateList.ContainsKey(components[i].identifier) == true)
                                    stateList[components[i].identifier] = (int)State.None;  // Exitで来ていたものが復活した場合なので、いったんリセットする
                                else
                                    stateList.Add(components[i].identifier, (int)State.None);
                            }
                            else
                            {
                                // One-shot effects are not tracked. Their component carries
                                // identifier 0, which has no entry in stateList.
                                components[i].identifier = 0;
                            }

                            // 起動時のパラメータを取得(復元用)
                            components[i].myname = szMyname;
                            components[i].msgarg = "XCAMERAPLAY_BEG#" + string.Join("@", aszArgs);
                            advidentifier = components[i].identifier;
                        }
                    }
                }
            }
        }

        /// <summary>指定IDのカメラ演出の状態を取得する</summary>
        public bool GetState(uint iIdentifier, out int iResult)
        {
            // 見つけた！
            if (stateList.ContainsKey(iIdentifier) == true)
            {
                // The stored int is a State cast. Callers compare it against (int)State values.
                iResult = stateList[iIdentifier];
                return true;
            }

            // 見つからなかったー
            iResult = -1;
            return false;
        }

        /// <summary>指定IDのカメラ演出の状態を変更する</summary>
        public void ChangeState(uint iIdentifier, CameraPlaySystem.State eState)
        {
            // 見つけた！
            if (stateList.ContainsKey(iIdentifier) == true)
                stateList[iIdentifier] = (int)eState;
        }

        /// <summary>指定IDのカメラ演出を削除する</summary>
        public void DeleteState(uint iIdentifier)
        {
            // Unknown identifiers are ignored, so deleting twice is harmless.
            if (stateList.ContainsKey(iIdentifier) == true)
                stateList.Remove(iIdentifier);
        }

        /// <summary>全てのカメラ演出の削除(カメラ演出コマンド専用)</summary>
        public void DeleteState()
        {
            // Keys to remove are collected first and removed afterwards, because changing a
            // Dictionary while enumerating it throws.
            List<uint> delist = new List<uint>();

            // 終了しているやつをチェックする
            uint[] keys = new uint[stateList.Keys.Count];
            // Keys and Values of a Dictionary enumerate in the same order, so keys[i] and vals[i]
            // belong to the same entry.
            int[] vals = new int[stateList.Keys.Count];
            stateList.Keys.CopyTo(keys, 0);
            stateList.Values.CopyTo(vals, 0);
            for (int i = 0; i < vals.Length; i++)
            {
                // Only finished effects, those with a value of Exit or higher, are dropped. None,
                // Busy and Idle entries stay.
                if (vals[i] >= (int)State.Exit)
                    delist.Add(keys[i]);
            }

            for (int i = 0; i < delist.Count; i++)
                stateList.Remove(delist[i]);
        }

        /// <summary>カメラ演出の名前から、識別子を取得する</summary>
        public bool GetIdentifier(string szName, out uint uiResult)
        {
            // The prefix is added before the suffix is removed. For example "Type.Blur_ON" becomes
            // "CameraPlay_Blur".
            szName = "CameraPlay_" + szName.Replace("Type.", "");  // 改良版対応

            CameraPlayBase[] components = CameraPlay.CurrentCamera.GetComponents<CameraPlayBase>();
            int iLength = components.Length;
            // Unlike SetState, only one suffix kind is removed: _ON is checked first, and _OFF
            // only when no _ON is present.
            if (szName.IndexOf("_ON") > -1)
                szName = szName.Replace("_ON", "");
            else if (szName.IndexOf("_OFF") > -1)
                szName = szName.Replace("_OFF", "");

            for (int i = 0; i < iLength; i++)
            {
                // This matches myname, which SetState sets only on advanced calls, rather than the
                // type name. A component never registered through an advanced Play is not found.
                // The first match wins.
                if (components[i].myname == szName || components[i].myname == szName + "Cmd")
                {
                    uiResult = components[i].identifier;
                    return true;
                }
            }

            // 見つからなかった
            uiResult = 0;
            // 0 doubles as the not-found value. That is safe because counted identifiers skip 0.
            return false;
        }

        /// <summary>カメラ演出に使用していたコンポーネントを全て取り外す</summary>
        public void DettachCompornet()
        {
            // 削除出来るものは全て削除
            if (CameraPlay.CurrentCamera != null)
            {
                // Skipped when no current camera is set, but the state reset below still runs in
                // that case.
                CameraPlayBase[] components = CameraPlay.CurrentCamera.GetComponents<CameraPlayBase>();
                int iLength = components.Length;
                for (int i = 0; i < iLength; i++)
                {
                    if (components[i] != null)
                    {
                        // Unity's Destroy takes effect at the end of the frame, so these
                        // components may still be returned by GetComponents until then.
                        Destroy(components[i]);
                        components[i] = null;
                    }
                }
            }

            // Skip flags are cleared so the next effects play at normal speed and visibly.
            SceneSkip = false;
            MsgSkip = false;
            IsRestore = false;
            stateList.Clear();
            // With the counter reset, identifiers restart at 1. Any identifier a caller still
            // holds from before may later refer to a different effect.
            cntidentifier = 0;
            // Initialize clears the static CameraPlay switch flags, so they do not stay set after
            // their components are gone.
            Initialize();
        }

        void Awake()
        {
            // stateList must exist before any SetState, GetState or DettachCompornet call.
            // Creating it in Awake covers calls made in other objects' Start.
            stateList = new Dictionary<uint, int>();
        }

        /// <summary>
        /// A coroutine. bAsync is forwarded to the asset load, and resources is only assigned
        /// inside the loader callback, so GetShader and GetTexture must wait until it finishes
        /// unless resources was set in the Inspector.
        /// </summary>
        public IEnumerator CoLoadResouces(bool bAsync)
        {
            // The bundle is loaded first, because the asset load below reads from the same bundle
            // path.
            yield return LoadUtil.CoLoad("Data/CameraPlay/CameraPlay.unity3d", false, true, Process.Mode.Max);
            yield return LoadUtil.CoLoadAsset<GameObject>("CameraPlayResources", "Data/CameraPlay/CameraPlay.unity3d", ((srcobj, assetname, bActive) =>
            {
                // The loaded object is copied with SysUtility.ObjInstantiate, and its
                // CameraPlayResources component replaces whatever resources held before. A second
                // call replaces the reference again.
                InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources = SysUtility.ObjInstantiate(srcobj, gameObject, true, "").GetComponent<CameraPlayResources>();
                InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.gameObject.SetActive(bActive);
                return;
            }), bAsync, true);
        }

        /// <summary>
        /// Maps a shader path to one slot of resources.shaders through ShaderList. The path must
        /// equal a case label exactly, and any other name returns null.
        /// </summary>
        public Shader GetShader(string szShaderName)
        {
            switch (szShaderName)
            {
                case "CameraPlay/BloodHit": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.shaders[(int)ShaderList.BloodHit];
                case "CameraPlay/Blur": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.shaders[(int)ShaderList.Blur];
                case "CameraPlay/BulletHole": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.shaders[(int)ShaderList.BulletHole];
                case "CameraPlay/Chromatical": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.shaders[(int)ShaderList.Chromatical];
                case "CameraPlay/Colored": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.shaders[(int)ShaderList.Colored];
                case "CameraPlay/DropWater": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.shaders[(int)ShaderList.DropWater];
                case "CameraPlay/Drunk": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.shaders[(int)ShaderList.Drunk];
                case "CameraPlay/FishEye": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.shaders[(int)ShaderList.FishEye];
                case "CameraPlay/FlyVision": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.shaders[(int)ShaderList.FlyVision];
                case "CameraPlay/Glitch": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.shaders[(int)ShaderList.Glitch];
                case "CameraPlay/Glitch2": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.shaders[(int)ShaderList.Glitch2];
                case "CameraPlay/Glitch3": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.shaders[(int)ShaderList.Glitch3];
                case "CameraPlay/Hit": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.shaders[(int)ShaderList.Hit];
                case "CameraPlay/Infrared": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.shaders[(int)ShaderList.Infrared];
                case "CameraPlay/Inverse": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.shaders[(int)ShaderList.Inverse];
                case "CameraPlay/MangaFlash": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.shaders[(int)ShaderList.MangaFlash];
                case "CameraPlay/NightVision": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.shaders[(int)ShaderList.NightVision];
                case "CameraPlay/Noise": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.shaders[(int)ShaderList.Noise];
                case "CameraPlay/Pixel": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.shaders[(int)ShaderList.Pixel];
                case "CameraPlay/Radial": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.shaders[(int)ShaderList.Radial];
                case "CameraPlay/Shake": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.shaders[(int)ShaderList.Shake];
                case "CameraPlay/Shockwave": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.shaders[(int)ShaderList.Shockwave];
                case "CameraPlay/SniperScope": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.shaders[(int)ShaderList.SniperScope];
                case "CameraPlay/Thermavision": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.shaders[(int)ShaderList.Thermavision];
                case "CameraPlay/WidescreenH": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.shaders[(int)ShaderList.WidescreenH];
                case "CameraPlay/XRay": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.shaders[(int)ShaderList.XRay];
                case "CameraPlay/Zoom": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.shaders[(int)ShaderList.Zoom];
                default: return null;
            }
        }

        /// <summary>
        /// Maps a texture name to a resources field or array slot. Names must equal the case labels
        /// exactly, with their spelling as written, and unknown names return null.
        /// </summary>
        public Texture2D GetTexture(string szTextureName)
        {
            switch (szTextureName)
            {
                case "CameraPlay_Blood_Anm1": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.texBloodHit[(int)Texture2DBloodHit.Anm1];
                case "CameraPlay_Blood_Anm2": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.texBloodHit[(int)Texture2DBloodHit.Anm2];
                case "CameraPlay_Blood_Anm3": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.texBloodHit[(int)Texture2DBloodHit.Anm3];
                case "CameraPlay_Blood_Anm4": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.texBloodHit[(int)Texture2DBloodHit.Anm4];
                case "CameraPlay_Blood_Anm5": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.texBloodHit[(int)Texture2DBloodHit.Anm5];
                case "CameraPlay_Blood_Anm6": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.texBloodHit[(int)Texture2DBloodHit.Anm6];
                case "CameraPlay_Blood_Anm7": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.texBloodHit[(int)Texture2DBloodHit.Anm7];
                case "CameraPlay_BulletHole_Anm": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.texBulletHole[(int)Texture2DBulletHole.Anm1];
                case "CameraPlay_BulletHole_Anm2": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.texBulletHole[(int)Texture2DBulletHole.Anm2];
                case "CameraPlay_FlyVisionFX1": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.texFlyVision;
                case "CameraPlay_Glitch2_Anm": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.texGlitch2;
                case "CameraPlay_Glitch3_Anm": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.texGlitch3;
                case "CameraPlay_Noise": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.texNoise;
                case "CameraPlay_ShockWave_Anm": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.texShockWave;
                // Both drop names read from texRainDrop, and the first label is spelled
                // "Watersrop". Callers must use that spelling.
                case "CameraPlay_Watersrop_Anm": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.texRainDrop[(int)Texture2DRainDrop.Anm1];
                case "CameraPlay_Waterdrop_Anm2": return InstanceMonoBehaviour<CameraPlaySystem>.Instance.resources.texRainDrop[(int)Texture2DRainDrop.Anm2];
                default: return null;
            }
        }

        /// <summary>
        /// A null argument falls back to Camera.main. All component lookups in this class go
        /// through CameraPlay.CurrentCamera.
        /// </summary>
        public void SetCurrentCamera(Camera camera = null)
        {
            if (camera == null)
                CameraPlay.CurrentCamera = Camera.main;
            else
                CameraPlay.CurrentCamera = camera;
        }

        /// <summary>
        /// Resets the static on/off flags CameraPlay keeps for the lasting effects. One-shot
        /// effects have no flag here.
        /// </summary>
        public void Initialize()
        {
            CameraPlay.BlackWhite_Switch = false;
            CameraPlay.BlurCmd_Switch = false;
            CameraPlay.ChromaticalCmd_Switch = false;
            CameraPlay.Colored_Switch = false;
            CameraPlay.Drunk_Switch = false;
            CameraPlay.Fade_Switch = false;
            CameraPlay.FlyVision_Switch = false;
            CameraPlay.GlitchCmd_Switch = false;
            CameraPlay.Glitch2Cmd_Switch = false;
            CameraPlay.Infrared_Switch = false;
            CameraPlay.Inverse_Switch = false;
            CameraPlay.MangaFlashCmd_Switch = false;
            CameraPlay.NightVision_Switch = false;
            CameraPlay.NoiseCmd_Switch = false;
            CameraPlay.Pixel_Switch = false;
            CameraPlay.RadialCmd_Switch = false;
            CameraPlay.RainDrop_Switch = false;
            CameraPlay.ShakeCmd_Switch = false;
            CameraPlay.SniperScope_Switch = false;
            CameraPlay.Thermavision_Switch = false;
            CameraPlay.WidescreenH_Switch = false;
            CameraPlay.ZoomCmd_Switch = false;
        }

        /*-----------------
        　Play
        -----------------*/
        public bool Play(string[] args, ref uint uiIdentifier, bool bAdvCmd = false)
        {
            // A null or empty array returns false before any state changes.
            if (args == null || args.Length < 1) return false;

            // The "Type." prefix is optional. For example "Type.Zoom_ON" and "Zoom_ON" dispatch
            // the same way.
            string szType = args[0].Replace("Type.", "");  // 改良版対応
            // An unknown or wrongly cased name returns false here, so Enum.Parse below never
            // throws.
            if (System.Enum.IsDefined(typeof(Type), szType) == false) return false;

            Type type = (Type)System.Enum.Parse(typeof(Type), szType);

            // This must be set before dispatch, because SetState, called from inside the handler,
            // reads it.
            isadvcmd = bAdvCmd;
            advidentifier = 0;
            // Every handler receives the whole array, with args[0] still holding the name.
            // SetState later rebuilds component names from that name.
            switch (type)
            {
                /*********************************
                 * CameraEffects
                 *********************************/
                case Type.BloodHit: BloodHit(args); break;
                case Type.Blur: Blur(args); break;
                case Type.Blur_ON: Blur_ON(args); break;
                case Type.Blur_OFF: Blur_OFF(args); break;
                case Type.BulletHole: BulletHole(args); break;
                case Type.Chromatical: Chromatical(args); break;
                case Type.Chromatical_ON: Chromatical_ON(args); break;
                case Type.Chromatical_OFF: Chromatical_OFF(args); break;
                case Type.Colored_ON: Colored_ON(args); break;
                case Type.Colored_OFF: Colored_OFF(args); break;
                case Type.DropWater: DropWater(args); break;
                case Type.Drunk_ON: Drunk_ON(args); break;
                case Type.Drunk_OFF: Drunk_OFF(args); break;
                case Type.FishEye: FishEye(args); break;
                case Type.FlyVision_ON: FlyVision_ON(args); break;
                case Type.FlyVision_OFF: FlyVision_OFF(args); break;
                case Type.Glitch: Glitch(args); break;
                case Type.Glitch2: Glitch2(args); break;
                case Type.Glitch3: Glitch3(args); break;
                case Type.Glitch_ON: Glitch_ON(args); break;
                case Type.Glitch_OFF: Glitch_OFF(args); break;
                case Type.Glitch2_ON: Glitch2_ON(args); break;
                case Type.Glitch2_OFF: Glitch2_OFF(args); break;
                case Type.Hit: Hit(args); break;
                case Type.Infrared_ON: Infrared_ON(args); break;
                case Type.Infrared_OFF: Infrared_OFF(args); break;
                case Type.Inverse_ON: Inverse_ON(args); break;
                case Type.Inverse_OFF: Inverse_OFF(args); break;
                case Type.MangaFlash: MangaFlash(args); break;
                case Type.MangaFlash_ON: MangaFlash_ON(args); break;
                case Type.MangaFlash_OFF: MangaFlash_OFF(args); break;
                case Type.NightVision_ON: NightVision_ON(args); break;
                case Type.NightVision_OFF: NightVision_OFF(args); break;
                case Type.Noise: Noise(args); break;
                case Type.Noise_ON: Noise_ON(args); break;
                case Type.Noise_OFF: Noise_OFF(args); break;
                case Type.Pixel_ON: Pixel_ON(args); break;
                case Type.Pixel_OFF: Pixel_OFF(args); break;
                case Type.Radial: Radial(args); break;
                case Type.Radial_ON: Radial_ON(args); break;
                case Type.Radial_OFF: Radial_OFF(args); break;
                case Type.Shake: EarthQuakeShake(args); break;
                case Type.Shake_ON: Shake_ON(args); break;
                case Type.Shake_OFF: Shake_OFF(args); break;
                case Type.Shockwave: Shockwave(args); break;
                case Type.SniperScope_ON: SniperScope_ON(args); break;
                case Type.SniperScope_OFF: SniperScope_OFF(args); break;
                case Type.Thermavision_ON: Thermavision_ON(args); break;
                case Type.Thermavision_OFF: Thermavision_OFF(args); break;
                case Type.WidescreenH_ON: WidescreenH_ON(args); break;
                case Type.WidescreenH_OFF: WidescreenH_OFF(args); break;
                case Type.XRay: XRay(args); break;
                case Type.Zoom: Zoom(args); break;
                case Type.Zoom_ON: Zoom_ON(args); break;
                case Type.Zoom_OFF: Zoom_OFF(args); break;
            }

            // For non-advanced calls uiIdentifier is left untouched. Advanced calls receive
            // SetState's result, which is 0 if no component matched.
            if (bAdvCmd == true)
                uiIdentifier = advidentifier;
            return true;
        }
    }
}
