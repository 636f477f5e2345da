/*
 * Holds scene names, set in the inspector, that SceneConstructor reads.
 */
using UnityEngine;

public class ReadSceneNames : MonoBehaviour {

    public string[] scenes;

	
}
