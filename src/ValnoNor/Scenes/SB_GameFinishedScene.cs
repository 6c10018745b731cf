/*
 * Runs the end-of-game screen. Start reads "showScoreCount" and "score" from the scene config and
 * picks the first enabled, uncollected sticker. It collects that sticker at once and scales its
 * sprite to fit inside the star graphic. IntroComplete switches to the score-count state, reveals
 * the sticker and queues one of two narrator lines. Update then ticks the displayed score toward
 * the final score and replays an idle prompt whenever no button is released for a while. Button
 * releases lead to the title menu or the next game in SB_Globals.GAME_ORDER.
 */
using System;
using UnityEngine;
using ValnoNor.Controls;
using ValnoNor.Scenes;
using ValnoNor.Stickers;
using ValnoNor.Sound;
using ValnoNor.User;
using ValnoNor.Utils;
using System.Collections.Generic;
using ValnoNor.Base;

namespace ValnoNor.Scenes {
public class SB_GameFinishedScene : SB_GameScene {

	public const string STATE_SCORE_COUNT = "stateScoreCount";
	
	protected bool _showScoreCount = true;
	protected int _score = 0;
	/// <summary>
	/// _scoreCount is the running displayed score as a float, and _scoreInt is its truncated
	/// integer form.
	/// </summary>
	protected float _scoreCount = 0f;
	protected int _scoreInt = 0;
	protected int _stickerId = -1;
	protected tk2dSprite _stickerSprite;
	protected GameObject _stickerHolder;
	protected StickerDataVO _stickerDataVO;
	
	/// <summary>
	/// Together with updateInterval, these make the count take about _scoreDisplaySecs seconds in
	/// steps of _scoreIncrementAmount.
	/// </summary>
	protected int _scoreDisplaySecs = 2;
	protected float _scoreIncrementAmount = 1f;
	
	
	float updateInterval = 0.2F;
		
	private float accum   = 0; // FPS accumulated over the interval
	private int frames  = 0; // Frames drawn over the interval
	private float timeleft;
	
	/// <summary>
	/// The first idle prompt comes after 7 seconds. resetIdle then restores _idleMax, so later
	/// prompts come every 14 seconds without a button release.
	/// </summary>
	protected float _idleCounter = 7;
	protected float _idleMax = 14;
	
	public SB_GameFinishedScene ()
	{

	}
	
	protected override void Start () 
	{
		_addSceneToHistory = false;
		_isGameEndScreen = true;
		base.Start ();
		
		if(SB_BaseScene.SCENE_CONFIG_OBJECT != null)
		{
			// Each config value is checked for null before its unboxing cast, so a missing key
			// keeps the default.
			if(SB_BaseScene.SCENE_CONFIG_OBJECT.GetValue("showScoreCount") != null && (bool)SB_BaseScene.SCENE_CONFIG_OBJECT.GetValue("showScoreCount") == false)
				_showScoreCount = false;
			if(SB_BaseScene.SCENE_CONFIG_OBJECT.GetValue("score") != null)
				_score = (int)SB_BaseScene.SCENE_CONFIG_OBJECT.GetValue("score");
		}
		
		_stickerId = GetNextSticker();
		
		_stickerHolder = transform.Find("Panel/StickerHolder").gameObject;
		if(_stickerHolder != null)
		{
			_stickerHolder.SetActive(false);
			if(_stickerId > -1)
			{
				tk2dSprite starSprite = _stickerHolder.transform.Find("star").gameObject.GetComponent<tk2dSprite>();
				_stickerSprite = _stickerHolder.transform.Find("sticker").gameObject.GetComponent<tk2dSprite>();
				StickerManager stickerManager = StickerManager.instance;
				_stickerDataVO = stickerManager.GetSticker(_stickerId);
				if(_stickerDataVO.enabled)
				{
					stickerManager.CollectSticker(_stickerId);
					_stickerSprite.SetSprite(_stickerDataVO.name);
					// The star bounds are cut to 70% to give the target area, and SB_Utils.Resize
					// derives the sticker scale from that area. The scale is applied only when x
					// is at most 1, so a scale that would enlarge the sprite is ignored.
					Vector2 nativeBounds = _stickerSprite.GetUntrimmedBounds().size;
					Vector2 scaledStarBounds = starSprite.GetUntrimmedBounds().size;
					scaledStarBounds.x *= 0.7f;
					scaledStarBounds.y *= 0.7f;
					Vector2 stickerScale = SB_Utils.Resize(nativeBounds, scaledStarBounds);
					if(stickerScale.x <= 1f)
						_stickerSprite.transform.localScale = stickerScale;
				}
			}
		}
		
		_animationStates = new List<string>(new string[]{"Intro", "Outro"});
				
		_uiControls.ShowButtons(new List<string>(new string[]{"ui_menu_btn", "ui_pause_btn"}));
	}
	
	protected void resetIdle()
	{
		_idleCounter = _idleMax;
	}
	
