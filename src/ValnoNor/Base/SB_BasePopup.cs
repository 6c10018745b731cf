/*
 * Base popup view that fills its title and body text from an SB_PopupVO, closes on its close
 * button, blurs the game camera while open and reports its lifecycle through four events. Start
 * raises OnPopupStarted and turns blur on, and IntroComplete raises OnPopupOpen. Close raises
 * OnOptionChosen and then plays the outro, and OutroComplete turns blur off and raises
 * OnPopupClosed. Names built from the scene are sent to SB_Flurry for popup and button events.
 */
using UnityEngine;
using ValnoNor.Utils;
using ValnoNor.Popups;

namespace ValnoNor.Base {
    public class SB_BasePopup : SB_BaseView {
        public delegate void PopupStartedDelegate(SB_BasePopup popup, string eventType);
        public event PopupStartedDelegate OnPopupStarted;
        public const string POPUP_STARTED = "popupStarted";

        public delegate void PopupOpenDelegate(SB_BasePopup popup, string eventType);
        public event PopupOpenDelegate OnPopupOpen;
        public const string POPUP_OPEN = "popupOpen";

        public delegate void PopupClosedDelegate(SB_BasePopup popup, string eventType);
        public event PopupClosedDelegate OnPopupClosed;
        public const string POPUP_CLOSED = "popupClosed";

        public delegate void OptionChosenDelegate(SB_BasePopup popup, string eventType);
        public event OptionChosenDelegate OnOptionChosen;
        public const string				OPTION_CLOSE = "optionClose";

        protected SB_TextField _titleText;
        protected SB_TextField _bodyText;
        protected UnityEngine.UI.Text _titleTextText;
        protected UnityEngine.UI.Text _bodyTextText;



        /// <summary>
        /// Must be set before Init runs, or the text components keep their current text.
        /// </summary>
        public SB_PopupVO vo;

        protected override void Start() {
            _animationStates = new System.Collections.Generic.List<string>(new string[] { "Intro", "Outro" });
            base.Start();



            if (OnPopupStarted != null) {
                OnPopupStarted(this, POPUP_STARTED);
            }

            // Blur stays on until PopupClosed turns it off at the end of the outro.
            Cam.SB_GameCamera.ApplyBlur(true);
        }

        public virtual string GetSceneTrackingName() {
            return Application.loadedLevelName;
        }

        /// <summary>
        /// With scene 'Menu', eventName 'shown' logs 'Menu_shown', and btnName 'play' in
        /// LogButtonEvent logs 'Menu_btn_play'.
        /// </summary>
        public virtual void LogPopupEvent(string eventName) {
            SB_Flurry.logEvent(GetSceneTrackingName() + "_" + eventName, false);
        }

        public virtual void LogButtonEvent(string btnName) {
            SB_Flurry.logEvent(GetSceneTrackingName() + "_btn_" + btnName, false);
        }

        protected override void Init() {
            base.Init();

            // Each node may carry an SB_TextField, a UI Text or both; every one found is kept for
            // SetText and, when vo is set, filled with sanitized text.
            Transform title = transform.Find("panel/text/title");
            Transform bodyText = transform.Find("panel/text/body");

            if (title != null) {
                _titleText = title.GetComponent<SB_TextField>();
                if (vo != null && _titleText != null) {
                    _titleText.text = SB_Utils.SanitizeString(vo.title);
                }


                _titleTextText = title.GetComponent<UnityEngine.UI.Text>();
                if (vo != null && _titleTextText != null) {
                    _titleTextText.text = SB_Utils.SanitizeString(vo.title);
                }
            }

            if (bodyText != null) {
                _bodyText = bodyText.GetComponent<SB_TextField>();
                if (vo != null && _bodyText != null) {
                    _bodyText.text = SB_Utils.SanitizeString(vo.body);
                }

                _bodyTextText = bodyText.GetComponent<UnityEngine.UI.Text>();
                if (vo != null && _bodyTextText != null) {
                    _bodyTextText.text = SB_Utils.SanitizeString(vo.body);
                }
            }

        }

        /// <summary>
        /// Writes only to components that Init found, so before Init it has no effect.
        /// </summary>
        public void SetText(string title, string body) {
            title = SB_Utils.SanitizeString(title);
            body = SB_Utils.SanitizeString(body);

            if (_titleText != null) {
                _titleText.text = title;
            }

            if (_titleTextText != null) {
                _titleTextText.text = title;
            }

            if (_bodyText != null) {
                _bodyText.text = body;
            }

            if (_bodyTextText != null) {
                _bodyTextText.text = body;
            }
        }

        protected override void OnBtnHandler(Controls.SB_Button btn, string eventType) {
            base.OnBtnHandler(btn, eventType);

            // Only a MouseUp on a button named 'close_btn' closes; other buttons and events are
            // left to the base class and subclasses.
            switch (eventType) {
                case "MouseUp":
                    switch (btn.name) {
                        case "close_btn":
                            Close();
                            break;
                    }
                    break;
            }
        }

        public virtual void Close() {
            // Listeners get OPTION_CLOSE before the outro starts; OnPopupClosed follows only when
            // OutroComplete is called.
            OptionChosen(OPTION_CLOSE);
            PlayOutro("Outro");
        }

        protected void OptionChosen(string optionName) {
            if (OnOptionChosen != null) {
                OnOptionChosen(this, optionName);
            }
        }

        public override void IntroComplete() {
            // OnPopupOpen is raised before the base completion work.
            PopupOpen();
            base.IntroComplete();
        }

        public override void OutroComplete() {
            log("OutroComplete");
            // PopupClosed turns blur off and notifies listeners before base.OutroComplete runs.
            PopupClosed();
            base.OutroComplete();
        }

        private void PopupOpen() {
            if (OnPopupOpen != null) {
                OnPopupOpen(this, POPUP_OPEN);
            }
        }

        private void PopupClosed() {
            Cam.SB_GameCamera.ApplyBlur(false);
            log("PopupClosed");
            if (OnPopupClosed != null) {
                OnPopupClosed(this, POPUP_CLOSED);
            }
        }

        protected override void OnDestroy() {
            base.OnDestroy();

            _titleText = null;
            _bodyText = null;
            _titleTextText = null;
            _bodyTextText = null;

            // Clearing the events drops the references to listeners, so they are neither held nor
            // called after destruction.
            OnPopupStarted = null;
            OnPopupOpen = null;
            OnPopupClosed = null;
            OnOptionChosen = null;
        }
    }
}
