using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The viewer through the example's scene, its commands and the stand-in's frame loop.</summary>
public class ViewerTests {
	// Pixels of the shipped scene's main camera.
	const string FrontOfModel = "605 336", CornerOfFront = "705 430", RightOfModel = "740 360", BesideModel = "200 600";
	const string FrontBase = "429 214", FrontEdges = "402 169", Nothing = "10 10";

	static string Photo (string name) { return Path.Combine(AppContext.BaseDirectory, "photos", name); }
	static string Data (string name) { return Path.Combine(AppContext.BaseDirectory, "data", name); }

	static void Shipped () { Viewer.BuildScene(Photo("front.xml"), Photo("left.xml"), Photo("right.xml")); }

	static string[] Options () {
		return GUI.drawn.Where(c => c.group == "Options" && c.kind == "Button").Select(c => c.content).ToArray();
	}

	static GUIControl Thumbnail (string name) { return GUI.drawn.Single(c => c.group == "Options" && c.content == name); }

	static GameObject PhotoObj (string name) { return GameObject.FindGameObjectsWithTag("Photo").Single(o => o.name == name); }

	static GameObject Child (string photo, string child) {
		foreach (Transform t in PhotoObj(photo).transform) if (t.name == child) return t.gameObject;
		return null;
	}

	static Color Colour (string photo, string child) { return Child(photo, child).renderer.material.color; }

	static void Near (Vector3 expected, Vector3 actual) {
		Assert.True(Vector3.Distance(expected, actual) < 1e-3f, "expected " + expected + ", got " + actual);
	}

	[Fact]
	public void HoveringAPyramidTurnsItGreenLeavingRestoresItAndASelectedPhotoStaysAsItIs () {
		Shipped();
		Color edges = Colour("front.xml", "EdgesFromScript"), mesh = Colour("front.xml", "MeshFromScript");
		foreach (string pixel in new[] { FrontBase, FrontEdges }) {
			Viewer.Command("move " + pixel);
			Assert.Equal(Color.green, Colour("front.xml", "EdgesFromScript"));
			Assert.Equal(Color.green, Colour("front.xml", "MeshFromScript"));
			Assert.Equal(edges, Colour("left.xml", "EdgesFromScript"));
			Viewer.Command("move " + Nothing);
			Assert.Equal(edges, Colour("front.xml", "EdgesFromScript"));
			Assert.Equal(mesh, Colour("front.xml", "MeshFromScript"));
		}
		Viewer.Command("click " + FrontOfModel);
		Viewer.Command("press front.xml");
		Viewer.Command("frames 32");
		// From the photo's own pose its base lies straight ahead.
		Viewer.Command("move 640 360");
		Assert.True(PhotoObj("front.xml").GetComponent<ParentScript>().mouseOverMesh_bool);
		Assert.Equal(mesh, Colour("front.xml", "MeshFromScript"));
	}

	[Fact]
	public void ClickingTheModelListsThePhotosThatSeeThePointLargestFirst () {
		// left.xml comes first in the scene, so only the sort by area puts front.xml ahead of it.
		Viewer.BuildScene(Photo("left.xml"), Photo("front.xml"), Photo("right.xml"));
		Viewer.Command("click " + FrontOfModel);
		Assert.Equal(new[] { "front.xml", "left.xml" }, Options());
		// The box turned a quarter looks the same, but its mesh's own front is now its side.
		Viewer.BuildScene(Photo("left.xml"), Photo("front.xml"), Photo("right.xml"));
		GameObject.FindGameObjectsWithTag("Untagged").Single(o => o.name == "Model").transform.rotation = Quaternion.AngleAxis(90, Vector3.up);
		Viewer.Command("click " + FrontOfModel);
		Assert.Equal(new[] { "front.xml", "left.xml" }, Options());
		Viewer.Command("frames 32");
		Viewer.Command("click " + BesideModel);
		Viewer.Command("frames 40");
		Assert.Equal(new[] { "front.xml", "left.xml" }, Options());
		// With the model turned behind the Controls, then the Options panel, a click on the panel
		// does not pick it.
		foreach ((string turn, string click) in new[] { ("rotateRightArrow 28", "70 340"), ("rotateLeftArrow 28", "1200 340") }) {
			Shipped();
			Viewer.Command("hold " + turn);
			Viewer.Command("click " + click);
			Assert.Equal(new[] { "Select model\n to add photos\n to this list" }, Options());
		}
	}

	[Fact]
	public void CamerasFacingAwayOccludedOrNotFramingThePointAreLeftOut () {
		// away.xml frames the point and sees it, but looks along the face; occluded.xml faces the
		// point and frames it, but sees the model's right side first.
		Viewer.BuildScene(Photo("front.xml"), Data("away.xml"), Data("occluded.xml"));
		Viewer.Command("click " + FrontOfModel);
		Assert.Equal(new[] { "front.xml" }, Options());
		// left.xml faces and sees this corner, but it lies outside its frame.
		Viewer.BuildScene(Photo("front.xml"), Photo("left.xml"));
		Viewer.Command("click " + CornerOfFront);
		Assert.Equal(new[] { "front.xml" }, Options());
	}

