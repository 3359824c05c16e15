/*
 * Drives each scene script for one frame on a fresh GameObject and checks its Transform, mesh,
 * console output or button state. Run resets the Engine, lets the test add components, then runs a
 * frame. Log and WithDecimalComma swap Console.Out and the current culture around a call and
 * always restore them. Because Console.Out is process-wide and the Engine is driven through static
 * calls, the assembly turns off parallel test runs.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each script on a GameObject of its own, run for a frame.</summary>
public class StartTests {
	/// <summary>
	/// Reset comes before the object is made, so setUp's components exist before the single
	/// RunFrame. The returned value lets a test keep the script, transform or filter it needs to
	/// inspect.
	/// </summary>
	static T Run<T> (Func<GameObject, T> setUp) {
		Engine.Reset();
		T script = setUp(new GameObject("Tested"));
		Engine.RunFrame();
		return script;
	}

	static void Near (Vector3 expected, Vector3 actual) {
		Assert.True(Vector3.Distance(expected, actual) < 1e-4f, "expected " + expected + ", got " + actual);
	}

	/// <summary>Calibration of a camera at (1, 2, 3) in the file's coordinates, looking along +x.</summary>
	const string Xml = "<opencv_storage><focalDist>3</focalDist><pp_0>200</pp_0><pp_1>150</pp_1>"
		+ "<pos_0>1</pos_0><pos_1>2</pos_1><pos_2>3</pos_2><R_0>0</R_0><R_1>0</R_1><R_2>-1</R_2>"
		+ "<R_3>0</R_3><R_4>-1</R_4><R_5>0</R_5><R_6>-1</R_6><R_7>0</R_7><R_8>0</R_8></opencv_storage>";

	/// <summary>Runs under a locale that writes 2,5 for 2.5 and 2.500 for 2500.</summary>
	static T WithDecimalComma<T> (Func<T> run) {
		// The clone starts from the invariant culture, so only the two separators differ. Under
		// this locale a culture-dependent parse could read 2.5 as 25, while the tests expect y =
		// 2.5.
		CultureInfo current = CultureInfo.CurrentCulture, comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = comma;
		// finally restores the previous culture even when run throws, so a failed assertion cannot
		// leave the comma locale set for later tests on this thread.
		try { return run(); } finally { CultureInfo.CurrentCulture = current; }
	}

	const string HalfUp = "<pos_1>2.5</pos_1>";

	static string Log (Action action) {
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		// Console.Out is put back even if the action throws; the log holds only what was written
		// during the action.
		try { action(); } finally { Console.SetOut(console); }
		return log.ToString();
	}

	[Fact]
	public void PiramidAutoScriptPlacesThePhotoObjectAndLogsAMissingField () {
		Transform placed = Run(o => { o.AddComponent<PiramidAutoScript>().textAssetXml = new TextAsset(Xml); return o.transform; });
		// With this calibration the object lands at (-1, 2, 3), with x negated from pos, and faces
		// +x. Its y scale of 0.75 is pp_1 / pp_0 = 150 / 200.
		Near(new Vector3(-1, 2, 3), placed.position);
		Near(new Vector3(1, 0, 0), placed.forward);
		Near(new Vector3(0, 90, 0), placed.eulerAngles);
		Near(new Vector3(1, 0.75f, 1), placed.localScale);
		// The full calibration logs no read error. Renaming R_8 to R_9 leaves R_8 absent, and that
		// run must log the error line.
		Assert.DoesNotContain("FOUT BIJ INLEZEN", Log(() => Run(o => o.AddComponent<PiramidAutoScript>().textAssetXml = new TextAsset(Xml))));
		Assert.Contains("ERROR: FOUT BIJ INLEZEN", Log(() => Run(o => o.AddComponent<PiramidAutoScript>().textAssetXml = new TextAsset(Xml.Replace("R_8", "R_9")))));
		Near(new Vector3(-1, 2.5f, 3), WithDecimalComma(() => Run(o => { o.AddComponent<PiramidAutoScript>().textAssetXml = new TextAsset(Xml.Replace("<pos_1>2</pos_1>", HalfUp)); return o.transform; })).position);
	}

	[Fact]
	public void TranslateXScalesDepthFromFocalDist () {
		Transform placed = Run(o => { o.AddComponent<TranslateX>().textAssetXml = new TextAsset(Xml); return o.transform; });
		// pp_1 / (1000 * focalDist * scale) = 150 / (1000 * 3 * 0.005)
		Near(new Vector3(1, 0.75f, 10), placed.localScale);
		Near(new Vector3(1, 0, 0), placed.forward);
		Near(new Vector3(-1, 2, 3), placed.position);
		Near(new Vector3(-1, 2.5f, 3), WithDecimalComma(() => Run(o => { o.AddComponent<TranslateX>().textAssetXml = new TextAsset(Xml.Replace("<pos_1>2</pos_1>", HalfUp)); return o.transform; })).position);
	}

	[Fact]
	public void Quad_auto_scriptPlacesFromATokenFile () {
		// Same calibration as Xml, written as name: value lines after a YAML header, so the
		// results match the first test.
		string tokens = "%YAML:1.0\nfocalDist: 3\npp_0: 200\npp_1: 150\npos_0: 1\npos_1: 2\npos_2: 3\n"
			+ "R_0: 0\nR_1: 0\nR_2: -1\nR_3: 0\nR_4: -1\nR_5: 0\nR_6: -1\nR_7: 0\nR_8: 0\n";
		Transform placed = Run(o => { o.AddComponent<Quad_auto_script>().textAsset = new TextAsset(tokens); return o.transform; });
		Near(new Vector3(-1, 2, 3), placed.position);
		Near(new Vector3(1, 0, 0), placed.forward);
		Near(new Vector3(1, 0.75f, 1), placed.localScale);
		Near(new Vector3(-1, 2.5f, 3), WithDecimalComma(() => Run(o => { o.AddComponent<Quad_auto_script>().textAsset = new TextAsset(tokens.Replace("pos_1: 2", "pos_1: 2.5")); return o.transform; })).position);
	}

	[Fact]
	public void QuadProjectionScreenScriptPlacesFromItsBuiltInValues () {
		Transform placed = Run(o => { o.AddComponent<quadProjectionScreenScript>(); return o.transform; });
		// No input is given, so these numbers follow from the script's own values. Forward is
		// compared with a normalized vector because Transform.forward has unit length.
		Near(new Vector3(-31.68785f, 0.6989479f, -44.757793f), placed.position);
		Near(new Vector3(2.464f, 1.632f, 1), placed.localScale);
		Near(new Vector3(0.33756775f, -0.059175402f, 0.9394394f).normalized, placed.forward);
	}

	[Fact]
	public void EdgesFromScriptBuildsThePyramidOutlineWithBothWindings () {
		Mesh mesh = Run(o => { MeshFilter filter = o.AddComponent<MeshFilter>(); o.AddComponent<edgesFromScript>(); return filter; }).mesh;
		// 4 * 36 + 48 = 192 vertices and as many indices, which makes 64 triangles.
		Assert.Equal(4 * 36 + 48, mesh.vertices.Length);
		Assert.Equal(mesh.vertices.Length, mesh.triangles.Length);
		Vector3[] v = mesh.vertices;
		int[] t = mesh.triangles;
		// For each triangle (a, b, c), the inner loop looks for one listed as (c, b, a) at exactly
		// equal positions: the same face with opposite winding. With 64 triangles this is at most
		// 4096 checks.
		for (int i = 0; i < t.Length; i += 3) {
			bool reversed = false;
			for (int j = 0; j < t.Length && !reversed; j += 3) {
				reversed = v[t[j]].Equals(v[t[i + 2]]) && v[t[j + 1]].Equals(v[t[i + 1]]) && v[t[j + 2]].Equals(v[t[i]]);
			}
			Assert.True(reversed, "triangle " + i / 3 + " has no reversed twin");
		}
	}

	[Fact]
	public void PlotChildrenLogsEachChildAndFindsCubes () {
		string log = Log(() => Run(o => {
			// Only Cube7 has Cube in its name, so exactly one found Cube line is expected.
			new GameObject("Cube7").transform.parent = o.transform;
			GameObject sphere = new GameObject("Sphere");
			sphere.transform.parent = o.transform;
			sphere.transform.localPosition = new Vector3(1, 2, 3);
			return o.AddComponent<PlotChildren>();
		}));
		Assert.Contains("script in Tested: (0.0, 0.0, 0.0)Cube7", log);
		Assert.Contains("script in Tested: (1.0, 2.0, 3.0)Sphere", log);
		// Trim drops a trailing carriage return, so the line must read exactly found Cube.
		Assert.Single(log.Split('\n'), line => line.Trim() == "found Cube");
	}

	[Fact]
	public void PhotoButtonGrowsOverItsTweenAndShrinksToRemoval () {
		PhotoButton button = Run(o => (PhotoButton)o.AddComponent("PhotoButton"));
		// Run already spent a frame before myInit, so the width starts from 0 here.
		button.myInit(0, button.gameObject, new Texture2D(1, 1), 118, 78, 0);
		Assert.Equal(0, button.getCurWidth());
		Engine.RunFrame();
		// One frame later the width is part way, while the height is already the full 78.
		Assert.InRange(button.getCurWidth(), 1, 117);
		Assert.Equal(78, button.getCurHeight());
		for (int i = 0; i < 32; i++) Engine.RunFrame();
		Assert.Equal(118, button.getCurWidth());
		button.shrinkButton();
		// Shrinking takes 32 frames. After 31 the button is not yet due for removal; the 32nd
		// frame marks it and brings the width to 0.
		for (int i = 0; i < 31; i++) Engine.RunFrame();
		Assert.False(button.doRemove());
		Engine.RunFrame();
		Assert.True(button.doRemove());
		Assert.Equal(0, button.getCurWidth());
	}
}
