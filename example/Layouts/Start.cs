// The start: MainApp (the build settings and the start script) and Splash (the intro slides, advanced by clicks).
// Splash's Animator gets a controller in place of its animation asset: Intro ends with IntroComplete; the states
// hold at their end.
using UnityEngine;
using ValnoNor;
using ValnoNor.Scenes;

namespace Example.Layouts
{
	public static class Start
	{
		public static void Register()
		{
			Layout.Scene("MainApp", () =>
			{
				GameObject app = Layout.Go("MainApp", null, typeof(SB_BuildSettings), typeof(MainApp));
				app.GetComponent<SB_BuildSettings>().platform = SB_BuildPlatforms.GooglePlay;
			});

			Layout.Scene("Splash", () =>
			{
				Layout.Go("Splash", null, typeof(SB_SplashScene)).Add<Animator>(a => a.runtimeAnimatorController = new RuntimeAnimatorController("Intro")
					.State("Intro", "IntroComplete").State("Outro", "OutroComplete").State("Slide1").State("Slide2").State("Slide3"));
			});
		}
	}
}
