using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class OnlineTest : GameTest
{
	static int Count(string eventStart) { return SwrveComponent.EventsForHost.Count(e => e.StartsWith(eventStart)); }

	[Fact]
	public void FacebookShareGrantsItsCreditsOnce()
	{
		Boot();
		MainScene.Tap("OKButton");
		MainScene.Controller.EndScreen.SetActiveRecursively(true);	// a cleared level's end screen, as PlayerFinishedLevel shows it
		SharingController.NewResultToShare();
		SharingController sharing = (SharingController)Object.FindObjectOfType(typeof(SharingController));
		int credits = GUIAccess.SpaceDollars;

		MainScene.Tap("FacebookShareButton");
		Engine.Run(2);
		Assert.False(MainScene.Controller.eZPOP.YesNoPanel.gameObject.active);	// not signed in: the login is asked first
		for (int i = 0; i < 2; i++)
		{
			FacebookManager.loginSucceededEvent();
			MainScene.Tap("YesButton");
			Engine.Run(2);
		}

		Assert.Equal(credits + sharing.creditsGetForFacebook, GUIAccess.SpaceDollars);
		Assert.Equal(sharing.creditsGetForFacebook, PlayerPrefs.GetInt("CreditsEarnedSinceLastSync"));
		Assert.False(sharing.mFacebookButton.active);
		Assert.Equal(1, Count("event Social.Share.Facebool"));
		Assert.Equal(2, PluginCalls.Calls.Count(c => c.StartsWith("Facebook.postMessage Just cleared")));
	}
}
