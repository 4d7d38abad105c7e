using System;
using System.IO;
using System.Runtime.InteropServices;
using Qualalin.Game;
using Qualalin.Lib;
using Qualalin.Util;
using UnityEngine;
using Xunit;
using static Qualalin.Tests.TitleScreens.ScreenWorld;
using static Qualalin.Tests.Platform.PlatformRig;

namespace Qualalin.Tests.Platform
{
    /// <summary>On the CRI stand-ins: the file system's archives, the sound library, the movie player.</summary>
    public class CriTests : HostTest
    {
        const string ScriptJson = "{\"label\":[],\"message\":[{\"function\":\"XEOS\",\"argument\":[]}]}";

        static Crifs Fs { get { return QualalinLib.Instance.crifs; } }
        static Adxcs Snd { get { return QualalinLib.Instance.adxcs; } }

        /// <summary>A texture entry: pixel bytes followed by the 80-byte TexInfo trailer.</summary>
        static byte[] Texture(byte[] pixels, int width, int height, int scroll)
        {
            var trailer = new byte[Crifs.TexInfo.BUFF_SIZE];
            BitConverter.GetBytes(width).CopyTo(trailer, 0);
            BitConverter.GetBytes(height).CopyTo(trailer, 4);
            BitConverter.GetBytes(pixels.Length).CopyTo(trailer, 8);
            BitConverter.GetBytes((int)TextureFormat.DXT5).CopyTo(trailer, 12);
            BitConverter.GetBytes(scroll).CopyTo(trailer, 64);
            var all = new byte[pixels.Length + trailer.Length];
            pixels.CopyTo(all, 0);
            trailer.CopyTo(all, pixels.Length);
            return all;
        }
        static byte[] Script(string json) { return Crypt.Xor.EncryptStr(json, "hogehoge66"); }
        static bool Load(Crifs.BindType type, string name) { return Run(Fs.CoLoadAsync(type, name)) && Fs.LoadCompleted(type, name); }

        [Fact]
        public void CrifsBindsTheArchivesAtStartAndLoadsAScriptAndATextureWithItsTrailer()
        {
            var pixels = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };
            Cpk("scrpt.cpk", ("SC_TEST", Script(ScriptJson)));
            Cpk("1920x1080/texbg.cpk", ("BG_WIDE", Texture(pixels, 2560, 1080, 1)));
            StartWorld();

            Assert.True(Load(Crifs.BindType.Scripts, "SC_TEST"));
            Assert.Equal(ScriptJson, Fs.scriptJson);

            Assert.True(Load(Crifs.BindType.Texture, "BG_WIDE"));
            var info = Fs.texInfo;
            Assert.Equal((2560, 1080, pixels.Length, TextureFormat.DXT5), (info.width, info.height, info.fsize1, info.format));
            Assert.Equal(Crifs.TexInfo.ScrollType.Horizone, info.scrollinfo.type);
            Assert.Equal((0.75f, 0.25f, 0.125f, 1f, 0f), (info.scrollinfo.w, info.scrollinfo.xMax, info.scrollinfo.x, info.scrollinfo.h, info.scrollinfo.y));
            var buffer = new byte[pixels.Length];
            Marshal.Copy(Fs.GetIntPtr(Crifs.BindType.Texture), buffer, 0, buffer.Length);
            Assert.Equal(pixels, buffer);
        }

