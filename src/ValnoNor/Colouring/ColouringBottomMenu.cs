using UnityEngine;
using ValnoNor.Controls;

namespace ValnoNor.Colouring
{
	/// <summary>
	/// Button bar of the colouring scene (at ColouringBottomMenu). The Game group holds undo,
	/// colour picker, help and done; the End group holds save to gallery, my creations and back.
	/// SetState shows the group of the scene's state; each release calls the scene's action.
	/// </summary>
	public class ColouringBottomMenu : MonoBehaviour
	{
		private ColouringScene _colouringScene;

		public ColouringScene ColouringScene
		{
			get { return _colouringScene; }
			set { _colouringScene = value; }
		}

		private SB_Button[] Buttons
		{
			get { return GetComponentsInChildren<SB_Button>(true); }
		}

		private void Start()
		{
			foreach (SB_Button btn in Buttons)
			{
				btn.OnRelease += HandleButtonReleased;
			}
		}

		public void SetState(int state)
		{
			transform.Find("Game").gameObject.SetActive(state == ColouringScene.STATE_GAME);
			transform.Find("End").gameObject.SetActive(state == ColouringScene.STATE_END);
		}

		public void Enable(bool val)
		{
			foreach (SB_Button btn in Buttons)
			{
				btn.isActive = val;
			}
		}

		/// <summary>
		/// Clears the picker button's selection once a colour has been chosen.
		/// </summary>
		public void DeselectAll()
		{
			foreach (SB_Button btn in Buttons)
			{
				btn.Selected = false;
			}
		}

		private void HandleButtonReleased(SB_Button btn, string eventType)
		{
			if (_colouringScene.CurrentPopup != null)
			{
				return;
			}
			switch (btn.name)
			{
			case "undo_btn":
				_colouringScene.Undo();
				break;
			case "picker_btn":
				btn.Selected = true;
				_colouringScene.SetColourPickerState();
				break;
			case "help_btn":
				_colouringScene.ShowHelp();
				break;
			case "done_btn":
				_colouringScene.ShowEnd();
				break;
			case "save_btn":
				_colouringScene.StartSaveImage();
				break;
			case "creations_btn":
				_colouringScene.LoadMyDrawingsScene();
				break;
			case "back_btn":
				_colouringScene.ShowGame();
				break;
			}
		}
	}
}
