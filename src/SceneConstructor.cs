/*
 * Spawns one labelled element per scene name under the object named "Scenes".
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneConstructor : MonoBehaviour {

	void Start () {
	    
	}
	
	void Update () {
	
	}

    public void CreateConstructItem(string name)
    {
        GameObject g = Instantiate(Resources.Load("ConstructSceneElement")) as GameObject;
        g.transform.parent = GameObject.Find("Scenes").transform;
        // Random.Range with ints excludes the maximum, so x and y fall between -500 and 499.
        g.transform.localPosition = new Vector3(Random.Range(-500, 500), Random.Range(-500, 500), 0);
        g.name = name;
        g.GetComponentInChildren<Text>().text = name;
        // Reset after parenting, because assigning parent keeps the world scale and can change the
        // local one.
        g.transform.localScale = Vector3.one;
    }

    public void CreateScenesList()
    {
        string[] sceneNames = GetComponent<ReadSceneNames>().scenes;

        foreach (string sceneName in sceneNames)
        {
            CreateConstructItem(sceneName);
        }
    }
}
