/*
 * Runs a news screen with two panels: a main page showing one item and a scrolling list of all
 * index entries. InsertNews stores the index in a static array and builds one list button per
 * entry. Enabling the menu or tapping a button asks NewsReader to load an entry, and the static
 * Set methods fill in the page as its parts arrive. Read state is kept in PlayerPrefs by URL and
 * decides which "note" markers show. Static calls go through Local, the last instance to awake.
 */
using System;
using UnityEngine;

public class NewsMenuController : MonoBehaviour
{
	public GameObject	MainNewsPanel;
	public UIScrollList	MainNewsScroll;
	public Material		NewsImageMaterial;
	public SpriteText	Date;
	public SpriteText	Title;
	public SpriteText	Body;
	
	public GameObject	NewsListPanel;
	public GameObject	ListItemTemplate;
	public UIScrollList	NewsList;
	
	private static NewsIndex[]	TheNews;
	/// <summary>
	/// Holds one button for each entry of TheNews, at the same index. PressNews relies on this to
	/// match a tapped button to its news.
	/// </summary>
	private static UIButton[]	TheNewsItems;
	
	/// <summary>
	/// Set once the first entry has been requested, so reopening the menu keeps the page already
	/// shown.
	/// </summary>
	private bool	loadedNews	= false;
	/// <summary>
	/// Caches the last scan by AnyNewNews or CreateNewsL. GoToMainNews and SetNewsAsRead read it
	/// without scanning again.
	/// </summary>
	private bool	newNews		= false;
	
	private static NewsMenuController Local;
	public GameObject NewsIndexNote;
	public GameObject NewsButtonNote;
		
	void Awake()
	{
		Local	= this;
	}

	void OnEnable()
	{
		MainNewsPanel.SetActiveRecursively(true);
		NewsListPanel.SetActiveRecursively(false);
		
		// The user has no internet connection, we are fukt.
		if( Application.internetReachability == NetworkReachability.NotReachable )
		{
			NoInternet();
			NewsButtonNote.SetActiveRecursively(false);
			NewsIndexNote.SetActiveRecursively(false);
		}
		else
		{
			if( !loadedNews )
			{
				ClearNewsPageL();
				// If the index has not arrived yet, nothing loads and loadedNews stays false, so
				// the next OnEnable tries again.
				if( TheNews != null && TheNews.Length > 0 && TheNews[0] != null )
				{
					NewsReader.LoadNews(TheNews[0].mURL);
					SetNewsAsRead(TheNews[0]);
					loadedNews	= true;
				}
			}
			
			NewsButtonNote.SetActiveRecursively(AnyNewNews());
			NewsIndexNote.SetActiveRecursively(AnyNewNews());
		}
		
		// a bit hackish fix for the scrolllists and the spritetext eating mouse events
		SoundManager.SetGS();
	}

	void Update()
	{
		// When both panels are active, the main panel wins: the list is hidden and its note is
		// refreshed.
		if( MainNewsPanel.active && NewsListPanel.active )
		{
			NewsListPanel.SetActiveRecursively(false);
			NewsIndexNote.SetActiveRecursively(AnyNewNews());
		}
		
	}

	static void NoInternet()
	{
		Debug.Log("NO INTERNET");
		
		Local.MainNewsScroll.ScrollListTo(0);
		Local.NewsImageMaterial.mainTexture	= null;
		// While offline, the date slot shows the current year.
		Local.Date.Text	= System.DateTime.Now.Year.ToString();
		Local.Title.Text	= "NO CONNECTION";
		Local.Body.Text	= "Try connecting to the Internet and come back";
	}
	
	// Called from the Button when the player enters the menu.
	public static void ClearNewsPage()
	{
		Local.ClearNewsPageL();
	}
	
	void ClearNewsPageL()
	{
		// The user has no internet connection, we are fukt.
		if( Application.internetReachability == NetworkReachability.NotReachable )
		{
			NoInternet();
			NewsButtonNote.SetActiveRecursively(false);
			NewsIndexNote.SetActiveRecursively(false);
		}
		else
		{
			MainNewsScroll.ScrollListTo(0);
			NewsImageMaterial.mainTexture	= null;
			Date.Text	= string.Empty;
			Title.Text	= string.Empty;
			Body.Text	= string.Empty;
		}
	}
	
	public static void SetImage(Texture tex)
	{
		Local.NewsImageMaterial.mainTexture	= tex;
	}
	
	public static void SetDate(string date)
	{
		Local.Date.Text	= "NEWS - " + date;
	}
	
	public static void SetTitle(string title)
	{
		Local.Title.Text	= title;
	}
	
	static string ParseLinebreaks( string str )
	{
		return str.Replace("<br>","\n");
	}
	
	public static void SetBody(string body)
	{
		// "<br>" markers in the body become line breaks, so "a<br>b" shows as two lines.
		Local.Body.Text	= ParseLinebreaks( body );
		
		// Annoying SpriteText refresh bug, arg.
		if( Local.MainNewsPanel.active )
		{
			// Turning the scroll list off and on again makes it pick up the new body text. This is
			// skipped while the main panel is hidden.
			Local.MainNewsScroll.gameObject.SetActiveRecursively(false);
			Local.MainNewsScroll.gameObject.SetActiveRecursively(true);
		}
	}
	
