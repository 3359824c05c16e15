/*
 * Loads a camera pose from an XML text asset and places this object's transform to match it when
 * the component starts, in edit mode as well as play mode. Start parses scalars from the children
 * of each opencv_storage element into the public fields. It then changes signs on the position and
 * rotation, turns the rotation into a look rotation, and sizes the object from pp_vect2, scale and
 * focalDist. Values absent from the file keep whatever the inspector holds.
 */
using UnityEngine;
using System.Xml;
using System.Globalization;

[ExecuteInEditMode]
public class TranslateX : MonoBehaviour
{
    public TextAsset textAssetXml;
    public float focalDist;
    public Vector2 pp_vect2 = new Vector2(1.0f, 1.0f);
    public Vector3 camPosIn = new Vector3(0.0f, 0.0f, 0.0f);
    /// <summary>
    /// Filled from R_0..R_8 column by column: R_k goes to row k % 3, column k / 3, so R_1 lands in
    /// m10 and R_3 in m01. Only the upper 3x3 and m33 are written; other entries keep their
    /// serialized values.
    /// </summary>
    public Matrix4x4 myMatrix;
    public float scale = 0.005f;


    // Use this for initialization
    void Start()
    {
        // One flag per expected element; a flag stays false if its element never appears.
        bool setFocalDist = false, setPp0 = false, setPp1 = false;
        bool setPos0 = false, setPos1 = false, setPos2 = false;
        bool Rot0 = false, Rot1 = false, Rot2 = false, Rot3 = false, Rot4 = false, Rot5 = false, Rot6 = false, Rot7 = false, Rot8 = false;

        XmlDocument xmlDoc = new XmlDocument();
        // Throws if textAssetXml is unset or its text is not well-formed XML.
        xmlDoc.LoadXml(textAssetXml.text);
        
        Debug.Log("Pir: " + myMatrix);

        // Only direct children of each opencv_storage element are examined, so a matching name
        // nested deeper is ignored. If an element appears twice, the later value wins, and
        // float.Parse throws on text that is not a number.
        XmlNodeList storageList = xmlDoc.GetElementsByTagName("opencv_storage");
        foreach (XmlNode storageItem in storageList)
        {
            XmlNodeList storageContent = storageItem.ChildNodes;
            foreach (XmlNode itemNode in storageContent)
            {
                if (itemNode.Name.Equals("focalDist"))
                {
                    // The file's values have a dot as decimal separator, whatever the machine's
                    // locale.
                    focalDist = float.Parse(itemNode.InnerText, CultureInfo.InvariantCulture);
                    setFocalDist = true;
                }
                if (itemNode.Name.Equals("pp_0"))
                {
                    pp_vect2.x = float.Parse(itemNode.InnerText, CultureInfo.InvariantCulture);
                    setPp0 = true;
                }
                if (itemNode.Name.Equals("pp_1"))
                {
                    pp_vect2.y = float.Parse(itemNode.InnerText, CultureInfo.InvariantCulture);
                    setPp1 = true;
                }
                if (itemNode.Name.Equals("pos_0"))
                {
                    camPosIn.x = float.Parse(itemNode.InnerText, CultureInfo.InvariantCulture);
                    setPos0 = true;
                }
                if (itemNode.Name.Equals("pos_1"))
                {
                    camPosIn.y = float.Parse(itemNode.InnerText, CultureInfo.InvariantCulture);
                    setPos1 = true;
                }
                if (itemNode.Name.Equals("pos_2"))
                {
                    camPosIn.z = float.Parse(itemNode.InnerText, CultureInfo.InvariantCulture);
                    setPos2 = true;
                }
                if (itemNode.Name.Equals("R_0"))
                {
                    myMatrix.m00 = float.Parse(itemNode.InnerText, CultureInfo.InvariantCulture);
                    Rot0 = true;
                }
                if (itemNode.Name.Equals("R_1"))
                {
                    myMatrix.m10 = float.Parse(itemNode.InnerText, CultureInfo.InvariantCulture);
                    Rot1 = true;
                }
                if (itemNode.Name.Equals("R_2"))
                {
                    myMatrix.m20 = float.Parse(itemNode.InnerText, CultureInfo.InvariantCulture);
                    Rot2 = true;
                }
                if (itemNode.Name.Equals("R_3"))
                {
                    myMatrix.m01 = float.Parse(itemNode.InnerText, CultureInfo.InvariantCulture);
                    Rot3 = true;
                }
                if (itemNode.Name.Equals("R_4"))
                {
                    myMatrix.m11 = float.Parse(itemNode.InnerText, CultureInfo.InvariantCulture);
                    Rot4 = true;
                }
                if (itemNode.Name.Equals("R_5"))
                {
                    myMatrix.m21 = float.Parse(itemNode.InnerText, CultureInfo.InvariantCulture);
                    Rot5 = true;
                }
                if (itemNode.Name.Equals("R_6"))
                {
                    myMatrix.m02 = float.Parse(itemNode.InnerText, CultureInfo.InvariantCulture);
                    Rot6 = true;
                }
                if (itemNode.Name.Equals("R_7"))
                {
                    myMatrix.m12 = float.Parse(itemNode.InnerText, CultureInfo.InvariantCulture);
                    Rot7 = true;
                }
                if (itemNode.Name.Equals("R_8"))
                {
                    myMatrix.m22 = float.Parse(itemNode.InnerText, CultureInfo.InvariantCulture);
                    Rot8 = true;
                }
            }
        }

        //Debug
        if (!setFocalDist || !setPp0 || !setPp1 || !setPos0 || !setPos1 || !setPos2 || !Rot0
        || !Rot1 || !Rot2 || !Rot3 || !Rot4 || !Rot5 || !Rot6 || !Rot7 || !Rot8)
        {
            // Missing values are only logged. The method carries on with the current field values,
            // so a focalDist still at 0 makes zScale below infinite or NaN.
            Debug.LogError("FOUT BIJ INLEZEN");
        }

        Debug.Log("Pir: " + myMatrix);

        //Change translation
        camPosIn.x = -camPosIn.x;

        //Change left to right
        myMatrix.m00 = -myMatrix.m00;
        // With the line above, this negates the whole first row of the rotation, alongside the
        // sign change on camPosIn.x.
        myMatrix.m01 = -myMatrix.m01;
        myMatrix.m02 = -myMatrix.m02;
        myMatrix.m33 = 1.0f;

        //Change all opengl standards
        Matrix4x4 mytranslateMatrix = Matrix4x4.identity;
        mytranslateMatrix.m00 = -1;
        mytranslateMatrix.m11 = -1;
        // Right-multiplying by diag(-1, -1, 1, 1) negates the first and second columns. The up
        // vector taken below is therefore the negated second column, while forward, the third
        // column, keeps its sign.
        myMatrix = myMatrix * mytranslateMatrix;

        //Change to W=1
        Vector4 forward = new Vector4(0.0f, 0.0f, 1.0f, 1.0f);
        Vector4 upwards = new Vector4(0.0f, 1.0f, 0.0f, 1.0f);

        // The Vector4 is passed as a Vector3, dropping w, and only the 3x3 part is applied. So
        // forward becomes the matrix's third column and upwards its second, and the w of 1 set
        // above plays no part.
        forward = myMatrix.MultiplyVector(forward);
        upwards = myMatrix.MultiplyVector(upwards);
        Vector3 forwardT = new Vector3(forward.x, forward.y, forward.z);
        Vector3 upwardsT = new Vector3(upwards.x, upwards.y, upwards.z);

        //Apply Matrix onto quads

        Quaternion q = new Quaternion();

        // Points the object's +z along forwardT and turns its +y toward upwardsT; the two need not
        // be exactly orthogonal.
        q.SetLookRotation(forwardT, upwardsT);
        transform.rotation = q;
        
        //Change scale value
        float zScale = pp_vect2.y/(1000* focalDist *scale);
        // Example: pp_vect2 (2000, 1000), focalDist 2 and scale 0.005 give zScale 1000 / (1000 * 2
        // * 0.005) = 100, and localScale (10, 5, 100).
        Debug.Log("zScale: " + zScale);
        transform.localScale = new Vector3(pp_vect2.x*scale, pp_vect2.y*scale, zScale);

        // Uses camPosIn after its x was negated, so the file's pos_0 appears with the opposite
        // sign.
        transform.position = new Vector3(camPosIn.x, camPosIn.y, camPosIn.z);
    }


    // Update is called once per frame
    void Update()
    {

    }
}
