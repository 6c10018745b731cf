using UnityEngine;
using ValnoNor.Base;
using ValnoNor.Controls;

namespace ValnoNor.Input {
	/// <summary>
	/// On-screen keyboard: each child SB_Button named by one character types it, the one named
	/// "delete" removes the last character. The typed string is read with GetString.
	/// </summary>
	public class SB_Keyboard : SB_Base {
		public const string KEY_DELETE = "delete";

		private string _string = string.Empty;
		private SB_Button[] _keys;

		protected override void Start() {
			if( _startupDone ) {
				return;
			}
			base.Start();

			_keys = GetComponentsInChildren<SB_Button>( true );
			foreach( SB_Button key in _keys ) {
				key.OnRelease += OnKeyReleased;
			}
		}

		private void OnKeyReleased( SB_Button key, string eventType ) {
			if( key.name == KEY_DELETE ) {
				if( _string.Length > 0 ) {
					_string = _string.Substring( 0, _string.Length - 1 );
				}
			} else if( key.name.Length == 1 ) {
				_string += key.name.ToUpper();
			}
		}

		public string GetString() {
			return _string;
		}

		public void SetString( string str ) {
			_string = str;
		}

		public void HideKeyboard() {
			gameObject.SetActive( false );
		}

		protected virtual void OnDestroy() {
			if( _keys != null ) {
				foreach( SB_Button key in _keys ) {
					if( key != null ) {
						key.OnRelease -= OnKeyReleased;
					}
				}
				_keys = null;
			}
		}
	}
}
