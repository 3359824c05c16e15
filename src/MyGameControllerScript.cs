/*
 * On a left click over the model, finds which photo cameras can see the clicked point and ranks
 * them by how large the hit triangle appears in each, then hands that ranked list to
 * MyPhotoButtonsScript. Start collects every object tagged "Photo" and the sibling
 * MyPhotoButtonsScript and MyGUI components. Update switches all spotlights off, then casts a ray
 * onto the model layer if the click is outside both GUI windows. Each photo object needs a
 * ParentScript whose spotlight child was found, and the first Update logs any that lack one. The
 * list keys are indices into photo_gameObjArray, so MyPhotoButtonsScript relies on that array's
 * order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MyGameControllerScript : MonoBehaviour {

	/// <summary>
	/// Largest distance, in world units, allowed between the mouse hit and the point that a
	/// camera's own ray hits first; a larger gap means another part of the model is in that
	/// camera's way.
	/// </summary>
	const float MAXDIST_float = 0.1f;
	public bool showDebugInfo_bool = false;
	public bool castRays_bool = true;
	int layerModel_int;
	[HideInInspector] public GameObject[] photo_gameObjArray;
	GameObject[] spotlight_gameObjArray;
	/// <summary>
	/// Index into photo_gameObjArray of the spotlight left on, or -1 when none is.
	/// </summary>
	private int lastLightEnabledIndex_int = -1;
	/// <summary>
	/// The spotlight check runs in the first Update rather than in Start, by which time each
	/// photo's ParentScript.Start has looked for its spotlight child.
	/// </summary>
	private bool doInitTest = true;
	MyPhotoButtonsScript myPhotoButtonsScript;
	MyGUI myGUI;

	void Start () {
		// Layer index; it is used as the bit mask 1 << layerModel_int so that both raycasts below
		// hit only the model.
		layerModel_int = LayerMask.NameToLayer("Model_layer");
		photo_gameObjArray = GameObject.FindGameObjectsWithTag("Photo");
		myPhotoButtonsScript = GetComponent<MyPhotoButtonsScript>();
		myGUI = GetComponent<MyGUI>();
	}
	
	void Update (){
		if (doInitTest) {
			foreach (GameObject photo_gameObj in photo_gameObjArray){
				if (photo_gameObj.GetComponent<ParentScript>().spotlight == null){
					Debug.LogError("spotlight niet gevonden");Debug.Log("photo_gameObj.name" + " = " + photo_gameObj.name);
				}
			}
			doInitTest = false;
		}
		
		// Every frame starts with all spotlights off and lastLightEnabledIndex_int cleared.
		turnAllLightsOff();
		
		// OnGUI takes a click only after Update, so hotControl is still zero in the frame of the click;
		// a click inside either side panel's window does not also pick the model. GUI rects count
		// from the top of the screen, the mouse from the bottom.
		Vector2 guiMouse_vect2 = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		if (castRays_bool && Input.GetMouseButtonDown(0) && GUIUtility.hotControl == 0
				&& !myGUI.window_rect.Contains(guiMouse_vect2) && !myPhotoButtonsScript.windowRect.Contains(guiMouse_vect2)) {
			Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			// Only the model layer can be hit; a miss goes to the else branch.
			if (Physics.Raycast(mouseRay, out hit, Mathf.Infinity, 1 << layerModel_int)) {
				float maxArea = 0;
				int maxAreaIndx = -1;
				// <int:cameraIndx, float:hittedTriangleArea>:
				List<KeyValuePair<int, float>> camInx_camArea_pair_List = new List<KeyValuePair<int, float>>();
				for (int photoIx = 0; photoIx < photo_gameObjArray.Length; photoIx++){
					GameObject camGameObj = photo_gameObjArray[photoIx];
					// A camera is considered only if it faces the surface: an angle above 90
					// degrees between its forward and the smoothed normal means the normal points
					// back toward it.
					float angle = Vector3.Angle(camGameObj.transform.forward, SmoothedNormals(hit));
					if (angle > 90){
						// Casts from the camera toward the clicked point; if the first model hit
						// is farther than MAXDIST_float from it, the point is hidden from this
						// camera.
						Ray rayFromCamera = new Ray(camGameObj.transform.position, hit.point - camGameObj.transform.position);
						RaycastHit hitOnCamera;
						if (Physics.Raycast(rayFromCamera, out hitOnCamera, Mathf.Infinity, 1 << layerModel_int)) {
							
							if (Vector3.Distance(hit.point, hitOnCamera.point) > MAXDIST_float){
								continue;
							}
							Vector3 hit0_local = camGameObj.transform.InverseTransformPoint(hit.point);
							// Dividing by the local depth z projects the point onto the plane z =
							// 1 in front of the camera, e.g. local (1, 0.5, 4) becomes (0.25,
							// 0.125, 1).
							Vector3 hit0_local_norm = hit0_local/hit0_local.z;
							Vector3 hit0_localDirX = camGameObj.transform.TransformDirection(new Vector3(hit0_local_norm.x,0,0));
							Vector3 hit0_localDirY = camGameObj.transform.TransformDirection(new Vector3(0, hit0_local_norm.y,0));
							
							if (showDebugInfo_bool){Debug.Log("hit0_local_norm: " + hit0_local_norm);}
							Debug.DrawRay(camGameObj.transform.position, 10*hit0_localDirX, Color.red);
							Debug.DrawRay(camGameObj.transform.position, 10*hit0_localDirY, Color.green);
							// Keeps only points whose projection lies within ±0.5 on both axes:
							// (0.25, 0.125) passes, (0.6, 0) is skipped.
							if (Mathf.Abs(hit0_local_norm.x) > 0.5 || Mathf.Abs(hit0_local_norm.y) > 0.5){
								continue;
							}
							
							// The triangle's vertices are read in the collider's mesh space, taken
							// to world space, then into this camera's local space.
							MeshCollider meshCollider = hit.collider as MeshCollider;
							Mesh mesh = meshCollider.sharedMesh;
							Vector3[] vertices = mesh.vertices;
							int[] triangles = mesh.triangles;
							Vector3 v0 = vertices[triangles[hit.triangleIndex * 3 + 0]];
							Vector3 v1 =vertices[triangles[hit.triangleIndex * 3 + 1]];
							Vector3 v2 =vertices[triangles[hit.triangleIndex * 3 + 2]];
							Vector3 p0 = camGameObj.transform.InverseTransformPoint(hit.collider.transform.TransformPoint(v0));
							Vector3 p1 = camGameObj.transform.InverseTransformPoint(hit.collider.transform.TransformPoint(v1));
							Vector3 p2 = camGameObj.transform.InverseTransformPoint(hit.collider.transform.TransformPoint(v2));
							
							// Each vertex is projected onto the z = 1 plane in the same way as the
							// hit point, so the area below is the triangle's size as this camera
							// sees it.
							Vector3 p0_n = p0/p0.z;
							Vector3 p1_n = p1/p1.z;
							Vector3 p2_n = p2/p2.z;
							
							Vector3 p0_n_w = camGameObj.transform.TransformPoint(p0_n); // world coords
							Vector3 p1_n_w = camGameObj.transform.TransformPoint(p1_n); // world coords
							Vector3 p2_n_w = camGameObj.transform.TransformPoint(p2_n); // world coords
							
							Vector3 vectA = p0_n_w - p1_n_w;
							Vector3 vectB = p0_n_w - p2_n_w;
							Vector3 areaVect = Vector3.Cross(vectA, vectB);
							// Half the cross product's magnitude is the triangle's area.
							// TransformPoint is applied first, so the area includes each camera
							// object's scale; unscaled, the corners (0,0), (0.1,0), (0,0.1) give
							// 0.005.
							float area = areaVect.magnitude*0.5f;
							
							if (area > maxArea){
								maxArea = area;
								maxAreaIndx = photoIx;
							}
							// Every camera that passes all the tests is listed, not only the one
							// with the largest area.
							camInx_camArea_pair_List.Add(new KeyValuePair<int, float>(photoIx, area));
						}
					}
				}
				
				if (camInx_camArea_pair_List.Count >= 0){
					// Largest area first, so MyPhotoButtonsScript places the best views at the
					// top.
					camInx_camArea_pair_List.Sort(CompareValueDescending);
					Debug.Log("Count: " + camInx_camArea_pair_List.Count);
					myPhotoButtonsScript.updatePhotoList(camInx_camArea_pair_List); 
				}
			} else {
				if (showDebugInfo_bool){Debug.Log("NO HIT");}
				if (lastLightEnabledIndex_int >=0){
					if (showDebugInfo_bool){Debug.Log("lastLightEnabledIndex_int:" + lastLightEnabledIndex_int);}
					photo_gameObjArray[lastLightEnabledIndex_int].GetComponent<ParentScript>().spotlight.light.enabled = false;
					lastLightEnabledIndex_int = -1;
				}
			}
		}
	}
	
	
	/// <summary>
	/// Switches the given photo's spotlight on and the previously lit one off, unless the two
	/// indices are the same, then records the new index.
	/// </summary>
	private void turn_currentLightOn_and_previousLightOff(int spotlightIndexToTurnOn_int){
		photo_gameObjArray[spotlightIndexToTurnOn_int].GetComponent<ParentScript>().spotlight.light.enabled = true;
		if (lastLightEnabledIndex_int  >=0 && lastLightEnabledIndex_int != spotlightIndexToTurnOn_int){
			photo_gameObjArray[lastLightEnabledIndex_int].GetComponent<ParentScript>().spotlight.light.enabled = false;
		}
		lastLightEnabledIndex_int = spotlightIndexToTurnOn_int;
	}
	
	private void turnAllLightsOff(){
		foreach (GameObject cameraGameObj in photo_gameObjArray){
			cameraGameObj.GetComponent<ParentScript>().spotlight.light.enabled = false;
		}
		lastLightEnabledIndex_int = -1;
		
	}
	
	
	/// <summary>
	/// Returns the world-space normal at the hit, blended from the triangle's three vertex normals
	/// with the hit's barycentric weights. Falls back to the flat hit.normal when the collider is
	/// not a MeshCollider or has no mesh.
	/// </summary>
	Vector3   SmoothedNormals( RaycastHit hit ) {                    
		MeshCollider meshCollider = hit.collider as MeshCollider;
		if (meshCollider==null || meshCollider.sharedMesh==null) {
			return hit.normal;
		}
		
		Mesh mesh = meshCollider.sharedMesh;
		Vector3[] normals = mesh.normals;
		int[] triangles = mesh.triangles;
		Vector3 n0 = normals[triangles[hit.triangleIndex * 3 + 0]];
		Vector3 n1 = normals[triangles[hit.triangleIndex * 3 + 1]];
		Vector3 n2 = normals[triangles[hit.triangleIndex * 3 + 2]];
		
		Vector3 baryCenter = hit.barycentricCoordinate;
		
		// E.g. weights (0.5, 0.25, 0.25) mix the three normals in that ratio; the blend can be
		// shorter than 1, so it is normalized.
		Vector3 interpolatedNormal = n0 * baryCenter.x + n1 * baryCenter.y + n2 * baryCenter.z;
		interpolatedNormal = interpolatedNormal.normalized;
		
		Transform hitTransform = hit.collider.transform;
		// The normal is in mesh space up to here; TransformDirection turns it into world space so
		// it can be compared with camera forward vectors.
		interpolatedNormal = hitTransform.TransformDirection(interpolatedNormal);
		Debug.DrawRay(hit.point, interpolatedNormal);
		
		return interpolatedNormal;
	}
	
	static int CompareKeyAscending(KeyValuePair<int, float> a, KeyValuePair<int, float> b) {
		return a.Key.CompareTo(b.Key);
	}
	static int CompareValueDescending(KeyValuePair<int, float> a, KeyValuePair<int, float> b) {
		// Negating the comparison sorts by area, largest first; equal areas keep no set order,
		// because List.Sort is not stable.
		return -a.Value.CompareTo(b.Value);
	}
	
}
