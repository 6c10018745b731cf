/*
 * Boots the player in a scene and checks, through the scene and the log, the build settings, the
 * game camera's zoom and blur, saved screen areas, screen grabs, and the web view's insets and URL
 * messages. Tests that depend on the display set the stub screen size first, because the zoom, the
 * saved pixel sizes and the percentage insets all come from Screen.width and Screen.height.
 */
using System.IO;
using System.Reflection;
using Example;
using UnityEngine;
using ValnoNor;
using ValnoNor.Base;
using ValnoNor.Cam;
using ValnoNor.Popups;
using ValnoNor.Scenes;
using Xunit;

namespace Tests
{
	/// <summary>Build settings, the game camera's zoom and blur, screen grabs and the web view's sizes.</summary>
	public class CameraTests : PlayerTest
	{
		/// <summary>
		/// Screen's size is held in static properties, so a size set here stays for every later
		/// caller until it is set again.
		/// </summary>
		private static void SetScreen(int width, int height)
		{
			UnityEngine.Screen.width = width;
			UnityEngine.Screen.height = height;
		}

		[Fact]
		public void BuildSettingsPublishPlatformOptionsAndDownloaderBlock()
		{
			// Stale values are set before Start so the asserts below prove Start replaced them.
			SB_Globals.PLATFORM_ID = SB_BuildPlatforms.Amazon;
			GooglePlayDownloaderSettings.base64_PublicKey = "stale";
			GooglePlayDownloaderSettings.splitApplicationBinary = true;
			Player.Start();
			SB_BuildSettings settings = Find("MainApp").GetComponent<SB_BuildSettings>();

			Assert.Equal(SB_BuildPlatforms.GooglePlay, SB_Globals.PLATFORM_ID);
			Assert.Same(settings.GooglePlay, SB_Globals.BUILD_OPTIONS);
			Assert.Equal(settings.GooglePlay.base64_PublicKey, GooglePlayDownloaderSettings.base64_PublicKey);
			Assert.Equal(settings.GooglePlay.spltApplicationBinary, GooglePlayDownloaderSettings.splitApplicationBinary);
			Assert.True(Logged("SB_Globals.PLATFORM_ID: GooglePlay, int value: 1"));
		}

		/// <summary>
		/// 2048 pixels across 2560 units gives a zoom of 0.8; the 1024x768 screen keeps a zoom of
		/// 1.
		/// </summary>
		[Theory]
		[InlineData(2048, 1152, 0.8f)]
		[InlineData(1024, 768, 1f)]
		public void WidescreenZoomsOutAndAPopupBlurs(int width, int height, float zoom)
		{
			SetScreen(width, height);
			Player.Start("Splash");
			Run("frames 5");
			Assert.Equal(zoom, tk2dCamera.Instance.ZoomFactor);
			BlurEffect blur = Find("Main Camera").GetComponent<BlurEffect>();
			Assert.False(blur.enabled);

			// Opening a popup turns the camera blur on, and closing it with the ok button turns
			// the blur off again.
			Find("Splash").GetComponent<SB_SplashScene>().ShowPopup(SB_PopupTypes.ALERT_POPUP,
				new SB_AlertPopupVO(SB_PopupTypes.ALERT_POPUP, null, "Title", "Body", false));
			Run("frames 2");
			Assert.True(blur.enabled);
			Run("press SB_AlertPopup(Clone)/panel/ok_btn", "frames 2");
			Assert.Null(Find("SB_AlertPopup(Clone)"));
			Assert.False(blur.enabled);
			Assert.False(Logged("Exception"));
		}

