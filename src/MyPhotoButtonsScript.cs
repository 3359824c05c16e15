/*
 * Draws a right-hand GUI panel with one image button per photo from the ranked list that
 * MyGameControllerScript sends, and a click on a button moves the camera to that photo through
 * MyCamControllerScript. updatePhotoList merges each new ranking into photoButton_list, inserting
 * buttons that grow in and telling leftover ones to shrink. Update then destroys the buttons whose
 * shrink has finished. OnGUI lays the buttons out from top to bottom and turns sideways those
 * whose photo is rolled more than 45 degrees. windowRect is rebuilt in each OnGUI, and
 * MyGameControllerScript reads it to ignore clicks on the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MyPhotoButtonsScript : MonoBehaviour {
	public GUISkin skin;
	public GUISkin invisibleSkin;
	
	public float windowWidth_screenPerc = 0.1f;
	
	public int windowMargin = 10;
	public int buttonMargin = 5;
	int windowWidth;
	[HideInInspector] public Rect windowRect;
	
	MyCamControllerScript myCamControllerScript;
	MyGameControllerScript myGameControllerScript;
	
	int buttonWidth;
	int buttonHeight;
	/// <summary>
	/// Button height is the button width divided by this ratio; with Screen.width 1000 and the
	/// defaults, windowWidth is 100, buttonWidth 90 and buttonHeight (int)(90 / 1.5097663) = 59.
	/// </summary>
	float widthHeightRatio = 1.5097663f;
	
	/// <summary>
	/// Buttons in display order; index 0 is drawn at the top.
	/// </summary>
	List<GameObject> photoButton_list = new List<GameObject>();
	
	void Start () {
		myCamControllerScript = GetComponent<MyCamControllerScript>();
		myGameControllerScript = GetComponent<MyGameControllerScript>();
		windowWidth = (int) (windowWidth_screenPerc * Screen.width);
		buttonWidth = windowWidth - 2 * buttonMargin;
		buttonHeight = (int) (buttonWidth / widthHeightRatio);
	}
	
	void Update () {
		// Recomputed each frame so the panel follows the screen width; buttons already made keep
		// the size given to them in myInit.
		windowWidth = (int) (windowWidth_screenPerc * Screen.width);
		buttonWidth = windowWidth - 2 * buttonMargin;
		buttonHeight = (int) (buttonWidth / widthHeightRatio);
		
		// Walks backward so that RemoveAt does not shift entries not yet visited.
		for (int i=photoButton_list.Count - 1; i>=0; i--){
			GameObject photoButton_gameObj = photoButton_list[i];
			PhotoButton photoButtonComponent_script = photoButton_gameObj.GetComponent<PhotoButton>();
			if (photoButtonComponent_script.doRemove()){
				UnityEngine.Object.Destroy(photoButtonComponent_script);
				UnityEngine.Object.Destroy(photoButton_gameObj);
				photoButton_list.RemoveAt(i);
			}
		}
	}

	void OnGUI(){
		windowRect = new Rect(Screen.width - windowWidth - windowMargin, windowMargin, windowWidth, Screen.height);
		
		GUI.skin = skin;
		
		// Coordinates inside the group count from windowRect's top-left corner.
		GUI.BeginGroup(windowRect, "Options", "window");
		
		GUIStyle thisStyle = GUI.skin.GetStyle("window");
		
		int thisWidth = windowWidth - 2 * buttonMargin;
		
		int x_buttonMargin = buttonMargin;
		// y_buttonMargin is the running top of the next button and starts two margins down.
		int y_buttonMargin = 2*buttonMargin;
		
		int n = 0;
		// With an empty list, a placeholder button with instructions is shown in place of photos.
		if (photoButton_list.Count == 0){
			if(GUI.Button(new Rect(x_buttonMargin,y_buttonMargin,buttonWidth,buttonHeight),
					"Select model\n to add photos\n to this list"
			  				)){
				Debug.Log("test");
			}
		}
		
		foreach (GameObject photoButton_gameObj in photoButton_list){
			PhotoButton photoButton_script = photoButton_gameObj.GetComponent<PhotoButton>();
			// After % 180, Min(a, 180 - a) gives the roll away from upright or upside down, from 0
			// to 90; e.g. z = 170 gives 170, then min(170, 10) = 10, so the button is drawn
			// unrotated.
			float angle = photoButton_script.photoObj.transform.eulerAngles.z + 720;	// to deal with neg angles
			angle %= 180;
			angle = Mathf.Min(angle, 180 - angle);
			if (angle < 45){
				int x_local = x_buttonMargin + (thisWidth / 2) - (photoButton_script.getCurWidth()/2);
				int y_local = y_buttonMargin;
				if(GUI.Button(new Rect(x_local, y_local, photoButton_script.getCurWidth(),
					  photoButton_script.getCurHeight()),
					  photoButton_script.buttonImage)){
					// The order matters: the previous photo is defocused before selectedPhotoObj
					// is replaced, then the camera tweens to the new photo and focuses on it.
					myCamControllerScript.defocusOnPhotoObj(myCamControllerScript.selectedPhotoObj);
					myCamControllerScript.selectedPhotoObj = photoButton_script.photoObj;
					myCamControllerScript.myTweenTo(myCamControllerScript.selectedPhotoObj);
					myCamControllerScript.focusOnPhotoObj(myCamControllerScript.selectedPhotoObj);
				}
				y_buttonMargin = y_buttonMargin + buttonMargin + photoButton_script.getCurHeight();
			} else {
				angle = photoButton_script.photoObj.transform.eulerAngles.z + 360;	// to deal with neg angles
				// A roll below 180 turns the button by -90 degrees, otherwise by +90; e.g. z = 80
				// gives -90 and z = 270 gives +90.
				angle %= 360;
				float rotAngle;
				if (angle < 180){
					rotAngle = -90f;
				}else 
				{
					rotAngle = +90f;
				}
				
				int x_local = x_buttonMargin + (thisWidth / 2) + (photoButton_script.getCurHeight()/2) ;
				int y_local = y_buttonMargin;
				// The pivot is the panel's horizontal centre, half the button width below the
				// running top, so after a quarter turn the button fills curWidth of height
				// starting at y_buttonMargin.
				int x_rot_matr = x_buttonMargin + (thisWidth / 2);
				int y_rot_matr = y_buttonMargin + (photoButton_script.getCurWidth()/2);
				
				Vector2 rot_matr_point = new Vector2(x_rot_matr, y_rot_matr);
				
				x_local = x_rot_matr - photoButton_script.getCurWidth()/2;
				y_local = y_rot_matr - photoButton_script.getCurHeight()/2;
				
				// GUI.matrix is saved and then restored so that the rotation applies only to this
				// button.
				Matrix4x4 tmpGuiMtrx = GUI.matrix;
				GUIUtility.RotateAroundPivot(rotAngle, rot_matr_point);
				if(GUI.Button(new Rect(x_local, y_local, photoButton_script.getCurWidth(),
					  photoButton_script.getCurHeight()), photoButton_script.buttonImage)){
					myCamControllerScript.defocusOnPhotoObj(myCamControllerScript.selectedPhotoObj);
					myCamControllerScript.selectedPhotoObj = photoButton_script.photoObj;
					myCamControllerScript.myTweenTo(myCamControllerScript.selectedPhotoObj);
					myCamControllerScript.focusOnPhotoObj(myCamControllerScript.selectedPhotoObj);
				}
				GUI.matrix = tmpGuiMtrx;
				
				// A rotated button stands on its side, so the next one moves down by its width.
				y_buttonMargin = y_buttonMargin + buttonMargin + photoButton_script.getCurWidth();
			}
			n++;
		}
		
		GUI.EndGroup();
		
	}

	/// <summary>
	/// Merges a new ranking, largest area first, into photoButton_list; at most maxN entries are
	/// used.
	/// </summary>
	public void updatePhotoList(List<KeyValuePair<int, float>> camInx_camArea_pair_sortedList){
		int curPhotoButtonIx = 0;
		int maxN = 100; // max amount of pics to show
		for (int i=0, max = System.Math.Min(camInx_camArea_pair_sortedList.Count, maxN); i<max; i++){

			KeyValuePair<int, float> photoIx_area_pair = camInx_camArea_pair_sortedList[i];
			// The key is an index into MyGameControllerScript's photo_gameObjArray.
			GameObject photo_obj = myGameControllerScript.photo_gameObjArray[photoIx_area_pair.Key];
			Transform photo_obj_transform = photo_obj.transform;
			ParentScript parentComponent = photo_obj_transform.GetComponent<ParentScript>();
			GameObject photo = parentComponent.photo;
			Texture2D texObj = photo.renderer.material.mainTexture as Texture2D;
			
			
			GameObject newEmptyGameObj = new GameObject("MyEmptyGameObj");
			newEmptyGameObj.AddComponent("PhotoButton");
			PhotoButton photoButtonComponent = newEmptyGameObj.GetComponent<PhotoButton>();
			// The new button grows from width 0 to buttonWidth; its rank i is passed as the seed
			// index.
			photoButtonComponent.myInit(photoIx_area_pair.Key, photo_obj, texObj, buttonWidth, buttonHeight, i);
			if (curPhotoButtonIx < photoButton_list.Count){
				Debug.Log(" 111 ");
				GameObject curPhotoButton_object = photoButton_list[curPhotoButtonIx];
				PhotoButton curPhotoButton_script = curPhotoButton_object.GetComponent<PhotoButton>();
				// A new button is inserted where the index differs from the current entry or that
				// entry is shrinking away; otherwise the current entry stays and the created object
				// is destroyed.
				if (photoIx_area_pair.Key != curPhotoButton_script.indx || !curPhotoButton_script.isGrowing_bool){
					photoButton_list.Insert(curPhotoButtonIx, newEmptyGameObj);
				} else {
					UnityEngine.Object.Destroy(newEmptyGameObj);
				}
			} else{
				Debug.Log(" 222 ");
				photoButton_list.Add(newEmptyGameObj);
			}
			// Advances both when a new button is inserted and when the matching one is kept, so
			// each ranked entry takes exactly one position.
			curPhotoButtonIx++; // used for both options, 
		}
		// The buttons after the ones this result placed are no longer in it: they shrink and are
		// then removed in Update.
		for (int i=curPhotoButtonIx; i<photoButton_list.Count; i++){
			photoButton_list[i].GetComponent<PhotoButton>().shrinkButton();
		}
	}
	
}
