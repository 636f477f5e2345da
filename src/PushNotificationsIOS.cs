/*
 * Loads the notification texts from the Resources asset named "notification" into a list, one
 * entry per line.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PushNotificationsIOS : MonoBehaviour
{
 

    public string currentMessage;
    public bool test;

    private List<string> list = new List<string>();

    public int Hours = 12;
    int Minutes = 3;


    void Start()
    {

        list.Clear();
        currentMessage = null;
        TextAsset text = Resources.Load("notification") as TextAsset;
        // Each line becomes one entry, so a trailing newline adds an empty final entry.
        string[] notifics = text.text.Split('\n');
        list.AddRange(notifics);

    }

    void inv()
    {
    }

    void Update()
    {
        
    }
}
