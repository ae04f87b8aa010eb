using UnityEngine;

namespace DaltaVia.config
{
	/// <summary>
	/// The gaze player's play list: urls, titles and LOCAL / URL flags, index by index.
	/// </summary>
	public class Config
	{
		public string[] playLists;
		public string[] playTitleLists;
		public string[] playFlagLists;

		public static Config CreateInstance(){
			return new Config ();
		}
	}

	public static class variable
	{
		public static GameObject Sphere;
		public static bool isPlay;
		public static int volumeNum;
	}
}
