// Stand-in for the native dialog and share-sheet plug-ins (AndroidMessage, SocialConnector): each prints one line.
using UnityEngine;

public class AndroidMessage
{
	public static AndroidMessage Create(string title, string message)
	{
		Engine.Print("[Dialog] " + (string.IsNullOrEmpty(title) ? string.Empty : title + ": ") + message.Replace("\n", " "));
		return new AndroidMessage();
	}
}

public static class SocialConnector
{
	public static void Share(string text, string url, string imagePath)
	{
		Engine.Print("[Share] text=" + text + " url=" + url + " image=" + imagePath);
	}
}