	private int GetNextSticker()
	{
		StickerManager stickerManager = StickerManager.instance;
		char[] delimiters = { ',' };
		// The profile stores the IDs as comma-separated text, for example "3,7" becomes ["3","7"].
		// The loop returns the first enabled ID in _stickerIDs order that is not in this list, or
		// -1 when none is left.
		string[] myCollectedStickers = SB_UserProfileManager.instance.CurrentProfile.collectedStickers.Split(delimiters);
		
		for(int i=0; i<_stickerIDs.Length; i++)
		{
			int stickerID = _stickerIDs[i];
			StickerDataVO sticker = stickerManager.GetSticker(stickerID);
			if(sticker.enabled)
			{
				bool found = false;
				for(int j=0; j<myCollectedStickers.Length; j++)
				{
					int collectedStickerID = int.Parse(myCollectedStickers[j]);
					if(collectedStickerID == stickerID)
					{
						found = true;
						break;
					}
				}
				
				if(!found)
					return stickerID;
			}
		}
		
		return -1;
	}
	
	public override void IntroComplete()
	{
		base.IntroComplete();
		SetState(STATE_SCORE_COUNT);
		
		// _stickerSprite is assigned only when a sticker ID was found, so _stickerDataVO is set
		// whenever this test reaches its second part.
		if(_stickerSprite != null && _stickerDataVO.enabled)
		{
			_stickerHolder.SetActive(true);
			_stickerHolder.GetComponent<Animator>().Play("Intro");
			// Range(0, 2) on ints returns 0 or 1, so randomVO is 1 or 2 with equal odds, and each
			// value picks one line.
			int randomVO = 1 + UnityEngine.Random.Range(0, 2);
			if(randomVO == 1)
				SB_SoundManager.instance.PlayVoiceQueued("Localised/VO/Narrator/vo_gen_sticker", 1f);
			if(randomVO == 2)
				SB_SoundManager.instance.PlayVoiceQueued("Localised/VO/Narrator/vo_gen_wonbuilder", 1f);
		}
	}
	
	protected override void Init()
	{
		if(_showScoreCount)
		{
			// The score is split into equal steps over the display time. For example, a score of
			// 100 over 2 s / 0.2 s = 10 steps gives 10 per step.
			_scoreIncrementAmount = (float)_score / ((float)_scoreDisplaySecs / updateInterval);
			timeleft = updateInterval;
		}
	}
	
	protected override void OnBtnHandler(SB_Button btn, string eventType)
	{
		base.OnBtnHandler(btn, eventType);
		
		// Only MouseUp events act here, and each one restarts the idle timer.
		if(eventType == "MouseUp"){
			resetIdle();
			
			switch(btn.name)
			{
				//MENU BTN
			case "menu_btn":
				LogButtonEvent("menu");
				PlayOutroAndLoad("TitleMenu", "Outro");
				break;
				
				//PLAY AGAIN BTN
			case "playagain_btn":
				LogButtonEvent("playagain");
				// Play-again only logs the event and loads no scene here.
				break;
				
				//NEXT GAME BTN
			case "nextgame_btn":
				LogButtonEvent("nextgame");
				PlayOutroAndLoad(GetNextGame(), "Outro");
				break;
			}
		}
	}
	
	/// <summary>
	/// Takes the loaded level name up to "Game", or all but its last character when "Game" is
	/// absent. It finds the first GAME_ORDER entry containing that text and returns the entry after
	/// it. For example, "PaintGameEnd" gives "Paint", and a match at index 1 returns GAME_ORDER[2].
	/// The last entry is never searched, and no match returns the current level name.
	/// </summary>
	string GetNextGame()
	{
		int startPos = 0;
		int pos = Application.loadedLevelName.IndexOf("Game");
		if(pos < 0)
			pos = Application.loadedLevelName.Length-1;
		for(int i=0; i < SB_Globals.GAME_ORDER.Length-1; i++)
        {
			string sceneName = Application.loadedLevelName.Substring(startPos, pos);
            if(SB_Globals.GAME_ORDER[i].IndexOf(sceneName) > -1)
                return SB_Globals.GAME_ORDER[i+1];
		}
			
		return Application.loadedLevelName;
	}
	
	protected virtual void PlayIdle()
	{
		SB_SoundManager.instance.PlayVoiceQueued("Localised/VO/Narrator/vo_gen_donow", 1f);
		resetIdle();
	}
	
	protected override void Update(){
		base.Update();
		

		// PlayIdle resets the counter, so the prompt repeats every _idleMax seconds.
		_idleCounter -= Time.deltaTime;
		if(_idleCounter <= 0)
			PlayIdle();
		
		switch(_state)
		{
		case STATE_SCORE_COUNT:
			UpdateScoreCount();
			break;
		}
	}
	
	protected virtual void UpdateScoreCount()
	{
			timeleft -= Time.deltaTime;
			accum += Time.timeScale/Time.deltaTime;
			++frames;
	 
		// Interval ended - advance score and start new interval
			if( timeleft <= 0.0 )
	        {
				// The count is clamped so it never passes the final score. For example, with a
				// score of 95 and steps of 10, the count goes 90 then 95 rather than 100.
				if(_scoreCount < _score)
				{
					_scoreCount += _scoreIncrementAmount;
					if(_scoreCount > _score)
						_scoreCount = _score;
					_scoreInt = (int)_scoreCount;
				}
				// A new interval starts whether or not the score moved.
				timeleft = updateInterval;
				accum = 0.0F;
				frames = 0;
			}
	}
	
	protected override void OnDestroy () 
	{
		_stickerSprite = null;
		base.OnDestroy();
	}
}
}
