// Stand-in for the UnityEngine engine (not the engine itself): meshes, renderers, lights, the
// camera, ray casts against mesh colliders, input, screen, time and the log. Nothing is rendered;
// textures are blank placeholders with a name.
using System;
using System.Linq;

namespace UnityEngine {
	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];

		/// <summary>Each vertex normal is the normalized sum of the normals of the triangles that use it.</summary>
		public void RecalculateNormals () {
			normals = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3) {
				Vector3 n = Vector3.Cross(vertices[triangles[i + 1]] - vertices[triangles[i]], vertices[triangles[i + 2]] - vertices[triangles[i]]);
				for (int k = 0; k < 3; k++) normals[triangles[i + k]] += n;
			}
			for (int i = 0; i < normals.Length; i++) normals[i] = normals[i].normalized;
		}
	}

	public class MeshFilter : Component {
		public Mesh mesh;
	}

	public class Material : Object {
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	public class Light : Behaviour { }

	public class Texture : Object { }

	public class Texture2D : Texture {
		public Texture2D (int width, int height) { }
	}

	public class TextAsset : Object {
		public string text { get; }
		public TextAsset (string text) { this.text = text; }
	}

	public class Collider : Component { }

	public class MeshCollider : Collider {
		public Mesh sharedMesh;
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit {
		public Vector3 point, normal, barycentricCoordinate;
		public float distance;
		public int triangleIndex;
		public Collider collider;
	}

	public static class Physics {
		/// <summary>The nearest hit on the mesh colliders of active objects in the layers of layerMask.</summary>
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (GameObject gameObj in Engine.objects.Where(o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0).ToArray()) {
				foreach (MeshCollider collider in gameObj.components.OfType<MeshCollider>().Where(c => c.sharedMesh != null)) {
					Vector3[] world = collider.sharedMesh.vertices.Select(v => collider.transform.TransformPoint(v)).ToArray();
					int[] triangles = collider.sharedMesh.triangles;
					for (int i = 0; i + 2 < triangles.Length; i += 3) {
						// Moeller-Trumbore: solve origin + d * direction = a + u * e1 + v * e2.
						Vector3 a = world[triangles[i]], e1 = world[triangles[i + 1]] - a, e2 = world[triangles[i + 2]] - a;
						Vector3 p = Vector3.Cross(ray.direction, e2);
						float det = Vector3.Dot(e1, p);
						if (MathF.Abs(det) < 1e-9f) continue;
						Vector3 s = ray.origin - a;
						float u = Vector3.Dot(s, p) / det;
						Vector3 q = Vector3.Cross(s, e1);
						float v = Vector3.Dot(ray.direction, q) / det;
						float d = Vector3.Dot(e2, q) / det;
						if (u < 0 || v < 0 || u + v > 1 || d <= 0 || d >= maxDistance) continue;
						maxDistance = d;
						found = true;
						hitInfo = new RaycastHit {
							point = ray.origin + ray.direction * d, normal = Vector3.Cross(e1, e2).normalized, distance = d,
							triangleIndex = i / 3, barycentricCoordinate = new Vector3(1 - u - v, u, v), collider = collider
						};
					}
				}
			}
			return found;
		}
	}

	public struct LayerMask {
		/// <summary>The index of a layer name the host defined in Engine.layers, or -1.</summary>
		public static int NameToLayer (string layerName) { return Engine.layers.IndexOf(layerName); }
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;

		/// <summary>The active camera tagged MainCamera.</summary>
		public static Camera main {
			get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		/// <summary>The ray through a pixel (origin bottom-left) of a perspective view.</summary>
		public Ray ScreenPointToRay (Vector3 position) {
			float tan = MathF.Tan(fieldOfView / 2 * Mathf.Deg2Rad);
			Vector3 direction = new Vector3((2 * position.x / Screen.width - 1) * tan * Screen.width / Screen.height, (2 * position.y / Screen.height - 1) * tan, 1);
			return new Ray(transform.position, transform.rotation * direction);
		}
	}

	/// <summary>Set by the host.</summary>
	public static class Input {
		public static Vector3 mousePosition;
		public static bool mouseButtonDown;
		public static bool GetMouseButtonDown (int button) { return button == 0 && mouseButtonDown; }
	}

	/// <summary>Set by the host.</summary>
	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Time {
		/// <summary>The fixed step of one frame, in seconds.</summary>
		public const float deltaTime = 1 / 32f;
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine(message); }
		public static void LogError (object message) { Console.WriteLine("ERROR: " + message); }
		/// <summary>Draws nothing: there is no renderer.</summary>
		public static void DrawRay (Vector3 start, Vector3 direction, Color color = new Color()) { }
	}
}
