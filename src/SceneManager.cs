/*
 * Remembers the last scene name in a static field across scene loads.
 */
using UnityEngine;

public static class SceneManager
{
		private static string lastLevel;

		public static void setLastLevel (string level)
		{
				lastLevel = level;
		}

		public static string getLastLevel ()
		{
				return lastLevel;
		}
}
