/*
 * For one photo object, finds its edge, mesh, photo quad and spotlight children by name prefix.
 * While the mouse is over any of them, it colours the edges and mesh green and turns the spotlight
 * on, unless the sibling PiramidAutoScript is marked selected. Other code sets the public
 * mouseOver flags; focusOnPhoto and defocusOnPhoto switch that selected flag and hide or show the
 * edges.
 */
using UnityEngine;

public class ParentScript : MonoBehaviour {
	public bool showDebugInfo_bool = false;
	
	GameObject edgesFromScript;
	GameObject meshFromScript;
	[HideInInspector] public GameObject spotlight;
	[HideInInspector] public GameObject photo;
	
	CheckMouseOver_edges edgesScript;
	CheckMouseOver_mesh  meshScript;
	
	[HideInInspector] public bool mouseOverMesh_bool = false;
	Color meshInitColor_color;
	
	[HideInInspector] public bool mouseOverEdges_bool = false;
	Color edgesInitColor_color;
	
	[HideInInspector] public bool mouseOverPhoto_bool = false;
	
	PiramidAutoScript importXml;
	
	bool selected_bool = false;
	
	/// <summary>
	/// Makes each colour change happen once per hover change, not every frame.
	/// </summary>
	private bool childrenHaveInitColor_bool = true; 
	
	void Start () {
		importXml = GetComponent<PiramidAutoScript>();
		if (showDebugInfo_bool){ Debug.Log("START");}
		// The name prefix decides each child's role; a later child with the same prefix replaces
		// an earlier one.
		foreach (Transform child in transform){
			if (child.name.StartsWith("EdgesFromScript")){
				this.edgesFromScript = child.gameObject; 
				edgesScript = this.edgesFromScript.transform.GetComponent<CheckMouseOver_edges>();
			}
			if (child.name.StartsWith("MeshFromScript")){
				this.meshFromScript = child.gameObject;
				meshScript = this.meshFromScript.transform.GetComponent<CheckMouseOver_mesh>();
			}
			if (child.name.StartsWith("Quad")){
				this.photo = child.gameObject;
			}
			if (child.name.StartsWith("Spotlight")){
				this.spotlight = child.gameObject;
			}
		}
	}

	void Update () {
		if (!importXml.selected_bool && (mouseOverEdges_bool || mouseOverMesh_bool || mouseOverPhoto_bool)){
			if (childrenHaveInitColor_bool == true){
				this.edgesFromScript.renderer.material.color = Color.green;
				this.meshFromScript.renderer.material.color = Color.green;
				this.spotlight.light.enabled = true;
				this.childrenHaveInitColor_bool = false;
			}
		} else {
			if (childrenHaveInitColor_bool == false){
				// Restoring the colours is left to each child script's SetInitialColor.
				edgesScript.SetInitialColor();
				meshScript.SetInitialColor();
				this.spotlight.light.enabled = false;
				this.childrenHaveInitColor_bool = true;
			}
			
		}
	}
	
	
	public void focusOnPhoto(){
		importXml.selected_bool = true;
		this.edgesFromScript.SetActive(false);
	}
	
	public void defocusOnPhoto(){
		importXml.selected_bool = false;
		this.edgesFromScript.SetActive(true);
	}
	
}
