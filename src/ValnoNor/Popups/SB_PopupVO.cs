using UnityEngine;

namespace ValnoNor.Popups {
	/// <summary>
	/// What a popup is opened with: its type, the Resources path of its prefab, its title and body
	/// and any data of the caller's own.
	/// </summary>
	public class SB_PopupVO {
		public int popupType;
		public string prefabType;
		public string title;
		public string body;
		public object data;

		public SB_PopupVO( int popupType, string prefabType, string title, string body, object data = null ) {
			this.popupType = popupType;
			this.prefabType = prefabType;
			this.title = title;
			this.body = body;
			this.data = data;
		}

		public override string ToString() {
			return "popupType: " + popupType + ", prefabType: " + prefabType + ", title: " + title + ", body: " + body + ", data: " + data;
		}
	}
}
