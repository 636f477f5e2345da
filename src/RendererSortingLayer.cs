/*
 * Applies an inspector-set sorting layer name and order to the attached Renderer. It runs at Start
 * in play mode and in the editor, and can be called again after the fields change.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
[ExecuteInEditMode]
public class RendererSortingLayer : MonoBehaviour {

    public int sortingOrder;
    public string sortingLayerName;
    private Renderer _renderer;

    private Renderer renderer
    {
        get 
        {
            // Looked up once and cached; RequireComponent ensures a Renderer is present.
            if (_renderer == null)
            {
                _renderer = GetComponent<Renderer>();
            }
            return _renderer;
        }
    } 

    void Start()
    {
        SetSortingLayerOrder();
    }

    public void SetSortingLayerOrder()
    {
        renderer.sortingLayerName = sortingLayerName; 
        renderer.sortingOrder = sortingOrder;
    }
}
