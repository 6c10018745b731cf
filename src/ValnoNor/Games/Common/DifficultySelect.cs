/*
 * Level-picker view whose buttons level1_btn to level10_btn are locked or unlocked from a skill
 * level set through LockButtons. LockButtons must be called before Start and before the intro ends
 * to take effect. Start hides lock graphics early. When the intro completes, and again whenever
 * buttons are enabled, ApplyLocks sets which buttons are active and hooks the padlock of the level
 * being newly unlocked. That padlock unlocks when its own intro completes and is hidden after its
 * outro. Releasing any level button plays this view's Outro.
 */
using ValnoNor.Base;
using ValnoNor.Controls;
using System.Collections.Generic;
using UnityEngine;

namespace ValnoNor.Games.Common
{
	public class DifficultySelect : SB_BaseView
	{
		public const string LEVEL_1_BTN = "level1_btn";

		public const string LEVEL_2_BTN = "level2_btn";

		public const string LEVEL_3_BTN = "level3_btn";

		public const string LEVEL_4_BTN = "level4_btn";

		public const string LEVEL_5_BTN = "level5_btn";

		public const string LEVEL_6_BTN = "level6_btn";

		public const string LEVEL_7_BTN = "level7_btn";

		public const string LEVEL_8_BTN = "level8_btn";

		public const string LEVEL_9_BTN = "level9_btn";

		public const string LEVEL_10_BTN = "level10_btn";

		protected int _currentSkillLevel;

		protected bool _unlockingRequired;

		protected DifficultySelectPadlock _padlock;

		protected override void Start()
		{
			// The states are set before base.Start so they exist when the base setup runs.
			_animationStates = new List<string>(new string[2]
			{
				"Intro",
				"Outro"
			});
			base.Start();
			SetupLocks();
		}

		protected void SetupLocks()
		{
			int level = 1;
			foreach (SB_Button button in _buttons)
			{
				// level advances only when a button matches the next expected name, so _buttons
				// must list the level buttons in order; a level2_btn seen before level1_btn is
				// skipped for good.
				if (button.name == "level" + level + "_btn")
				{
					SB_Button levelButton = button.GetComponent<SB_Button>();
					// Keeps the lock on every level above current+1 and on the one level being
					// unlocked. For example, current 2 with unlocking required hides the locks on
					// levels 1 and 2 and keeps level 3 and above locked.
					if (levelButton.transform.Find("lock") != null && level <= _currentSkillLevel + 1 && !(_unlockingRequired && level == _currentSkillLevel + 1))
					{
						levelButton.transform.Find("lock").gameObject.SetActive(false);
					}
					level++;
				}
			}
		}

		public void LockButtons(int currentSkillLevel, bool unlockingRequired)
		{
			log("LockButtons() currentSkillLevel: " + currentSkillLevel + ", unlockingRequired: " + unlockingRequired);
			_currentSkillLevel = currentSkillLevel;
			_unlockingRequired = unlockingRequired;
		}

		public override void IntroComplete()
		{
			base.IntroComplete();
			ApplyLocks();
		}

		protected void ApplyLocks()
		{
			int level = 1;
			foreach (SB_Button button in _buttons)
			{
				if (button.name == "level" + level + "_btn")
				{
					SB_Button levelButton = button.GetComponent<SB_Button>();
					// Buttons without a lock child are skipped, so their isActive stays as the
					// base view set it.
					if (levelButton.transform.Find("lock") != null)
					{
						if (level <= _currentSkillLevel + 1)
						{
							levelButton.isActive = true;
							if (_unlockingRequired && level == _currentSkillLevel + 1)
							{
								// Only the first padlock found is hooked, so repeated ApplyLocks
								// calls do not subscribe twice.
								if (_padlock == null)
								{
									_padlock = levelButton.transform.Find("lock").gameObject.GetComponent<DifficultySelectPadlock>();
									_padlock.OnStateChanged += OnPadlockStateChanged;
								}
							}
							else
							{
								levelButton.transform.Find("lock").gameObject.SetActive(false);
							}
						}
						else
						{
							levelButton.isActive = false;
						}
					}
					level++;
				}
			}
		}

		private void OnPadlockStateChanged(SB_BaseView view, string state)
		{
			if (state == STATE_INTRO_COMPLETE)
			{
				_padlock.Unlock();
			}
			else if (state == STATE_OUTRO_COMPLETE)
			{
				// Unsubscribes before hiding, so the finished padlock reports nothing further
				// here.
				_padlock.OnStateChanged -= OnPadlockStateChanged;
				_padlock.gameObject.SetActive(false);
			}
		}

		public override void ButtonsEnabled(bool val)
		{
			base.ButtonsEnabled(val);
			// Reapplied after the base enables the buttons, so levels above current+1 stay
			// inactive.
			ApplyLocks();
		}

		protected override void OnBtnHandler(SB_Button btn, string eventType)
		{
			base.OnBtnHandler(btn, eventType);
			// This literal is the same text as SB_Button.MOUSE_UP.
			if (eventType == "MouseUp")
			{
				switch (btn.name)
				{
				case LEVEL_1_BTN:
				case LEVEL_2_BTN:
				case LEVEL_3_BTN:
				case LEVEL_4_BTN:
				case LEVEL_5_BTN:
				case LEVEL_6_BTN:
				case LEVEL_7_BTN:
				case LEVEL_8_BTN:
				case LEVEL_9_BTN:
				case LEVEL_10_BTN:
					PlayOutro("Outro");
					break;
				default:
					warn("Unexpected button name: " + btn.name);
					break;
				}
			}
		}

		protected override void OnDestroy()
		{
			// Unhooks the padlock in case its outro never completed.
			if (_padlock != null)
			{
				_padlock.OnStateChanged -= OnPadlockStateChanged;
				_padlock = null;
			}
			base.OnDestroy();
		}
	}
}
