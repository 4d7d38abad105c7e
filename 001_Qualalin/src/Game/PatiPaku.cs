/*
 * Animates blinking and mouth movement on one character image by writing region and UV-offset
 * vectors into its RawImage material, and also sends colour-filter and face-mask values to that
 * material. Setup copies a Look record from the game data according to the serialized type and
 * look index, shifts its offsets and sends the regions. Each frame, Update advances two Anim state
 * machines and writes back only the patterns they report as changed. Awake has to run first, since
 * it builds both Anim instances and caches every shader property ID the material calls use.
 */
using Qualalin.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Qualalin.Game {
    public class PatiPaku : MonoBehaviour
    {
        /// <summary>
        /// Describes one animated region. x, y, w and h give the area, with y counted from the top
        /// since Setup flips it using tex_h. u and v give the first frame's source offset, and addu
        /// and addv the step added once per pattern index.
        /// </summary>
        [System.Serializable]
        public struct LookInfo {
            public int x;
            public int y;
            public int w;
            public int h; 
            public int u;
            public int v;
            public int addu;
            public int addv;
            public LookInfo(int iX, int iY, int iW, int iH, int iU, int iV, int iAddU, int iAddV) {
                x    = iX;
                y    = iY;
                w    = iW;
                h    = iH;
                u    = iU;
                v    = iV;
                addu = iAddU;
                addv = iAddV;
            }
        }
        /// <summary>
        /// Per-look record copied from the game data. fileindex selects the matching Same entry,
        /// tex_h drives the y flip and the BUST height check, and margin is added to both regions'
        /// u and v in Setup.
        /// </summary>
        [System.Serializable]
        public struct Look {
            public int fileindex;
            public string filename;
            public int tex_w;
            public int tex_h;
            public int margin;
            public LookInfo pati;
            public LookInfo paku;
            public Look(
                int iFileIndex,
                string szFileName,
                int iTexW,
                int iTexH,
                int iMargin,
                int iPatiX,
                int iPatiY,
                int iPatiW,
                int iPatiH,
                int iPatiU,
                int iPatiV,
                int iPatiAddU,
                int iPatiAddV,
                int iPakuX,
                int iPakuY,
                int iPakuW,
                int iPakuH,
                int iPakuU,
                int iPakuV,
                int iPakuAddU,
                int iPakuAddV) {
                fileindex   = iFileIndex;
                filename    = szFileName;
                tex_w       = iTexW;
                tex_h       = iTexH;
                margin      = iMargin;
                pati.x      = iPatiX;
                pati.y      = iPatiY;
                pati.w      = iPatiW;
                pati.h      = iPatiH;
                pati.u      = iPatiU;
                pati.v      = iPatiV;
                pati.addu   = iPatiAddU;
                pati.addv   = iPatiAddV;
                paku.x      = iPakuX;
                paku.y      = iPakuY;
                paku.w      = iPakuW;
                paku.h      = iPakuH;
                paku.u      = iPakuU;
                paku.v      = iPakuV;
                paku.addu   = iPakuAddU;
                paku.addv   = iPakuAddV;
            }
        }
        /// <summary>
        /// Pairs a character id with a group string; PatiPaku only stores it and hands it out
        /// through GetSameChrId and GetSameGroup.
        /// </summary>
        [System.Serializable]
        public struct Same {
            public int chrId;
            public string group;
            public Same(
                int iChrId,
                string szGroup) {
                chrId = iChrId;
                group = szGroup;
            }
        }

        /// <summary>
        /// One step of a timing table: the pattern index from 0 to 2 to show, and how long it lasts
        /// in seconds, since Anim.Update measures these values against accumulated Time.deltaTime.
        /// </summary>
        private struct AnimTbl {
            public int pattern;
            public float time;
            public AnimTbl(int iPattern, float fTime) {
                pattern = iPattern;
                time    = fTime;
            }
        }

        /// <summary>
        /// Looping blink sequences, picked by the integer value of the Lucy.Type; LOG0 reuses the
        /// FACE row. Rows mostly hold pattern 0 with short 0.05 s bursts of 1 and 2. Row 1, for
        /// example, adds up to 20.0 s before it wraps.
        /// </summary>
        private static readonly AnimTbl[][] patiTbl = new AnimTbl[][] {
            new AnimTbl[] { new AnimTbl(0, 1.0f), new AnimTbl(1, 1.0f), new AnimTbl(2, 1.0f) },
            new AnimTbl[] { new AnimTbl(0, 1.89f), new AnimTbl(1, 0.05f), new AnimTbl(2, 0.05f), new AnimTbl(1, 0.05f), new AnimTbl(2, 0.05f), new AnimTbl(0, 3.2f), new AnimTbl(1, 0.05f), new AnimTbl(2, 0.05f), new AnimTbl(0, 8.4f), new AnimTbl(1, 0.05f), new AnimTbl(2, 0.05f), new AnimTbl(0, 6.11f) },
            new AnimTbl[] { new AnimTbl(0, 1.0f) },
            new AnimTbl[] { new AnimTbl(0, 2.25f), new AnimTbl(1, 0.05f), new AnimTbl(2, 0.05f), new AnimTbl(0, 7.3f), new AnimTbl(1, 0.05f), new AnimTbl(2, 0.05f), new AnimTbl(0, 5.05f), new AnimTbl(1, 0.05f), new AnimTbl(2, 0.05f), new AnimTbl(1, 0.05f), new AnimTbl(2, 0.05f), new AnimTbl(0, 5.0f) },
            new AnimTbl[] { new AnimTbl(0, 3.35f), new AnimTbl(1, 0.05f), new AnimTbl(2, 0.05f), new AnimTbl(0, 8.7f), new AnimTbl(1, 0.05f), new AnimTbl(2, 0.05f), new AnimTbl(1, 0.05f), new AnimTbl(2, 0.05f), new AnimTbl(0, 4.55f), new AnimTbl(1, 0.05f), new AnimTbl(2, 0.05f), new AnimTbl(0, 3.0f) },
            new AnimTbl[] { new AnimTbl(0, 4.75f), new AnimTbl(1, 0.05f), new AnimTbl(2, 0.05f), new AnimTbl(0, 5.6f), new AnimTbl(1, 0.05f), new AnimTbl(2, 0.05f), new AnimTbl(0, 4.25f), new AnimTbl(1, 0.05f), new AnimTbl(2, 0.05f), new AnimTbl(1, 0.05f), new AnimTbl(2, 0.05f), new AnimTbl(0, 5.0f) },
            new AnimTbl[] { new AnimTbl(0, 2.55f), new AnimTbl(1, 0.05f), new AnimTbl(2, 0.05f), new AnimTbl(0, 7.75f), new AnimTbl(1, 0.05f), new AnimTbl(2, 0.05f), new AnimTbl(1, 0.05f), new AnimTbl(2, 0.05f), new AnimTbl(0, 5.3f), new AnimTbl(1, 0.05f), new AnimTbl(2, 0.05f), new AnimTbl(0, 4.0f) }
        };
        /// <summary>
        /// One-shot blink transitions used for the CLOSE and OPEN states. Their first entry lasts 0
        /// s, so the first Update steps at once, and they end on pattern 2 or pattern 0, which
        /// Anim.Update watches for to finish the transition.
        /// </summary>
        private static readonly AnimTbl[] patiToCloseTbl = new AnimTbl[] {
                                       new AnimTbl(0, 0.0f), new AnimTbl(1, 0.05f), new AnimTbl(2, 0.05f)
        };
        private static readonly AnimTbl[] patiToOpenTbl = new AnimTbl[] {
                                       new AnimTbl(2, 0.0f), new AnimTbl(1, 0.05f), new AnimTbl(0, 0.05f)
        };
        /// <summary>
        /// Shorter transitions that start from the half pattern 1; Anim.Update chooses them when
        /// the state being left was HALF.
        /// </summary>
        private static readonly AnimTbl[] patiHalfToCloseTbl = new AnimTbl[] {
                                       new AnimTbl(1, 0.0f), new AnimTbl(2, 0.05f)
        };
        private static readonly AnimTbl[] patiHalfToOpenTbl = new AnimTbl[] {
                                       new AnimTbl(1, 0.0f), new AnimTbl(0, 0.05f)
        };
        const float PATI_DEF_TIME = 0.05f;
        const float PATI_CLS_TIME = 0.05f;

        /// <summary>
        /// Mouth loop of patterns 0, 1, 2, 1 at 0.075 s each, so one cycle takes 0.3 s; Anim always
        /// takes row 0.
        /// </summary>
        private static readonly AnimTbl[][] pakuTbl = new AnimTbl[][] {
            new AnimTbl[] { new AnimTbl(0, 0.075f), new AnimTbl(1, 0.075f), new AnimTbl(2, 0.075f), new AnimTbl(1, 0.075f) }
        };
        private static readonly AnimTbl[] pakuToCloseTbl = new AnimTbl[] {
                                       new AnimTbl(0, 0.0f), new AnimTbl(1, 0.075f), new AnimTbl(2, 0.075f)
        };
        private static readonly AnimTbl[] pakuToOpenTbl = new AnimTbl[] {
                                       new AnimTbl(2, 0.0f), new AnimTbl(1, 0.075f), new AnimTbl(0, 0.075f)
        };

        const float PAKU_DEF_TIME = 0.075f;
        const float PAKU_CLS_TIME = 0.075f;

        /// <summary>
        /// dspHeight is the visible height and texHeight the starting texture height; their ratio
        /// feeds _UpperPart and, for BUST, the uvRect height. tmpHeight remembers the last texture
        /// height applied, so Setup rewrites those only when it changes.
        /// </summary>
        public int         dspHeight;
        public int         texHeight;
        public int         tmpHeight;

        /// <summary>
        /// Every material call below goes through this RawImage, and only Awake checks the material
        /// for null.
        /// </summary>
        public RawImage    rawimg;
        [SerializeField]
        private Lucy.Type  type;
        [SerializeField]
        private int        lookIndex;
        /// <summary>
        /// Requested eye and mouth states. Anim.Update takes them by ref and writes back the state
        /// it settles on, for example CLOSE becoming CLOSED.
        /// </summary>
        [SerializeField]
        private Anim.Stat            patiStat;
        [SerializeField]
        private Anim.Stat            pakuStat;
        [SerializeField]
        private Look       look;
        [SerializeField]
        private Same       same;
        [SerializeField]
        private Anim       patiAnim;
        [SerializeField]
        private Anim       pakuAnim;
        /// <summary>
        /// Checked in Update together with lucy.pakuPlayState; both must be true for the mouth loop
        /// to run.
        /// </summary>
        [SerializeField]
        private bool       pakuPlay;
        public bool        debugPatiPaku;

        // パク
        public int LookIndex {
            get { return lookIndex; }
            set { lookIndex = value; }
        }
        public bool PakuPlay {
            get { return pakuPlay; }
            set { pakuPlay = value; }
        }

        // アルファ、色
        // RgbColorType
        [SerializeField]
        private RgbColor.Type rgbColorType;
        public RgbColor.Type RgbColorType {
            get { return rgbColorType; }
            set { rgbColorType = value; }
        }
        // RgbColorDeg
        [SerializeField,Range(0.0f,1.0f)]
        private float rgbColorDeg;
        public float RgbColorDeg {
            get { return rgbColorDeg; }
            // Clamps the value to 0..1. A value above 1 passes back through this setter as 1.0 and
            // lands in the last assignment. Only the field changes here; Update or SetRgbColorDeg
            // sends it to the shader.
            set { 
                if (value < 0.0f) {
                    // Below 0.0f
                    rgbColorDeg = 0.0f;
                    return;
                }
                if (value > 1.0f) {
                    // Over 1.0f
                    RgbColorDeg = 1.0f;
                    return;
                }
                rgbColorDeg = value;
            }
        }

        // フェイスマスク
        [SerializeField]
        private bool faceMaskFlg;
        public bool FaceMaskFlg {
            get { return faceMaskFlg; }
            set { faceMaskFlg = value; }
        }
        [SerializeField,Range(0.0f, 1.0f)]
        private float faceMaskDeg;
        public float FaceMaskDeg {
            get { return faceMaskDeg; }
            // Clamped to 0..1 like RgbColorDeg, but Update never sends this value, so
            // SetFaceMaskDeg has to be called afterwards for the shader to receive it.
            set { 
                if (value < 0.0f) {
                    // Below 0.0f
                    faceMaskDeg = 0.0f;
                    return;
                }
                if (value > 1.0f) {
                    // Over 1.0f
                    faceMaskDeg = 1.0f;
                    return;
                }
                faceMaskDeg = value;
            }
        }

        /// <summary>
        /// Property IDs are filled once in Awake, so the frequent SetVector and SetFloat calls skip
        /// the string lookup.
        /// </summary>
        private int SHADER_PROPERTY_PATI_AREA;
        private int SHADER_PROPERTY_PATI_ANIM;
        private int SHADER_PROPERTY_PAKU_AREA;
        private int SHADER_PROPERTY_PAKU_ANIM;
        private int SHADER_PROPERTY_UPPER_PART;
        private int SHADER_PROPERTY_COLOR_VAL;
        private int SHADER_PROPERTY_LUMEN_VAL;
        private int SHADER_PROPERTY_COLOR_DEG;
        private int SHADER_PROPERTY_CALC_TYPE;
        private int SHADER_PROPERTY_USE_FACEMASK;
        private int SHADER_PROPERTY_FACEMASK_DEG;

        /// <summary>
        /// Builds both Anim instances from the serialized type, which fixes their timing tables for
        /// the component's lifetime. It then resets the colour filter to None and caches the
        /// property IDs.
        /// </summary>
        private void Awake() {
            this.patiAnim = new Anim(this.type, Anim.Style.Pati);
            this.pakuAnim = new Anim(this.type, Anim.Style.Paku);
            // カラー
            this.rgbColorType = RgbColor.Type.None;
            this.rgbColorDeg = 0.0f;

            this.SHADER_PROPERTY_PATI_AREA = Shader.PropertyToID("_PatiArea");
            this.SHADER_PROPERTY_PATI_ANIM = Shader.PropertyToID("_PatiAnim");
            this.SHADER_PROPERTY_PAKU_AREA = Shader.PropertyToID("_PakuArea");
            this.SHADER_PROPERTY_PAKU_ANIM = Shader.PropertyToID("_PakuAnim");
            this.SHADER_PROPERTY_UPPER_PART = Shader.PropertyToID("_UpperPart");
            this.SHADER_PROPERTY_COLOR_VAL = Shader.PropertyToID("_ColorVal");
            this.SHADER_PROPERTY_LUMEN_VAL = Shader.PropertyToID("_LumenVal");
            this.SHADER_PROPERTY_COLOR_DEG = Shader.PropertyToID("_ColorDeg");
            this.SHADER_PROPERTY_CALC_TYPE = Shader.PropertyToID("_CalcType");
            this.SHADER_PROPERTY_USE_FACEMASK = Shader.PropertyToID("_UseFaceMask");
            this.SHADER_PROPERTY_FACEMASK_DEG = Shader.PropertyToID("_FaceMaskDeg");

            // _UpperPart gets the display-to-texture height ratio; for example, 512 over 1024
            // gives 0.5. The face mask starts switched off.
            if (this.rawimg.material != null) {
                this.rawimg.material.SetFloat(this.SHADER_PROPERTY_UPPER_PART, (float)this.dspHeight / (float)this.texHeight);
                this.rawimg.material.SetFloat(this.SHADER_PROPERTY_USE_FACEMASK, 0);
            }
            // Seeds the cached height that Setup compares against for BUST looks.
            this.tmpHeight = texHeight;
        }
        /// <summary>
        /// Starts hidden; Unity calls Update only after other code activates the object.
        /// </summary>
        private void Start() {
            this.gameObject.SetActive(false);
        }
        /// <summary>
        /// Per-frame driver. A negative LookIndex, left by Setup(-1) or an unknown type, skips
        /// everything. BACK only refreshes the colour degree, and the MG types do nothing.
        /// </summary>
        private void Update() {
            if (LookIndex < 0) {
                return;
            }
            switch (this.type) {
                case Lucy.Type.BACK:
                    this.SetRgbColorDeg();
                    return;
                case Lucy.Type.MG_0:
                case Lucy.Type.MG_1:
                    return;
            }

            // The blink advances every frame; a returned Non means the frame did not change, so
            // the UV is left as it is.
            Anim.Pattern ePattern = Anim.Pattern.Non;
            bool         bPaku = false;

            // パチパク
            ePattern = this.patiAnim.Update(ref patiStat, this.debugPatiPaku);
            if (ePattern != Anim.Pattern.Non) {
                this.SetUvPati(ePattern);
            }
            ePattern = Anim.Pattern.Non;
            // The mouth loop needs both this component's PakuPlay and the shared
            // lucy.pakuPlayState; bPaku records that the loop ran.
            if (this.PakuPlay == true && SingletonMonoBehaviour<QualalinGame>.Instance.lucy.pakuPlayState == true) {
                ePattern = this.pakuAnim.Update(ref pakuStat);
                bPaku = true;
                if (ePattern != Anim.Pattern.Non) {
                    this.SetUvPaku(ePattern);
                }
            }
            // When the loop is not running, the mouth is held on the frame matching pakuStat: HALF
            // shows Mid, OPEN shows End, and CLOSE, CLOSED or PLAY show Beg.
            if (bPaku == false) {
                Anim.Pattern ePakuStatPattern = Anim.Pattern.Non;
                switch (pakuStat) {
                    case Anim.Stat.HALF: {
                        ePakuStatPattern = Anim.Pattern.Mid;
                        break;
                    }
                    case Anim.Stat.OPEN: {
                        ePakuStatPattern = Anim.Pattern.End;
                        break;
                    }
                    case Anim.Stat.CLOSE:
                    default: {
                        ePakuStatPattern = Anim.Pattern.Beg;
                        break;
                    }
                }

                // Comparing with the last pattern written avoids a SetVector on every frame while
                // the mouth stays still.
                if (ePakuStatPattern != pakuAnim.pattern) {
                    this.SetUvPaku(ePakuStatPattern);
                }
            }
            this.SetRgbColorDeg();
        }

        // パチパク：セットアップ
        public void Setup(int iLook = -1, string szLookDef = "") {
            // Binds the component to look iLook. A negative value resets both states to PLAY,
            // loads the null records and only refreshes colour, so Update then stays idle.
            // szLookDef is used only as the filename for BACK and MG types, which skip the
            // animation regions.
            this.LookIndex = iLook;

            if (iLook < 0) {
                this.patiStat = Anim.Stat.PLAY;
                this.pakuStat = Anim.Stat.PLAY;
                this.look = Lucy.null_look;
                this.same = Lucy.null_same;
                this.SetRgbColor();
                return;
            }
            switch (this.type) {
                case Lucy.Type.FACE:
                case Lucy.Type.LOG0: {
                    // Look is a struct, so the game data entry is copied and the margin shifts
                    // below leave the shared table untouched. Same is picked by the look's
                    // fileindex, not by iLook.
                    this.look = SingletonMonoBehaviour<QualalinGame>.Instance.gamedata.fc_look[iLook];
                    this.same = SingletonMonoBehaviour<QualalinGame>.Instance.gamedata.fc_same[this.look.fileindex];
                    break;
                }
                case Lucy.Type.BUST: {
                    this.look = SingletonMonoBehaviour<QualalinGame>.Instance.gamedata.bu_look[iLook];
                    this.same = SingletonMonoBehaviour<QualalinGame>.Instance.gamedata.bu_same[look.fileindex];
                    // A BUST texture with a different height rescales the uvRect height and
                    // _UpperPart to dspHeight / tex_h. Repeated setups with the same height skip
                    // this step, because tmpHeight keeps the last one.
                    if (this.look.tex_h != this.tmpHeight) {
                        this.rawimg.uvRect = new Rect(
                            this.rawimg.uvRect.x,
                            this.rawimg.uvRect.y,
                            this.rawimg.uvRect.width,
                            (float)this.dspHeight / (float)this.look.tex_h
                            );
                        this.rawimg.material.SetFloat(this.SHADER_PROPERTY_UPPER_PART, (float)this.dspHeight / (float)this.look.tex_h);
                    }
                    this.tmpHeight = this.look.tex_h;
                    break;
                }
                case Lucy.Type.SP_L:
                case Lucy.Type.SP_R:
                case Lucy.Type.SP_C: {
                    this.look = SingletonMonoBehaviour<QualalinGame>.Instance.gamedata.sp_look[iLook];
                    this.same = SingletonMonoBehaviour<QualalinGame>.Instance.gamedata.sp_same[this.look.fileindex];
                    break;
                }
                case Lucy.Type.BACK: {
                    this.look = Lucy.null_look;
                    this.look.fileindex = iLook;
                    this.look.filename = szLookDef;
                    this.same = Lucy.null_same;
                    this.SetRgbColor();
                    return;
                }
                case Lucy.Type.MG_0:
                case Lucy.Type.MG_1: {
                    this.look = Lucy.null_look;
                    this.look.fileindex = iLook;
                    this.look.filename = szLookDef;
                    this.same = Lucy.null_same;
                    return;
                }
                // Any other type leaves the component idle by making LookIndex negative.
                default: {
                    this.LookIndex = -1;
                    this.look = Lucy.null_look;
                    this.same = Lucy.null_same;
                    return;
                }
            }

            // Moves the first-frame offsets past the margin, with v also moved past the region
            // height. For example, margin 2, pati.v 100 and pati.h 40 give 142.
            look.pati.u += look.margin;
            look.pati.v += look.margin + look.pati.h;
            look.paku.u += look.margin;
            look.paku.v += look.margin + look.paku.h;

            // Turns the top-based y into a bottom-based one for the shader area; for example,
            // tex_h 1024, y 300 and h 40 give 684. This must happen before SetupPati and SetupPaku
            // read posY.
            this.patiAnim.posY = this.look.tex_h - this.look.pati.y - this.look.pati.h;
            this.pakuAnim.posY = this.look.tex_h - this.look.paku.y - this.look.paku.h;

            // パチ
            this.patiStat = this.patiAnim.Init(this.patiStat);
            this.SetupPati();
            // Init has turned a CLOSE request into CLOSED, so a look that starts closed shows the
            // End frame at once instead of animating shut.
            this.SetUvPati((this.patiStat == Anim.Stat.CLOSED) ? Anim.Pattern.End : Anim.Pattern.Beg);

            // パク
            this.pakuStat = this.pakuAnim.Init(this.pakuStat);
            this.SetupPaku();
            // The mouth's first frame is Beg, whatever state Init returned.
            this.SetUvPaku((this.pakuStat == Anim.Stat.CLOSED) ? Anim.Pattern.Beg : Anim.Pattern.Beg);
            this.SetRgbColor();
        }
        /// <summary>
        /// The area vector is x, bottom-based y, width and height. It changes only in Setup, while
        /// the per-frame offset goes through SetUvPati.
        /// </summary>
        private void SetupPati() {
            this.rawimg.material.SetVector(this.SHADER_PROPERTY_PATI_AREA, new Vector4(this.look.pati.x, this.patiAnim.posY, this.look.pati.w, this.look.pati.h));
        }
        private void SetupPaku() {
            this.rawimg.material.SetVector(this.SHADER_PROPERTY_PAKU_AREA, new Vector4(this.look.paku.x, this.pakuAnim.posY, this.look.paku.w, this.look.paku.h));
        }

        /// <summary>
        /// The pattern index picks the frame by stepping from (u, v) by addu and addv; for example,
        /// u 10, addu 64 and Mid give 74. Non (-1) is ignored. The written pattern is stored on the
        /// Anim so Update can compare against it.
        /// </summary>
        private void SetUvPati(Anim.Pattern ePattern) {
            int iPattern = (int)ePattern;
            if (0 <= iPattern && iPattern <= 2) {
                this.rawimg.material.SetVector(this.SHADER_PROPERTY_PATI_ANIM, new Vector4(this.look.pati.u + (iPattern * this.look.pati.addu), this.look.pati.v + (iPattern * this.look.pati.addv), 0.0f, 0.0f));
                this.patiAnim.pattern = ePattern;
            }
        }
        /// <summary>
        /// Same stepping as SetUvPati, applied to the mouth region.
        /// </summary>
        private void SetUvPaku(Anim.Pattern ePattern) {
            int iPattern = (int)ePattern;
            if (0 <= iPattern && iPattern <= 2) {
                this.rawimg.material.SetVector(this.SHADER_PROPERTY_PAKU_ANIM, new Vector4(this.look.paku.u + (iPattern * this.look.paku.addu), this.look.paku.v + (iPattern * this.look.paku.addv), 0.0f, 0.0f));
                this.pakuAnim.pattern = ePattern;
            }
        }

        /// <summary>
        /// Sends the colour and lumen vectors for rgbColorType, both taken from
        /// RgbColor.rgbColorValus at the enum's integer value, then sends the degree and the
        /// calculation mode.
        /// </summary>
        public void SetRgbColor() {
            this.rawimg.material.SetVector(this.SHADER_PROPERTY_COLOR_VAL, RgbColor.rgbColorValus[(int)this.rgbColorType].color);
            this.rawimg.material.SetVector(this.SHADER_PROPERTY_LUMEN_VAL, RgbColor.rgbColorValus[(int)this.rgbColorType].lumen);
            SetRgbColorDeg();

            // Maps filter types to a shader mode: 0 for None, 1 for Nega, 2 for the tint types and
            // 3 for the fill types. Any type outside these cases keeps 0.
            int CalcType = 0;
            switch (this.rgbColorType) {
                case RgbColor.Type.None: {
                    CalcType = 0;
                    break;
                }
                case RgbColor.Type.Nega: {
                    CalcType = 1;
                    break;
                }
                case RgbColor.Type.Sepia:
                case RgbColor.Type.Mono:
                case RgbColor.Type.Blue:
                case RgbColor.Type.Red:
                case RgbColor.Type.Purple: {
                    CalcType = 2;
                    break;
                }
                case RgbColor.Type.FillPink: 
                case RgbColor.Type.FillBlue: {
                    CalcType = 3;
                    break;
                }
            }            
            this.rawimg.material.SetInt(this.SHADER_PROPERTY_CALC_TYPE, CalcType);
        }

        /// <summary>
        /// Update calls this every frame, so a RgbColorDeg change shows up on its own; changing
        /// RgbColorType still needs SetRgbColor.
        /// </summary>
        public void SetRgbColorDeg() {
            this.rawimg.material.SetFloat(this.SHADER_PROPERTY_COLOR_DEG, this.rgbColorDeg);
        }
        /// <summary>
        /// Stores the flag and sends 1 or 0 as a float to _UseFaceMask.
        /// </summary>
        public void UseFaceMask(bool bUse) {
            this.FaceMaskFlg = bUse;
            if (bUse) {
                this.rawimg.material.SetFloat(this.SHADER_PROPERTY_USE_FACEMASK, 1);
            }
            else {
                this.rawimg.material.SetFloat(this.SHADER_PROPERTY_USE_FACEMASK, 0);
            }
        }
        public void SetFaceMaskDeg() {
            this.rawimg.material.SetFloat(this.SHADER_PROPERTY_FACEMASK_DEG, this.faceMaskDeg);
        }

        public int GetSameChrId() {
            return this.same.chrId;
        }
        public string GetSameGroup() {
            return this.same.group;
        }
        public string GetLookFileName() {
            return this.look.filename;
        }
        public int GetLookFileIndex() {
            return this.look.fileindex;
        }
        /// <summary>
        /// Reports the Anim's current state, which can differ from the requested patiStat until
        /// Update has processed the request.
        /// </summary>
        public Anim.Stat GetPatiStat() {
            return this.patiAnim.stat;
        }
        /// <summary>
        /// With bFore true, the Anim restarts in the new state at once. With false, only the
        /// requested state changes, and the mismatch check in Anim.Update applies it on the next
        /// frame, where reaching CLOSED jumps straight to the closed frame.
        /// </summary>
        public void SetPatiStat(bool bFore, Anim.Stat eStat) {
            if (bFore) {
                this.patiAnim.SetStat(eStat);
            }
            this.patiStat = eStat;
        }
        public void SetPakuStat(bool bFore, Anim.Stat eStat) {
            if (bFore) {
                this.pakuAnim.SetStat(eStat);
            }
            this.pakuStat = eStat;
        }
        /// <summary>
        /// Hands back a copy of the pati region, including the offsets Setup added.
        /// </summary>
        public void GetPatiInfo(out LookInfo tLookInfo) {
            tLookInfo = this.look.pati;
        }

        #region Anim
        /// <summary>
        /// Timing state machine for one region. stat is the current state and oldstat the one that
        /// was current before the last SetStat. tblIdx, curTime and tgtTime track progress through
        /// whichever table the state selects. Update returns a pattern only on frames where the
        /// pattern changes.
        /// </summary>
        [System.Serializable]
        public class Anim {
            public enum Style {
                Pati,
                Paku
            }
            /// <summary>
            /// Values 0 to 2 double as frame indices in SetUvPati and SetUvPaku; Non means no
            /// change.
            /// </summary>
            public enum Pattern {
                Non = -1,
                Beg = 0,
                Mid = 1,
                End = 2
            }
            /// <summary>
            /// PLAY loops the main table, CLOSE and OPEN run transitions, and CLOSED and HALF are
            /// held states.
            /// </summary>
            public enum Stat {
                PLAY,
                CLOSE,
                CLOSED,
                OPEN,
                HALF
            }

            private Lucy.Type type;
            private Style style;
            public int        tblIdx;
            /// <summary>
            /// curTime is the time spent in the current table run; tgtTime is the cumulative end
            /// time of the current entry, not that entry's length.
            /// </summary>
            public float      curTime;
            public float      tgtTime;
            public Stat       stat;
            public Stat       oldstat;
            private AnimTbl[] animTbl;
            private AnimTbl[] closeTbl;
            private AnimTbl[] openTbl;
            /// <summary>
            /// False for the MG types, which get no tables; Init, SetStat and Update then return
            /// early without touching the state.
            /// </summary>
            private bool      animflag;

            /// <summary>
            /// posY holds the bottom-based area y set by PatiPaku.Setup, and pattern holds the last
            /// frame written to the material.
            /// </summary>
            public int          posY;
            public Pattern      pattern;

            public Anim(Lucy.Type eLucyType, Style eStyle) {
                this.type = eLucyType;
                this.style = eStyle;

                this.tblIdx = 0;
                this.curTime = 0.0f;
                this.tgtTime = 0.0f;
                this.stat = Stat.PLAY;
                this.oldstat = Stat.PLAY;
                this.animflag = true;

                // LOG0 borrows FACE's blink row, but the stored type stays LOG0 and is what Update
                // passes to lucy.PatiStat.
                Lucy.Type eLucyTypeTemp = eLucyType;
                switch (this.type) {
                    case Lucy.Type.MG_0:
                    case Lucy.Type.MG_1: {
                        this.animflag = false;
                        return;
                    }
                    case Lucy.Type.LOG0: {
                        eLucyTypeTemp = Lucy.Type.FACE;
                        break;
                    }

                }

                switch (this.style) {
                    case Style.Pati : {
                        this.animTbl = PatiPaku.patiTbl[(int)eLucyTypeTemp];
                        this.closeTbl = PatiPaku.patiToCloseTbl;
                        this.openTbl = PatiPaku.patiToOpenTbl;
                        break;
                    }
                    case Style.Paku : {
                        this.animTbl = PatiPaku.pakuTbl[0];
                        this.closeTbl = PatiPaku.pakuToCloseTbl;
                        this.openTbl = PatiPaku.pakuToOpenTbl;
                        break;
                    }
                }
                this.posY    = 0;
                this.pattern = Pattern.Beg;
            }

            /// <summary>
            /// Resets progress and both states to PLAY, but keeps the tables, posY and the current
            /// pattern.
            /// </summary>
            public void Clear() {
                this.tblIdx = 0;
                this.curTime = 0.0f;
                this.tgtTime = 0.0f;
                this.stat = Stat.PLAY;
                this.oldstat = Stat.PLAY;
            }
            /// <summary>
            /// Sets stat and oldstat from the request, turning CLOSE into CLOSED so setup never
            /// plays a closing run. It then calls SetStat with the same value, which keeps oldstat
            /// equal to stat and loads the first target time.
            /// </summary>
            public Stat Init(Stat eStat) {
                if (this.animflag == false) {
                    return this.stat;
                }

                switch (eStat) {
                    case Stat.CLOSE:{
                        this.stat = Stat.CLOSED;
                        this.oldstat = Stat.CLOSED;
                        break;
                    }
                    case Stat.CLOSED:{
                        this.stat = Stat.CLOSED;
                        this.oldstat = Stat.CLOSED;
                        break;
                    }
                    case Stat.OPEN:{
                        this.stat = Stat.OPEN;
                        this.oldstat = Stat.OPEN;
                        break;
                    }
                    case Stat.HALF:{
                        this.stat = Stat.HALF;
                        this.oldstat = Stat.HALF;
                        break;
                    }
                    case Stat.PLAY:
                    default:{
                        this.stat = Stat.PLAY;
                        this.oldstat = Stat.PLAY;
                        break;
                    }
                }

                this.stat = this.SetStat(this.stat);
                return this.stat;
            }
            /// <summary>
            /// Restarts table progress for the new state. CLOSE, OPEN and PLAY load the first
            /// entry's time of their table, which is 0 for the transitions, so the first Update
            /// steps at once; held states use 0. oldstat keeps the state being left, and Update
            /// uses it to choose the HALF-based tables.
            /// </summary>
            public Stat SetStat(Stat eStat) {
                if (this.animflag == false) {
                    return this.stat;
                }

                this.tblIdx = 0;
                this.curTime = 0.0f;

                switch (eStat) {
                    case Stat.CLOSE:{
                        this.tgtTime = this.closeTbl[0].time;
                        break;
                    }
                    case Stat.CLOSED:{
                        this.tgtTime = 0.0f;
                        break;
                    }
                    case Stat.OPEN:{
                        this.tgtTime = this.openTbl[0].time;
                        break;
                    }
                    case Stat.HALF:{
                        this.tgtTime = 0.0f;
                        break;
                    }
                    case Stat.PLAY:
                    default:{
                        this.tgtTime = this.animTbl[0].time;
                        break;
                    }
                }

                this.oldstat = this.stat;
                this.stat = eStat;
                return this.stat;
            }

            /// <summary>
            /// Advances one frame. eStat is the caller's requested state: a mismatch is applied
            /// through SetStat first, and any state change this method makes is written back
            /// through it. Returns Non while the frame stays the same.
            /// </summary>
            public Pattern Update(ref Stat eStat, bool bDebug = false) {
                if (this.animflag == false) {
                    return Pattern.Non;
                }

                Pattern  ePattern   = Pattern.Non;
                bool     bLoop      = false;
                AnimTbl[] tblTemp = this.animTbl;

                if (this.stat != eStat) {
                    eStat = this.SetStat(eStat);
                    // Reaching CLOSED shows the closed frame at once: Beg for Paku and End for
                    // Pati.
                    if (this.stat == Stat.CLOSED) {
                        if (this.style == Style.Paku) {
                            return Pattern.Beg;
                        }
                        return Pattern.End;
                    }
                    // Going from CLOSED to PLAY jumps straight to Beg, and the loop starts from
                    // its first entry.
                    if (this.stat == Stat.PLAY && this.oldstat == Stat.CLOSED) {
                        return Pattern.Beg;
                    }
                }
                // Paku closes in one step. Pati walks closeTbl, or the half table when leaving
                // HALF, and becomes CLOSED once the current entry holds pattern 2. With closeTbl,
                // the first Update moves to index 1 (Mid) because the target is 0, about 0.05 s
                // later it reaches index 2 (End), and the call after that sets CLOSED.
                if (this.stat == Stat.CLOSE) {
                    if (this.style == Style.Paku) {
                        eStat = this.SetStat(Stat.CLOSED);
                        return Pattern.Beg;
                    } else {
                        tblTemp = this.closeTbl;
                        if (this.style == Style.Pati && this.oldstat == Stat.HALF) {
                            tblTemp = PatiPaku.patiHalfToCloseTbl;
                        }
                    }
                    if (tblTemp[tblIdx].pattern == 2) {
                        eStat = this.SetStat(Stat.CLOSED);
                        return Pattern.End;
                    }
                } else {
                    // Held states: CLOSED returns Non and HALF returns Mid on every frame.
                    if (this.stat == Stat.CLOSED) {
                        return Pattern.Non;
                    } else if (this.stat == Stat.HALF) {
                        return Pattern.Mid;
                    } else if (this.stat == Stat.OPEN) {
                        if (this.style == Style.Paku) {
                            // パクは、直接Openに。
                            eStat = this.SetStat(Stat.OPEN);
                            return Pattern.End;
                        }
                        // Pati opening picks its table from oldstat. Coming from PLAY or OPEN, it
                        // just shows Beg and stays OPEN; setting oldstat to OPEN sends later
                        // frames through the OPEN case.
                        switch (this.oldstat) {
                            case Stat.CLOSE:
                            case Stat.CLOSED: {
                                tblTemp = openTbl;
                                break;
                            }
                            case Stat.HALF: {
                                tblTemp = PatiPaku.patiHalfToOpenTbl;
                                break;
                            }
                            case Stat.OPEN: {
                                return Pattern.Beg;
                            }
                            case Stat.PLAY: {
                                this.oldstat = Stat.OPEN;
                                return Pattern.Beg;
                            }
                        }
                        // When the open run reaches pattern 0, the next state comes from
                        // lucy.PatiStat for this type, and Beg is returned.
                        if (tblTemp[this.tblIdx].pattern == 0) {
                            eStat = this.SetStat(SingletonMonoBehaviour<QualalinGame>.Instance.lucy.PatiStat(this.type));
                            return Pattern.Beg;
                        }
                    }
                }

                // Accumulates frame time. When it passes the target, curTime is clamped to the
                // target and the next entry's length is added, so one frame advances at most one
                // entry and any overshoot is dropped. With pakuTbl at tgtTime 0.075, a frame
                // ending at 0.08 gives curTime 0.075, index 1 (Mid) and tgtTime 0.15.
                this.curTime += Time.deltaTime;
                if (this.curTime >= this.tgtTime) {
                    this.curTime = this.tgtTime;
                    // Past the last entry, the index wraps to 0, the clock restarts and tgtTime
                    // becomes the first entry's length. PLAY loops this way, while each transition
                    // table is finished by the checks above before it can wrap.
                    if (++this.tblIdx >= tblTemp.Length) {
                        this.tblIdx = 0;
                        bLoop = true;
                    }
                    ePattern = (Pattern)tblTemp[this.tblIdx].pattern;
                    if (bLoop) {
                        this.curTime = 0.0f;
                        this.tgtTime = tblTemp[0].time;
                    } else {
                        this.tgtTime += tblTemp[this.tblIdx].time;
                    }
                }
                return ePattern;
            }
        }
        #endregion Anim
    }
}