        [Fact]
        public void ScrollKindsMissingEntriesLaterArchivesAndUnbinding()
        {
            Cpk("scrpt.cpk", ("SC_TEST", Script(ScriptJson)));
            Cpk("scrpt_patch.cpk", ("SC_TEST", Script("{\"patched\":1}")));
            Cpk("1920x1080/texbg.cpk", ("BG_TALL", Texture(new byte[4], 1920, 1440, 1)), ("BG_BIG", Texture(new byte[4], 2560, 1440, 1)), ("BG_FLAT", Texture(new byte[4], 2560, 1440, 0)));
            StartWorld();

            Assert.True(Load(Crifs.BindType.Texture, "BG_TALL"));
            Assert.Equal((Crifs.TexInfo.ScrollType.Vertical, 0.75f, 0.125f, 1f), (Fs.texInfo.scrollinfo.type, Fs.texInfo.scrollinfo.h, Fs.texInfo.scrollinfo.y, Fs.texInfo.scrollinfo.w));
            Assert.True(Load(Crifs.BindType.Texture, "BG_BIG"));
            Assert.Equal(Crifs.TexInfo.ScrollType.Both, Fs.texInfo.scrollinfo.type);
            Assert.True(Load(Crifs.BindType.Texture, "BG_FLAT"));
            Assert.Equal((Crifs.TexInfo.ScrollType.None, 1f, 1f, 0f), (Fs.texInfo.scrollinfo.type, Fs.texInfo.scrollinfo.w, Fs.texInfo.scrollinfo.h, Fs.texInfo.scrollinfo.xMax));

            Assert.True(Load(Crifs.BindType.Scripts, "SC_TEST"));
            Assert.False(Load(Crifs.BindType.Scripts, "SC_NONE"));
            Assert.Equal("", Fs.scriptJson);

            // An archive bound later ranks above the earlier ones; unbound by name, the earlier one serves again.
            Assert.True(Run(Fs.CoBindCpk(Crifs.BindType.Scripts, "scrpt_patch", 7, false)));
            Assert.True(Run(Fs.CoBindCpk(Crifs.BindType.Scripts, "scrpt_missing", 8, false)));
            Assert.True(Load(Crifs.BindType.Scripts, "SC_TEST"));
            Assert.Equal("{\"patched\":1}", Fs.scriptJson);
            Fs.UnbindCpk("scrpt_patch");
            Assert.True(Load(Crifs.BindType.Scripts, "SC_TEST"));
            Assert.Equal(ScriptJson, Fs.scriptJson);

            Fs.UnbindCpk(Crifs.BindType.Texture);
            Assert.False(Load(Crifs.BindType.Texture, "BG_TALL"));
            Assert.True(Load(Crifs.BindType.Scripts, "SC_TEST"));
            Fs.UnbindCpk(Crifs.BindType.Scripts);
            Assert.False(Load(Crifs.BindType.Scripts, "SC_TEST"));
        }

        /// <summary>PC/sound.cpk (ACF, snd and sse cue sheets) and voice.cpk (voi), cue lists as the CRI stand-in reads them.</summary>
        static void Sounds()
        {
            Cpk("PC/sound.cpk",
                ("sound.acf", Utf8("acf")),
                ("snd.acb", Utf8("0\tBGM_000\tBGM\t5000\n1\tBGM_001\tBGM\t5000\n200\tESE_000\tESE\t-1\n201\tESE_001\tESE\t5000\n400\tNSE_000\tNSE\t200\n")),
                ("snd.awb", new byte[0]),
                ("sse.acb", Utf8("0\tSSE_000\t\t100\n2\tSSE_002\t\t100\n4\tSSE_004\t\t100\n")));
            Cpk("voice.cpk", ("voi.acb", Utf8("0\tKON_0001\t\t300\n1\tHIJ_0001\t\t300\n")), ("voi.awb", new byte[0]));
        }

        [Fact]
        public void AdxcsStartsOnTheSoundArchiveAndPlaysAndStopsACueByName()
        {
            Sounds();
            StartWorld();
            QGame.gamedata.bgm.AddRange(new[] { new UsrDef.Enums("BGM_000", 0), new UsrDef.Enums("BGM_001", 1) });

            Assert.Equal((2, 2, 1, 3, 2), (Snd.BGM.DataMax, Snd.ESE.DataMax, Snd.NSE.DataMax, Snd.SSE.DataMax, Snd.VOI.DataMax));
            Assert.True(SoundUtil.Bgm.Play("BGM_001"));
            UnityHost.Frame();
            Assert.True(SoundUtil.Bgm.IsPlaying());
            Assert.Equal("BGM_001", Snd.BGM.GetCueName());
            Assert.True(QGame.penv.sndbgms.Get(1));
            Assert.False(QGame.penv.sndbgms.Get(0));
            SoundUtil.Bgm.Stop();
            Assert.False(SoundUtil.Bgm.IsPlaying());
        }

