// The example: plays the engine's host part for the photo viewer's scripts. It builds the scene
// (the scene file is not written; this code stands in for it), then reads commands from standard
// input, feeds their mouse and button input to the stand-in engine, runs frames and prints what the
// screen shows. Every decision stays in the scripts and the stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Viewer {
	/// <summary>Per photo: the photo object and its children edges, base mesh and spotlight.</summary>
	static readonly List<GameObject[]> photos = new List<GameObject[]>();

	public static void Main (string[] args) {
		BuildScene(args);
		Console.Write(Show());
		string line;
		while ((line = Console.ReadLine()) != null) {
			Console.Write(Command(line));
		}
	}

	/// <summary>The main camera, the model and one photo object per calibration XML file; runs the first frame.</summary>
	public static void BuildScene (params string[] xmlFiles) {
		Engine.Reset();
		photos.Clear();
		Engine.layers.Add("Model_layer");

		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.transform.position = new Vector3(4, 3, -12);
		camera.transform.rotation = Quaternion.LookRotation(-camera.transform.position, Vector3.up);
		camera.AddComponent<Camera>();
		MyGUI gui = camera.AddComponent<MyGUI>();
		foreach (FieldInfo field in typeof(MyGUI).GetFields().Where(f => f.FieldType == typeof(Texture2D))) {
			field.SetValue(gui, Blank(field.Name.Replace("buttonImage_", "")));
		}
		camera.AddComponent<MyCamControllerScript>();
		camera.AddComponent<MyGameControllerScript>();
		camera.AddComponent<MyPhotoButtonsScript>();

		GameObject model = new GameObject("Model") { layer = LayerMask.NameToLayer("Model_layer") };
		model.AddComponent<MeshCollider>().sharedMesh = Box(2);

		foreach (string file in xmlFiles) {
			string name = Path.GetFileName(file);
			GameObject photo = new GameObject(name) { tag = "Photo" };
			photo.AddComponent<ParentScript>();
			photo.AddComponent<PiramidAutoScript>().textAssetXml = new TextAsset(File.ReadAllText(file));

			GameObject edges = Child(photo, "EdgesFromScript");
			edges.AddComponent<MeshFilter>();
			edges.AddComponent<Renderer>().material.color = new Color(1, 1, 0, 1);
			edges.AddComponent<edgesFromScript>();
			edges.AddComponent<CheckMouseOver_edges>();
			edges.AddComponent<MeshCollider>();

			GameObject mesh = Child(photo, "MeshFromScript");
			mesh.AddComponent<Renderer>().material.color = new Color(0.5f, 0.5f, 0.5f, 1);
			mesh.AddComponent<CheckMouseOver_mesh>();
			mesh.AddComponent<MeshCollider>().sharedMesh = Base();

			Child(photo, "Quad").AddComponent<Renderer>().material.mainTexture = Blank(name);

			GameObject spotlight = Child(photo, "Spotlight");
			spotlight.AddComponent<Light>();
			spotlight.AddComponent<SpotlightScript>();
			photos.Add(new[] { photo, edges, mesh, spotlight });
		}

		// edgesFromScript builds its mesh in Start; the edges' collider takes it from there.
		Engine.RunFrame();
		foreach (GameObject[] photo in photos) {
			photo[1].GetComponent<MeshCollider>().sharedMesh = photo[1].GetComponent<MeshFilter>().mesh;
		}
	}

	static GameObject Child (GameObject parent, string name) {
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	/// <summary>A blank placeholder texture.</summary>
	static Texture2D Blank (string name) {
		return new Texture2D(1, 1) { name = name };
	}

	/// <summary>A blank placeholder for the model: a box from -size to size, four vertices a face.</summary>
	static Mesh Box (float size) {
		Mesh mesh = new Mesh();
		List<Vector3> vertices = new List<Vector3>();
		List<int> triangles = new List<int>();
		Vector3[] axes = { new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, 0, 1) };
		for (int i = 0; i < 6; i++) {
			Vector3 normal = axes[i % 3] * (i < 3 ? size : -size), u = axes[(i + 1) % 3] * size, v = axes[(i + 2) % 3] * size;
			if (i >= 3) u = -u;
			int first = vertices.Count;
			vertices.AddRange(new[] { normal - u - v, normal + u - v, normal + u + v, normal - u + v });
			triangles.AddRange(new[] { first, first + 1, first + 2, first, first + 2, first + 3 });
		}
		mesh.vertices = vertices.ToArray();
		mesh.triangles = triangles.ToArray();
		mesh.RecalculateNormals();
		return mesh;
	}

	/// <summary>A blank placeholder for the pyramid's base: the quad at z = 1 that edgesFromScript outlines.</summary>
	static Mesh Base () {
		Mesh mesh = new Mesh();
		mesh.vertices = new[] { new Vector3(0.5f, -0.5f, 1), new Vector3(-0.5f, -0.5f, 1), new Vector3(-0.5f, 0.5f, 1), new Vector3(0.5f, 0.5f, 1) };
		mesh.triangles = new[] { 0, 1, 2, 0, 2, 3 };
		return mesh;
	}

	/// <summary>
	/// Runs one command: frames N, move X Y, click X Y, press LABEL or hold LABEL N; returns what the
	/// screen then shows, or what could not be read.
	/// </summary>
	public static string Command (string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string label = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim().Replace("\\n", "\n") : null;
		int n = 0;
		float x = 0, y = 0;
		bool xy = words.Length == 3 && float.TryParse(words[1], out x) && float.TryParse(words[2], out y);
		switch (words.Length > 0 ? words[0] : "") {
			case "frames" when words.Length == 2 && int.TryParse(words[1], out n):
				Frames(n);
				break;
			case "move" when xy:
				Input.mousePosition = new Vector3(x, y, 0);
				Frames(1);
				break;
			case "click" when xy:
				Input.mousePosition = new Vector3(x, y, 0);
				Input.mouseButtonDown = true;
				Frames(1);
				Input.mouseButtonDown = false;
				break;
			case "press" when label != null:
				GUI.Hold(label);
				Frames(1);
				GUI.Release();
				break;
			case "hold" when words.Length > 2 && int.TryParse(words[words.Length - 1], out n):
				GUI.Hold(label.Substring(0, label.LastIndexOf(' ')).Trim());
				Frames(n);
				GUI.Release();
				break;
			default:
				return "cannot read: " + line + "\n";
		}
		return Show();
	}

	static void Frames (int n) {
		for (int i = 0; i < n; i++) Engine.RunFrame();
	}

	/// <summary>
	/// The camera, the Controls panel's show / hide label, the Options panel's buttons in order and,
	/// per photo, whether it is shown and selected, its edges, their colours and its spotlight.
	/// </summary>
	public static string Show () {
		StringBuilder text = new StringBuilder();
		Transform camera = Camera.main.transform;
		text.AppendLine("camera " + F(camera.position) + " angles " + F(camera.eulerAngles));
		foreach (GUIControl control in GUI.drawn.Where(c => c.group == "Controls" && (c.content.StartsWith("hide") || c.content.StartsWith("show")))) {
			text.AppendLine("Controls: " + Escape(control.content));
		}
		text.AppendLine("Options: " + string.Join(" | ", GUI.drawn.Where(c => c.group == "Options" && c.kind == "Button").Select(c =>
			Escape(c.content) + " " + c.rect.Value.width + "x" + c.rect.Value.height + (c.rotation != 0 ? " turned" : ""))));
		foreach (GameObject[] photo in photos) {
			text.AppendLine(photo[0].name + ": " + (photo[0].activeInHierarchy ? "shown" : "hidden")
				+ (photo[0].GetComponent<PiramidAutoScript>().selected_bool ? ", selected" : "")
				+ ", edges " + (photo[1].activeInHierarchy ? "shown " : "hidden ") + photo[1].renderer.material.color
				+ ", mesh " + photo[2].renderer.material.color + ", spotlight " + (photo[3].light.enabled ? "on" : "off"));
		}
		return text.ToString();
	}

	static string F (Vector3 v) {
		return "(" + v.x.ToString("F2") + ", " + v.y.ToString("F2") + ", " + v.z.ToString("F2") + ")";
	}

	static string Escape (string content) {
		return content.Replace("\n", "\\n");
	}
}
