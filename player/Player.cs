// The start of the program: the Unity player's part. It builds the scenes (Scenes.cs), runs frames of 1/30 s
// and takes typed commands: `wait S`, `tap X Y` (screen pixels, origin bottom left) and `show`.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Player
{
	/// <summary>
	/// Every frame advances time by this fixed step, in Wait and in Tap alike.
	/// </summary>
	public const float FrameSeconds = 1f / 30;

	public static void Main()
	{
		Start();
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 2 && words[0] == "wait") {
				Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
			}
			else if (words.Length == 3 && words[0] == "tap") {
				Tap(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
			}
			else if (words.Length == 1 && words[0] == "show") {
				Console.WriteLine(string.Join(Environment.NewLine, Show()));
			}
			else if (words.Length > 0) {
				Console.WriteLine("commands: wait S | tap X Y | show");
			}
		}
	}

	// Registers the scenes and loads scene 0, as the installed game starts.
	public static void Start()
	{
		Scenes.Register();
		Application.Boot(0);
	}

	public static void Wait(float seconds)
	{
		// Seconds are rounded to whole frames: 2 s runs 60 frames, and anything under 1/60 s runs
		// none.
		for (int frame = (int)Math.Round(seconds / FrameSeconds); frame > 0; frame--) {
			Application.RunFrame(FrameSeconds);
		}
	}

	// A touch at the screen pixel: Began for one frame, Ended the next.
	public static void Tap(float x, float y)
	{
		Input.SetTouch(new Touch { phase = TouchPhase.Began, position = new Vector2(x, y) });
		Application.RunFrame(FrameSeconds);
		Input.SetTouch(new Touch { phase = TouchPhase.Ended, position = new Vector2(x, y) });
		Application.RunFrame(FrameSeconds);
		// The touch is cleared after its Ended frame, so the frames that follow run without one.
		Input.SetTouch(null);
	}

	// The loaded scene, then each renderer in play on screen and in front of the camera, top to bottom: name, screen position, sprite or text.
	public static List<string> Show()
	{
		var shown = new List<(Vector3 at, string line)>();
		foreach (Renderer renderer in UnityEngine.Object.FindObjectsOfType<Renderer>()) {
			Vector3 at = Camera.main.WorldToScreenPoint(renderer.transform.position);
			// Bounds are inclusive; z > 0 keeps only points in front of the camera.
			if (at.x >= 0 && at.x <= Screen.width && at.y >= 0 && at.y <= Screen.height && at.z > 0) {
				SpriteRenderer spriteRenderer = renderer as SpriteRenderer;
				string look = spriteRenderer != null ? spriteRenderer.sprite?.name : renderer.GetComponent<TextMesh>()?.text;
				shown.Add((at, string.Format("{0} ({1:0}, {2:0}) {3}", renderer.gameObject.name, at.x, at.y, look)));
			}
		}
		// Rows are compared by rounded y, so objects level to within a pixel share a row and then
		// go left to right.
		return shown.OrderByDescending(s => Math.Round(s.at.y)).ThenBy(s => s.at.x).Select(s => s.line)
			.Prepend("scene " + Application.loadedLevel).ToList();
	}
}
