using ValnoNor.Base;

using UnityEngine;

namespace ValnoNor.Games.Common
{
    /// <summary>
    /// Help popup. Its pages are panel/Page1, panel/Page2 and so on; it opens on the first.
    /// skipIntro shows it at once, as SB_HelpScene does with the pages it hosts.
    /// </summary>
    public class Help : SB_BasePopup
    {
        public bool skipIntro;

        protected override void Init()
        {
            base.Init();
            SetupPages();
        }

        protected virtual void SetupPages()
        {
            for (int i = 1; transform.Find("panel/Page" + i) != null; i++)
            {
                transform.Find("panel/Page" + i).gameObject.SetActive(i == 1);
            }
        }

        protected override void PlayIntro()
        {
            if (skipIntro)
            {
                IntroComplete();
            }
            else
            {
                base.PlayIntro();
            }
        }
    }
}
