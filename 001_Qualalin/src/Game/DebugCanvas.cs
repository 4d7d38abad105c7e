/*
 * Draws keyed debug text labels with IMGUI and measures a frame rate from the library frame
 * counter. Print and Clear edit a static table shared by every instance. OnGUI lays each entry out
 * on a grid of half-font-wide columns and font-height rows. Drawing and counting stop while
 * isEnable is false, and the HOME button toggles visibility.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Profiling;

namespace Qualalin.Game
{
    public class DebugCanvas : SingletonMonoBehaviour<DebugCanvas>
    {
        [SerializeField]
        GameObject logMessageObj;
        public GUISkin customSkin;
        /// <summary>
        /// Static, so labels are shared by every instance. Keys are unique, and a later Print with
        /// the same key replaces the earlier label.
        /// </summary>
        static System.Collections.Hashtable hashTable = new System.Collections.Hashtable();
        GUIStyle style;
        GUIStyleState styleState;

        [SerializeField]
        private bool isVisible = true;
        private bool isEnable = true;
        
        public int fntSize = 28;
        public Color fntColor = new Color(1.0f, 0.0f, 1.0f, 1.0f);

        private float elapsedTime = 0.0f;
        private double frameRate = 0.0f;
        private long frameCountAgo = 0;
        
        const int SCREEN_OFFSET_LX = 8;
        const int SCREEN_OFFSET_RX = 16;
        const int SCREEN_OFFSET_Y  = 8;
        const int LINE_SPACING = 2;

        /// <summary>
        /// Leaves isEnable false, which makes Update and OnGUI return at once until it is set
        /// again.
        /// </summary>
        protected override void InitAwake()
        {
            logMessageObj.SetActive(false);
            isEnable = false;
        }

        [Conditional("DEBUG")]
        void Start()
        {
        }

        [Conditional("DEBUG")]
        void Update()
        {
            if (isEnable == false)
            {
                return;
            }
            
            Qualalin.Lib.Joycon.InputName = Qualalin.Lib.Joycon.ValidName;
            
            if (Qualalin.Lib.Joycon.Button.GetTrigger(0, (uint)Qualalin.Lib.Joycon.Pow.HOME))
            {
                isVisible = !isVisible;
            }
            
            if (isVisible == true)
            {
                elapsedTime += Time.deltaTime;
        
                // Frames are counted over windows longer than 0.1 s; for example, 7 frames over
                // 0.116 s gives 60.34 after rounding to two places.
                if (elapsedTime > 0.1f)
                {
                    frameRate = System.Math.Round((double)((SingletonMonoBehaviour<Qualalin.Lib.QualalinLib>.Instance.frameCount - frameCountAgo) / elapsedTime), 2, System.MidpointRounding.AwayFromZero);
                    elapsedTime = 0.0f;

                    frameCountAgo = SingletonMonoBehaviour<Qualalin.Lib.QualalinLib>.Instance.frameCount;
                }
            }
        }

        [Conditional("DEBUG")]
        void OnGUI()
        {
            if (isEnable == false)
            {
                return;
            }
            
            if ((isVisible == false) || (hashTable.Count == 0))
            {
                return;
            }
            else
            {
                styleState.textColor = fntColor;
                style.normal = styleState;

                foreach (System.Collections.DictionaryEntry d in hashTable)
                {
                    CustomLabel customLabel = (CustomLabel) d.Value;

                    // A non-negative X counts columns of half the font size from the left edge;
                    // for example, font size 28 and X = 3 give 8 + 3 * 14 = 50.
                    int x = SCREEN_OFFSET_LX + (customLabel.X)*(style.fontSize/2);

                    // A negative X aligns from the right. -1 reserves the label's own length in
                    // columns, and other negatives reserve -X columns: font size 28, X = -1 and a
                    // 6-character text give Screen.width - 16 - 84.
                    if (customLabel.X < 0)
                    {
                        x = Screen.width - SCREEN_OFFSET_RX - ((style.fontSize/2) * ((customLabel.X == -1)?(customLabel.Text.Length):(-customLabel.X)));
                    }
                    
                    // Rows sit font size plus 2 pixels apart below an 8-pixel margin, and the
                    // rectangle is one full font size wide per character.
                    GUI.Label(
                        new Rect(
                            x, 
                            SCREEN_OFFSET_Y + (customLabel.Y)*(style.fontSize + LINE_SPACING), 
                            style.fontSize*customLabel.Text.Length, 
                            style.fontSize
                        ), 
                        customLabel.Text,
                        style
                    );
                }
            }
        }

        private class CustomLabel
        {
            public string Key { get; set; }
            public string Text { get; set; }
            public int X { get; set; }
            public int Y { get; set; }
        }

        /// <summary>
        /// Conditional on DEBUG, so calls to Print and Clear are removed from builds without that
        /// symbol.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Print(string key, string text, int x, int y)
        {
            string key2 = key;
            if (hashTable.Contains(key2)) hashTable.Remove(key2);

            hashTable.Add(key2, new CustomLabel()
                          {
                              Key = key, 
                              Text = text,
                              X = x,
                              Y = y,
                          });
        }

        [Conditional("DEBUG")]
        public static void Clear()
        {
            hashTable.Clear();
        }
    }
}
