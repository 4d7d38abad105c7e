/*
 * Tests for small UI components, driven through the host's simulated input and frame loop. Each
 * test wires its objects in code, often inside Rig.Scene so they wake together. It then sets
 * Input.mousePosition, presses or holds keys through Input.HostPressKey and HostSetKey, and
 * advances time with UnityHost.RunFrames. Only after that does it assert on transforms, sprites,
 * materials, files or callbacks. Tests that need the managers, such as TouchRejecter or
 * QualalinGame, call Rig.Managers first. Frame counts take 60 frames as one second, as the
 * comments beside RunFrames(60) and RunFrames(6) state.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Qualalin.Game;
using Qualalin.Lib;
using Qualalin.Util;
using Xunit;

namespace Qualalin.Tests.DebugUi
{
    public class SmallUiTests : HostTest
    {
        /// <summary>
        /// Half the host screen size in pixels; CentreImage places its image here, so mouse
        /// positions at Centre land on it.
        /// </summary>
        static Vector2 Centre { get { return new Vector2(Screen.width, Screen.height) * 0.5f; } }

        // A UI canvas with an event system, and a 200x100 image at the screen centre.
        static GameObject CentreImage(string name, params System.Type[] more)
        {
            new GameObject("EventSystem", typeof(EventSystem));
            var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
            // The image always gets RectTransform and Image, followed by any extra types:
            // typeof(Button) makes it clickable, typeof(LongPressButton) makes it a long-press
            // target.
            var types = new List<System.Type> { typeof(RectTransform), typeof(Image) };
            types.AddRange(more);
            var go = Rig.Node(name, canvas, types.ToArray());
            // Fixed at 200 x 100 pixels, so the drag test's 30-pixel move stays within the
            // 50-pixel half-height.
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 100);
            return go;
        }
        /// <summary>
        /// Presses the left button at the screen centre, then runs two frames before the caller
        /// reads the result.
        /// </summary>
        static void Click()
        {
            Input.mousePosition = Centre;
            Input.HostPressKey(KeyCode.Mouse0);
            UnityHost.RunFrames(2);
        }

        [Fact]
        public void ButtonHelpTurnsClicksHoldsAndRightClicksIntoTypes()
        {
            Rig.Managers();
            // Managers clears ValidName to an empty string, so it is set only after that call.
            Joycon.ValidName = "Help";
            var help = Rig.Make<ButtonHelp>("ButtonHelp");
            // ButtonHelp gets an empty buttonLst; the QSave button reaches it only through its
            // onClick listener.
            Rig.Set(help, "buttonLst", new List<Button>());
            var qsave = CentreImage("QSave", typeof(Button));
            qsave.GetComponent<Button>().onClick.AddListener(() => help.OnClickedHelp(qsave));
            UnityHost.RunFrames(1);

            Click();
            // The clicked type is handed out once: the first read returns QSave, the next returns
            // None.
            Assert.Equal(ButtonHelp.Type.QSave, help.GetHelpTypeAndRightClicked());
            Assert.Equal(ButtonHelp.Type.None, help.GetHelpTypeAndRightClicked());
            // Read in the frame the right button goes down, as the screens poll it each frame.
            Input.HostPressKey(KeyCode.Mouse1);
            UnityHost.RunFrames(1);
            Assert.Equal(ButtonHelp.Type.Back, help.GetHelpTypeAndRightClicked());

            // OnPointerDown with an object named Backlog starts a hold; after two frames every
            // read returns Backlog until OnPointerUp ends the hold.
            help.OnPointerDown(new GameObject("Backlog"));
            UnityHost.RunFrames(2);
            Assert.Equal(ButtonHelp.Type.Backlog, help.GetHelpTypeAndRightClicked());
            Assert.Equal(ButtonHelp.Type.Backlog, help.GetHelpTypeAndRightClicked());
            help.OnPointerUp();
            Assert.Equal(ButtonHelp.Type.None, help.GetHelpTypeAndRightClicked());

            // Without the input name the click is dropped.
            help.OnClickedHelp("Menu");
            Joycon.InputName = "Other";
            Assert.Equal(ButtonHelp.Type.None, help.GetHelpTypeAndRightClicked());
        }

        [Fact]
        public void HelpIconFollowsThePadBeingPluggedIn()
        {
            Rig.Managers();
            // Two 1 x 1 sprites, told apart only by reference; their names carry the PC and XBOX
            // suffixes.
            Sprite key = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero), pad = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            key.name = "icon button_b_PC"; pad.name = "icon button_b_XBOX";
            Image icon = null;
            Rig.Scene(() =>
            {
                var sprts = Rig.Make<ButtonHelpSprts>("ButtonHelpSprts");
                // Slot 0 stays null; each list holds its sprite at index 1.
                Rig.Set(sprts, "keyboardIconSprts", new List<Sprite> { null, key });
                Rig.Set(sprts, "xboxIconSprts", new List<Sprite> { null, pad });
                var img = Rig.Make<ButtonHelpIconImg>("Icon");
                Rig.Set(img, "iconImg", icon = Rig.Child<Image>(img, "Image"));
                Rig.Set(img, "iconSprts", new List<Sprite> { pad, key });
            });
            // With no joystick names the icon shows the keyboard sprite as soon as the scene
            // wakes; one non-empty name switches it to the pad sprite on the next frame, and an
            // empty array switches it back.
            Assert.Same(key, icon.sprite);
            Input.joystickNames = new[] { "pad" };
            UnityHost.RunFrames(1);
            Assert.Same(pad, icon.sprite);
            Input.joystickNames = new string[0];
            UnityHost.RunFrames(1);
            Assert.Same(key, icon.sprite);
        }

        [Fact]
        public void AnimationComponentsMoveTheirTransformsOverFrames()
        {
            // Makes one animation with the given axis and speed, and sets isAwakeOnPlay so it
            // moves from wake-up without a Play call.
            T Anim<T>(string name, AnimationBase.Axis axis, float speed) where T : AnimationBase
            {
                var a = Rig.Make<T>(name);
                a.axis = axis;
                a.speed = speed;
                Rig.Set(a, "isAwakeOnPlay", true);
                return a;
            }
            AnimationRotate rotate = null; AnimationScale scale = null; AnimationSinWave wave = null; AnimationMove move = null;
            Rig.Scene(() =>
            {
                rotate = Anim<AnimationRotate>("Rotate", AnimationBase.Axis.Z, 90f);
                // X | Y combines the axis flags, so the scale changes on both axes and z stays at
                // 1.
                scale = Anim<AnimationScale>("Scale", AnimationBase.Axis.X | AnimationBase.Axis.Y, Mathf.PI / 2);
                Rig.Set(scale, "amp", 0.2f);
                wave = Anim<AnimationSinWave>("Wave", AnimationBase.Axis.Y, Mathf.PI / 2);
                Rig.Set(wave, "range", 5f);
                move = Anim<AnimationMove>("Move", AnimationBase.Axis.X, Mathf.PI / 2);
                Rig.Set(move, "PosMin", 2f);
                Rig.Set(move, "PosMax", 6f);
            });
            UnityHost.RunFrames(60);   // one second
            // After one second, rotation at 90 per second gives z = 90; the others, at speed PI/2,
            // are expected where a sine peaks: scale 1 + 0.2 = 1.2, wave height 5, and 6, the top
            // of the 2..6 move range.
            Assert.Equal(90f, rotate.transform.localRotation.eulerAngles.z, 1);
            Assert.Equal(new Vector3(1.2f, 1.2f, 1f), scale.transform.localScale, new Vec(0.01f));
            Assert.Equal(new Vector3(0f, 5f, 0f), wave.transform.localPosition, new Vec(0.05f));
            Assert.Equal(new Vector3(6f, 0f, 0f), move.transform.localPosition, new Vec(0.01f));

            move.Stop();
            UnityHost.RunFrames(30);
            // While stopped, x holds at 6 for 30 frames.
            Assert.Equal(6f, move.transform.localPosition.x, 2);
            move.Play();
            UnityHost.RunFrames(1);
            // One frame after Play, x lies between 4 and 4.1, a sixtieth of a second past the
            // midpoint of 2 and 6.
            Assert.InRange(move.transform.localPosition.x, 4f, 4.1f);   // Stop reset the phase to the middle
        }

        /// <summary>
        /// Tolerance comparer for Vector3 assertions: two vectors match when their difference is at
        /// most tol long. The constant hash keeps vectors that match within tolerance consistent
        /// with Equals.
        /// </summary>
        class Vec : IEqualityComparer<Vector3>
        {
            readonly float tol;
            public Vec(float tol) { this.tol = tol; }
            public bool Equals(Vector3 a, Vector3 b) { return (a - b).magnitude <= tol; }
            public int GetHashCode(Vector3 v) { return 0; }
        }

        [Fact]
        public void ArrowAnimPushesOutAndBack()
        {
            ArrowAnim arrow = null;
            RectTransform tri = null, btn = null;
            Rig.Scene(() =>
            {
                arrow = Rig.Make<ArrowAnim>("Arrow", typeof(RectTransform));
                Rig.Set(arrow, "triangleRectTrns", tri = Rig.Node("Triangle", arrow.gameObject, typeof(RectTransform)).GetComponent<RectTransform>());
                Rig.Set(arrow, "buttonRectTrns", btn = Rig.Node("Button", arrow.gameObject, typeof(RectTransform)).GetComponent<RectTransform>());
                // dir -1 sends the push toward negative x, hence the -10 below.
                Rig.Set(arrow, "dir", -1);
            });
            arrow.OnClickedAnimation();
            // At 0.1 s the triangle is at 10 x dir = -10 and the button at scale 1.2; by 30 frames
            // (0.5 s) both are back at 0 and 1.
            UnityHost.RunFrames(6);    // 0.1 s: furthest out, largest
            Assert.Equal(-10f, tri.anchoredPosition.x, 3);
            Assert.Equal(1.2f, btn.localScale.x, 3);
            UnityHost.RunFrames(24);
            Assert.Equal(0f, tri.anchoredPosition.x, 3);
            Assert.Equal(1f, btn.localScale.x, 3);
        }

        [Fact]
        public void TouchRejecterAndAnimationEventsSwitchInput()
        {
            Rig.Managers();
            var touch = TouchRejecter.Instance;
            Assert.True(Joycon.enabled);
            Assert.False(touch.TransPanel.gameObject.activeSelf);
            // TouchWWW(false) blocks input: Joycon turns off and both panels show.
            touch.TouchWWW(false);
            Assert.False(Joycon.enabled);
            Assert.True(touch.TransPanel.gameObject.activeSelf);
            Assert.True(touch.TransPanelWWW.gameObject.activeSelf);
            // Touch(true) turns Joycon back on but leaves TransPanelWWW active.
            touch.Touch(true);
            Assert.True(Joycon.enabled);
            Assert.True(touch.TransPanelWWW.gameObject.activeSelf);

            var anim = Rig.Make<AnimatorUtil>("Popup");
            // AnimationStart sets IsTouch false and Deactivate sets it back. The object is gone by
            // the next frame, and Unity's == makes a destroyed object compare equal to null.
            anim.AnimationStart();
            Assert.False(touch.IsTouch);
            anim.Deactivate();
            Assert.True(touch.IsTouch);
            UnityHost.RunFrames(1);
            Assert.True(anim == null);
        }

        [Fact]
        public void LongPressFiresWhenHeldStillButNotWhenTheScrollIsDragged()
        {
            int fired = 0;
            LongPressButton button = null;
            Rig.Scene(() =>
            {
                var item = CentreImage("Item", typeof(LongPressButton));
                // The scroll sits on the canvas, the image's parent; one frame later the button
                // has found it, as button.scroll shows.
                var scroll = item.transform.parent.gameObject.AddComponent<LongPressScroll>();
                button = item.GetComponent<LongPressButton>();
                button.onLongPress.AddListener(() => fired++);
            });
            UnityHost.RunFrames(1);
            Assert.NotNull(button.scroll);
            Input.mousePosition = Centre;
            // Holding still at the centre for 40 frames fires onLongPress once.
            Input.HostSetKey(KeyCode.Mouse0, true);
            UnityHost.RunFrames(40);
            Assert.Equal(1, fired);
            Input.HostSetKey(KeyCode.Mouse0, false);
            UnityHost.RunFrames(2);

            Input.HostSetKey(KeyCode.Mouse0, true);
            UnityHost.RunFrames(2);
            // Moving 30 pixels two frames into the hold turns it into a scroll drag. No long press
            // fires in the next 40 frames, and releasing clears isDrag.
            Input.mousePosition = Centre + new Vector2(0, 30);
            UnityHost.RunFrames(40);
            Assert.True(button.scroll.isDrag);
            Input.HostSetKey(KeyCode.Mouse0, false);
            UnityHost.RunFrames(40);
            Assert.False(button.scroll.isDrag);
            Assert.Equal(1, fired);
        }

        [Fact]
        public void LumenColorGreysATreeAndRestoresIt()
        {
            // drop and luster are copies of gray, so the assertions tell the three apart only by
            // reference.
            Material gray = new Material(Shader.Find("UI/Default")), drop = new Material(gray), luster = new Material(gray);
            var lumen = Rig.Make<LumenColor>("LumenColor");
            Rig.Set(lumen, "lumenMat", new List<Material> { gray, drop, luster });
            var root = new GameObject("Menu", typeof(Button), typeof(Image));
            var child = Rig.Node("Item", root, typeof(Button), typeof(RawImage));
            var shade = Rig.Node("Itemdrop", child, typeof(Image));

            // SetMaterial walks root and its descendants: each Button becomes non-interactable
            // with a white disabled colour, and each Image and RawImage, including the one on
            // Itemdrop, gets the gray material.
            LumenColor.Instance.SetMaterial(root);
            Assert.False(root.GetComponent<Button>().interactable);
            Assert.False(child.GetComponent<Button>().interactable);
            Assert.Equal(Color.white, child.GetComponent<Button>().colors.disabledColor);
            Assert.Same(gray, root.GetComponent<Image>().material);
            Assert.Same(gray, child.GetComponent<RawImage>().material);
            Assert.Same(gray, shade.GetComponent<Image>().material);

            // NotMaterial(root, false) makes the child's button interactable again. Root stays
            // disabled with a half-transparent disabled colour. The materials leave gray, except
            // on Itemdrop, which gets drop, the second material.
            LumenColor.Instance.NotMaterial(root, false);
            Assert.False(root.GetComponent<Button>().interactable);
            Assert.Equal(new Color(1f, 1f, 1f, 0.5f), root.GetComponent<Button>().colors.disabledColor);
            Assert.True(child.GetComponent<Button>().interactable);
            Assert.NotSame(gray, root.GetComponent<Image>().material);
            Assert.NotSame(gray, child.GetComponent<RawImage>().material);
            Assert.Same(drop, shade.GetComponent<Image>().material);
        }

        [Fact]
        public void ScreenShotsWritesPngsBesideTheAssetsFolder()
        {
            // With StreamingAssets at Root/Game/Assets/StreamingAssets, the shots are expected in
            // Root/Game/ScreenShot.
            Application.streamingAssetsPath = Path.Combine(Root, "Game", "Assets", "StreamingAssets");
            string dir = Path.Combine(Root, "Game", "ScreenShot");
            ScreenShots.Shot("menu", "0101");
            // Shot("menu", "0101") writes menu_screenshot_0101.png at once; the four bytes checked
            // are the start of the PNG signature.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(Path.Combine(dir, "menu_screenshot_0101.png"))[..4]);

            // ArrowAnim is used only as a MonoBehaviour to run the coroutine.
            var host = Rig.Make<ArrowAnim>("Host");
            host.StartCoroutine(ScreenShots.CoShot("menu"));
            // CoShot writes nothing until a frame runs; the file, without a number suffix, appears
            // after one frame.
            Assert.False(File.Exists(Path.Combine(dir, "menu_screenshot.png")));
            UnityHost.RunFrames(1);
            Assert.True(File.Exists(Path.Combine(dir, "menu_screenshot.png")));
        }

        [Fact]
        public void SceneCameraWidensOnTallScreensAndCanvasesBindToIt()
        {
            var game = Rig.Managers();
            // Lucy sits under a canvas named AdvCanvas, so the test can check that this canvas too
            // binds to the camera.
            var lucyCanvas = new GameObject("AdvCanvas", typeof(Canvas));
            game.lucy = Rig.Node("Lucy", lucyCanvas, typeof(RectTransform)).AddComponent<Lucy>();
            // 1440 x 1080 is 4:3, a height-to-width ratio of 0.75 against 0.5625 for 16:9.
            Screen.SetResolution(1440, 1080, false);
            Camera cam = null;
            Canvas ui = null;
            Rig.Scene(() =>
            {
                cam = Rig.Make<MainCamera>("Main Camera", typeof(Camera)).GetComponent<Camera>();
                ui = Rig.Make<MainCanvas>("Canvas", typeof(Canvas)).GetComponent<Canvas>();
            });
            // The field of view, 60 + 60 x (0.75 - 0.5625) = 71.25, is already set once the scene
            // has woken; the canvases bind to the camera only after a frame.
            Assert.Equal(60f + 60f * (0.75f - 0.5625f), cam.fieldOfView, 3);
            UnityHost.RunFrames(1);
            Assert.Same(cam, ui.worldCamera);
            Assert.Same(cam, lucyCanvas.GetComponent<Canvas>().worldCamera);
            // The main camera's culling mask leaves out the AdvUI layer.
            Assert.Equal(0, cam.cullingMask & (1 << LayerMask.NameToLayer("AdvUI")));
        }

        [Fact]
        public void QuickTapsShowTheTapEffectAndFastDragsFlick()
        {
            // The camera is built outside the scene and handed to the canvas as touchEffectCamera.
            var cam = new GameObject("TouchEffectCamera", typeof(Camera)).GetComponent<Camera>();
            var taps = new List<GameObject>();
            TouchEffectCanvas touch = null;
            Rig.Scene(() =>
            {
                touch = Rig.Make<TouchEffectCanvas>("TouchEffectCanvas");
                touch.touchEffectCamera = cam;
                for (int i = 0; i < 2; i++)
                {
                    var tap = Rig.Node("Tap" + i, touch.gameObject, typeof(ParticleSystem), typeof(TouchEffectTap));
                    Rig.Set(tap.GetComponent<TouchEffectTap>(), "particle", tap.GetComponent<ParticleSystem>());
                    tap.SetActive(false);
                    taps.Add(tap);
                }
                Rig.Set(touch, "tapParticleObjs", taps);
            });
            Input.mousePosition = new Vector3(100, 200, 0);
            Input.HostSetKey(KeyCode.Mouse0, true);
            UnityHost.RunFrames(30);               // held half a second: no effect
            Input.HostSetKey(KeyCode.Mouse0, false);
            UnityHost.RunFrames(1);
            Assert.False(taps[0].activeSelf);
            // A quick press shows the first tap effect, playing, at the camera's world point for
            // the mouse position at depth 10.
            Input.HostPressKey(KeyCode.Mouse0);
            UnityHost.RunFrames(2);
            Assert.True(taps[0].activeSelf);
            Assert.True(taps[0].GetComponent<ParticleSystem>().isPlaying);
            Assert.Equal(cam.ScreenToWorldPoint(new Vector3(100, 200, 10)), taps[0].transform.localPosition);
            // The next tap uses the second effect.
            Input.HostPressKey(KeyCode.Mouse0);
            UnityHost.RunFrames(2);
            Assert.True(taps[1].activeSelf);
            Input.mousePosition = new Vector3(300, 40, 0);   // the third tap reuses the first effect
            Input.HostPressKey(KeyCode.Mouse0);
            UnityHost.RunFrames(2);
            Assert.Equal(cam.ScreenToWorldPoint(new Vector3(300, 40, 10)), taps[0].transform.localPosition);

            // Flick's drag events are called directly: a begin at Centre, six moves of 30 pixels
            // up, one frame apart, 180 in all, then an end that calls the Init callback once.
            var flick = Rig.Make<Flick>("Flick");
            int ended = 0;
            flick.Init(() => ended++);
            Input.mousePosition = Centre;
            flick.EventTrrigerBeginDrag();
            for (int i = 1; i <= 6; i++) { Input.mousePosition = Centre + new Vector2(0, 30 * i); flick.EventTrrigerDrag(); UnityHost.RunFrames(1); }
            flick.EventTrrigerEndDrag();
            Assert.Equal(1, ended);
            // GetDirection returns Top once and then Non, so reading it consumes the result.
            Assert.Equal(Flick.Direction.Top, flick.GetDirection());
            Assert.Equal(Flick.Direction.Non, flick.GetDirection());
        }

        // The in-game menu's alert slides by DOTween and moves on only when its tween completes.
        [Fact]
        public void AutoSaveAlertSlidesOutAndBackThenCallsBack()
        {
            var game = Rig.Managers();
            // AutoSave acts only when its mode argument matches this option, as the BRANCH call
            // below shows.
            game.penv.options.AutoSaveMode = Options.OP_AUTO_SAVE_MODE.SCENE;
            Qualalin.Common.MainMenu menu = null;
            RectTransform alert = null;
            Rig.Scene(() =>
            {
                menu = Rig.Make<Qualalin.Common.MainMenu>("MainMenu", typeof(Canvas));
                Rig.Set(menu, "uiObj", Rig.Node("Overlay", menu.gameObject));
                var ui = Rig.Node("MainMenuUi", menu.gameObject);
                ui.SetActive(false);
                Rig.Set(menu, "mainMenuUi", ui.AddComponent<MainMenuUi>());
                alert = Rig.Node("AutoAlert", menu.gameObject, typeof(RectTransform)).GetComponent<RectTransform>();
                alert.gameObject.SetActive(false);
                Rig.Set(menu, "autoAlertRectTs", alert);
                // The alert slides from (-300, 20) toward x = 100 in 0.25 s; the y of alertEndPos
                // is not applied, as the y = 20 check shows.
                Rig.Set(menu, "alertDefPos", new Vector2(-300, 20));
                Rig.Set(menu, "alertEndPos", new Vector2(100, 0));
                Rig.Set(menu, "alertDuration", 0.25f);
            });
            int pre = 0, end = 0;
            menu.AutoSave(Options.OP_AUTO_SAVE_MODE.BRANCH, () => pre++, () => end++);
            Assert.Equal(0, pre);

            menu.AutoSave(Options.OP_AUTO_SAVE_MODE.SCENE, () => pre++, () => end++);
            Assert.Equal(1, pre);
            Assert.True(menu.IsSaving);
            Assert.True(alert.gameObject.activeSelf);
            Assert.Equal(new Vector2(-300, 20), alert.anchoredPosition);
            Assert.True(UnityHost.RunUntil(() => alert.anchoredPosition.x == 100f, 20));
            Assert.Equal(20f, alert.anchoredPosition.y);
            UnityHost.RunFrames(20);
            Assert.Equal(100f, alert.anchoredPosition.x);   // held for half a second
            // After the hold the alert slides back. end runs once that return completes, then the
            // alert is hidden and back at its start, and IsSaving is false.
            Assert.True(UnityHost.RunUntil(() => end == 1, 60));
            Assert.False(alert.gameObject.activeSelf);
            Assert.Equal(new Vector2(-300, 20), alert.anchoredPosition);
            Assert.False(menu.IsSaving);
        }
    }
}
