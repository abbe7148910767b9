/*
 * Shows two downloaded pictures, two downloaded texts and a scrolling news ticker. Start launches
 * four coroutines that fill mGamePics and mGameData and set flags in mLoaded. OnGUI draws each
 * item only after its flag is set. The pictures sit in the top two thirds near the left and right
 * edges, and the texts fill the bottom third in two halves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OnlineMenu : MonoBehaviour {
	public string[] mPicURLs;
	public string[] mDataURLS;
	Texture2D[] mGamePics;
	string[] mGameData;
	Rect[] mPicRects;
	Rect[] mDataRects;
	
	bool[] mLoaded;
	
	string mNews = "-------------------------------------Things are happening!-------------------------------------So are other things! -------------------------------------KANBAN!";
	string mPrintNews;
	float mNewsOffset;
	float mOffsetSpeed = 15; 
	
	void Start () {
		mPrintNews = mNews;
		mGamePics = new Texture2D[2];
		mGameData = new string[2];
		// Indices 0 and 1 mark the pictures and 2 and 3 the texts, matching the loadIndex
		// arguments below.
		mLoaded = new bool[4];
		for(int i = 0; i < mLoaded.Length; i++)
			mLoaded[i] = false;
		// Both URL arrays need at least two entries.
		StartCoroutine(LoadData(mDataURLS[0],0,2));
		StartCoroutine(LoadData(mDataURLS[1],1,3));
		StartCoroutine(LoadPic(mPicURLs[0],0,0));
		StartCoroutine(LoadPic(mPicURLs[1],1,1));
		
		//Sizing pictures - big in the corners:
		mPicRects = new Rect[2];
		// On a 1920x1080 screen: height = 2*(1080/3) = 720, width = 720, and x = 0.75*1920/3 - 360
		// = 480 - 360 = 120.
		mPicRects[0].y = 0; mPicRects[0].height = 2*(Screen.height/3); mPicRects[0].width = mPicRects[0].height; mPicRects[0].x = 0.75f*Screen.width/3 - mPicRects[0].width/2;
		// Mirrors the left picture: on 1920 pixels, x = 1920 - 480 - 360 = 1080.
		mPicRects[1].y = 0; mPicRects[1].height = 2*(Screen.height/3); mPicRects[1].width = mPicRects[1].height; mPicRects[1].x = Screen.width - 0.75f*Screen.width/3 - mPicRects[1].width/2;
		
		//Data gets divided text of half the screen
		mDataRects = new Rect[2];
		mDataRects[0].y = mPicRects[0].y + mPicRects[0].height; mDataRects[0].height = Screen.height/3; mDataRects[0].width = Screen.width/2; mDataRects[0].x = 0;
		mDataRects[1].y = mPicRects[0].y + mPicRects[0].height; mDataRects[1].height = Screen.height/3; mDataRects[1].width = Screen.width/2; mDataRects[1].x = Screen.width/2;
	}
	
	IEnumerator LoadData(string url, int index, int loadIndex){
		mGameData[index] = "Loading...";
		// Start a download of the given URL
		WWW www = new WWW(url);
		
		// Wait for download to complete
		yield return www;
		
		mGameData[index] = www.text;
		mLoaded[loadIndex] = true;
	}
	IEnumerator LoadPic(string url, int index, int loadIndex){
		// A 1x1 red placeholder gives LoadImageIntoTexture a texture to fill.
		mGamePics[index] = new Texture2D(1,1);
		mGamePics[index].SetPixel(0,0,Color.red);
		mGamePics[index].Apply();
		WWW www = new WWW(url);
		yield return www;
		
		www.LoadImageIntoTexture(mGamePics[index]);
		mLoaded[loadIndex] = true;
	}
	
	void OnGUI(){
		if(mLoaded[0]){
			GUI.DrawTexture(mPicRects[0],mGamePics[0]);
		}
		if(mLoaded[1]){
			GUI.DrawTexture(mPicRects[1],mGamePics[1]);
		}
		
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		if(mLoaded[2]){
			GUI.Label(mDataRects[0],mGameData[0]);
		}
		if(mLoaded[3]){
			GUI.Label(mDataRects[1],mGameData[1]);
		}
		GUI.contentColor = Color.black;
		GUI.Label(new Rect(0,0,Screen.width,100),mPrintNews);
	}
	void Update () {
		UpdateNews();
	}
	
	void UpdateNews(){
		mNewsOffset += Time.deltaTime*mOffsetSpeed;
		int offset = (int)mNewsOffset;
		// When offset equals the length, Substring(offset) is empty and the full text shows; past
		// that, the offset wraps to 0.
		if(offset > mNews.Length){
			offset = 0;
			mNewsOffset = 0;
		}
		// Rotates the text by moving the first offset characters to the end; at 15 per second,
		// after 2 seconds 30 characters have moved.
		mPrintNews = mNews.Substring(offset)+mNews.Substring(0,offset);
	}
}
