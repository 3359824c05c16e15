using UnityEngine;

/// <summary>
/// Only logs the position and name of each direct child at start.
/// </summary>
public class PlotChildren : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		foreach (Transform child in transform){
			Debug.Log("script in " + this.name + ": " + child.position + child.name);
			if (child.name.StartsWith("Cube")){
				Debug.Log("found Cube");
			}
		}
		
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
