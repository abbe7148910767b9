/*
 * Runs the in-game news against a local HttpListener: MEGATROID_HOSTS sends the game's requests
 * for the news host to a free loopback port, where pages are served from a dictionary keyed by
 * path and any other path gets a 404. Each test boots the game, waits for the index to fill the
 * news list, opens the news menu through its button and checks titles, bodies and the unread
 * markers kept in prefs. Further cases cover blank lines and Windows line endings in the index, a
 * host that is down, and a request asked again while an earlier answer is still unread.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class NewsTest : GameTest
{
	const string Dir = "/megatroid/ingamenews/";
	/// <summary>
	/// Url is the address the game sees; Dir is the path the server matches against each request.
	/// </summary>
	const string Url = "http://news.example" + Dir;

	// The news host on loopback, reached through MEGATROID_HOSTS; "down" maps the host to a port nobody listens on.
	sealed class NewsServer : IDisposable
	{
		readonly HttpListener mListener = new HttpListener();
		/// <summary>
		/// Read at construction so Dispose puts the previous value back; a null there removes the
		/// variable.
		/// </summary>
		readonly string mOldHosts = Environment.GetEnvironmentVariable("MEGATROID_HOSTS");
		readonly Dictionary<string, byte[]> mPages = new Dictionary<string, byte[]>();
		/// <summary>
		/// Concurrent because the serving task runs on a pool thread while the test reads the
		/// queue.
		/// </summary>
		public readonly ConcurrentQueue<string> Asked = new ConcurrentQueue<string>();
		public int Delay;	// ms before each answer

		public NewsServer(bool up, string index = null)
		{
			// A listener on port 0 gets a free port from the system; it is released at once and
			// reused by the HttpListener.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Environment.SetEnvironmentVariable("MEGATROID_HOSTS", "news.example=127.0.0.1:" + port);
			// The index goes under both platform file names, so the reader finds it on either
			// platform.
			if (index != null) { Page("ios_news_index.txt", index); Page("android_news_index.txt", index); }
			if (!up) return;
			mListener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			mListener.Start();
			Task.Run(Serve);
		}

		/// <summary>
		/// Stored with Dir in front so the key matches the request's absolute path.
		/// </summary>
		public void Page(string name, string text) { mPages[Dir + name] = Encoding.UTF8.GetBytes(text); }
		public void Page(string name, byte[] data) { mPages[Dir + name] = data; }

		async Task Serve()
		{
			while (true)
			{
				HttpListenerContext ctx;
				// GetContextAsync throws once Dispose closes the listener, which ends the loop.
				try { ctx = await mListener.GetContextAsync(); } catch { return; }
				Asked.Enqueue(ctx.Request.Url.AbsolutePath);
				if (Delay > 0) await Task.Delay(Delay);
				byte[] body;
				if (mPages.TryGetValue(ctx.Request.Url.AbsolutePath, out body)) ctx.Response.OutputStream.Write(body, 0, body.Length);
				else ctx.Response.StatusCode = 404;
				ctx.Response.Close();
			}
		}

		public void Dispose()
		{
			if (mListener.IsListening) mListener.Close();
			Environment.SetEnvironmentVariable("MEGATROID_HOSTS", mOldHosts);
		}
	}

	/// <summary>
	/// One index record of three lines, Date, Title and URL, each ending in "\n"; the URL is the
	/// full address of the page.
	/// </summary>
	static string Entry(string date, string title, string page) { return "Date:" + date + "\nTitle:" + title + "\nURL:" + Url + page + "\n"; }

	static void RunUntil(Func<bool> done, int frames = 300)
	{
		// The short sleep gives the server thread time to answer between frames; done is checked
		// once more after the loop so a timeout fails the test.
		for (int i = 0; i < frames && !done(); i++) { Engine.Step(1f / 30f); Thread.Sleep(10); }
		Assert.True(done());
	}

	static NewsMenuController Menu() { return MainScene.Controller.OnlineMenu.transform.Find("NewsMenu").GetComponent<NewsMenuController>(); }

	/// <summary>
	/// An item counts as unread while its "note" child is active.
	/// </summary>
	static bool Unread(NewsMenuController n, int item) { return n.NewsList.GetItem(item).transform.Find("NewsItem(Clone)/note").gameObject.active; }

	// The character panel (with the news button) hides in a level and shows again in the menus.
	static void ShowMenus()
	{
		MainScene.Controller.characterField.SetActiveRecursively(false);
		MainScene.Controller.characterField.SetActiveRecursively(true);
	}

	static void OpenNewsMenu(NewsMenuController n)
	{
		Assert.True(MainScene.Tap("NewsButton"));
		Engine.Step(1f / 30f);
		// One frame after the tap the menu is still closed: it opens over later frames.
		Assert.False(n.gameObject.activeInHierarchy);
		RunUntil(() => n.gameObject.activeInHierarchy);
	}

	[Fact]
	public void TheMenuListsTheServedNewsAndReadingClearsTheMarkers()
	{
		byte[] png = new byte[24] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, 0, 0, 0, 0, 0, 0, 0, 64, 0, 0, 0, 32 };
		using (NewsServer s = new NewsServer(true, Entry("2012-05-01", "Megatroid is out", "1.txt") + Entry("2012-06-12", "Bosses", "2.txt")))
		{
			// The test expects "<br>" in the body to become a line break and the date to show
			// after "NEWS - ".
			s.Page("1.txt", "Image:" + Url + "1.png\nDate:2012-05-01\nTitle:Megatroid is out\nBody:Play it now!<br>Tell your friends.\n");
			s.Page("1.png", png);
			s.Page("2.txt", "Date:2012-06-12\nTitle:Bosses\nBody:Two bosses wait.\n");
			Boot();
			NewsMenuController n = Menu();
			RunUntil(() => n.NewsList.Count == 2);
			Assert.True(n.NewsButtonNote.activeInHierarchy);

			// Entering the menu shows the first news and marks it read; the second stays unread.
			OpenNewsMenu(n);
			RunUntil(() => n.Body.Text != "" && n.NewsImageMaterial.mainTexture != null);
			Assert.Equal("NEWS - 2012-05-01", n.Date.Text);
			Assert.Equal("Megatroid is out", n.Title.Text);
			Assert.Equal("Play it now!\nTell your friends.", n.Body.Text);
			// Both notes stay on after the first news is read, because the second is still unread.
			Assert.True(n.NewsButtonNote.active);
			Assert.True(n.NewsIndexNote.active);

			Assert.True(MainScene.Tap("NewsIndexButton"));
			Engine.Run(2);
			Assert.True(n.NewsListPanel.activeInHierarchy);
			Assert.Equal(new[] { "2012-05-01", "2012-06-12" }, new[] { n.NewsList.GetItem(0).Text, n.NewsList.GetItem(1).Text });
			Assert.False(Unread(n, 0));
			Assert.True(Unread(n, 1));

			POINTER_INFO tap = new POINTER_INFO();
			tap.evt = POINTER_INFO.INPUT_EVENT.TAP;
			// The tap reaches the list button through OnInput with a TAP event, not through the
			// screen.
			n.NewsList.GetItem(1).GetComponentInChildren<UIButton>().OnInput(ref tap);
			RunUntil(() => n.Title.Text == "Bosses");
			Assert.Equal("Two bosses wait.", n.Body.Text);
			Assert.True(n.MainNewsPanel.activeInHierarchy);
			Assert.False(n.NewsListPanel.active);
			Assert.False(n.NewsButtonNote.active);
			Assert.False(n.NewsIndexNote.active);

			ShowMenus();
			// Once every page is read, showing the menus again does not bring the note back.
			Assert.False(n.NewsButtonNote.active);
		}
	}

	[Fact]
	public void TheIndexSkipsBlankLinesAndReadMarksAreKeptPerPage()
	{
		// Read marks are keyed by "newsread" plus the page's full URL; the test expects page 1's
		// mark to take this same value 7 once read.
		PlayerPrefs.SetInt("newsread" + Url + "2.txt", 7);
		using (NewsServer s = new NewsServer(true, "\n" + Entry("D1", "T1", "1.txt") + "\n\n" + Entry("D2", "T2", "2.txt") + "\n"))
		{
			Boot();
			NewsMenuController n = Menu();
			RunUntil(() => n.NewsList.Count == 2);
			ShowMenus();
			Assert.True(n.NewsButtonNote.active);

			// The first news is read on entering even when its page can't be fetched (a 404 here): the page stays blank.
			OpenNewsMenu(n);
			// Waits until the server has been asked for page 1, then gives the 404 five frames to
			// be handled.
			RunUntil(() => s.Asked.Contains(Dir + "1.txt"));
			Engine.Run(5);
			Assert.Equal("", n.Title.Text);
			Assert.Equal(7, PlayerPrefs.GetInt("newsread" + Url + "1.txt"));
			Assert.False(n.NewsButtonNote.active);

			Assert.True(MainScene.Tap("NewsIndexButton"));
			Engine.Run(2);
			Assert.Equal(new[] { "D1", "D2" }, new[] { n.NewsList.GetItem(0).Text, n.NewsList.GetItem(1).Text });
			Assert.False(Unread(n, 0) || Unread(n, 1));
		}
	}

	[Fact]
	public void WithoutAnIndexTheMenuShowsNoNews()
	{
		using (new NewsServer(false))	// the host down: WWW.error
		{
			Boot();
			// Twenty frames with sleeps give the refused index request time to fail.
			for (int i = 0; i < 20; i++) { Engine.Step(1f / 30f); Thread.Sleep(10); }
			NewsMenuController n = Menu();
			OpenNewsMenu(n);
			Assert.Equal("", n.Title.Text);
			Assert.False(n.NewsButtonNote.active);
			Assert.False(n.NewsIndexNote.active);
			Assert.True(MainScene.Tap("NewsIndexButton"));
			Engine.Run(2);
			Assert.True(n.NewsListPanel.activeInHierarchy);
			Assert.Equal(0, n.NewsList.Count);
		}
	}

	// Waits, with no frame run, until the reader's request in that field has its answer: the coroutine reads it next frame.
	static void Answered(string field)
	{
		NewsReader reader = (NewsReader)UnityEngine.Object.FindObjectOfType(typeof(NewsReader));
		FieldInfo f = typeof(NewsReader).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
		// Polls the private request field up to 1000 times at 2 ms without stepping a frame, so
		// the answer is ready but not yet read by the game.
		for (int i = 0; i < 1000 && !((WWW)f.GetValue(reader)).isDone; i++) Thread.Sleep(2);
		Assert.True(((WWW)f.GetValue(reader)).isDone);
	}

	[Fact]
	public void AFetchAskedAgainBeforeTheLastAnswerIsReadStillLoads()
	{
		using (NewsServer s = new NewsServer(true, Entry("D1", "T1", "1.txt") + Entry("D2", "T2", "2.txt")))
		{
			s.Page("1.txt", "Title:T1\n");
			s.Page("2.txt", "Title:T2\n");
			s.Delay = 300;	// a request asked again is still out when the frame after reads the last one
			// Build and a single step, not Boot's ten frames, so the first index request is still
			// unread when the pause event asks again.
			MainScene.Build();
			Engine.Step(1f / 30f);
			Answered("mIndexRequest");
			Engine.Broadcast("OnApplicationPause", false);	// the app comes back: the index is asked for again
			NewsMenuController n = Menu();
			RunUntil(() => n.NewsList.Count == 2);

			OpenNewsMenu(n);
			// The first page's answer waits unread while the list opens and the second news is
			// tapped; its title must still arrive.
			Answered("mNewsRequest");
			n.GoToNewsList();	// the list, and the second news tapped, while the first page's answer waits
			POINTER_INFO tap = new POINTER_INFO();
			tap.evt = POINTER_INFO.INPUT_EVENT.TAP;
			n.NewsList.GetItem(1).GetComponentInChildren<UIButton>().OnInput(ref tap);
			RunUntil(() => n.Title.Text == "T2");
		}
	}

	[Fact]
	public void AnIndexAndPagesWithWindowsLineEndingsAreRead()
	{
		// The blank separator line is converted too; page 2 is not registered, so only page 1 is
		// read in full.
		using (NewsServer s = new NewsServer(true, (Entry("D1", "T1", "1.txt") + "\n" + Entry("D2", "T2", "2.txt")).Replace("\n", "\r\n")))
		{
			s.Page("1.txt", "Title:T1\r\nBody:B1\r\n");
			Boot();
			NewsMenuController n = Menu();
			RunUntil(() => n.NewsList.Count == 2);
			Assert.Equal("D2", n.NewsList.GetItem(1).Text);
			OpenNewsMenu(n);
			RunUntil(() => n.Body.Text != "");
			Assert.Equal("T1", n.Title.Text);
			Assert.Equal("B1", n.Body.Text);
		}
	}
}
