/*
 * Places this object from a text asset of tokens separated by whitespace, in the same way
 * PiramidAutoScript does from XML: it reads the values, mirrors X, builds a rotation from the
 * matrix's columns, then sets the scale from pp and the position from the camera position. Without
 * a text asset, it still runs the rotation, scale and position steps on the inspector values.
 */
using UnityEngine;
using System.Globalization;

public class Quad_auto_script : MonoBehaviour {

	public TextAsset textAsset;
	
	public Matrix4x4 myMatrix;
	
	public float focalDist;
	public Vector2 pp_vect2 = new Vector2(2464,1632);
	public Vector3 camPosIn = new Vector3(31.68785f,0.6989479f,-44.75779f);
	
	public float scale = 0.005f;

	void Start () {
		Debug.Log("test");
		if (textAsset)
        {
            char[] delimiterChars = {'\r', '\n', ' '};
			// Splits on CR, LF and spaces and drops empty entries. The values sit at the even
			// indices 2 to 30, and the tokens at 0, 1 and every odd index are skipped.
			string[] stringValArray = textAsset.text.Split(delimiterChars, System.StringSplitOptions.RemoveEmptyEntries);
			
			focalDist = float.Parse(stringValArray[2], CultureInfo.InvariantCulture);
			
			pp_vect2.x = float.Parse(stringValArray[4], CultureInfo.InvariantCulture);
			pp_vect2.y = float.Parse(stringValArray[6], CultureInfo.InvariantCulture);
			
			camPosIn.x = float.Parse(stringValArray[8], CultureInfo.InvariantCulture);
			camPosIn.y = float.Parse(stringValArray[10], CultureInfo.InvariantCulture);
			camPosIn.z = float.Parse(stringValArray[12], CultureInfo.InvariantCulture);
			
			
			
			// The nine matrix entries at indices 14 to 30 fill the matrix column by column, in the
			// same order as R_0 to R_8 in PiramidAutoScript.
			myMatrix.m00 = float.Parse(stringValArray[14], CultureInfo.InvariantCulture);
			myMatrix.m10 = float.Parse(stringValArray[16], CultureInfo.InvariantCulture);
			myMatrix.m20 = float.Parse(stringValArray[18], CultureInfo.InvariantCulture);
			
			myMatrix.m01 = float.Parse(stringValArray[20], CultureInfo.InvariantCulture);
			myMatrix.m11 = float.Parse(stringValArray[22], CultureInfo.InvariantCulture);
			myMatrix.m21 = float.Parse(stringValArray[24], CultureInfo.InvariantCulture);
			
			myMatrix.m02 = float.Parse(stringValArray[26], CultureInfo.InvariantCulture);
			myMatrix.m12 = float.Parse(stringValArray[28], CultureInfo.InvariantCulture);
			myMatrix.m22 = float.Parse(stringValArray[30], CultureInfo.InvariantCulture);
			
			Debug.Log("Quad: " + myMatrix);
			// The matrix row is mirrored only inside this branch; the x position is negated later,
			// where the position is set.
			myMatrix.m00 = - myMatrix.m00;
			myMatrix.m01 = - myMatrix.m01;
			myMatrix.m02 = - myMatrix.m02;
			myMatrix.m33 = 1;
			
		}
		
		Matrix4x4 matrixMultiplyPointsInNegZ_mtrx = Matrix4x4.identity;
		matrixMultiplyPointsInNegZ_mtrx.m00 = -1;
		matrixMultiplyPointsInNegZ_mtrx.m11 = -1;
		
		myMatrix = myMatrix * matrixMultiplyPointsInNegZ_mtrx;
		
		
		Vector4 z_vect4 = new Vector4(0, 0, 1, 1);
		Vector4 y_vect4 = new Vector4(0, 1, 0, 1);
		z_vect4 = myMatrix.MultiplyVector(z_vect4);
		y_vect4 = myMatrix.MultiplyVector(y_vect4);
		
		Vector3 z_vect3 = new Vector3(z_vect4.x, z_vect4.y, z_vect4.z);
		Vector3 y_vect3 = new Vector3(y_vect4.x, y_vect4.y, y_vect4.z);
		
		Quaternion Qrot;
		Qrot = new Quaternion();
		Qrot.SetLookRotation(z_vect3,
                              y_vect3);
                              
		transform.rotation = Qrot;
		
		float curInitWidth = (pp_vect2.x) * scale;
		float curInitHeigth = (pp_vect2.y) * scale;
		transform.localScale = new Vector3(curInitWidth, curInitHeigth, 1);
		// x is negated here, so the position is mirrored whether or not a text asset was read.
		transform.position = new Vector3(-camPosIn.x, camPosIn.y, camPosIn.z);
		
	}
	
	void Update () {
		
	}
	

}
