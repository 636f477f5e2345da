/*
 * Loading-screen behaviour that reads the scene name from Main.sceneToLoad, loads that scene
 * asynchronously and shows the load progress on an optional slider.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class dummy : Main {
	bool once = false;
	public Slider progressBar;
	public Image backImage;
	public string TryLoad= string.Empty;
	protected override void Start ()
	{
		once = false;
		TryLoad = Main.sceneToLoad; 
		StartCoroutine (LoadNewLevel ());
	}

	IEnumerator LoadNewLevel()
	{
		// Waits one frame so this scene finishes its first frame before the load begins.
		yield return null;
        AsyncOperation async = Application.LoadLevelAsync (TryLoad);
		while (async.isDone == false) {
			if(progressBar != null) progressBar.value = async.progress;
			yield return null;
		}

		if(progressBar != null) progressBar.value = 1f;
	
	}
	void OnDestroy()
	{
		// Removes the saved LoadScene preference when this object is destroyed.
		PlayerPrefs.DeleteKey("LoadScene");
	}
}
