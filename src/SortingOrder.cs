/*
 * Caches the object's renderer in Start, then every frame sets the render queue of all its
 * materials to order.
 */
using UnityEngine;

public class SortingOrder : MonoBehaviour {

    private Renderer myRenderer;
    public int order;

    private void Start()
    {
        myRenderer = GetComponent<Renderer>();
    }

    private void Update()
    {
        for (int i = 0; i < myRenderer.materials.Length; i++)
        {
            myRenderer.materials[i].renderQueue = order;
        }
    }
}
