/*
 * Sets up Android notifications and exposes the text of the last sent one through a static, cached
 * property. Update reads the property every frame, so the scene's wrapper keeps being asked until
 * it returns a non-null text, which is then kept.
 */
using UnityEngine;

public class PushNotificationsWrapper : MonoBehaviour
{
 

    static string _lastPushNoteText = null;

    public bool test;

    string helpToInit;

    PushNotificationAndroid android_notification;

    public int Hours = 12;
   

   public static string lastPushNoteText
    {
        get
        {
            // null means not yet known; once a text is found, it is never looked up again.
            if (_lastPushNoteText == null)
            {
                PushNotificationsWrapper wrapper = FindObjectOfType<PushNotificationsWrapper>();

                if (wrapper != null)
                {
                    _lastPushNoteText = wrapper.GetLastPushNote();
                }
            }
           

            return _lastPushNoteText;
        }



    }



    void Awake()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!test)
            {
                // Passes Hours times 3600, so the default of 12 gives 43200; test mode passes 180
                // instead.
                android_notification = new PushNotificationAndroid(Hours * 3600);
            }
            else
            {
                android_notification = new PushNotificationAndroid(180);
            }
      
        }
    }

    string GetLastPushNote()
    {
        // A message is reported only once the Android object says it was sent.
        if (android_notification != null && android_notification.getSend())
        {
            return android_notification.currentMessage();
        }
        else
        {
            return null;
        }
    }

    void Start()
    {
    }


    void Update()
    {

        helpToInit=lastPushNoteText;
        
    }
}
