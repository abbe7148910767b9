/*
 * Reads or writes whole text files at a path relative to Application.dataPath.
 */
using UnityEngine;
using System;

public class FileReader {
	
	public static string[] Read(string path, bool splitLine){
		System.IO.StreamReader sr = new 
	        System.IO.StreamReader(Application.dataPath + "/" + path);
 
		string whole = sr.ReadToEnd();
		sr.Close();
		if(!splitLine)
			return new string[]{whole};
		// Splitting on '\n' alone leaves any '\r' at line ends; without splitLine the result is a
		// one-element array.
		return whole.Split("\n"[0]);
	}
	public static void Write(string path, string data){
        System.IO.StreamWriter sw = new
            System.IO.StreamWriter(Application.dataPath + "/" + path);
		sw.Write(data);
		sw.Flush();
		sw.Close();
	}
}
