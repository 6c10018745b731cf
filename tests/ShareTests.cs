/*
 * Colours a picture in ColouringGame, presses done, and checks the end screen: the picture shown
 * at a scale that depends on the tk2d platform, the share buttons writing their files under
 * Data/shared, the save to the gallery, and the back routes. The share panel shows only when
 * sharing is enabled and the network is reachable.
 */
using System.IO;
using UnityEngine;
using ValnoNor.Colouring;
using ValnoNor.History;
using Xunit;

namespace Tests
{
	/// <summary>The end screen of ColouringGame (after the bottom bar's done button): share panel, gallery save, back.</summary>
	public class ShareTests : ColouringTest
	{
		const string Share = "ColouringGame/End/Share/";

		/// <summary>
		/// Done swaps the game view for the end view; ten frames let it settle.
		/// </summary>
		void ShowEnd() { Run("press ColouringBottomMenu/Game/done_btn", "frames 10"); }

		/// <summary>A part of the scene, active or not.</summary>
		static Transform Part(string path) { return Find("ColouringGame").transform.Find(path); }

		/// <summary>
		/// Found through Transform.Find, which also reaches inactive children.
		/// </summary>
		static Transform Picture { get { return Part("End/PictureHolder/Picture"); } }

		/// <summary>Opened from the packs menu, as its page tiles do: the history holds the menu, then the game.</summary>
		[Fact]
		public void EndScreenSharesThePictureThenSavesItToTheGalleryAndGoesBack()
		{
			// With the packs menu in the history, saving ends back on that menu and leaves one
			// history entry.
			SB_SceneHistory.instance.AddScene("ColouringMenuPacks");
			Open("colouringGameData", new ColouringGameData { ImageID = "doctors_01", ImageFileName = "default_pack/doctors_01.png" });
			TapRecent(0);
			Tap(106, 150);
			ShowEnd();
			Assert.Null(Find("ColouringGame/Game"));
			Assert.Null(Find("Loader"));
			string creation = Assert.Single(Creations());
			Assert.True(File.Exists(creation + "/doctors_01_sharing.jpg"));
			Assert.NotNull(Picture.Find("ColouringArea(Clone)"));
			Assert.Equal(0.5f, Picture.localScale.x);
			Assert.Equal("My creations", TextAt("End/title/label"));
			Assert.Equal("Share your picture", TextAt("End/Share/Title/label"));

			// Each share press writes files numbered in press order: 1_email, 2_whatsapp,
			// 3_sharesheet.
			Press(Share + "share_email_btn");
			Press(Share + "share_whatsapp_btn");
			Press(Share + "share_others_btn");
			string shared = Data + "/shared/";
			string email = File.ReadAllText(shared + "1_email.txt");
			Assert.Contains("subject: My colouring picture", email);
			Assert.EndsWith("Hello,\n\nI coloured in this picture and wanted to share it with you.", email);
			Assert.EndsWith("Look at the picture I coloured in!", File.ReadAllText(shared + "2_whatsapp.txt"));
			Assert.True(File.Exists(shared + "3_sharesheet.txt"));
			Texture2D image = new Texture2D(1, 1);
			image.LoadImage(File.ReadAllBytes(shared + "2_whatsapp.png"));
			Assert.Equal(Width, image.width);
			// Texture2D rows count from the bottom, so the tap at y 150 is row Height - 1 - 150.
			Assert.Equal(Red, (Color32)image.GetPixel(106, Height - 1 - 150));

			Run("press ColouringBottomMenu/End/save_btn", "frames 7");
			// The save button sits on layer 2 (Ignore Raycast) while the save runs.
			Assert.Equal(2, Find("ColouringBottomMenu/End/save_btn").layer);
			// The gallery file is MelmeVioColouring followed by the creation folder's name, as
			// .png.
			string gallery = Data + "/gallery/MelmeVioColouring" + Path.GetFileName(creation) + ".png";
			Assert.True(File.Exists(gallery));
			Run("frames 10");
			Assert.Equal("ColouringMenuPacks", Application.loadedLevelName);
			Assert.Equal(1, SB_SceneHistory.instance.Length);
			Assert.False(Logged("Exception"));
		}

		[Fact]
		public void BackReturnsToColouringAndThe1xPlatformShowsAQuarter()
		{
			Open();
			// At 1x the picture shows at 0.25 instead of 0.5. The finally block restores 2x even
			// if the assert fails.
			tk2dSystem.CurrentPlatform = "1x";
			try
			{
				ShowEnd();
				Assert.Equal(0.25f, Picture.localScale.x);
			}
			finally { tk2dSystem.CurrentPlatform = "2x"; }
			// Escape leaves the end screen and returns to the game view.
			Run("key Escape", "frames 2");
			Assert.True(Find("ColouringGame/Game").activeSelf);
			Assert.Null(Find("ColouringGame/End"));
			ShowEnd();
			Press("ColouringBottomMenu/End/back_btn");
			Assert.True(Find("ColouringBottomMenu/Game/done_btn").activeInHierarchy);
			Assert.Null(Picture.Find("ColouringArea(Clone)"));
		}

		/// <summary>sharing: the SharingEnabled setting (-1: never set).</summary>
		[Theory]
		[InlineData(1, NetworkReachability.ReachableViaLocalAreaNetwork, true)]
		[InlineData(0, NetworkReachability.ReachableViaLocalAreaNetwork, false)]
		[InlineData(-1, NetworkReachability.NotReachable, false)]
		public void SharingOffOrNoNetworkHidesTheSharePanelAndClearsThePicturesOffset(int sharing, NetworkReachability network, bool shown)
		{
			// With -1 the setting is left unset. Only the first case, sharing on and a reachable
			// network, shows the panel.
			if (sharing >= 0) PlayerPrefs.SetInt("SharingEnabled", sharing);
			Application.internetReachability = network;
			Open();
			ShowEnd();
			Assert.True(Find("ColouringGame/End").activeSelf);
			Assert.Equal(shown, Part("End/Share").gameObject.activeSelf);
			// The picture keeps a nonzero anchor offset only while the share panel is shown.
			Assert.Equal(shown, Part("End/PictureHolder").GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels != Vector2.zero);
			Assert.Equal(0.5f, Picture.localScale.x);
		}
	}
}
