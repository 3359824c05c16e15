/*
 * Draws an on-screen camera control panel with Unity's immediate-mode GUI and turns button presses
 * into input values on the MyCamControllerScript on the same GameObject. Each OnGUI call sizes the
 * panel from the screen, zeroes the controller's axis fields, and sets one again only while its
 * arrow button is held. A toggle button shows or hides photo objects through the controller. Start
 * must have found the controller before OnGUI runs.
 */
using UnityEngine;

[ExecuteInEditMode]
//(Disabled & Enabled (when started)) Editor Mode

public class MyGUI : MonoBehaviour {

    /// <summary>
    /// Panel width as a percentage of Screen.width, e.g. 1920 * 10 / 100 = 192 pixels.
    /// </summary>
    public int windowWidth_screenPerc = 10;
    public int windowMargin = 10;
    public int buttonMargin = 5;
    public int textHeight = 20;
    public int sliderHeight = 20;
    public int toggleHeight = 20;

    public int buttonWidthPerc = 80;
    /// <summary>
    /// Button width is this percentage of the inner area width; button height is
    /// buttonHeight_percOfButtonWidth percent of that width.
    /// </summary>
    public int buttonWidth_percOfAreaWidth = 40;
    public int buttonHeight_percOfButtonWidth = 120;

    /// <summary>
    /// Magnitude written to the controller's mouse axes while a rotate button is held; the sign
    /// gives direction.
    /// </summary>
    public float speedCamRot = 0.5f;

    public GUISkin skin;
    public GUISkin invisibleSkin;

    public bool debugMode;

    [HideInInspector] public Rect window_rect;
    private Rect area_rect;
    private int buttonWidth;
    private int buttonHeight;

    public Texture2D buttonImage_rotateUpArrow;
    public Texture2D buttonImage_rotateLeftArrow;
    public Texture2D buttonImage_rotateRightArrow;
    public Texture2D buttonImage_rotateDownArrow;
    public Texture2D buttonImage_upArrow;
    public Texture2D buttonImage_downArrow;
    public Texture2D buttonImage_forwardArrow;
    public Texture2D buttonImage_backwardArrow;
    public Texture2D buttonImage_leftArrow;
    public Texture2D buttonImage_rightArrow;

    private MyCamControllerScript myCamControllerScript;

    // Use this for initialization
    void Start () {
        // OnGUI dereferences this without a null check, so the GameObject must carry a
        // MyCamControllerScript.
        myCamControllerScript = GetComponent<MyCamControllerScript>();
    }
	
