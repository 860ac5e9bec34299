// Stand-in for the SocialConnector share plugin: reports what would go to the OS share sheet.
using UnityEngine;

namespace SocialConnector
{
	public static class SocialConnector
	{
		public static void Share(string text, string url, string textureUrl)
		{
			Engine.Report("[share] text=" + text + " url=" + url + " image=" + textureUrl);
		}
	}
}
