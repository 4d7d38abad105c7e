/*
 * Mirrors Unity log output into an on-screen scrolling text panel. The handler registered in Awake
 * filters each entry by log type and appends message and stack trace to a list capped at MaxLog.
 * It then rebuilds the text and flags the change, so OnValueChanged scrolls to the bottom once. A
 * button toggles the scroll view.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;

namespace Qualalin.Game
{
    public class LogMessage : MonoBehaviour
    {
        [SerializeField]
        int MaxLog = 50;

        [SerializeField]
        Text textUI;

        [SerializeField]
        bool logTypeError = true;

        [SerializeField]
        bool logTypeAssert = true;
        
        [SerializeField]
        bool logTypeWarning = true;
        
        [SerializeField]
        bool logTypeLog = true;

        [SerializeField]
        bool logTypeException = true;
        
        [SerializeField]
        GameObject scrollViewObj;
        
        [SerializeField]
        Button dispCtrlBtn;

        [SerializeField]
        ScrollRect scrollRect;
        
        [SerializeField]
        List<string> logMsg;

        bool isTextUpdate;

        [Conditional("_USE_LOGMESSAGE")]
        void Awake()
        {
            // Subscribed here and removed in OnDestroy, so the static event stops calling this
            // panel once it is destroyed.
            UnityEngine.Application.logMessageReceived += OnLogMessage;
            dispCtrlBtn.onClick.AddListener(() => { OnClickedDispBtn(); });
            
            logMsg = new List<string>(100);
        }

        [Conditional("_USE_LOGMESSAGE")]
        void OnDestroy()
        {
            UnityEngine.Application.logMessageReceived -= OnLogMessage;
        }

        [Conditional("_USE_LOGMESSAGE")]
        void OnClickedDispBtn()
        {
            // The button text names the action of the next click, so it switches between two
            // labels as the view is hidden or shown.
            if( scrollViewObj.activeSelf )
            {
                dispCtrlBtn.GetComponentInChildren<Text>().text = "表示";
                scrollViewObj.SetActive( false );
            }
            else
            {
                dispCtrlBtn.GetComponentInChildren<Text>().text = "非表示";
                scrollViewObj.SetActive( true );
            }
        }

        void OnLogMessage(string i_logText, string i_stackTrace, LogType i_type)
        {
            bool bEnable = false;
            switch( i_type )
            {
                case LogType.Error:     bEnable = logTypeError;     break;
                case LogType.Assert:    bEnable = logTypeAssert;    break;
                case LogType.Warning:   bEnable = logTypeWarning;   break;
                case LogType.Log:       bEnable = logTypeLog;       break;
                case LogType.Exception: bEnable = logTypeException; break;
            }
            string szLogMsg = "";
            // GetLogMsg is conditional on _USE_LOGMESSAGE. Without that symbol the call is
            // removed, szLogMsg stays empty and the entry is dropped below, just as for a log type
            // that is switched off.
            GetLogMsg( ref szLogMsg, bEnable, i_logText, i_stackTrace, null );
            if( string.IsNullOrEmpty( szLogMsg ) )
            {
                return;
            }

            // Drops the oldest line once MaxLog is reached; with MaxLog 50, the 51st entry removes
            // the first.
            if( logMsg.Count >= MaxLog )
            {
                logMsg.RemoveAt( 0 );
            }
            logMsg.Add( szLogMsg );
            textUI.text = string.Join( Environment.NewLine, logMsg );
            isTextUpdate = true;
        }

        [Conditional("_USE_LOGMESSAGE")]
        public void OnValueChanged( UnityEngine.Vector2 v )
        {
            // Only the first scroll change after new text snaps to the bottom (0 is the bottom),
            // so later scrolling by the user is left alone.
            if( isTextUpdate )
            {
                scrollRect.verticalNormalizedPosition = 0;
                isTextUpdate = false;
            }
        }

        [Conditional("_USE_LOGMESSAGE")]
        void GetLogMsg( ref string szLogMsg, bool bEnable, string szLog, string szTrace, string szFormat )
        {
            if( bEnable )
            {
                // Each entry is the message followed by its stack trace on the next line. When
                // szFormat is given, string.Format wraps the result, with the entry as {0}.
                szLogMsg = $"{szLog}{Environment.NewLine}{szTrace}";

                if( string.IsNullOrEmpty( szFormat ) == false )
                {
                    szLogMsg = string.Format( szFormat, szLogMsg );
                }
            }
            else
            {
                szLogMsg = "";
            }
        }
    }
}