        [Fact]
        public void IndexesOffsetsRepeatsStopNamesVolumesVoiceGatesAndUnbinding()
        {
            Sounds();
            StartWorld();
            QGame.gamedata.bgm.AddRange(new[] { new UsrDef.Enums("BGM_000", 0), new UsrDef.Enums("BGM_001", 1), new UsrDef.Enums("BGM_OFF", -1) });
            QGame.gamedata.vid.AddRange(new[] { new UsrDef.Enums("VID_KON", 0), new UsrDef.Enums("VID_HIJ", 1) });

            // By index, through each category's offset.
            Assert.True(Snd.ESE.Play(1));
            Assert.Equal("ESE_001", Snd.ESE.GetCueName());
            Assert.Equal((1, 0, -1), (Snd.GetIndx(AdxcsPlayer.Category.ESE, "ESE_001"), Snd.GetIndx(AdxcsPlayer.Category.NSE, "NSE_000"), Snd.GetIndx(AdxcsPlayer.Category.ESE, "ESE_009")));
            Assert.False(Snd.ESE.Play(-1));
            Assert.False(Snd.ESE.IsPlaying());
            Assert.True(Snd.NSE.Play(0));
            Assert.True(Until(() => !Snd.NSE.IsPlaying(), 30));

            // The playing BGM is not restarted; an _OFF name stops it; unknown names play nothing.
            Assert.True(SoundUtil.Bgm.Play("BGM_000"));
            Assert.False(SoundUtil.Bgm.Play("BGM_000"));
            Assert.False(SoundUtil.Bgm.Play("BGM_OFF"));
            Assert.False(SoundUtil.Bgm.IsPlaying());
            Assert.True(SoundUtil.Bgm.Play("BGM_000"));
            SoundUtil.Bgm.Stop();
            Assert.False(SoundUtil.Bgm.Play("BGM_777"));
            Assert.False(Snd.BGM.Play("SSE_000"));

            // Volumes: the category's base times the option, pushed by the options; VOI carries SVO along; 0 plays nothing.
            QGame.penv.options.BgmVolume = 0.5f;
            Assert.Equal(QualalinGame.BGM_BASE_VOLUME * 0.5f, Snd.BGM.GetVolume(), 4);
            QGame.penv.options.VoiVolume = 0.8f;
            Assert.Equal((0.8f, 0.8f), (Snd.VOI.GetVolume(), Snd.SVO.GetVolume()));
            Snd.SetBaseVolume(AdxcsPlayer.Category.SSE, 2f);
            Snd.SetVolume(AdxcsPlayer.Category.SSE, 100);
            Assert.Equal(1f, Snd.SSE.GetVolume());
            QGame.penv.options.BgmVolume = 0f;
            Assert.False(SoundUtil.Bgm.Play("BGM_000"));
            Assert.Equal("BGM_000", Snd.BGM.CueNameReauest);

            // Voices play only for characters whose output is on.
            Assert.True(SoundUtil.AdvVoiPlay("KON", "KON_0001"));
            Assert.False(SoundUtil.AdvVoiPlay("KON", "12"));
            Assert.True(SoundUtil.VoiPlay("HIJ_0001"));
            QGame.penv.options.ChrOutput[0] = false;
            Assert.False(SoundUtil.AdvVoiPlay("KON", "KON_0001"));
            Assert.False(SoundUtil.SysVoiPlay("", "KON_0001"));
            Assert.False(SoundUtil.AdvVoiPlay("ZZZ", "KON_0001"));
            QGame.penv.options.ChrVolume[1] = 0f;
            Assert.False(SoundUtil.VoiPlay("HIJ_0001"));

            // A system-voice archive bound on request feeds SystemVoice's labels.
            Cpk("voi_sys.cpk", ("voi_sys.acb", Utf8("0\tSVO_TITLE\t\t300\n")), ("voi_sys.awb", new byte[0]));
            Assert.True(Run(Snd.CoBindCpk(Adxcs.BindType.SysVo, "voi_sys", 1, false)));
            Assert.Equal(1, Snd.SVO.DataMax);
            QGame.gamedata.svo.Add(new SystemVoice.VoiceInfo { label = "TitleCall", cpkid = "SVO_TITLE" });
            var voice = new GameObject("SystemVoice").AddComponent<SystemVoice>();
            Assert.True(voice.Play("TitleCall"));
            Assert.Equal("SVO_TITLE", Snd.SVO.GetCueName());
            Assert.False(voice.Play("Nothing"));

            // Unbinding an archive by its name drops its cue sheets.
            Snd.UnbindCpk("sound");
            Assert.Equal((0, 0, 0, 2), (Snd.BGM.DataMax, Snd.ESE.DataMax, Snd.SSE.DataMax, Snd.VOI.DataMax));
            Assert.False(Snd.SSE.Play("SSE_000"));
        }

