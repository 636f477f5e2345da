/*
 * Bridges to an Android Java notification plugin through Unity's JNI wrappers. The constructor
 * acts only on Android: it reads the notification text resource, splits it into messages and hands
 * them with the interval in seconds to the plugin's singleton. getSend and currentMessage each
 * fetch the current activity and the singleton again, pass the context, and return the plugin's
 * answer.
 */
using UnityEngine;
using System;
using Object = System.Object;

public class PushNotificationAndroid
{
	private AndroidJavaObject playerActivityContext;
	AndroidJavaObject notificationObject;

	public PushNotificationAndroid(int timeIntervalSeconds)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			var text = (Resources.Load("notification") as TextAsset).text;
			// Each line of the text asset becomes one message; a text ending in a newline adds an
			// empty last entry.
			var messages = text.Split('\n');

			using (AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				playerActivityContext = javaClass.GetStatic<AndroidJavaObject>("currentActivity");
			}

			using (AndroidJavaClass javaClass = new AndroidJavaClass("com.zaltarel.pushnotifications.PushNotifications"))
			{

				if (javaClass != null)
				{
					notificationObject = javaClass.CallStatic<AndroidJavaObject>("instance");

					// The plugin receives the activity context before each request, here and in
					// the other two methods.
					notificationObject.Call("setContext", playerActivityContext);
					notificationObject.Call("SendNotification", messages, timeIntervalSeconds);
				}
			}
		}
	}

	public bool getSend()
	{
		var sent = false;

		// The activity and plugin instance are looked up again on every call, overwriting the
		// fields set by the constructor.
		using (AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			playerActivityContext = javaClass.GetStatic<AndroidJavaObject>("currentActivity");
		}

		using (AndroidJavaClass javaClass = new AndroidJavaClass("com.zaltarel.pushnotifications.PushNotifications"))
		{

			if (javaClass != null)
			{
				notificationObject = javaClass.CallStatic<AndroidJavaObject>("instance");

				notificationObject.Call("setContext", playerActivityContext);
				sent = notificationObject.Call<bool>("getSend");
			}
		}

		return sent;
	}

	public string currentMessage()
	{
		string message = null;

		using (AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			playerActivityContext = javaClass.GetStatic<AndroidJavaObject>("currentActivity");
		}

		using (AndroidJavaClass javaClass = new AndroidJavaClass("com.zaltarel.pushnotifications.PushNotifications"))
		{

			if (javaClass != null)
			{
				notificationObject = javaClass.CallStatic<AndroidJavaObject>("instance");

				notificationObject.Call("setContext", playerActivityContext);
				message = notificationObject.Call<string>("currentMessage");
			}
		}

		return message;
	}
}
