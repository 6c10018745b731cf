/*
 * Specializes the pause popup so that, after the base setup, the title comes from the
 * game_paused_popup config copy and the body is empty.
 */
using UnityEngine;
using ValnoNor.UI;
using ValnoNor.Controls;
using ValnoNor.Base;
using ValnoNor.Popups;
using ValnoNor.Utils;

/// <summary>
/// Melmevio game paused popup.
/// </summary>
public class MelmeVioGamePausedPopup : SB_GamePausedPopup
{
	public MelmeVioGamePausedPopup ()
	{
	}
	
	protected override void Init() {
		
		base.Init();
		
		// title
		string title = SB_Utils.GetNodeValueFromConfigXML( "config/copy/game_paused_popup/text", "title", "id" );
		SetText( title, string.Empty );
	}

}
