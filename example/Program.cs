// The start: plays the host's part. It opens startUpScene (which opens the main menu), then the
// scene named on the command line, and runs frames through the engine stand-in with the input
// typed on stdin, one command a line (see README.md). The stand-in prints what the game does.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityStandIn;

public static class Program
{
	public static void Main(string[] args)
	{
		// Floats printed by the interpolated strings below use the current culture, so fixing it
		// here keeps a dot as the decimal separator, matching what F parses.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// All arguments are joined into one scene name: `gamePlayScene 2` typed as two words
		// becomes "gamePlayScene 2". Begin runs outside the handler below, so an unknown scene
		// name given here ends the program.
		Scenes.Begin(args.Length > 0 ? string.Join(" ", args) : null);
		string line;
		// The loop stops when the game calls Application.Quit, which sets Engine.Quit, or when
		// stdin ends.
		while (!Engine.Quit && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			if (w[0] == "quit") break;
			// Only these exceptions are reported, and the loop goes on after them. A missing word
			// gives IndexOutOfRangeException; a bad number gives FormatException; an unknown enum
			// name or object name gives ArgumentException.
			try { Run(w); }
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is NullReferenceException)
			{
				Console.WriteLine($"? {line}: {e.Message}");
			}
		}
	}

	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>
	/// When several objects share the name, the first in Engine's object list is used.
	/// </summary>
	static GameObject Named(string name) =>
		Engine.Named(name).FirstOrDefault() ?? throw new ArgumentException("no object named " + name);

	static void Run(string[] w)
	{
		switch (w[0])
		{
			// The count is read once and stops early if the game quits; a count of zero or less
			// runs no frame.
			case "frames": for (int i = int.Parse(w[1]); i > 0 && !Engine.Quit; i--) Engine.Frame(); break;
			// Gui holds only what the last frame's OnGUI calls drew, so a frame runs first.
			case "look": Engine.Frame(); Engine.Gui.ForEach(Console.WriteLine); break;
			// Click, key and touch input lasts one frame, because Frame clears Input at its end.
			// Each of these commands therefore runs its frame at once.
			case "click": Engine.Click(F(w[1]), F(w[2])); Engine.Frame(); break;
			case "key": Engine.Key(Enum.Parse<KeyCode>(w[1])); Engine.Frame(); break;
			case "touch":
				// Deltas need both words 4 and 5, and deltaTime needs word 6. For example, `touch
				// Moved 100 200 5 0 0.02` sets all three.
				Engine.Touch(new Touch
				{
					phase = Enum.Parse<TouchPhase>(w[1]), position = new Vector2(F(w[2]), F(w[3])),
					deltaPosition = w.Length > 5 ? new Vector2(F(w[4]), F(w[5])) : Vector2.zero, deltaTime = w.Length > 6 ? F(w[6]) : 0
				});
				Engine.Frame();
				break;
			// No frame runs here; the axis value stays until it is set again.
			case "axis": Engine.SetAxis(w[1], F(w[2])); break;
			case "trigger": Engine.Trigger(Named(w[1]), Named(w[2]), true); break;
			// Leaving also ends any collision contact from the first object to the second, so
			// OnCollisionStay stops on later physics steps.
			case "exit": Engine.Trigger(Named(w[1]), Named(w[2]), false); Engine.Separate(Named(w[1]), Named(w[2])); break;
			// An optional third name is the part of the first object that the contact is on;
			// without it, the contact is on the first object itself.
			case "collide": Engine.Collide(Named(w[1]), Named(w[2]), w.Length > 3 ? Named(w[3]) : null); break;
			case "move":
				Transform t = Named(w[1]).transform;
				t.position = new Vector3(F(w[2]), F(w[3]), F(w[4]));
				// Only yaw is taken, so pitch and roll become zero.
				if (w.Length > 5) t.rotation = Quaternion.Euler(0, F(w[5]), 0);
				break;
			case "where":
				foreach (GameObject go in Engine.Named(w[1]))
				{
					// Velocity comes from the rigidbody, else the character controller, else it is
					// zero.
					Vector3 v = go.rigidbody ? go.rigidbody.velocity : go.GetComponent<CharacterController>() ? go.GetComponent<CharacterController>().velocity : Vector3.zero;
					Console.WriteLine($"{go.name}: position {go.transform.position} yaw {go.transform.eulerAngles.y:0.#} velocity {v} active {go.activeInHierarchy}");
					if (go.renderer) Console.WriteLine($"  material alpha {go.renderer.material.color.a:0.###} offset {go.renderer.material.GetTextureOffset("_MainTex")} scale {go.renderer.material.GetTextureScale("_MainTex")}");
					if (go.particleEmitter) Console.WriteLine($"  emit {go.particleEmitter.emit}");
					if (go.GetComponent<MeshFilter>()) Console.WriteLine($"  mesh heights {string.Join(" ", go.GetComponent<MeshFilter>().mesh.vertices.Select(p => p.y.ToString("0.###")))}");
				}
				break;
			case "prefs": Console.WriteLine(Engine.Prefs()); break;
			case "gizmos": Engine.DrawGizmos(); break;
			case "meshes":
				// The array held before the call is kept so that `(cached)` can be printed when
				// GetMeshes hands back that very array. Each mesh's count is triangles.Length / 3,
				// since every triangle takes three indices.
				Mesh[] before = Triangles.meshes, meshes = Triangles.GetMeshes(int.Parse(w[1]), int.Parse(w[2]));
				Console.WriteLine($"meshes: {meshes.Length} of {string.Join(", ", meshes.Select(m => m.triangles.Length / 3))} triangles{(meshes == before ? " (cached)" : "")}");
				break;
			case "cleanup": Triangles.Cleanup(); Console.WriteLine("meshes: " + (Triangles.meshes == null ? "none" : "kept")); break;
			default: Console.WriteLine("? unknown command " + w[0]); break;
		}
	}
}
