/*
 * Runs a paged help screen that shows one help prefab at a time with previous and next buttons.
 * Each row of HELP_PREFABS pairs a title key with a Resources path. CreateHelpPrefab sets the
 * title from the config copy, destroys the current prefab and instantiates the row's prefab under
 * help_holder. The index wraps in both directions, and Init shows the first row.
 */
using UnityEngine;
using System.Collections.Generic;
using ValnoNor.Base;
using ValnoNor.Controls;
using ValnoNor.Games.Common;
using ValnoNor.Utils;

namespace ValnoNor.Scenes {
    public class SB_HelpScene : SB_BaseScene {
        /// <summary>
        /// Six rows; column 0 is appended to "title_" to look up the title, and column 1 is the
        /// path passed to Resources.Load.
        /// </summary>
        public static string[,] HELP_PREFABS = new string[6,2];

        private GameObject _currentHelp;
        /// <summary>
        /// Starts at -1 so the first ShowNextHelp from Init lands on row 0.
        /// </summary>
        private int _helpIndex = -1;
        private SB_TextField _titleText;

        protected override void Start() {
            base.Start();

            _uiControls.ShowButtons(new List<string>{"ui_back_btn"});

            _titleText = transform.Find("text/title").GetComponent<SB_TextField>();

            // set random bugbie image
            int randomBugbieIndex = 1 + Random.Range(0,7);
            tk2dBaseSprite bugbies = transform.Find("bugbies").GetComponent<tk2dBaseSprite>();
            bugbies.SetSprite("bugbies_0"+randomBugbieIndex);
        }

        protected override void Init() {
            ShowNextHelp();
        }

        private void ShowNextHelp() {
            _helpIndex++;
            // Wraps forward: next from row 5 goes to row 0; ShowPreviousHelp wraps row 0 to row 5.
            if (_helpIndex >= HELP_PREFABS.GetLength(0)) {
                _helpIndex = 0;
            }
            CreateHelpPrefab();
        }

        private void ShowPreviousHelp() {
            _helpIndex--;
            if (_helpIndex < 0) {
                _helpIndex = (HELP_PREFABS.GetLength(0) - 1);
            }
            CreateHelpPrefab();
        }

        private void CreateHelpPrefab() {
            string titleKey = HELP_PREFABS[_helpIndex, 0];
            string helpPath = HELP_PREFABS[_helpIndex, 1];
            _titleText.text = SB_Utils.GetNodeValueFromConfigXML("config/copy/help/text", "title_"+titleKey, "id");

            GameObject helpHolder = transform.Find("help_holder").gameObject;

            // The previous prefab is removed first so only one help page is under help_holder.
            if (_currentHelp!=null) {
                Object.Destroy(_currentHelp);
                _currentHelp = null;
            }

            GameObject template = (GameObject)Resources.Load(helpPath, typeof(GameObject));
            _currentHelp =(GameObject)Object.Instantiate(template, helpHolder.transform.position, Quaternion.identity);

            _currentHelp.transform.parent = helpHolder.transform; 
            _currentHelp.transform.localScale = helpHolder.transform.localScale; 
            
            // Hides the prefab's own backdrop and close button; leaving the screen is done with
            // the scene's back button.
            _currentHelp.transform.Find("bg_trans_60pc").gameObject.SetActive(false);

           _currentHelp.transform.Find("panel/close_btn").gameObject.SetActive(false);

            Help help = _currentHelp.GetComponent<Help>();
            help.skipIntro = true;
        }

        protected override void OnBtnHandler(SB_Button btn, string eventType) {
            base.OnBtnHandler(btn, eventType);

            if (eventType == "MouseUp") {
                PlayButtonPressSound();
                switch (btn.name) {
                    case "prev_btn":
                        ShowPreviousHelp();
                        break;
                    case "next_btn":
                        ShowNextHelp();
                        break;
                }
            }
        }

        protected override void OnDestroy() {
            _currentHelp = null;
            _titleText = null;

            base.OnDestroy();
        }
    }
}
