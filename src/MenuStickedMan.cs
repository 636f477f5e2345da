/*
 * Menu-scene stickman that, after the base setup, shows the top panel and makes the back action
 * quit the application.
 */
using System;
using TemplateExtensions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class MenuStickedMan : StickmanMain
{
    protected override void Start()
    {
        base.Start();
        topPanel.ShowTopPanel();
        Main.CreateActionList();
        Main.AddBackAction(Application.Quit);
    }
}
