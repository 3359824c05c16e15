using UnityEngine;

/// <summary>
/// On the pyramid's edges: tells the parent's ParentScript whether the mouse is over them, and puts
/// back the colour the edges had at start.
/// </summary>
public class CheckMouseOver_edges : MonoBehaviour {

	Color initColor_color;

	void Start () {
		initColor_color = gameObject.renderer.material.color;
	}

	public void SetInitialColor () {
		gameObject.renderer.material.color = initColor_color;
	}

	void OnMouseEnter () {
		transform.parent.GetComponent<ParentScript>().mouseOverEdges_bool = true;
	}

	void OnMouseExit () {
		transform.parent.GetComponent<ParentScript>().mouseOverEdges_bool = false;
	}
}
