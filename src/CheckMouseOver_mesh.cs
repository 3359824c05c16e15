using UnityEngine;

/// <summary>
/// On the pyramid's base: tells the parent's ParentScript whether the mouse is over it, and puts
/// back the colour the base had at start.
/// </summary>
public class CheckMouseOver_mesh : MonoBehaviour {

	Color initColor_color;

	void Start () {
		initColor_color = gameObject.renderer.material.color;
	}

	public void SetInitialColor () {
		gameObject.renderer.material.color = initColor_color;
	}

	void OnMouseEnter () {
		transform.parent.GetComponent<ParentScript>().mouseOverMesh_bool = true;
	}

	void OnMouseExit () {
		transform.parent.GetComponent<ParentScript>().mouseOverMesh_bool = false;
	}
}
