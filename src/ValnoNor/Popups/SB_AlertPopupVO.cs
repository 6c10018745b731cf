/*
 * Carries a base popup VO's type, prefab, title and body, plus whether the alert shows a cancel
 * button; that flag defaults to true and ToString appends it.
 */
using UnityEngine;
using ValnoNor.Base;
using ValnoNor.Popups;

namespace ValnoNor.Popups {
	public class SB_AlertPopupVO: SB_PopupVO {
		protected bool _showCancelBtn = true;

		public SB_AlertPopupVO( int popupType, string prefabType, string title, string body, bool showCancelBtn = true ) : base( popupType, prefabType, title, body ) {
			_showCancelBtn = showCancelBtn;
		}
		
		public bool ShowCancelBtn {
			get { return _showCancelBtn; }
		}
		
		public override string ToString() {
			string thisData = base.ToString();
			// add extra members:
			thisData += ", ShowCancelBtn: " + ShowCancelBtn;
			
			return thisData;
		}
	}
}
