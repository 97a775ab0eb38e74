// The start: does the Unity scene's and the Android app's part. It builds the scene, runs the
// first frame, then reads one command a line from standard input (see README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// One frame lasts 1/60 s, so "wait 1" runs round(1 / (1/60)) = 60 frames.
	/// </summary>
	public const float FrameTime = 1f / 60;

	/// <summary>The scene: "Main Camera", "Model" (CameraMove, takephoto) with the bodies and
	/// clothing nodes under it, and "AssetManager". dataDir is the app's persistentDataPath.</summary>
	public static void BuildScene(string dataDir)
	{
		// Clearing the scene first lets BuildScene run again, as each test does, without earlier
		// objects or coroutines.
		Player.NewScene();
		Application.persistentDataPath = dataDir;
		GameObject camera = new GameObject("Main Camera");
		GameObject model = new GameObject("Model");
		// The tests take z 7.8 and yaw 180 as the model's start pose.
		model.transform.position = new Vector3(0, 0, 7.8f);
		model.transform.rotation = Quaternion.Euler(0, 180, 0);
		CameraMove cameraMove = model.AddComponent<CameraMove>();
		cameraMove.target = camera.transform;
		cameraMove.posTxt = (TextAsset)Resources.Load("viewpoints");
		model.AddComponent<takephoto>();
		AssetManager manager = new GameObject("AssetManager").AddComponent<AssetManager>();
		manager.body = Child(model, "body");
		manager.nvbody = Child(model, "nvbody");
		manager.suitNode = Child(model, "suitNode");
		manager.shirtNode = Child(model, "shirtNode");
		manager.trouseNode = Child(model, "trouseNode");
	}

	private static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		// The parent setter keeps the world pose, so the local values are reset after it to put
		// each node at Model's origin.
		child.transform.parent = parent.transform;
		child.transform.localPosition = new Vector3(0, 0, 0);
		child.transform.localRotation = Quaternion.identity;
		return child;
	}

	public static void Main(string[] args)
	{
		BuildScene(args.Length > 0 ? args[0] : Environment.CurrentDirectory);
		// The first frame runs every component's Start before any command is read.
		Player.Frame(FrameTime);
		// The last point of each finger index is kept across touch commands so that each new
		// point's deltaPosition can be worked out.
		Dictionary<int, Vector2> lastPoints = new Dictionary<int, Vector2>();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// At most three words, so a third word keeps its spaces as the SendMessage argument.
			string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			try
			{
				switch (words.FirstOrDefault())
				{
					case null:
						break;
					case "wait":
						// "wait 0.5" runs 30 frames; a time under half a frame, or a negative one,
						// runs none.
						for (int frame = (int)Math.Round(float.Parse(words[1]) / FrameTime); frame > 0; frame--)
						{
							Player.Frame(FrameTime);
						}
						break;
					case "touch":
						// The whole line is split again, since the three-word split would merge
						// the fingers. Each finger takes three fields, and leftovers are dropped:
						// 8 fields give (8 - 1) / 3 = 2 fingers.
						string[] fields = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
						Input.touches = Enumerable.Range(0, (fields.Length - 1) / 3).Select(i => Finger(lastPoints, i, fields.Skip(1 + i * 3).ToArray())).ToArray();
						Player.Frame(FrameTime);
						// Fingers last for one frame only.
						Input.touches = new Touch[0];
						break;
					case "scene":
						foreach (GameObject root in Player.Roots)
						{
							Print(root.transform, "");
						}
						break;
					default:
						// "OBJECT METHOD [ARG]". Find gives null for a missing or inactive object,
						// and a missing method word throws; both end up in the catch.
						GameObject.Find(words[0]).SendMessage(words[1], words.Length > 2 ? words[2] : null);
						Player.Frame(FrameTime);
						break;
				}
			}
			catch (Exception e)
			{
				// A bad number, phase or target prints an error, and reading goes on with the next
				// line.
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	// A finger from "PHASE X Y"; its deltaPosition is its move since its last point.
	private static Touch Finger(Dictionary<int, Vector2> lastPoints, int index, string[] fields)
	{
		TouchPhase phase = Enum.Parse<TouchPhase>(fields[0]);
		Vector2 point = new Vector2(float.Parse(fields[1]), float.Parse(fields[2]));
		// Moving from (10,10) to (30,10) gives (20,0); a Began finger, or one never seen before,
		// gives zero.
		Vector2 delta = phase == TouchPhase.Began || !lastPoints.ContainsKey(index) ? new Vector2(0, 0) : point - lastPoints[index];
		lastPoints[index] = point;
		return new Touch { phase = phase, position = point, deltaPosition = delta };
	}

	private static void Print(Transform transform, string indent)
	{
		// Each child is indented two more spaces than its parent.
		Console.WriteLine(indent + transform.name + (transform.gameObject.activeSelf ? "" : " (hidden)") + " position " + transform.position + " rotation " + transform.rotation.eulerAngles + " scale " + transform.localScale);
		for (int i = 0; i < transform.childCount; i++)
		{
			Print(transform.GetChild(i), indent + "  ");
		}
	}
}
