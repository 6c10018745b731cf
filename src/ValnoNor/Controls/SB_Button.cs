/*
 * Makes a sprite GameObject behave as a button through Unity's OnMouse callbacks. Each press,
 * release, enter and exit swaps between the up, hover and clicked sprites, plays a matching
 * Animator state through an SB_AnimationController, plays an optional sound, and then raises the
 * matching event with its event-name constant. On a draggable button a press also starts a drag,
 * and OnMouseDrag projects the pointer into the world to report how far it has moved. Start
 * creates the animation controller, so handlers that use it need Start to have run. _isPressed,
 * _dragging and _selected together decide whether a release counts and which visuals change.
 */
using ValnoNor.Base;
using ValnoNor.Controllers;
using ValnoNor.Interfaces;
using ValnoNor.Sound;
using ValnoNor.Utils;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ValnoNor.Controls
{
	using Input = UnityEngine.Input;
	public class SB_Button : SB_Base, SB_IAnimatedObject
	{
		public delegate void MouseDownDelegate(SB_Button btn, string eventType);

		public delegate void MouseUpDelegate(SB_Button btn, string eventType);

		public delegate void MouseOverDelegate(SB_Button btn, string eventType);

		public delegate void MouseOutDelegate(SB_Button btn, string eventType);

		public delegate void DragStartDelegate(SB_Button btn, string eventType);

		public delegate void DraggingDelegate(SB_Button btn, string eventType);

		public delegate void DragFinishedDelegate(SB_Button btn, string eventType);

		public delegate void ChangeDelegate(SB_Button btn, string eventType);

		public const string MOUSE_DOWN = "MouseDown";

		public const string MOUSE_UP = "MouseUp";

		public const string MOUSE_OVER = "MouseOver";

		public const string MOUSE_OUT = "MouseOut";

		public const string DRAG_START = "DragStart";

		public const string DRAGGING = "Dragging";

		public const string DRAG_FINISHED = "DragFinished";

		public const string CHANGE = "Change";

		public const string ANIM_IDLE = "Idle";

		public const string ANIM_HOVER = "Hover";

		public const string ANIM_PRESS = "Press";

		public const string ANIM_RELEASE = "Release";

		public Sprite up;

		public Sprite hover;

		public Sprite clicked;

		public Sprite inactive;

		public string upSoundId = string.Empty;

		public string hoverSoundId = string.Empty;

		public string clickedSoundId = string.Empty;

		public bool useMusicChannel;

		public int soundChannel = -1;

		public bool hasRollover = true;

		public bool isDraggable = true;

		public object data;

		private bool _isActive = true;

		private bool _previousActiveState = true;

		private bool _isPressed;

		private bool _selected;

		private Vector3 _startDragVector;

		private Vector3 _currentDragVector;

		private float _distance;

		private float _distanceDragged;

		private bool _dragging;

		private SpriteRenderer _spriteRenderer;

		private string _labelString = string.Empty;

		private SB_TextField _labelTextField;

		private Text _labelText;

		protected SB_AnimationController _animationController;

		/// <summary>
		/// Default Animator states. Start hands this same list to the controller, so editing it
		/// later affects both.
		/// </summary>
		protected List<string> _animationStates = new List<string>(new string[4]
		{
			ANIM_IDLE,
			ANIM_HOVER,
			ANIM_PRESS,
			ANIM_RELEASE
		});

		public SB_AnimationController animationController
		{
			get
			{
				return _animationController;
			}
		}

		public List<string> animationStates
		{
			get
			{
				return _animationStates;
			}
			set
			{
				_animationStates = value;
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
				// The value is stored even before Start has found a label child, and Start then
				// copies it into whichever label component it finds.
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

		public GameObject LabelGameObject
		{
			get
			{
				// Looks for a direct child named exactly "label", the same name Start uses.
				if (base.transform.Find("label"))
				{
					return base.transform.Find("label").gameObject;
				}
				return null;
			}
		}

		public bool isActive
		{
			get
			{
				return _isActive;
			}
			set
			{
				// Records the old state even when the value is unchanged, and OnChange below fires
				// in that case too.
				_previousActiveState = _isActive;
				_isActive = value;
				if (!_isActive)
				{
					ShowSprite(up);
					// Layer 2 is Unity's built-in Ignore Raycast layer, which keeps OnMouse
					// callbacks from reaching an inactive button; reactivating puts it back on
					// layer 0, Default.
					base.gameObject.layer = 2;
				}
				else
				{
					base.gameObject.layer = 0;
					ShowSprite(up);
				}
				OnChange();
			}
		}

		public bool PreviousActiveState
		{
			get
			{
				return _previousActiveState;
			}
		}

		public bool Selected
		{
			get
			{
				return _selected;
			}
			set
			{
				_selected = value;
				// Selecting pins the clicked sprite, and the mouse handlers then leave sprites
				// alone. Deselecting resets the visuals only while a press is held; otherwise the
				// current sprite stays.
				if (_selected)
				{
					ShowSprite(clicked);
				}
				else if (_isPressed)
				{
					ShowSprite(up);
					_isPressed = false;
					_animationController.PlayAnimation(ANIM_RELEASE);
				}
			}
		}

		public bool IsDragging
		{
			get
			{
				return _dragging;
			}
		}

		public float DistanceDragged
		{
			get
			{
				return _distanceDragged;
			}
		}

		public Vector3 StartDragVector
		{
			get
			{
				return _startDragVector;
			}
		}

		public Vector3 CurrentDragVector
		{
			get
			{
				return _currentDragVector;
			}
		}

		public event MouseDownDelegate OnPress;

		public event MouseUpDelegate OnRelease;

		public event MouseOverDelegate OnOver;

		public event MouseOutDelegate OnOut;

		public event DragStartDelegate OnDragStart;

		public event DraggingDelegate OnDragging;

		public event DragFinishedDelegate OnDragFinished;

		public event ChangeDelegate OnChanged;

		protected override void Start()
		{
			base.Start();
			// Only an untagged button is retagged, so a tag set in the editor is kept.
			if (base.tag == "Untagged")
			{
				base.tag = "Button";
			}
			Transform labelTransform = base.transform.Find("label");
			if (labelTransform != null)
			{
				// An SB_TextField label takes priority over a UI Text. A Text is overwritten only
				// when a label string was set, so its authored text survives otherwise.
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
			Animator animator = GetComponent<Animator>();
			// Adding an Animator ensures the controller always has one, but the new Animator has
			// no controller asset, so AnimatorExists reports false for it.
			if (animator == null)
			{
				animator = base.transform.gameObject.AddComponent<Animator>();
			}
			_animationController = new SB_AnimationController(animator, _animationStates);
		}

		private void Awake()
		{
			// Awake runs before Start, so the up sprite shows from the first frame.
			ShowSprite(up);
		}

		public void SetIdle()
		{
			_animationController.PlayAnimation(ANIM_IDLE);
		}

		protected virtual void ShowSprite(Sprite spr)
		{
			// A null sprite leaves the current image showing, so an unassigned hover or clicked
			// sprite just keeps the previous one. The SpriteRenderer is fetched on every call and
			// must exist on this GameObject.
			if (!(spr == null))
			{
				_spriteRenderer = base.gameObject.GetComponent<SpriteRenderer>();
				_spriteRenderer.sprite = spr;
			}
		}

		private void PlaySound(string soundId)
		{
			// An empty id means no sound.
			if (!(soundId == string.Empty))
			{
				// With useMusicChannel the id goes to PlayMusic and soundChannel is ignored;
				// otherwise soundChannel, -1 by default, is passed to PlaySound.
				if (useMusicChannel)
				{
					SB_SoundManager.instance.PlayMusic(soundId, 1f, true);
				}
				else
				{
					SB_SoundManager.instance.PlaySound(soundId, 1f, soundChannel);
				}
			}
		}

		/// <summary>
		/// Only clears the flag: no DragFinished event is raised, and a later OnMouseUp still
		/// counts if the button is pressed.
		/// </summary>
		public void StopDrag()
		{
			_dragging = false;
		}

		private void OnMouseDrag()
		{
			if (isDraggable && _dragging)
			{
				// Reuses the distance captured on press, so both points lie at the same depth. For
				// example, a button 10 units from the camera yields points 10 units along each
				// mouse ray, and DistanceDragged is measured between them.
				_currentDragVector = GetCurrentDragPoint(_distance);
				_distanceDragged = SB_Utils.GetDistance(_startDragVector, _currentDragVector);
				if (this.OnDragging != null)
				{
					this.OnDragging(this, DRAGGING);
				}
			}
		}

		private Vector3 GetCurrentDragPoint(float distance)
		{
			// Needs a camera tagged MainCamera, because Camera.main is null without one.
			return Camera.main.ScreenPointToRay(Input.mousePosition).GetPoint(distance);
		}

		/// <summary>
		/// Replays the real press path, with all its checks and events, as if the mouse had gone
		/// down on this button.
		/// </summary>
		public void SetMouseDown()
		{
			OnMouseDown();
		}

		public void SetMouseUp()
		{
			OnMouseUp();
		}

		private void OnMouseDown()
		{
			if (isActive)
			{
				// A selected button keeps its clicked sprite and plays no press animation or
				// sound, but it still records the press, starts a drag and raises OnPress.
				if (!_selected)
				{
					ShowSprite(clicked);
					_animationController.PlayAnimation(ANIM_PRESS);
					PlaySound(clickedSoundId);
				}
				_isPressed = true;
				// Every press on a draggable button starts a drag, so OnDragStart also fires for
				// plain clicks. The !_dragging check stops a second press from resetting the start
				// point.
				if (isDraggable && !_dragging)
				{
					_distance = Vector3.Distance(base.transform.position, Camera.main.transform.position);
					_startDragVector = GetCurrentDragPoint(_distance);
					_dragging = true;
					if (this.OnDragStart != null)
					{
						this.OnDragStart(this, DRAG_START);
					}
				}
				if (this.OnPress != null)
				{
					this.OnPress(this, MOUSE_DOWN);
				}
			}
		}

		/// <summary>
		/// Ignored unless a press was recorded here or a drag is running, so leaving the button
		/// while held (which clears _isPressed) cancels the release of a button that is not dragged.
		/// </summary>
		private void OnMouseUp()
		{
			if (isActive && (_isPressed || _dragging))
			{
				if (!_selected)
				{
					// On release the button shows the hover sprite rather than the up sprite.
					ShowSprite(hover);
					_animationController.PlayAnimation(ANIM_RELEASE);
					PlaySound(upSoundId);
				}
				_isPressed = false;
				// DragFinished fires before OnRelease, so release handlers already see IsDragging
				// as false.
				if (isDraggable && _dragging)
				{
					_dragging = false;
					if (this.OnDragFinished != null)
					{
						this.OnDragFinished(this, DRAG_FINISHED);
					}
				}
				if (this.OnRelease != null)
				{
					this.OnRelease(this, MOUSE_UP);
				}
			}
		}

		private void OnMouseEnter()
		{
			// The rollover visuals need the button to be active, rollover-enabled and not
			// selected, while OnOver needs only the first two.
			if (isActive && hasRollover && !_selected)
			{
				ShowSprite(hover);
				if (_animationController != null)
				{
					_animationController.PlayAnimation(ANIM_HOVER);
				}
				PlaySound(hoverSoundId);
			}
			if (isActive && hasRollover && this.OnOver != null)
			{
				this.OnOver(this, MOUSE_OVER);
			}
		}

		private void OnMouseExit()
		{
			if (isActive && hasRollover && !_selected)
			{
				ShowSprite(up);
				// Leaving while held plays Hover rather than Idle and drops the press.
				if (_isPressed)
				{
					_animationController.PlayAnimation(ANIM_HOVER);
					_isPressed = false;
				}
				else
				{
					_animationController.PlayAnimation(ANIM_IDLE);
				}
			}
			if (isActive && hasRollover && this.OnOut != null)
			{
				this.OnOut(this, MOUSE_OUT);
			}
		}

		private void OnChange()
		{
			if (this.OnChanged != null)
			{
				this.OnChanged(this, CHANGE);
			}
		}

		/// <summary>
		/// Forwards to the controller, so it only works after Start has run.
		/// </summary>
		public void PlayAnimation(string stateName, int layerIndex = -1)
		{
			_animationController.PlayAnimation(stateName, layerIndex);
		}

		protected virtual void OnDestroy()
		{
			up = null;
			hover = null;
			clicked = null;
			inactive = null;
			this.OnPress = null;
			this.OnRelease = null;
			this.OnOver = null;
			this.OnOut = null;
			this.OnChanged = null;
			if (_spriteRenderer != null)
			{
				Object.Destroy(_spriteRenderer);
				_spriteRenderer = null;
			}
			if (_animationController)
			{
				Object.Destroy(_animationController);
			}
			_animationController = null;
			// Empties the list shared with the animation controller before dropping the reference.
			_animationStates.Clear();
			_animationStates = null;
		}
	}
}
