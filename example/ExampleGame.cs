// The player's example game, the caller of the game framework: config/games/game[@id='1'] played in the ExampleGame
// scene and ended in ExampleGameFinished. It opens with its difficulty select; each press of its target scores a
// point; btn_done ends the game and opens the finished scene with the score, which the finished scene counts up.
using ValnoNor;
using ValnoNor.Controls;
using ValnoNor.Data;
using ValnoNor.Games.Common.Engines.Placement;
using ValnoNor.Scenes;

namespace Example
{
	public class ExampleGame : SB_GameScene
	{
		public const string GAME_XML = "config/games/game[@id='1']";
		public const string DIFFICULTY_SELECT = "Prefabs/SB_DifficultySelect_Prefab";

		protected override void Start()
		{
			_gameXML = SB_Globals.CONFIG_XML.GetNode(GAME_XML);
			base.Start();
			transform.Find("target").GetComponent<PlacementTarget>().OnPress += (target, eventType) => _gameScore++;
		}

		protected override void Init()
		{
			base.Init();
			InitGame();
			ShowDifficultySelect(DIFFICULTY_SELECT, "DifficultySelect");
		}

		protected override void OnBtnHandler(SB_Button btn, string eventType)
		{
			base.OnBtnHandler(btn, eventType);
			if (eventType == SB_Button.MOUSE_UP && btn.name == "btn_done")
			{
				GameOver();
				KeyValueObject result = new KeyValueObject();
				result.SetKeyValue("score", _gameScore);
				LoadScene("ExampleGameFinished", result, true);
			}
		}
	}

	public class ExampleGameFinished : SB_GameFinishedScene
	{
		protected override void Start()
		{
			_gameXML = SB_Globals.CONFIG_XML.GetNode(ExampleGame.GAME_XML);
			base.Start();
		}
	}
}