	[Fact]
	public void PhotoPanelShowsAPlaceholderThenGrowingThumbnailsWithPortraitsTurned () {
		Shipped();
		Assert.Equal(new[] { "Select model\n to add photos\n to this list" }, Options());
		Viewer.Command("click " + FrontOfModel);
		Assert.Equal(0, Thumbnail("front.xml").rect.Value.width);
		Viewer.Command("frames 8");
		Assert.InRange(Thumbnail("front.xml").rect.Value.width, 1, 117);
		Viewer.Command("frames 24");
		Assert.Equal(118, Thumbnail("front.xml").rect.Value.width);
		Assert.Equal(78, Thumbnail("front.xml").rect.Value.height);
		Assert.Equal(0, Thumbnail("front.xml").rotation, 3);
		Assert.Equal(90, Math.Abs(Thumbnail("left.xml").rotation), 3);
	}

	[Fact]
	public void ButtonsNotInTheLatestResultShrinkAndAreRemoved () {
		Shipped();
		Viewer.Command("click " + FrontOfModel);
		Viewer.Command("frames 32");
		Viewer.Command("click " + RightOfModel);
		Assert.Equal(new[] { "right.xml", "front.xml", "left.xml" }, Options());
		Viewer.Command("frames 33");
		Assert.Equal(new[] { "right.xml" }, Options());
		// The same result again keeps the button and leaves no button object behind.
		Viewer.Command("click " + RightOfModel);
		Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), o => o.name == "MyEmptyGameObj");
		// A photo listed again while its button still shrinks stays in the panel.
		Viewer.Command("click " + FrontOfModel);
		Viewer.Command("frames 32");
		Viewer.Command("click " + CornerOfFront);
		Viewer.Command("frames 5");
		Viewer.Command("click " + FrontOfModel);
		Viewer.Command("frames 40");
		Assert.Equal(new[] { "front.xml", "left.xml" }, Options());
	}

	[Fact]
	public void PressingAThumbnailDefocusesThePreviousPhotoAndFliesToThisOne () {
		Shipped();
		Viewer.Command("click " + FrontOfModel);
		Transform camera = Camera.main.transform;
		foreach (string name in new[] { "front.xml", "left.xml" }) {
			Viewer.Command("press " + name);
			Assert.True(PhotoObj(name).GetComponent<PiramidAutoScript>().selected_bool);
			Assert.False(Child(name, "EdgesFromScript").activeInHierarchy);
			Viewer.Command("frames 32");
			Near(PhotoObj(name).transform.position, camera.position);
			Near(PhotoObj(name).transform.forward, camera.forward);
			Near(PhotoObj(name).transform.TransformDirection(Vector3.up), camera.TransformDirection(Vector3.up));
		}
		Assert.False(PhotoObj("front.xml").GetComponent<PiramidAutoScript>().selected_bool);
		Assert.True(Child("front.xml", "EdgesFromScript").activeInHierarchy);
	}

	[Fact]
	public void HidePhotosHidesEveryPhotoObjectAndShowPhotosShowsThem () {
		Shipped();
		GameObject[] photos = GameObject.FindGameObjectsWithTag("Photo");
		Viewer.Command("press hide\\nphotos");
		Assert.All(photos, p => Assert.False(p.activeInHierarchy));
		Assert.Contains("Controls: show\\nphotos", Viewer.Command("frames 1"));
		Viewer.Command("press show\\nphotos");
		Assert.All(photos, p => Assert.True(p.activeInHierarchy));
		Assert.Contains("Controls: hide\\nphotos", Viewer.Command("frames 1"));
	}

	[Fact]
	public void HoldingAnArrowTurnsOrMovesTheCameraUntilReleased () {
		Shipped();
		Transform camera = Camera.main.transform;
		var arrows = new (string label, bool turns, Func<Transform, Vector3> direction)[] {
			("rotateUpArrow", true, t => Vector3.up), ("rotateLeftArrow", true, t => -t.right),
			("rotateRightArrow", true, t => t.right), ("rotateDownArrow", true, t => -Vector3.up),
			("upArrow", false, t => Vector3.up), ("downArrow", false, t => -Vector3.up),
			("forwardArrow", false, t => t.forward), ("backwardArrow", false, t => -t.forward),
			("leftArrow", false, t => -t.right), ("rightArrow", false, t => t.right)
		};
		foreach (var arrow in arrows) {
			Vector3 expected = arrow.direction(camera), forward = camera.forward, position = camera.position;
			Viewer.Command("hold " + arrow.label + " 8");
			// The input of the last held frame still moves the camera in the next one.
			Viewer.Command("frames 1");
			Vector3 change = arrow.turns ? camera.forward - forward : camera.position - position;
			Assert.True(Vector3.Angle(expected, change) < 20, arrow.label + " changed the camera by " + change);
			forward = camera.forward;
			position = camera.position;
			Viewer.Command("frames 4");
			Assert.Equal(forward, camera.forward);
			Assert.Equal(position, camera.position);
		}
	}
}
