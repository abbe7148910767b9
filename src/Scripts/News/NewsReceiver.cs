/*
 * Static entry points that pass a news index and an article's date, title, body and image straight
 * to NewsMenuController, and report NewsReader's new-news flag; Awake only records the instance in
 * Local.
 */
using UnityEngine;

public class NewsIndex
{
	public string mDate;
	public string	mTitle;
	public string mURL;
}


public class NewsReceiver : MonoBehaviour {
		
	static NewsReceiver Local;
	
	void Awake()
	{
		Local	= this;
	}
	
	public static void AssignNewsIndex( NewsIndex[] index )
	{
		NewsMenuController.InsertNews(index);
	}
	
	public static void AssignDate( string date )
	{
		NewsMenuController.SetDate( date );
	}
	
	public static void AssignTitle( string title )
	{
		NewsMenuController.SetTitle( title );
	}
	
	public static void AssignBody( string text )
	{
		NewsMenuController.SetBody( text );
	}
	
	public static void AssignImage( Texture image )
	{
		NewsMenuController.SetImage( image );
	}
	
	public static bool HasNewNews
	{
		get{ return NewsReader.NewNews; }
	}
}