	public void GoToMainNews()
	{
		MainNewsPanel.SetActiveRecursively(true);
		NewsListPanel.SetActiveRecursively(false);
		MainNewsScroll.ScrollListTo(0);
		
		if( Application.internetReachability == NetworkReachability.NotReachable )
		{
			NoInternet();
			NewsButtonNote.SetActiveRecursively(false);
			NewsIndexNote.SetActiveRecursively(false);
		}
		else
		{
			// Uses the cached flag instead of scanning the read state again.
			NewsIndexNote.SetActiveRecursively(newNews);
			NewsButtonNote.SetActiveRecursively(newNews);
		}
		
		// a bit hackish fix for the scrolllists and the spritetext eating mouse events
		SoundManager.SetGS();
	}
	
	public void GoToNewsList()
	{
		NewsList.ScrollListTo(0);
		
		MainNewsPanel.SetActiveRecursively(false);
		NewsListPanel.SetActiveRecursively(true);
		
		if( Application.internetReachability == NetworkReachability.NotReachable )
		{
			NoInternet();
			NewsButtonNote.SetActiveRecursively(false);
			NewsIndexNote.SetActiveRecursively(false);
		}
		else
		{
			SetNotesInList();
		}
		
		// a bit hackish fix for the scrolllists and the spritetext eating mouse events
		SoundManager.SetGS();
	}
	
	public static void InsertNews( NewsIndex[] news )
	{
		TheNews	= news;
		
		// The user has no internet connection, we are fukt.
		if( Application.internetReachability == NetworkReachability.NotReachable )
		{
			NoInternet();
			Local.NewsButtonNote.SetActiveRecursively(false);
			Local.NewsIndexNote.SetActiveRecursively(false);
		}
		else
		{
			CreateNews();
		}
	}
	
	static void CreateNews()
	{
		Local.CreateNewsL();
	}
	
	void CreateNewsL()
	{
		newNews		= false;
		// Rebuilds the list from scratch, so each InsertNews call replaces the old buttons instead
		// of adding to them.
		NewsList.ClearList(true);
		
		TheNewsItems = new UIButton[TheNews.Length];
		
		for( int i = 0; i < TheNewsItems.Length; i++ )
		{
			// Each entry gets a new wrapper GameObject with a UIListItemContainer, and the
			// template copy becomes its child. The list is given the wrapper.
			GameObject go	= new GameObject();
			go.AddComponent<UIListItemContainer>();
			
			GameObject lb	= Instantiate(ListItemTemplate,Vector3.zero,Quaternion.identity) as GameObject;
			TheNewsItems[i]	= lb.GetComponent<UIButton>();
			// List buttons are labelled with the date only.
			TheNewsItems[i].spriteText.Text	= TheNews[i].mDate;
			TheNewsItems[i].SetInputDelegate(PressNews);
			if( IsNewsNew(TheNews[i]) )
			{
				newNews	= true;
			}
			
			lb.transform.parent	= go.transform;
			
			NewsList.AddItem(go);
		}
		
		NewsButtonNote.SetActiveRecursively(newNews);
	}
	
	public void PressNews( ref POINTER_INFO ptr )
	{
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			for( int i = 0; i < TheNewsItems.Length; i++ )
			{
				// Buttons are compared by reference to find the tapped entry's index. The check
				// against TheNews.Length covers TheNews having been replaced by a shorter array.
				if( TheNewsItems[i] == ptr.targetObj )
				{
					if( i < TheNews.Length )
					{
						if( Application.internetReachability == NetworkReachability.NotReachable )
						{
							NoInternet();
							NewsButtonNote.SetActiveRecursively(false);
							NewsIndexNote.SetActiveRecursively(false);
						}
						else
						{
							ClearNewsPageL();
							NewsReader.LoadNews(TheNews[i].mURL);
							SetNewsAsRead(TheNews[i]);
						}
						
						// Switches to the main panel in both cases, so a tap while offline shows
						// the no-connection page.
						GoToMainNews();
					}
				}
			}
		}
	}
	
	bool IsNewsNew( NewsIndex ni )
	{
		// An entry is new while the key "newsread" plus its URL is missing or not positive.
		// SetNewsAsRead stores 7, and any positive value marks the entry as read.
		return PlayerPrefs.GetInt("newsread"+ni.mURL,0) <= 0;
	}
	
	void SetNewsAsRead( NewsIndex ni )
	{
		PlayerPrefs.SetInt("newsread"+ni.mURL, 7);	// Magic number. Fuk it.
		// Called to refresh newNews before the button note uses it. Only the button note is
		// updated here.
		AnyNewNews();
		
		NewsButtonNote.SetActiveRecursively(newNews);
	}
	
	void SetNotesInList()
	{
		if( TheNewsItems != null )
		{
			for( int i = 0; i < TheNewsItems.Length && i < TheNews.Length; i++ )
			{
				// Each list button's child named "note" is shown only while its entry is unread.
				// Buttons without such a child are skipped.
				Transform t	= TheNewsItems[i].transform.FindChild("note");
				if( t != null )
				{
					GameObject go	= t.gameObject;
					if( go != null )
					{
						go.SetActiveRecursively(IsNewsNew(TheNews[i]));
					}
				}
			}
		}
	}
	
	bool AnyNewNews()
	{
		if( TheNews != null )
		{
			for( int i = 0; i < TheNews.Length; i++ )
			{
				if( IsNewsNew(TheNews[i]) )
				{
					newNews	= true;
					return true;
				}
			}
		}
		
		newNews	= false;
		return false;
	}
	
	/// <summary>
	/// Returns false when no instance has awoken yet.
	/// </summary>
	public static bool NewNews()
	{
		if( Local != null )
		{
			return Local.AnyNewNews();
		}
		
		return false;
	}
}
