/*
 * Drives the booted game through its online features and checks money, popups, analytics events
 * (read from SwrveComponent.EventsForHost) and plugin calls (read from PluginCalls.Calls). The
 * features covered are social posts, login rewards, daily ad content, offers, money sync and the
 * online menu. Each test first boots the game and taps OKButton to close the welcome note before
 * acting. The login-reward tests wrap their work in a DateServer, which points MEGATROID_HOSTS at
 * a loopback HTTP server for the test's lifetime and restores the old value on Dispose. Resume
 * then cycles the app through a pause and waits until TimeReader's request to that server has
 * finished, so each check sees the reward the served Date produced.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class OnlineTest : GameTest
{
	/// <summary>
	/// Counts by prefix, so "session_start" matches every session event whatever follows it.
	/// </summary>
	static int Count(string eventStart) { return SwrveComponent.EventsForHost.Count(e => e.StartsWith(eventStart)); }

	[Fact]
	public void AFacebookPostThatFailsGrantsNoCredits()
	{
		Boot();
		MainScene.Tap("OKButton");
		MainScene.Controller.EndScreen.SetActiveRecursively(true);	// a cleared level's end screen, as PlayerFinishedLevel shows it
		SharingController.NewResultToShare();
		SharingController sharing = (SharingController)Object.FindObjectOfType(typeof(SharingController));
		// Baseline, so the check below shows that the failed posts added nothing.
		int credits = GUIAccess.SpaceDollars;

		MainScene.Tap("FacebookShareButton");
		Engine.Run(2);
		Assert.False(MainScene.Controller.eZPOP.YesNoPanel.gameObject.active);	// not signed in: the login is asked first
		// Two rounds of login and confirmation, so two posts are attempted and each must fail
		// without paying.
		for (int i = 0; i < 2; i++)
		{
			FacebookManager.loginSucceededEvent();
			MainScene.Tap("YesButton");
			Engine.Run(2);
		}

		// Each post is answered with the stand-in's error (no session behind it): no credits, the failure noted.
		Assert.Equal(2, PluginCalls.Calls.Count(c => c.StartsWith("Facebook.postMessage Just cleared")));
		Assert.Equal(credits, GUIAccess.SpaceDollars);
		Assert.Equal(0, PlayerPrefs.GetInt("CreditsEarnedSinceLastSync"));
		// The share button stays up, so the player can try again.
		Assert.True(sharing.mFacebookButton.active);
		// The prefix is used as it stands; no share event may be counted after a failed post.
		Assert.Equal(0, Count("event Social.Share.Facebool"));
		Assert.Equal("Facebook post failed. Please try again.", MainScene.Controller.eZPOP.NoteText.Text);
	}

	// Serves TimeReader's page on loopback with the Date the test sets; MEGATROID_HOSTS maps news.example to it.
	sealed class DateServer : IDisposable
	{
		/// <summary>
		/// Port 0 lets the system pick a free port, which the constructor reads back from
		/// LocalEndpoint.
		/// </summary>
		readonly TcpListener mListener = new TcpListener(IPAddress.Loopback, 0);
		/// <summary>
		/// Captured before the constructor overwrites it, so Dispose can put it back.
		/// </summary>
		readonly string mOldHosts = Environment.GetEnvironmentVariable("MEGATROID_HOSTS");
		/// <summary>
		/// Read at each request, so a test that moves it forward changes the Date of the next
		/// answer only.
		/// </summary>
		public DateTime Now = new DateTime(2026, 3, 2, 9, 0, 0, DateTimeKind.Utc);

		public DateServer()
		{
			mListener.Start();
			Environment.SetEnvironmentVariable("MEGATROID_HOSTS", "news.example=127.0.0.1:" + ((IPEndPoint)mListener.LocalEndpoint).Port);
			// Runs on the thread pool without being awaited; the loop lives until Dispose stops
			// the listener.
			Task.Run(Serve);
		}

		async Task Serve()
		{
			try
			{
				while (true)
				{
					// One connection per request: the client is disposed after the answer,
					// matching the "Connection: close" header.
					using (TcpClient client = await mListener.AcceptTcpClientAsync())
					{
						NetworkStream s = client.GetStream();
						byte[] buf = new byte[4096];
						string request = "";
						// Reads until the blank line that ends the headers; a read of 0 bytes
						// means the peer closed, which ends the wait early.
						while (!request.Contains("\r\n\r\n"))
						{
							int n = await s.ReadAsync(buf, 0, buf.Length);
							if (n == 0) break;
							request += Encoding.ASCII.GetString(buf, 0, n);
						}
						string status = request.Contains("/ingamenews/test.html") ? "200 OK" : "404 Not Found"; // the news pages are not served here
						// The "r" format writes the RFC 1123 form an HTTP Date header uses, and
						// Content-Length 2 matches the "ok" body.
						byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nDate: " + Now.ToString("r") + "\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok");
						await s.WriteAsync(answer, 0, answer.Length);
					}
				}
			}
			catch (Exception) { }	// stopped
		}

		public void Dispose()
		{
			// Stops serving first, then restores the variable, or null if it had none.
			mListener.Stop();
			Environment.SetEnvironmentVariable("MEGATROID_HOSTS", mOldHosts);
		}
	}

	// The app comes back to the front; waits for TimeReader's request to the served Date to end.
	static void Resume()
	{
		// A pause followed by a resume, as when the app returns from the background; the resume
		// starts TimeReader's request.
		Engine.Broadcast("OnApplicationPause", true);
		Engine.Broadcast("OnApplicationPause", false);
		TimeReader reader = (TimeReader)Object.FindObjectOfType(typeof(TimeReader));
		// mRequest is private, so it is read by reflection; it holds a value while a request is in
		// flight.
		FieldInfo request = typeof(TimeReader).GetField("mRequest", BindingFlags.Instance | BindingFlags.NonPublic);
		// Up to 1000 rounds of a 2 ms sleep plus one 1/30 s step, which gives the socket real time
		// and the game frames to finish the request.
		for (int i = 0; i < 1000 && request.GetValue(reader) != null; i++)
		{
			Thread.Sleep(2);
			Engine.Step(1f / 30f);
		}
		Assert.Null(request.GetValue(reader));
		// Closes the note a reward answer shows.
		MainScene.Tap("OKButton");
	}

	[Fact]
	public void LoginComboPaysFiveDaysThenStartsOverAndResetsAfterAMissedDay()
	{
		using (DateServer server = new DateServer())
		{
			Boot();
			MainScene.Tap("OKButton");
			// The first answer only starts the count; the second pays day 1.
			Resume();
			Resume();
			// Running totals per day: +250, +500, +1000, then 2 and 3 spacebucks on days 4 and 5,
			// then +250 on day 6, which is day 1 of a new combo.
			int[] credits = { 250, 750, 1750, 1750, 1750, 2000 };
			int[] spacebucks = { 0, 0, 0, 2, 5, 5 };
			for (int day = 0; day < 6; day++)
			{
				if (day > 0)
				{
					// 24 hours is past the 23-hour wait, so each resume pays the next day.
					server.Now = server.Now.AddHours(24);
					Resume();
				}
				Assert.Equal(credits[day], GUIAccess.SpaceDollars);
				Assert.Equal(spacebucks[day], GUIAccess.PremiumCash);
			}
			// 2000 + 250 = 2250: after the gap the combo pays day 1's 250 again.
			server.Now = server.Now.AddHours(72);	// two days missed: day 1 again, not day 2
			Resume();
			Assert.Equal(2250, GUIAccess.SpaceDollars);
		}
	}

	[Fact]
	public void FirstBootIsReportedOnceAndPostedWithThePlayersId()
	{
		Boot();
		// Both are counted exactly once after the first boot.
		Assert.Equal(1, Count("event Misc.First_BootUp"));
		Assert.Equal(1, Count("session_start"));
		Engine.Broadcast("OnApplicationPause", true);
		// Pausing posts the player's id, and this is the last event recorded.
		string post = "post " + PlayerPrefs.GetString("UniqueTrioID") + " v7: not sent";
		Assert.Equal(post, SwrveComponent.EventsForHost.Last());
		// The id is 15 lowercase letters or digits.
		Assert.Matches("^post [a-z0-9]{15} v7", post);
		MainScene.Tap("OKButton");
		Engine.Broadcast("OnApplicationPause", false);
		// Waits long enough after the resume for the second session and the regular boot event to
		// be reported.
		Engine.Run(60);
		Assert.Equal(1, Count("event Misc.BootUp"));
		Assert.Equal(2, Count("session_start"));

		// The id saved in PlayerPrefs survives the restart, so the same post string appears again.
		Restart();	// the next start, same player
		Assert.Equal(0, Count("event Misc.First_BootUp"));
		Engine.Broadcast("OnApplicationPause", true);
		Assert.Equal(post, SwrveComponent.EventsForHost.Last());
	}

	[Fact]
	public void DailyRewardWaitsMoreThan23HoursAfterTheLast()
	{
		using (DateServer server = new DateServer())
		{
			Boot();
			MainScene.Tap("OKButton");
			Resume();	// the first answer only starts the count
			Assert.Equal(0, GUIAccess.SpaceDollars);
			Resume();
			Assert.Equal("Day 1: You earned [#FFCC33]250 Credits[#FFFFFF]!", MainScene.Controller.eZPOP.OKMessage.Text);
			// Exactly 23 hours after the last reward is not enough: the total stays at 250.
			server.Now = server.Now.AddHours(23);
			Resume();
			Assert.Equal(250, GUIAccess.SpaceDollars);
			// At 23 hours and 1 minute, day 2 pays 500, for 750 in all.
			server.Now = server.Now.AddMinutes(1);
			Resume();
			Assert.Equal(750, GUIAccess.SpaceDollars);
		}
	}

	[Fact]
	public void PlayHavenAsksForDailyContentOncePer24HoursAndPaysItsReward()
	{
		Boot();
		MainScene.Tap("OKButton");
		Func<int> requests = () => PluginCalls.Calls.Count(c => c.StartsWith("PlayHaven.Request"));
		Assert.Equal(1, requests());	// on reaching the main menu
		// A resume within 24 hours of the last request asks for nothing.
		Engine.Broadcast("OnApplicationPause", true);
		Engine.Broadcast("OnApplicationPause", false);
		Assert.Equal(1, requests());
		// Backdates the last request by 25 hours, so the next resume asks again.
		PlayerPrefs.SetString("PrevDailyPH", DateTime.Now.AddHours(-25).ToString());
		Engine.Broadcast("OnApplicationPause", false);
		Assert.Equal(2, requests());

		GameObject content = GameObject.Find("DailyContent");
		// A reward with any other name pays nothing.
		content.SendMessage("OnPlayHavenRewardGiven", new PlayHaven.Reward { name = "free_stuff" });
		Assert.Equal(0, GUIAccess.SpaceDollars);
		// The name matches even with spaces around it, and pays day 1's 250.
		content.SendMessage("OnPlayHavenRewardGiven", new PlayHaven.Reward { name = " Daily_Reward " });
		Engine.Run(2);
		Assert.Equal(250, GUIAccess.SpaceDollars);
		Assert.Equal("Day 1: You earned [#FFCC33]250 Credits[#FFFFFF]!", MainScene.Controller.eZPOP.NoteText.Text);
	}

	[Fact]
	public void OffersAndMoneySyncRunOnAndroidWithoutChangingMoney()
	{
		Boot();
		MainScene.Tap("OKButton");
		GUIAccess.SpaceDollars = 1000;
		GUIAccess.PremiumCash = 10;
		// Checks that the offer wall and the sync run on Android without changing money.
		Engine.Run(200);	// the offer wall starts after 0.5 s, the sync checks the login after 5 s
		MainScene.Tap("SyncButton");
		FacebookManager.loginSucceededEvent();
		Engine.Broadcast("OnApplicationPause", true);
		Engine.Broadcast("OnApplicationPause", false);
		Engine.Run(10);
		Engine.Quit();

		Assert.Equal(1000, GUIAccess.SpaceDollars);
		Assert.Equal(10, GUIAccess.PremiumCash);
		Assert.Contains("W3iAndroid.redeemCurrency", PluginCalls.Calls);
		// The login button reads OUT after the sync.
		Assert.Equal("OUT", ((MoneySyncer)Object.FindObjectOfType(typeof(MoneySyncer))).LoginButton.StateName);
	}

	[Fact]
	public void OnlineMenuLinksWaitHalfASecondAndInvitesOpenTheComposers()
	{
		Boot();
		MainScene.Tap("OKButton");
		MainScene.Controller.GoToOnline();
		Engine.Run(60);
		for (int i = 0; i < 3; i++)
		{
			MainScene.Tap("FacebookPageButton");
			// The second tap comes one frame after the first, inside its half-second wait, and
			// adds no event; the third comes 16 frames later and is counted, giving 2 events.
			Engine.Run(i == 0 ? 1 : 16);
		}
		Assert.Equal(2, Count("event Social.Lannelia.Facebook"));
		Assert.Equal("http://www.facebook.com/megatroid", Application.LastOpenedURLForHost);

		MainScene.Tap("InviteEmail");
		MainScene.Tap("ShareSMS");
		Engine.Run(1);
		Assert.Contains("EtceteraAndroid.showEmailComposer Yo bro, MEGATROID!", PluginCalls.Calls);
		Assert.Contains("EtceteraAndroid.showSMSComposer MEGATROID WHALE\n\n\n\n\n.____.", PluginCalls.Calls);
		Assert.Equal(1, Count("event Social.Invite.SMS"));
	}

	[Fact]
	public void TweetGrantsOncePerResultAndALostLevelHidesSharing()
	{
		Boot();
		MainScene.Tap("OKButton");
		GameObject endScreen = MainScene.Controller.EndScreen;
		endScreen.SetActiveRecursively(true);
		SharingController.NewResultToShare();
		SharingController sharing = (SharingController)Object.FindObjectOfType(typeof(SharingController));
		// Two logins each followed by YES still pay only once for the same result.
		for (int i = 0; i < 2; i++)
		{
			TwitterAndroidManager.loginDidSucceedEvent("megafan");
			MainScene.Tap("YesButton");
		}
		Assert.Equal(sharing.creditsGetForTwitter, GUIAccess.SpaceDollars);

		// A new result makes one more tweet payable, so credits double.
		SharingController.NewResultToShare();	// the next cleared level
		endScreen.SetActiveRecursively(true);
		MainScene.Tap("TwitterShareButton");
		Engine.Run(1);
		MainScene.Tap("YesButton");
		Assert.Equal(2 * sharing.creditsGetForTwitter, GUIAccess.SpaceDollars);
		Assert.Equal(2, Count("event Social.Share.Twitter"));

		// A level that was not finished hides the whole sharing panel.
		SharingController.NoSharePls();	// a level not finished
		Assert.False(sharing.transform.parent.gameObject.active);
	}
}