	// Will OnGUI() at both Edit Mode and Play Mode
	private void OnGUI()
	{
		// Compute sizes for window, area and button
		int windowMyWidth = (Screen.width * windowWidth_screenPerc)/100;
		// The window sits windowMargin from the top-left and spans the screen height minus both
		// margins, e.g. 1080 - 2 * 10 = 1060.
		window_rect = new Rect(windowMargin, windowMargin, windowMyWidth, Screen.height-2 * windowMargin);
		// Coordinates are relative to the group begun below, so the area is inset by windowMargin
		// on every side, e.g. 192 - 20 = 172 wide.
		area_rect = new Rect(windowMargin, windowMargin, window_rect.width-2 * windowMargin, window_rect.height-2*windowMargin);
		// Integer truncation applies, e.g. 172 * 40 / 100 = 68.8 becomes 68, then height 68 * 120
		// / 100 = 81.
		buttonWidth = (int)(area_rect.width*buttonWidth_percOfAreaWidth/100);
		buttonHeight = buttonWidth * buttonHeight_percOfButtonWidth/100;

		// The axes are cleared on every call so a value lasts only while a RepeatButton below
		// reports it held, and drops to zero on release.
		myCamControllerScript.mouseX_float = 0.0f;
		myCamControllerScript.mouseY_float = 0.0f;
		myCamControllerScript.horizontalAxis_float = 0.0f;
		myCamControllerScript.verticalAxis_float = 0.0f;
		myCamControllerScript.myUpAxis_float = 0.0f;

		GUI.skin = skin;

		GUI.BeginGroup(window_rect, "Controls", "window");

		GUIStyle bStyle__ = GUI.skin.GetStyle("window");
		GUIStyle bStyle_01 = GUI.skin.GetStyle("button");
		GUIStyle lStyle_01 = GUI.skin.GetStyle("label");

		GUILayout.BeginArea(area_rect);

		GUILayout.BeginVertical();
		// This flexible space and the one after the last row push the button column to the
		// vertical centre; the paired spaces in each row centre it horizontally.
		GUILayout.FlexibleSpace();

		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		// Only the caption depends on the state; both branches pass the negated flag, so either
		// button toggles.
		if (myCamControllerScript.photoObjEnabled_bool)
		{
			if(GUILayout.Button("hide\nphotos", GUILayout.Width(buttonWidth), GUILayout.Height(buttonHeight)))
			{
				myCamControllerScript.updatePhotoObjEnabled(!myCamControllerScript.photoObjEnabled_bool);
			}
		}
		else
		{
			if(GUILayout.Button("show\nphotos", GUILayout.Width(buttonWidth), GUILayout.Height(buttonHeight)))
			{
				myCamControllerScript.updatePhotoObjEnabled(!myCamControllerScript.photoObjEnabled_bool);
			}
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();


		GUILayout.Label("Camera rotation", lStyle_01);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.RepeatButton(buttonImage_rotateUpArrow, GUILayout.Width(buttonWidth), GUILayout.Height(buttonHeight)))
		{
			myCamControllerScript.mouseY_float = speedCamRot;
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		// This one button gets a tooltip and an explicit button style; the others use the skin's
		// default.
		if (GUILayout.RepeatButton(new GUIContent(buttonImage_rotateLeftArrow, "dit is een toopliptekst"), bStyle_01, GUILayout.Width(buttonWidth), GUILayout.Height(buttonHeight)))
		{
			myCamControllerScript.mouseX_float = -speedCamRot;
		}
		if (GUILayout.RepeatButton(buttonImage_rotateRightArrow, GUILayout.Width(buttonWidth), GUILayout.Height(buttonHeight)))
		{
			myCamControllerScript.mouseX_float = speedCamRot;
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.RepeatButton(buttonImage_rotateDownArrow, GUILayout.Width(buttonWidth), GUILayout.Height(buttonHeight)))
		{
			myCamControllerScript.mouseY_float = -speedCamRot;
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();

		GUILayout.Label("Vertical camera motion");
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.RepeatButton(buttonImage_upArrow, GUILayout.Width(buttonWidth), GUILayout.Height(buttonHeight)))
		{
				myCamControllerScript.myUpAxis_float = 1.0f;
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.RepeatButton(buttonImage_downArrow, GUILayout.Width(buttonWidth), GUILayout.Height(buttonHeight)))
		{
			myCamControllerScript.myUpAxis_float = -1.0f;
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();

		GUILayout.Label("Horizontal camera motion");
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		// Forward and backward drive verticalAxis_float, while left and right drive
		// horizontalAxis_float, each at ±1.
		if (GUILayout.RepeatButton(buttonImage_forwardArrow, GUILayout.Width(buttonWidth), GUILayout.Height(buttonHeight)))
		{
			myCamControllerScript.verticalAxis_float = 1.0f;
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.RepeatButton(buttonImage_leftArrow, GUILayout.Width(buttonWidth), GUILayout.Height(buttonHeight)))
		{
			myCamControllerScript.horizontalAxis_float = -1.0f;
		}
		if (GUILayout.RepeatButton(buttonImage_rightArrow, GUILayout.Width(buttonWidth), GUILayout.Height(buttonHeight)))
		{
			myCamControllerScript.horizontalAxis_float = 1.0f;
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.RepeatButton(buttonImage_backwardArrow, GUILayout.Width(buttonWidth), GUILayout.Height(buttonHeight)))
		{
			myCamControllerScript.verticalAxis_float = -1.0f;
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();

		GUILayout.FlexibleSpace();

		GUILayout.EndVertical();

		GUILayout.EndArea();

		// A button drawn over the whole window with the invisible skin comes after the controls,
		// so mouse events on the panel that no earlier control used are taken here and do nothing.
		GUI.skin = invisibleSkin;
		if (GUI.Button(new Rect(0, 0, window_rect.width, window_rect.height), "deze text wordt niet getoond door invisibleSkin-settings"))
		{

		}


		// Closes the group from BeginGroup; GUI.skin stays invisibleSkin until the next call sets
		// it back.
		GUI.EndGroup();
	}
}
