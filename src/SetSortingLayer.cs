/*
 * Applies one sorting layer and order, once at start, to the renderer and particle renderer of
 * this object and of each direct child. Deeper descendants are not visited.
 */
using UnityEngine;

public class SetSortingLayer : MonoBehaviour {

	public int sortingOrder;
	public string sortingLayerName = "Default";

	// Use this for initialization
	void Start () {
		if (particleSystem) {
			particleSystem.renderer.sortingLayerName = sortingLayerName;
			particleSystem.renderer.sortingOrder = sortingOrder;
		}
		if(renderer){
			renderer.sortingLayerName = sortingLayerName;
			renderer.sortingOrder = sortingOrder;
		}

		for (int i=0; i<transform.childCount; i++) {
			if (transform.GetChild(i).particleSystem) {
				transform.GetChild(i).particleSystem.renderer.sortingLayerName = sortingLayerName;
				transform.GetChild(i).particleSystem.renderer.sortingOrder = sortingOrder;
			}

			if (transform.GetChild(i).renderer) {
				transform.GetChild(i).renderer.sortingLayerName = sortingLayerName;
				transform.GetChild(i).renderer.sortingOrder = sortingOrder;
			}
		}
	}
}