		/// <summary>At 2048x1152 the zoom is 0.8: the 2560x1440 units of the screen map to its pixels.</summary>
		[Fact]
		public void SavedScreenAreaHasThePixelSizeAndFormatOfItsFile()
		{
			SetScreen(2048, 1152);
			Player.Start("Splash");
			Run("frames 5");
			SB_SplashScene scene = Find("Splash").GetComponent<SB_SplashScene>();
			MethodInfo save = typeof(SB_BaseScene).GetMethod("SaveScreenArea", BindingFlags.Instance | BindingFlags.NonPublic);
			string png = Path.Combine(Data, "area.png"), jpg = Path.Combine(Data, "thumb.jpg");
			// At zoom 0.8, this 640x360 area becomes 512x288 pixels, and a zero Vector2 keeps that
			// size; the second call's (100, 50) sets the thumbnail's size.
			save.Invoke(scene, new object[] { new Rect(-640f, -360f, 640f, 360f), png, new Vector2() });
			save.Invoke(scene, new object[] { new Rect(0f, 0f, 640f, 360f), jpg, new Vector2(100f, 50f) });
			// The files are read only after a frame has run.
			Run("frames 1");

			byte[] pngBytes = File.ReadAllBytes(png), jpgBytes = File.ReadAllBytes(jpg);
			// A PNG file starts with 0x89 followed by "PNG", and a JPEG file starts with 0xFF
			// 0xD8.
			Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, pngBytes[..4]);
			Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpgBytes[..2]);
			Texture2D image = new Texture2D(2, 2);
			Assert.True(image.LoadImage(pngBytes));
			Assert.Equal((512, 288), (image.width, image.height));
			Assert.True(image.LoadImage(jpgBytes));
			Assert.Equal((100, 50), (image.width, image.height));
			Assert.False(Logged("Exception"));
		}

		[Fact]
		public void ScreenGrabIsTheRectsSizeAndRestoresTheCamera()
		{
			Player.Start("Splash");
			GameObject go = Layout.Go("GrabCamera", null, typeof(Camera), typeof(SB_GrabCamera));
			Camera cam = go.GetComponent<Camera>();
			cam.clearFlags = CameraClearFlags.Depth;
			Run("frames 1");
			Assert.False(go.activeSelf);

			// Nothing renders into the render texture, so ReadPixels leaves the pixels
			// transparent, and Color.clear is expected.
			Texture2D grab = go.GetComponent<SB_GrabCamera>().TakeScreenGrab(new Rect(10f, 20f, 300f, 200f));
			Assert.Equal((300, 200, TextureFormat.ARGB32), (grab.width, grab.height, grab.format));
			Assert.Equal(Color.clear, grab.GetPixel(5, 5));
			Assert.Equal(CameraClearFlags.Depth, cam.clearFlags);
			Assert.Null(cam.targetTexture);
			Assert.Null(RenderTexture.active);
			Assert.False(go.activeSelf);
		}

		[Fact]
		public void InsetsAsPercentageBecomePixels()
		{
			SetScreen(1000, 500);
			// On a 1000x500 screen, 10% gives a top of 50 and a left of 100, and 20% gives a
			// bottom of 400 and a right of 800; false keeps the values as pixels.
			Assert.Equal("t: 50, l: 100, b: 400, r: 800", new UniWebViewEdgeInsets(10, 10, 20, 20, true).ToString());
			Assert.Equal("t: 10, l: 10, b: 20, r: 20", new UniWebViewEdgeInsets(10, 10, 20, 20, false).ToString());
			SetScreen(999, 500);
			// With a width of 999, 99.9 truncates to 99 and 799.2 truncates to 799.
			Assert.Equal("t: 50, l: 99, b: 400, r: 799", new UniWebViewEdgeInsets(10, 10, 20, 20, true).ToString());
		}

		[Fact]
		public void MessageParserReadsSchemePathAndArguments()
		{
			UniWebViewMessage m = new UniWebViewMessage("colouring://open/page?id=7&name=a%20b&flag");
			Assert.Equal(("colouring", "open/page"), (m.scheme, m.path));
			// The bare "flag" has no value and is not counted, and "%20" is decoded to a space.
			Assert.Equal(2, m.args.Count);
			Assert.Equal(("7", "a b"), (m.args["id"], m.args["name"]));

			UniWebViewMessage bad = new UniWebViewMessage("no scheme here");
			Assert.Null(bad.scheme);
			Assert.True(Logged("Bad url scheme"));
		}
	}
}
