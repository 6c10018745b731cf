/*
 * Plays a sequence of splash slides on mouse release and then loads the Title scene with a config
 * flag named first set to true.
 */
using UnityEngine;
using System.Collections.Generic;
using ValnoNor.Base;
using ValnoNor.Data;
using ValnoNor.Scenes;

namespace ValnoNor.Scenes {
	using Input = UnityEngine.Input;
	public class SB_SplashScene : SB_BaseScene {
        private int _currentSlide;
		//--------------------------------------------------
		// INITIALISATION
		//--------------------------------------------------
	    protected override void Start()  {
            _animationStates = new List<string>{"Intro","Outro","Slide1","Slide2"};
            base.Start();
			_animationController.PlayAnimation("Slide1", -1);
		}

        protected override void Update(){
            base.Update();
            if (Input.GetMouseButtonUp(0)){
                ShowNextSlide();
            }
        }

        public void ShowNextSlide(){
            _currentSlide++;
            // _currentSlide starts at 0 while Start already plays Slide1, so releases 1 to 3 play
            // Slide1, Slide2 and Slide3, and the fourth loads Title.
            if (_currentSlide>3){
                KeyValueObject sceneConfig = new KeyValueObject();
                sceneConfig.SetKeyValue("first",true);
                LoadScene("Title", sceneConfig, true);
            }
            else{
                _animationController.PlayAnimation("Slide"+_currentSlide, -1);
            }
        }

	}
}
