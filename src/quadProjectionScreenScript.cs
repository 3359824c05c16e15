/*
 * Places and sizes this object from a fixed camera pose written into Start, in edit mode as well
 * as play mode. The hard-coded rotation has its first two columns negated, and its third and
 * second columns become a look rotation. Scale is pp_vect2 divided by scale, and position is
 * camPosIn with x negated.
 */
using UnityEngine;

[ExecuteInEditMode]
public class quadProjectionScreenScript : MonoBehaviour
{
    Matrix4x4 myMatrix;
    public Vector2 pp_vect2 = new Vector2(2464.0f, 1632.0f);
    public Vector3 camPosIn = new Vector3(31.68785f, 0.6989479f, -44.757793f);
    float scale = 1000;


    // Use this for initialization
    void Start()
    {
        //Assign Rotation matrix
        myMatrix.m00 = 0.0010617505f;
        // Entries fill the 3x3 column by column, in the same order TranslateX uses for R_0..R_8.
        myMatrix.m10 = 0.9980453f;
        myMatrix.m20 = 0.062485486f;

        myMatrix.m01 = 0.94130063f;
        myMatrix.m11 = 0.020095633f;
        myMatrix.m21 = -0.33697075f;

        myMatrix.m02 = 0.33756775f;
        myMatrix.m12 = -0.059175402f;
        myMatrix.m22 = 0.9394394f;
        myMatrix.m33 = 1.0f;

        //Change all openCV standards
        Matrix4x4 mytranslateMatrix = Matrix4x4.identity;
        mytranslateMatrix.m00 = -1;
        mytranslateMatrix.m11 = -1;
        myMatrix = myMatrix * mytranslateMatrix;

        //Change to W=1
        Vector4 forward = new Vector4(0.0f, 0.0f, 1.0f, 1.0f);
        Vector4 upwards = new Vector4(0.0f, 1.0f, 0.0f, 1.0f);

        forward = myMatrix.MultiplyVector(forward);
        upwards = myMatrix.MultiplyVector(upwards);


        Vector3 forwardT = new Vector3(forward.x, forward.y, forward.z);
        Vector3 upwardsT = new Vector3(upwards.x, upwards.y, upwards.z);

        //Apply Matrix onto quads

        Quaternion q = new Quaternion();

        q.SetLookRotation(forwardT, upwardsT);
        transform.rotation = q;


        // With the defaults, (2464, 1632) / 1000 gives a scale of (2.464, 1.632, 1).
        transform.localScale = new Vector3(pp_vect2.x / scale, pp_vect2.y / scale, 1.0f);
        transform.position = new Vector3(-camPosIn.x, camPosIn.y, camPosIn.z);
    }

    // Update is called once per frame
    void Update()
    {

    }

}