        [Fact]
        public void AMovieFromItsNameEndsAndCallsItsEndCallbackOnce()
        {
            File.WriteAllBytes(Path.Combine(Directory.CreateDirectory(Path.Combine(Application.streamingAssetsPath, "PC")).FullName, "op.usm"), new byte[16]);
            StartWorld();
            var movie = QualalinLib.Instance.mwsfd;
            var screen = new GameObject("MovieScreen", typeof(CriManaMovieControllerForUI));
            screen.SetActive(false);
            Set(movie, "defaultScreenObj", screen);

            int ends = 0;
            movie.Play("op", 0, () => ends++);
            Assert.True(screen.activeSelf);
            Assert.Equal(CriMana.Player.Status.Playing, movie.GetStatus());
            Assert.True(Until(() => ends == 1, 120));
            Assert.False(screen.activeSelf);
            UnityHost.RunFrames(3);
            Assert.Equal(1, ends);
        }

        [Fact]
        public void TheCancelMaskSkipsAMissingFileEndsAtOnceAndNoMaskPlaysOn()
        {
            File.WriteAllBytes(Path.Combine(Directory.CreateDirectory(Path.Combine(Application.streamingAssetsPath, "PC")).FullName, "op.usm"), new byte[16]);
            StartWorld();
            Joycon.ValidName = "Movie";
            Joycon.enabled = true;
            var movie = QualalinLib.Instance.mwsfd;
            var own = new GameObject("OwnScreen", typeof(CriManaMovieController));
            own.SetActive(false);
            int ends = 0;

            movie.Play("op.usm", Joycon.JC_CANCEL, () => ends++, own);
            UnityHost.RunFrames(5);
            Press(KeyCode.Escape, 3);
            Assert.Equal(1, ends);
            Assert.False(own.activeSelf);

            movie.Play("op", Joycon.JC_CANCEL, () => ends++, own);
            UnityHost.RunFrames(5);
            Input.HostPressKey(KeyCode.Mouse0);
            UnityHost.RunFrames(3);
            Assert.Equal(2, ends);

            movie.Play("op", 0, () => ends++, own);
            UnityHost.RunFrames(5);
            Press(KeyCode.Escape, 3);
            Input.HostPressKey(KeyCode.Mouse0);
            UnityHost.RunFrames(3);
            Assert.Equal(2, ends);
            Assert.True(Until(() => ends == 3, 120));

            movie.Play("none", Joycon.JC_CANCEL, () => ends++, own);
            Assert.Equal(4, ends);
            Assert.False(own.activeSelf);
            movie.Play("op", Joycon.JC_CANCEL, () => ends++, new GameObject("NoController"));
            Assert.Equal(5, ends);
        }

        [Fact]
        public void ABgmThatEndedOnItsOwnPlaysAgainWhenAskedForAgain()
        {
            Sounds();
            StartWorld();
            QGame.gamedata.bgm.Add(new UsrDef.Enums("BGM_000", 0));

            Assert.True(SoundUtil.Bgm.Play("BGM_000"));
            Assert.True(Until(() => !SoundUtil.Bgm.IsPlaying(), 600));
            Assert.True(SoundUtil.Bgm.Play("BGM_000"));
            Assert.True(SoundUtil.Bgm.IsPlaying());
        }
    }
}
