/*
 * Base MonoBehaviour that adds timestamped, type-tagged logging switched by _debugEnabled, plus a
 * startup guard that runs Start from Awake once. Subclasses override Awake and Start and call the
 * base versions.
 */
using UnityEngine;
using System;

namespace ValnoNor.Base {
    public class SB_Base : MonoBehaviour {

        protected bool _startupDone;
        protected int _gameObjectLayer;      //used for the tap & drag games to show which game a "hit" belonged to

        protected bool _debugEnabled = true;

        /// <summary>
        /// Uses local time, and each part is padded to at least two digits, so milliseconds print
        /// as two or three digits: 9:05:03 and 7 ms gives '09:05:03:07'.
        /// </summary>
        string GetTimeStamp() {
            DateTime currentDateTime = DateTime.Now;

            string hours = FormatTimeStamp( currentDateTime.TimeOfDay.Hours.ToString() );
            string minutes = FormatTimeStamp( currentDateTime.TimeOfDay.Minutes.ToString() );
            string seconds = FormatTimeStamp( currentDateTime.TimeOfDay.Seconds.ToString() );
            string millis = FormatTimeStamp( currentDateTime.TimeOfDay.Milliseconds.ToString() );
            
            return hours + ":" + minutes + ":" + seconds + ":" + millis;
        }

        string FormatTimeStamp(string str) {
            if (str.Length == 1) {
                str = "0" + str;
            }
            return str;
        }
        
        protected void log(object msg) {
            // When _debugEnabled is false, this and the other log helpers, exception included,
            // print nothing.
            if (!_debugEnabled){
                return;
            }
            Debug.Log(GetTimeStamp() + " [" + GetType() +"] " + msg);
        }

        protected void warn(object msg) {
            if (!_debugEnabled){
                return;
            }
            Debug.LogWarning(GetTimeStamp() + "[" + GetType() + "] " + msg);
        }

        protected void error(object msg) {
            if(!_debugEnabled){
                return;
            }
            Debug.LogError(GetTimeStamp() + "[" + GetType() + "] " + msg);	
        }
        
        protected void exception(Exception e) {
            if (!_debugEnabled){
                return;
            }
            Debug.LogException(e);
        }
        
        protected virtual void Awake() {
            _gameObjectLayer = gameObject.layer;

            // Runs Start early, at Awake; the flag then makes SB_Base's own Start body return on
            // any later call, though code in an override that runs before base.Start is not
            // guarded by it.
            if(!_startupDone){
                Start();
            }
        }
        
        protected virtual void Start() {
            if (_startupDone){
                return;
            }
            _startupDone = true;
        }
    }
}
