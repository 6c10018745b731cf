/*
 * A two-sided toggle that checks for left-button releases in Update and hit-tests the world-space
 * pointer against the BoxCollider2D on the "Toggle/On" and "Toggle/Off" children. A hit sets
 * toggle to true or false, which raises OnToggleChange and then shows the matching child sprite. A
 * "label" child is filled the same way as on SB_Button.
 */
using ValnoNor.Utils;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ValnoNor.Controls
{
	using Input = UnityEngine.Input;
	public class SB_ToggleButton : MonoBehaviour
	{
		private bool _enabled = true;

		private bool _toggleState;

		private string _labelString = string.Empty;

		private SB_TextField _labelTextField;

		private Text _labelText;

		public Action<bool> OnToggleChange;

		/// <summary>
		/// Hides Behaviour.enabled, so through an SB_ToggleButton reference it only gates click
		/// handling in Update and does not disable the component.
		/// </summary>
		public bool enabled
		{
			get
			{
				return _enabled;
			}
			set
			{
				_enabled = value;
			}
		}

		public bool toggle
		{
			get
			{
				return _toggleState;
			}
			set
			{
				// OnToggleChange fires and the sprites refresh even when the value is unchanged;
				// for example, clicking On while already on reports true again.
				if (_toggleState != value)
				{
					_toggleState = value;
				}
				if (OnToggleChange != null)
				{
					OnToggleChange(_toggleState);
				}
				SetToggleState(_toggleState);
			}
		}

		public string label
		{
			get
			{
				return _labelString;
			}
			set
			{
				_labelString = SB_Utils.SanitizeString(value);
				if (_labelTextField != null)
				{
					_labelTextField.defaultText = _labelString;
					_labelTextField.text = _labelString;
				}
				else if (_labelText != null)
				{
					_labelText.text = _labelString;
				}
			}
		}

		private void Start()
		{
			Transform labelTransform = base.transform.Find("label");
			if (labelTransform != null)
			{
				if (labelTransform.GetComponent<SB_TextField>() != null)
				{
					_labelTextField = labelTransform.GetComponent<SB_TextField>();
					_labelTextField.defaultText = _labelString;
					_labelTextField.text = _labelString;
				}
				else if (labelTransform.GetComponent<Text>() != null)
				{
					_labelText = labelTransform.GetComponent<Text>();
					if (_labelString.Length > 0)
					{
						_labelText.text = _labelString;
					}
				}
			}
		}

		public void SetToggleState(bool isOn)
		{
			// Needs the children "Toggle/On/Sprite" and "Toggle/Off/Sprite"; afterwards exactly
			// one of the two is active.
			base.transform.Find("Toggle/On/Sprite").gameObject.SetActive(isOn);
			base.transform.Find("Toggle/Off/Sprite").gameObject.SetActive(!isOn);
		}

		private void Update()
		{
			// Acts only on the frame in which mouse button 0 is released.
			if (!_enabled || !Input.GetMouseButtonUp(0))
			{
				return;
			}
			// Only the x and y of the world point are tested. On is checked first, so a point
			// inside both colliders turns the toggle on, and a release outside both leaves the
			// state unchanged.
			Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			BoxCollider2D onCollider = base.transform.Find("Toggle/On").GetComponent<BoxCollider2D>();
			BoxCollider2D offCollider = base.transform.Find("Toggle/Off").GetComponent<BoxCollider2D>();
			if (onCollider.OverlapPoint(new Vector2(mouseWorldPos.x, mouseWorldPos.y)))
			{
				toggle = true;
			}
			else if (offCollider.OverlapPoint(new Vector2(mouseWorldPos.x, mouseWorldPos.y)))
			{
				toggle = false;
			}
		}

		protected virtual void OnDestroy()
		{
		}
	}
}
