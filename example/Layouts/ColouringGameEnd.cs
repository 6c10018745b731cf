// ColouringGame's end screen: End/title, End/Share (the share buttons), End/PictureHolder/Picture.
using UnityEngine;
using ValnoNor.Common.Sharing;

namespace Example.Layouts
{
	public static partial class ColouringGame
	{
		static readonly string[] ShareButtons = { "email", "facebook", "twitter", "whatsapp", "instagram", "skype", "pinterest", "others" };

		static partial void BuildEnd(GameObject scene)
		{
			GameObject end = scene.Child("End");
			end.Child("title").At(0f, 330f).Label("label");
			// The picture sits left of centre, making room for the share panel on the right.
			GameObject holder = end.Child("PictureHolder");
			holder.Add<tk2dCameraAnchor>(a => { a.AnchorPoint = tk2dBaseSprite.Anchor.MiddleCenter; a.AnchorOffsetPixels = new Vector2(-150f, 0f); });
			holder.Child("Picture");
			GameObject share = end.Child("Share", typeof(SB_ShareComponent)).At(330f, 0f);
			share.Child("Title").At(0f, 250f).Label("label");
			for (int i = 0; i < ShareButtons.Length; i++)
				share.Button("share_" + ShareButtons[i] + "_btn", i % 2 == 0 ? -60f : 60f, 160f - (i / 2) * 110f, 100f, 100f);
		}
	}
}
