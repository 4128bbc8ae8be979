/*
 * Loads the texts/ja JSON array into a list and looks up strings by TextKey, whose integer value
 * is the index into that array.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class LocalizeManager {

	List<string> mListLocalizeItem;

	private static LocalizeManager sInstance = null; 
	public static LocalizeManager GetInstance()
	{
		if (sInstance == null) {
			sInstance = new LocalizeManager ();
		}
		return sInstance;
	}

	public LocalizeManager(){
		mListLocalizeItem = new List<string> ();
	}

	public  void Init(){
		var sv = JSONNode.Parse (Resources.Load<TextAsset>("texts/ja").text);
		
		mListLocalizeItem.Clear ();
		for (int i = 0; i < sv.Count; i++) {

			mListLocalizeItem.Add((string)sv[i]["value"]);
		}
		
	}

	public static string GetText(TextKey key){
		int value = (int)key;
		// Keys outside the loaded list return a marker string instead of throwing. The lookup
		// needs GetInstance to have run.
		if(value < 0 || value >= sInstance.mListLocalizeItem.Count)
			return "MISSING TEXT id="+key;
		return sInstance.mListLocalizeItem[value];
	}
}
