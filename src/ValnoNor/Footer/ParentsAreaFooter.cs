/*
 * Fills the parents-area footer's legals Text with copy read from the config XML.
 */
using ValnoNor.Base;
using ValnoNor.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace ValnoNor.Footer
{
	public class ParentsAreaFooter : SB_BaseView
	{
		private Text footerTextField;

		protected override void Init()
		{
			footerTextField = base.transform.Find("text/legals").GetComponent<Text>();
			string legals = SB_Utils.GetNodeValueFromConfigXML("config/copy/parents/text", "legals", "id");
			// Turns literal backslash-n sequences from the config into real line breaks.
			footerTextField.text = legals.Replace("\\n", "\n");
		}
	}
}
