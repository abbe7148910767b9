// The news: its reader and receiver with the managers, the news menu in the online menu, the news button with its badge
// on the character panel shown in every menu.
using UnityEngine;

public static partial class MainScene
{
	static partial void BuildNews(EZGUIController c)
	{
		GameObject news = Go("News", Managers.transform);
		// ShowAndroidNews is true only when the game runs on Android.
		news.AddComponent<NewsReader>().ShowAndroidNews = Application.platform == RuntimePlatform.Android;
		news.AddComponent<NewsReceiver>();

		NewsMenuController n = Add<NewsMenuController>("NewsMenu", c.OnlineMenu.transform);
		n.MainNewsPanel = Go("MainNewsPanel", n.transform);
		n.MainNewsScroll = Add<UIScrollList>("MainNewsScroll", n.MainNewsPanel.transform);
		Transform page = n.MainNewsScroll.transform;
		n.NewsImageMaterial = Add<MeshRenderer>("NewsImage", page).material;
		n.Date = Text("NewsDate", page);
		n.Title = Text("NewsTitle", page);
		n.Body = Text("NewsBody", page);
		// The index note is a child of the index button, so it moves and hides with that button.
		n.NewsIndexNote = Go("NewsIndexNote", Control<UIButton>("NewsIndexButton", n.MainNewsPanel.transform, n, "GoToNewsList").transform);
		n.NewsListPanel = Go("NewsListPanel", n.transform);
		n.NewsList = Add<UIScrollList>("NewsList", n.NewsListPanel.transform);
		Control<UIButton>("NewsBackButton", n.NewsListPanel.transform, n, "GoToMainNews");

		// The list template is an unparented asset button with a text and a child named note.
		// NewsMenuController receives it as ListItemTemplate.
		UIButton item = Add<UIButton>("NewsItem");
		item.spriteText = Text("NewsItemText", item.transform);
		Go("note", item.transform);
		Engine.MakeAsset(item.gameObject);
		n.ListItemTemplate = item.gameObject;

		// The news button sits on the character field and opens the online menu. Its note carries
		// ActivateWhenNews.
		n.NewsButtonNote = Go("NewsButtonNote", Control<UIButton>("NewsButton", c.characterField.transform, c, "GoToOnline").transform);
		n.NewsButtonNote.AddComponent<ActivateWhenNews>();
	}
}
