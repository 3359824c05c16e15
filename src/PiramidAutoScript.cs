/*
 * Places this object from a camera calibration stored as XML under opencv_storage elements: a
 * focal distance, a 2D value pp, a position, and a 3×3 matrix given as nine entries R_0 to R_8.
 * Start reads each child element by name with the invariant culture and logs an error if any of
 * the fifteen values is missing. It then mirrors the X axis of the position and the matrix and
 * sets the rotation from the matrix's columns, the scale from pp and the position from pos.
 * Because of ExecuteInEditMode, Start also runs in the editor. ParentScript sets selected_bool and
 * reads it back.
 */
using UnityEngine;
using System.Xml;
using System.Globalization;

[ExecuteInEditMode]
public class PiramidAutoScript : MonoBehaviour {

	public TextAsset textAssetXml;

	public float focalDist;
	public Vector2 pp_vect2 = new Vector2(1,1);
	public Vector3 camPosIn = new Vector3(0,0,0);
	
	public Matrix4x4 myMatrix = new Matrix4x4();
	
	public float scale = 0.005f;

	[HideInInspector] public bool selected_bool = false;

	void Start () {
		bool focalDistFound_bool = false; 
		bool ppXFound_bool = false;
		bool ppYFound_bool = false;
		bool posXFound_bool = false;
		bool posYFound_bool = false;
		bool posZFound_bool = false;
		bool R0Found_bool = false;
		bool R1Found_bool = false;
		bool R2Found_bool = false;
		bool R3Found_bool = false;
		bool R4Found_bool = false;
		bool R5Found_bool = false;
		bool R6Found_bool = false;
		bool R7Found_bool = false;
		bool R8Found_bool = false;
		
		XmlDocument xmlDoc_ = new XmlDocument();
		xmlDoc_.LoadXml (textAssetXml.text);
		Debug.Log("Pir: " + myMatrix);
		
		// Only direct children of each opencv_storage element are read; a name that appears twice
		// keeps its later value.
		XmlNodeList OC_storage_XmlNodeList = xmlDoc_.GetElementsByTagName("opencv_storage");
		foreach (XmlNode OC_storage_XmlNode in OC_storage_XmlNodeList)
		{
			XmlNodeList OC_storage_childNodeList = OC_storage_XmlNode.ChildNodes;
			foreach (XmlNode OC_storage_childNode in OC_storage_childNodeList)
			{
				if (OC_storage_childNode.Name.Equals("focalDist"))
				{
					focalDist = float.Parse(OC_storage_childNode.InnerText, CultureInfo.InvariantCulture);
					focalDistFound_bool = true;
				}
				
				if (OC_storage_childNode.Name.Equals("pp_0")){
					pp_vect2.x = float.Parse(OC_storage_childNode.InnerText, CultureInfo.InvariantCulture);
					ppXFound_bool = true;
				}
				if (OC_storage_childNode.Name.Equals("pp_1")){
					pp_vect2.y = float.Parse(OC_storage_childNode.InnerText, CultureInfo.InvariantCulture);
					ppYFound_bool = true;
				}			
				if (OC_storage_childNode.Name.Equals("pos_0")){
					camPosIn.x = float.Parse(OC_storage_childNode.InnerText, CultureInfo.InvariantCulture);
					posXFound_bool = true;
				}
				if (OC_storage_childNode.Name.Equals("pos_1")){
					camPosIn.y = float.Parse(OC_storage_childNode.InnerText, CultureInfo.InvariantCulture);
					posYFound_bool = true;
				}
				if (OC_storage_childNode.Name.Equals("pos_2")){
					camPosIn.z = float.Parse(OC_storage_childNode.InnerText, CultureInfo.InvariantCulture);
					posZFound_bool = true;
				}
				
				if (OC_storage_childNode.Name.Equals("R_0")){
					// Entries fill the matrix column by column: R_0, R_1 and R_2 go to m00, m10
					// and m20, the first column.
					myMatrix.m00 = float.Parse(OC_storage_childNode.InnerText, CultureInfo.InvariantCulture);
					R0Found_bool = true;
				}
				if (OC_storage_childNode.Name.Equals("R_1")){
					myMatrix.m10 = float.Parse(OC_storage_childNode.InnerText, CultureInfo.InvariantCulture);
					R1Found_bool = true;
				}
				if (OC_storage_childNode.Name.Equals("R_2")){
					myMatrix.m20 = float.Parse(OC_storage_childNode.InnerText, CultureInfo.InvariantCulture);
					R2Found_bool = true;
					}
				if (OC_storage_childNode.Name.Equals("R_3")){
					myMatrix.m01 = float.Parse(OC_storage_childNode.InnerText, CultureInfo.InvariantCulture);
					R3Found_bool = true;
				}
				if (OC_storage_childNode.Name.Equals("R_4")){
					myMatrix.m11 = float.Parse(OC_storage_childNode.InnerText, CultureInfo.InvariantCulture);
					R4Found_bool = true;
				}
				if (OC_storage_childNode.Name.Equals("R_5")){
					myMatrix.m21 = float.Parse(OC_storage_childNode.InnerText, CultureInfo.InvariantCulture);
					R5Found_bool = true;
				}
				if (OC_storage_childNode.Name.Equals("R_6")){
					myMatrix.m02 = float.Parse(OC_storage_childNode.InnerText, CultureInfo.InvariantCulture);
					R6Found_bool = true;
				}
				if (OC_storage_childNode.Name.Equals("R_7")){
					myMatrix.m12 = float.Parse(OC_storage_childNode.InnerText, CultureInfo.InvariantCulture);
					R7Found_bool = true;
				}
				if (OC_storage_childNode.Name.Equals("R_8")){
					myMatrix.m22 = float.Parse(OC_storage_childNode.InnerText, CultureInfo.InvariantCulture);
					R8Found_bool = true;
				}
				
			}
		}
		
		// A missing value only logs an error; its field keeps its inspector or default value and
		// Start carries on.
		if (!focalDistFound_bool || !ppXFound_bool || !ppYFound_bool || !posXFound_bool|| !posYFound_bool
				|| !posZFound_bool || !R0Found_bool || !R1Found_bool || !R2Found_bool	|| !R3Found_bool
	   			|| !R4Found_bool || !R5Found_bool || !R6Found_bool || !R7Found_bool || !R8Found_bool){
			Debug.LogError("FOUT BIJ INLEZEN");
		}
		
		Debug.Log("Pir: " + myMatrix);
		// Negating the x position and the matrix's first row mirrors both across the YZ plane,
		// which flips the frame's handedness.
		camPosIn.x = - camPosIn.x;
		myMatrix.m00 = - myMatrix.m00;
		myMatrix.m01 = - myMatrix.m01;
		myMatrix.m02 = - myMatrix.m02;
		// new Matrix4x4() starts all zero, so m33 is set to 1 to make the matrix homogeneous.
		myMatrix.m33 = 1;
		
		Matrix4x4 matrixMultiplyPointsInNegZ_mtrx = Matrix4x4.identity;
		matrixMultiplyPointsInNegZ_mtrx.m00 = -1;
		matrixMultiplyPointsInNegZ_mtrx.m11 = -1;
		
		// Multiplying on the right by diag(-1, -1, 1, 1) negates the first two columns, so local X
		// and Y flip and Z stays, a 180-degree turn about local Z.
		myMatrix = myMatrix * matrixMultiplyPointsInNegZ_mtrx;
		
		
		Vector4 z_vect4 = new Vector4(0, 0, 1, 1);
		Vector4 y_vect4 = new Vector4(0, 1, 0, 1);
		// MultiplyVector uses only the 3×3 part, so the w of 1 is ignored; the results are the
		// matrix's third and second columns, used as forward and up.
		z_vect4 = myMatrix.MultiplyVector(z_vect4);
		y_vect4 = myMatrix.MultiplyVector(y_vect4);
		
		Vector3 z_vect3 = new Vector3(z_vect4.x, z_vect4.y, z_vect4.z);
		Vector3 y_vect3 = new Vector3(y_vect4.x, y_vect4.y, y_vect4.z);
		
		Quaternion Qrot;
		Qrot = new Quaternion();
		// Local Z faces z_vect3, and local Y is set as close to y_vect3 as possible, so the first
		// column only affects the result through these two.
		Qrot.SetLookRotation(z_vect3,
                              y_vect3);
                              
		transform.rotation = Qrot;
		
		// The scale is pp times scale, e.g. pp (2000, 1000) with scale 0.005 gives localScale (10,
		// 5, 1).
		float curInitWidth = (pp_vect2.x) * scale;
		float curInitHeigth = (pp_vect2.y) * scale;
		transform.localScale = new Vector3(curInitWidth, curInitHeigth, 1);
		// Uses the x that was already mirrored above.
		transform.position = new Vector3(camPosIn.x, camPosIn.y, camPosIn.z);
		
	}
	
	void Update () {
		
	}
	

}
