/*
 * Stores an icon, a title, a layout flag and headed text sections with links as asset data.
 */
using UnityEngine;

public class Readme : ScriptableObject
{
	#pragma warning disable 414
	public Texture2D icon;
	public string title;
	public Section[] sections;
	public bool loadedLayout;
	#pragma warning restore 414
	
	[System.Serializable]
	public class Section
	{
		public string heading, text, linkText, url ;
	}
}
