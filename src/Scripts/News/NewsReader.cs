/*
 * Downloads a news index chosen by platform, and single news pages, with Unity's WWW, and hands
 * the parsed results to NewsReceiver. The index is fetched on Start and again each time the app
 * resumes from pause. A page is fetched when LoadNews is called, and an Image line in that page
 * starts a further texture download. Each fetch is a coroutine started by name, so restarting one
 * first stops the running copy and disposes its request. Local holds the last instance to awake,
 * and LoadNews depends on it.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NewsReader : MonoBehaviour
{
	static NewsReader Local	= null;
	
	
	const string mNewsIndexURLAndroid	= "http://news.example/megatroid/ingamenews/android_news_index.txt";
	const string mNewsIndexURLiOS		= "http://news.example/megatroid/ingamenews/ios_news_index.txt";
	
	public bool ShowAndroidNews	= false;
	
	WWW			mIndexRequest;
	bool		mFetchingIndex	= false;
	
	bool		mFetchingNews	= false;
	WWW			mNewsRequest;
	string		mCurrentNewsURL;
	
	bool		mFetchingImage	= false;
	WWW			mImageFetch;
	string		mImageURL;
	
	/// <summary>
	/// This is static, so the static NewNews property reports the result of the last index that was
	/// parsed.
	/// </summary>
	static bool	mNewNews		= false;
	
	public static bool NewNews
	{
		get{ return mNewNews;}
	}
	
	/// <summary>
	/// Stops OnApplicationPause from fetching before Start has run.
	/// </summary>
	bool started = false;
	
	void Awake(){
		Local	= this;
	}
	
	void OnApplicationPause(bool pause){
		if (!pause && started)
			StartGetIndex();
	}
	
	void Start()
	{
		started	= true;
		StartGetIndex();
	}
	
	void StartGetIndex()
	{
		// A new index fetch cancels one that is still running instead of running alongside it.
		if( mFetchingIndex || mIndexRequest != null)
		{
			StopCoroutine("GetIndex");
			if( mIndexRequest != null)
			{
				mIndexRequest.Dispose();
				mIndexRequest	= null;
			}
		}
		
		mFetchingIndex	= true;
			
		StartCoroutine("GetIndex");
	}
	
	// ASYNC: Always store the result of a request locally before using it!
    IEnumerator GetIndex()
    {
        mIndexRequest	= new WWW(ShowAndroidNews ? mNewsIndexURLAndroid : mNewsIndexURLiOS);
		
		yield return mIndexRequest; 
		
		// It seems that calling for another index will 
		// cause no error, but the request resets to null.
		mFetchingIndex	= false;
		
		if( mIndexRequest == null || !mIndexRequest.isDone )
		{
			Debug.Log(Time.frameCount + ": This index request was aborted.");
		}
		else if( mIndexRequest.error != null )
		{
			Debug.Log(Time.frameCount + ": Index Request error: " + mIndexRequest.error);
		}
		else
		{
			ParseData( mIndexRequest.text );
		}
		
		if( mIndexRequest != null )
		{
			mIndexRequest.Dispose();
			mIndexRequest = null;
		}
    }
	
	void ParseData( string data )
	{	
		// Splitting on both '\r' and '\n' turns every CRLF line break into an extra empty entry,
		// and the loop skips these.
		string[] split		= data.Split("\r\n".ToCharArray());
		List<NewsIndex> nis	= new List<NewsIndex>();
		
		// Make sure that split.Length is a multiple of three as it should.
		int state	= 0;
		// Non-empty lines are read in groups of three: date, title and URL, while state cycles
		// through 0, 1 and 2. The first 5, 6 and 4 characters of these lines are cut off as
		// prefixes.
		for( int i = 0; i < split.Length; i++ )
		{
			
			if( String.IsNullOrEmpty(split[i] ) )	// compatibility with Windows guys
			{
				continue;
			}
			if( state == 0 )
			{
				nis.Add( new NewsIndex() );
				
				nis[nis.Count-1].mDate	= split[i].Remove(0,5);
				state					= 1;
			}
			else if( state == 1 )
			{
				nis[nis.Count-1].mTitle	= split[i].Remove(0,6);
				state					= 2;
			}
			else
			{
				nis[nis.Count-1].mURL	= split[i].Remove(0,4);
				state					= 0;
			}
		}
		
		// A non-zero state means the last entry has no title or no URL. That entry is still passed
		// on.
		if( state != 0 )
		{
			Debug.LogError("There seems to be an incorrect number of lines in NewsIndex, check that out.");
		}
		
		NewsIndex[] ni	= nis.ToArray();
		
		string last	= PlayerPrefs.GetString("LastNews",string.Empty);
		// Only the last entry's date and title are compared with the stored "LastNews" string. The
		// news counts as new when nothing is stored or the two strings differ.
		string curr	= ni[ni.Length-1].mDate +" - "+ ni[ni.Length-1].mTitle;
		
		mNewNews	= last == string.Empty || last != curr;
		
		NewsReceiver.AssignNewsIndex(ni);
	}
	
	public static void LoadNews( string url )
	{
		Local.StartGetNews(url);
	}
	
	void StartGetNews( string newsURL )
	{
		if( mFetchingNews )
		{
			StopCoroutine("GetNews");
			if( mNewsRequest != null)
			{
				mNewsRequest.Dispose();
				mNewsRequest	= null;
			}
		}
		
		mCurrentNewsURL	= newsURL;
		mFetchingNews	= true;
			
		StartCoroutine("GetNews");
	}
	
	// ASYNC: Always store the result of a request locally before using it!
    IEnumerator GetNews()
    {
        // StartGetNews starts this coroutine by name without an argument, so the URL comes from
        // mCurrentNewsURL.
        mNewsRequest	= new WWW(mCurrentNewsURL);
		
		yield return mNewsRequest; 
		
		mFetchingNews	= false;
		
		if( mNewsRequest == null || !mNewsRequest.isDone )
		{
			Debug.Log(Time.frameCount + ": Aborted current page fetch.");
		}
		else if( mNewsRequest.error != null )
		{
			Debug.Log(Time.frameCount + ": News Request error: " + mNewsRequest.error);
		}
		else
		{
			ParseNewsData( mNewsRequest.text );
		}
		
		if( mNewsRequest != null )
		{
			mNewsRequest.Dispose();
			mNewsRequest = null;
		}
    }
	
	void ParseNewsData( string data )
	{
		string[] split		= data.Split("\r\n".ToCharArray());
		
		// Each non-empty line is handled on its own, so the lines of a page can come in any order.
		for( int i = 0; i < split.Length; i++ )
		{
			if( !String.IsNullOrEmpty( split[i] ) )
			{
				Parse( split[i] );
			}
		}
	}
	
	// only images are handled async
	void Parse( string data )
	{
		// Lines with any other prefix are ignored. Only the image goes through a coroutine, while
		// the date, title and body reach NewsReceiver at once.
		if( data.StartsWith("Image:" ) )
		{
			data	= data.Remove(0,6);	// Removes "Image:"
			StartImageFetch( data );
		}
		else if( data.StartsWith("Date:" ) )
		{
			data	= data.Remove(0,5);	// Removes "Date:"
			NewsReceiver.AssignDate(data);
		}
		else if( data.StartsWith("Title:" ) )
		{
			data	= data.Remove(0,6);	// Removes "Title:"
			NewsReceiver.AssignTitle(data);
		}
		else if( data.StartsWith("Body:" ) )
		{
			data	= data.Remove(0,5);	// Removes "Body:"
			NewsReceiver.AssignBody(data);
		}
		
	}
	
	void StartImageFetch( string url )
	{
		// A new image line cancels an image download that is still running, so the latest image
		// wins.
		if( mFetchingImage )
		{
			StopCoroutine("ImageFetch");
			if( mImageFetch != null)
			{
				mImageFetch.Dispose();
				mImageFetch		= null;
			}
		}
		
		mImageURL		= url;
		mFetchingImage	= true;
			
		StartCoroutine("ImageFetch");
	}
	
	// ASYNC: Always store the result of a request locally before using it!
    IEnumerator ImageFetch()
    {
        mImageFetch	= new WWW(mImageURL);
		
		yield return mImageFetch; 
		
		if( mImageFetch == null || !mImageFetch.isDone )
		{
			Debug.Log(Time.frameCount + ": Aborted current image fetching.");
		}
		else if( mImageFetch.error != null )
		{
			Debug.Log(Time.frameCount + ": Image fetching error: " + mImageFetch.error);
		}
		else
		{
			NewsReceiver.AssignImage( mImageFetch.texture );
		}
		
		if( mImageFetch != null )
		{
			mImageFetch.Dispose();
			mImageFetch = null;
		}
		
		// Unlike the index and page fetches, this busy flag is cleared only after the result has
		// been handled.
		mFetchingImage	= false;
    }
}
