using UnityEngine;
using System.Collections.Generic;
using ValnoNor.Controllers;
using ValnoNor.Controls;
using ValnoNor.Sound;

namespace ValnoNor.Base {
	/// <summary>
	/// Base of scenes, popups and panels: passes the presses and releases of the view's SB_Buttons
	/// to OnBtnHandler, plays the intro and outro through the Animator and reports each state.
	/// Start runs once; Init and then the intro follow on the first Update (inside another view, once
	/// that view is ready), and UpdateReady runs each frame once the intro is complete.
	/// </summary>
	public class SB_BaseView : SB_Base {
		public delegate void ButtonDelegate(SB_BaseView view, SB_Button btn, string eventType);
		public event ButtonDelegate OnButton;

		public delegate void StateChangedDelegate(SB_BaseView view, string state);
		public event StateChangedDelegate OnStateChanged;

		public const string STATE_PAUSED			= "statePaused";
		public const string STATE_INTRO_COMPLETE	= "stateIntroComplete";
		public const string STATE_OUTRO_COMPLETE	= "stateOutroComplete";

		public const string BUTTON_PRESS_SOUND		= "Audio/SFX/UI/SndButtonPress";

		protected List<string> _animationStates;
		protected SB_AnimationController _animationController;
		protected List<SB_Button> _buttons			= new List<SB_Button>();
		protected string _state						= string.Empty;

		private string _stateBeforePause			= string.Empty;
		private bool _initDone;
		private bool _ready;

		/// <summary>
		/// Unlike SB_Base, Start is left to the engine's own call, so it runs once and after the
		/// view's maker has set it up (a popup's vo, DifficultySelect.LockButtons).
		/// </summary>
		protected override void Awake() {
			_gameObjectLayer = gameObject.layer;
		}

		/// <summary>
		/// Subclasses set _animationStates before this runs. Buttons of inactive children are
		/// included, as pages and confirm panels are shown later.
		/// </summary>
		protected override void Start() {
			base.Start();

			Animator animator = GetComponent<Animator>();
			if(animator == null) {
				animator = gameObject.AddComponent<Animator>();
			}
			_animationController	= new SB_AnimationController(animator, _animationStates);
			_buttons				= new List<SB_Button>(GetComponentsInChildren<SB_Button>(true));

			AddDelegates();
		}

		protected virtual void Update() {
			if(!_initDone) {
				if(!HolderReady()) {
					return;
				}
				_initDone = true;
				Init();
				PlayIntro();
			} else if(_ready && _state != STATE_PAUSED) {
				UpdateReady();
			}
		}

		/// <summary>
		/// A view inside another (a padlock in DifficultySelect) waits for its holder's intro, so the
		/// holder has subscribed to it before it reports its own states.
		/// </summary>
		private bool HolderReady() {
			for(Transform t = transform.parent; t != null; t = t.parent) {
				SB_BaseView holder = t.GetComponent<SB_BaseView>();
				if(holder != null) {
					return holder._ready;
				}
			}
			return true;
		}

		protected virtual void Init() {
			log("Init");
		}

		/// <summary>
		/// Each frame once the intro is complete, unless paused. The base view has nothing to do
		/// then; subclasses poll here.
		/// </summary>
		protected virtual void UpdateReady() {
		}

		/// <summary>
		/// Plays "Intro" where the controller can; its Animator then calls IntroComplete at the end.
		/// </summary>
		protected virtual void PlayIntro() {
			if(_animationController.CanPlayAnimation("Intro")) {
				_animationController.PlayAnimation("Intro");
			} else {
				IntroComplete();
			}
		}

		public virtual void IntroComplete() {
			_ready = true;
			SetState(STATE_INTRO_COMPLETE);
		}

		/// <summary>
		/// Plays the outro where the controller can (its Animator then calls OutroComplete at the
		/// end), else completes it at once.
		/// </summary>
		public void PlayOutro(string stateName) {
			if(_animationController != null && _animationController.CanPlayAnimation(stateName)) {
				_animationController.PlayAnimation(stateName);
			} else {
				OutroComplete();
			}
		}

		public virtual void OutroComplete() {
			SetState(STATE_OUTRO_COMPLETE);
		}

		protected void SetState(string state) {
			_state = state;
			if(OnStateChanged != null) {
				OnStateChanged(this, state);
			}
		}

		public string State() {
			return _state;
		}

		public virtual void ButtonsEnabled(bool val) {
			foreach(SB_Button btn in _buttons) {
				if(btn != null) {
					btn.isActive = val;
				}
			}
		}

		/// <summary>
		/// Pausing twice keeps the state from before the first pause, which unpausing restores.
		/// </summary>
		public virtual void Pause(bool val) {
			if(val && _state != STATE_PAUSED) {
				_stateBeforePause = _state;
				SetState(STATE_PAUSED);
			} else if(!val && _state == STATE_PAUSED) {
				SetState(_stateBeforePause);
			}
			if(_animationController != null) {
				_animationController.Pause(val);
			}
		}

		protected virtual void AddDelegates() {
			foreach(SB_Button btn in _buttons) {
				btn.OnPress		+= OnBtnHandler;
				btn.OnRelease	+= OnBtnHandler;
			}
		}

		protected virtual void RemoveDelegates() {
			foreach(SB_Button btn in _buttons) {
				btn.OnPress		-= OnBtnHandler;
				btn.OnRelease	-= OnBtnHandler;
			}
		}

		protected virtual void OnBtnHandler(SB_Button btn, string eventType) {
			if(OnButton != null) {
				OnButton(this, btn, eventType);
			}
		}

		protected void PlayButtonPressSound() {
			SB_SoundManager.instance.PlaySound(BUTTON_PRESS_SOUND, 1f);
		}

		protected void OpenExternalLink(string url) {
			log("OpenExternalLink " + url);
			Application.OpenURL(url);
		}

		protected virtual void OnDestroy() {
			RemoveDelegates();
			_buttons.Clear();
			if(_animationController != null) {
				Destroy(_animationController);
				_animationController = null;
			}
			OnButton		= null;
			OnStateChanged	= null;
		}
	}
}
