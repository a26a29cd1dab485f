// Stand-in for Unity's built-in components and services (Camera, Physics2D, colliders, renderers, sprites,
// TextMesh, Animator, audio, GUI): plain data, no rendering or sound.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 3.2f;

		public static Camera main {
			get {
				Camera[] cameras = FindObjectsOfType<Camera>();
				// The first camera in play in this stub, unlike Unity, which takes the first
				// enabled camera tagged MainCamera.
				return cameras.Length == 0 ? null : cameras[0];
			}
		}

		private float unitsPerPixel {
			get { return 2 * orthographicSize / Screen.height; }
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 origin = transform.position;
			return new Vector3(origin.x + (position.x - Screen.width / 2f) * unitsPerPixel, origin.y + (position.y - Screen.height / 2f) * unitsPerPixel, origin.z);
		}

		// For the player: the screen pixel of a world point, origin bottom left.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 origin = transform.position;
			return new Vector3((position.x - origin.x) / unitsPerPixel + Screen.width / 2f, (position.y - origin.y) / unitsPerPixel + Screen.height / 2f, position.z - origin.z);
		}
	}

	public class Collider2D : Behaviour
	{
	}

	// For the scenes: a box of `size` around its object's position + `offset`, scaled with the object.
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;
	}

	public static class Physics2D
	{
		public static Collider2D OverlapPoint(Vector2 point)
		{
			BoxCollider2D hit = null;
			foreach (BoxCollider2D box in Object.FindObjectsOfType<BoxCollider2D>()) {
				Vector3 center = box.transform.position + box.offset;
				Vector3 scale = box.transform.worldScale;
				// Only box colliders count here, and without rotation, unlike Unity, which tests
				// every 2D collider type with rotation.
				if (Mathf.Abs(point.x - center.x) <= box.size.x * scale.x / 2 && Mathf.Abs(point.y - center.y) <= box.size.y * scale.y / 2
					&& (hit == null || center.z < hit.transform.position.z)) {
					hit = box;
				}
			}
			return hit;
		}
	}

	public class Renderer : Component
	{
		public int sortingLayerID;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public int sortingOrder;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Sprite : Object
	{
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class Animator : Behaviour
	{
		public float speed = 1;

		/// <summary>
		/// Does nothing in this stub, unlike Unity, which sets the animator parameter.
		/// </summary>
		public void SetInteger(string name, int value)
		{
		}
	}

	public class AudioSource : Behaviour
	{
		public void Play()
		{
		}
	}

	public static class AudioListener
	{
		public static bool pause;
		public static float volume = 1;
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class GUI
	{
		public static Color color = new Color(1, 1, 1, 1);
		public static int depth;

		public static void DrawTexture(Rect position, Texture image)
		{
		}
	}
}
