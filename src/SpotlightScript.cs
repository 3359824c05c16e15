/*
 * Empty component: its Start and Update do nothing.
 */
using UnityEngine;

public class SpotlightScript : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
