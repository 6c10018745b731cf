/*
 * Help popup for swipe games. After the base page setup, it fills the Title, Text1 and Text2
 * labels on panel/Page1 from config XML under config/help/generic_swipe/page1/text, using the keys
 * title, text1 and text2.
 */
using ValnoNor.Utils;

using UnityEngine;
using UnityEngine.UI;

namespace ValnoNor.Games.Common
{
    public class GenericSwipeHelp : Help
    {
        public GenericSwipeHelp()
        {
        }

        protected override void SetupPages()
        {
            base.SetupPages();

            // Transform.Find returns null for a missing child, so these names must match the
            // prefab.
            Transform page = transform.Find("panel/Page1");
            GameObject textObject = page.Find("Title").gameObject;
            textObject.GetComponent<Text>().text = SB_Utils.GetNodeValueFromConfigXML("config/help/generic_swipe/page1/text", "title", "id");
            textObject = page.Find("Text1").gameObject;
            textObject.GetComponent<Text>().text = SB_Utils.GetNodeValueFromConfigXML("config/help/generic_swipe/page1/text", "text1", "id");
            textObject = page.Find("Text2").gameObject;
            textObject.GetComponent<Text>().text = SB_Utils.GetNodeValueFromConfigXML("config/help/generic_swipe/page1/text", "text2", "id");
        }
    }
}
