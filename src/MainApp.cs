using System.Xml;
using ValnoNor;
using ValnoNor.Base;
using ValnoNor.Scenes;

/// <summary>
/// The start scene: fills the help pages from config, installs the default pack when it is
/// missing or out of date, then loads Splash. The unzip runs as a coroutine on this scene, so
/// Splash waits until the pack is in place.
/// </summary>
public class MainApp : SB_BaseScene
{
	protected override void Init()
	{
		XmlNodeList pages = SB_Globals.CONFIG_XML.GetNodeList("config/help/pages/page");
		SB_HelpScene.HELP_PREFABS = new string[pages.Count, 2];
		for (int i = 0; i < pages.Count; i++)
		{
			SB_HelpScene.HELP_PREFABS[i, 0] = SB_Globals.CONFIG_XML.GetNodeAttribute(pages[i], "id");
			SB_HelpScene.HELP_PREFABS[i, 1] = SB_Globals.CONFIG_XML.GetNodeAttribute(pages[i], "prefab");
		}

		MelmeVioColouringPackManager.instance.CheckDefaultPackInstalled(this);
	}

	protected override void UpdateReady()
	{
		if (_nextSceneToLoad == string.Empty && MelmeVioColouringPackManager.instance.DefaultPackInstalled())
		{
			LoadScene("Splash", null, true);
		}
	}
}
