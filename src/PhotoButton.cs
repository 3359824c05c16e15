/*
 * Holds one photo button's data and animates its width with iTween. myInit grows curWidth from
 * zero to the full width. shrinkButton animates it back to zero, and when that tween ends it sets
 * the flag that MyPhotoButtonsScript reads through doRemove before destroying the object. Height
 * is set at once and is not animated.
 */
using UnityEngine;
using System;

public class PhotoButton : MonoBehaviour {

	/// <summary>
	/// Index into MyGameControllerScript's photo_gameObjArray; updatePhotoList compares it to reuse
	/// a button.
	/// </summary>
	public int indx;
	
	public GameObject photoObj;
	public Texture2D buttonImage;

	public float curWidth; // width of the photoButton, which could differ from the final width due to animation(grow/resize)
	public float curHeight;
	
	bool doRemove_bool = false;
	
	float time_iTweenMoveTo_float = 1.0f;
	
	bool isActive = true;
	
	float fullWidth = 10;
	float fullHeight = 10;
	
	/// <summary>
	/// Cleared by shrinkButton so that a grow tween still running stops writing curWidth.
	/// </summary>
	[HideInInspector] public bool isGrowing_bool = true;
	
	System.Random random = new System.Random(1);
	
	void Start () {
	}
	
	/// Update is called once per frame
	void Update () {
	}

	
	
	public void myInit(int indxIn, GameObject photoObjIn, Texture2D buttonImageIn, int fullWidth_int, int fullHeight_int, int seedIndx)
	{
		indx = indxIn;
		photoObj = photoObjIn;
		buttonImage = buttonImageIn;
		fullWidth = fullWidth_int;
		fullHeight = fullHeight_int;
		curHeight = fullHeight_int;
		random = new System.Random(seedIndx);
		// iTween calls the named method on this object at each step with the current value; with
		// easeOutQuad, halfway through the time the value has reached 0.75 of fullWidth.
		iTween.ValueTo(this.gameObject ,iTween.Hash("from", curWidth, "to", fullWidth, "time", time_iTweenMoveTo_float 
				, "onupdatetarget"	, this.gameObject 
                , "onupdate"		, "widthGrowing_tweenValueTo_onUpdateCallBack"
				, "easetype"		, iTween.EaseType.easeOutQuad
                ));
	}
	
	public void shrinkButton(){
		isGrowing_bool = false;
		// Starts from the current width, so a button that shrinks partway through growing does not
		// jump.
		iTween.ValueTo(this.gameObject ,iTween.Hash("from", curWidth, "to", 0f, "time", time_iTweenMoveTo_float
				, "onupdate"		, "widthShrinking_tweenValueTo_onUpdateCallBack"
				, "onupdatetarget"	, this.gameObject 
				, "oncomplete"		, "widthShrinking_tweenMoveTo_onCompleteCallBack"
				, "oncompletetarget", this.gameObject
				, "easetype"		, iTween.EaseType.easeOutQuad
                ));
	}
	
	public int getCurWidth(){
		// Rounds half up, e.g. 59.5 gives 60 and 59.4 gives 59.
		return (int) (Mathf.Floor(curWidth + 0.5f));
	}
	public int getCurHeight(){
		return (int) (Mathf.Floor(curHeight + 0.5f));
	}
	
	public bool doRemove(){
		return doRemove_bool;
	}
	
	
	
	
	

	private void widthGrowing_tweenValueTo_onUpdateCallBack(float value)
    {
		if (isGrowing_bool){
			curWidth = value;
		}
    }

	private void widthShrinking_tweenValueTo_onUpdateCallBack(float value)
    {
		curWidth = value;
	}

	
	private void widthShrinking_tweenMoveTo_onCompleteCallBack()
    {
		doRemove_bool = true;
	}

	
	
	
	
	
	
}
