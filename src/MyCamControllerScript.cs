using UnityEngine;

/// <summary>
/// On the main camera: turns and moves it by the inputs MyGUI sets while an arrow is held, shows or
/// hides the photo objects, and flies to and focuses on the photo chosen in the photo panel.
/// </summary>
public class MyCamControllerScript : MonoBehaviour {

	/// <summary>
	/// Degrees per second for a rotation input of 1, units per second for a movement input of 1.
	/// </summary>
	public float rotSpeed_float = 90.0f;
	public float moveSpeed_float = 5.0f;
	public float time_iTweenValueTo_float = 1.0f;

	[HideInInspector] public float mouseX_float = 0.0f;
	[HideInInspector] public float mouseY_float = 0.0f;
	[HideInInspector] public float horizontalAxis_float = 0.0f;
	[HideInInspector] public float verticalAxis_float = 0.0f;
	[HideInInspector] public float myUpAxis_float = 0.0f;

	[HideInInspector] public bool photoObjEnabled_bool = true;
	[HideInInspector] public GameObject selectedPhotoObj = null;

	MyGameControllerScript myGameControllerScript;

	Vector3 tweenFromPos_vect3;
	Quaternion tweenFromRot_quat;
	GameObject tweenToPhotoObj;

	void Start () {
		myGameControllerScript = GetComponent<MyGameControllerScript>();
	}

	void Update () {
		// Turns about the world up axis, then about the camera's own right axis; a positive mouseY
		// looks up.
		float rotAngle_float = rotSpeed_float * Time.deltaTime;
		transform.rotation = Quaternion.AngleAxis(mouseX_float * rotAngle_float, Vector3.up) * transform.rotation
				* Quaternion.AngleAxis(-mouseY_float * rotAngle_float, Vector3.right);
		transform.position = transform.position + (transform.right * horizontalAxis_float + transform.forward * verticalAxis_float
				+ Vector3.up * myUpAxis_float) * moveSpeed_float * Time.deltaTime;
	}

	public void updatePhotoObjEnabled(bool photoObjEnabledIn_bool){
		photoObjEnabled_bool = photoObjEnabledIn_bool;
		foreach (GameObject photo_gameObj in myGameControllerScript.photo_gameObjArray){
			photo_gameObj.SetActive(photoObjEnabled_bool);
		}
	}

	public void focusOnPhotoObj(GameObject photoObj){
		photoObj.GetComponent<ParentScript>().focusOnPhoto();
	}

	public void defocusOnPhotoObj(GameObject photoObj){
		if (photoObj != null){
			photoObj.GetComponent<ParentScript>().defocusOnPhoto();
		}
	}

	/// <summary>
	/// Flies the camera from where it is to the photo object's pose, the pose of the camera that took
	/// the photo.
	/// </summary>
	public void myTweenTo(GameObject photoObj){
		tweenFromPos_vect3 = transform.position;
		tweenFromRot_quat = transform.rotation;
		tweenToPhotoObj = photoObj;
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", time_iTweenValueTo_float
				, "onupdatetarget"	, this.gameObject
				, "onupdate"		, "camFlying_tweenValueTo_onUpdateCallBack"
				, "easetype"		, iTween.EaseType.easeOutQuad
				));
	}

	private void camFlying_tweenValueTo_onUpdateCallBack(float value){
		transform.position = Vector3.Lerp(tweenFromPos_vect3, tweenToPhotoObj.transform.position, value);
		transform.rotation = Quaternion.Slerp(tweenFromRot_quat, tweenToPhotoObj.transform.rotation, value);
	}
}
