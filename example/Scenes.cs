// The host's part of the scenes: Unity would load each scene's objects and inspector values from
// the scene file, so this builds them in code, with only the objects and values that the scripts
// use. Null art and style fields get blank placeholders named after the field.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityStandIn;

public static class Scenes
{
	/// <summary>
	/// These are the only field types that Add fills with a blank when left null. A field of
	/// another type, such as an AudioClip[] array, stays null.
	/// </summary>
	static readonly Type[] Placeholders = { typeof(Texture), typeof(Texture2D), typeof(GUIStyle), typeof(GUISkin), typeof(AudioClip), typeof(Font) };

	/// <summary>Opens startUpScene, runs its first frame (which opens the main menu), then opens scene if one is named.</summary>
	public static void Begin(string scene = null)
	{
		// LoadScene calls SceneBuilder to create each scene's objects, so it must be set before
		// the first load.
		Engine.SceneBuilder = Build;
		Engine.LoadScene("startUpScene");
		// At its end, the frame loads any level that the start-up scripts requested. The named
		// scene then replaces that one, since LoadScene destroys every object that is not kept.
		Engine.Frame();
		if (scene != null) Engine.LoadScene(scene);
	}

	public static void Build(string name)
	{
		// Every name starting with "gamePlayScene " builds the same track; the rest of the name is
		// not read here.
		if (name.StartsWith("gamePlayScene ")) { GamePlay(); return; }
		switch (name)
		{
			case "startUpScene": Add<StartUpSoundController_Script>(Make("StartUpSoundController")); break;
			case "mainMenuScene": Add<MainMenuController_Script>(Make("MainMenuController")); break;
			case "settingsSoundMenu": Add<settingSoundVolumeController_Script>(Make("SettingsController")); break;
			case "carGarageScene": Garage(); break;
			case "levelScene": Add<LevelController_Script>(Make("LevelController")); break;
			case "loadingScene":
				Add<LoadingScript>(Make("LoadingScript"));
				GameObject sprite = Make("LoadingSprite");
				Add<Renderer>(sprite);
				Add<AnimateLoadingSprite>(sprite);
				break;
			case "gameOverScene": Add<GameOverController_Script>(Make("GameOverController")); break;
			case "moreGamesListScene": MoreGamesList(); break;
			case "moreGamesScene": Add<MoreGamesController_Script>(Make("MoreGamesController")); break;
			case "creditsScene": Add<CreditsController_Script1>(Make("CreditsController")); break;
			case "snowScene": Snow(); break;
			// The exception passes out of Engine.LoadScene. A load started during a typed command
			// is reported by Program's handler.
			default: throw new ArgumentException("no scene named " + name);
		}
	}

	/// <summary>
	/// Rotation is set from yaw alone, and the tag defaults to "Untagged".
	/// </summary>
	static GameObject Make(string name, Vector3 position = default, float yaw = 0, string tag = "Untagged", GameObject parent = null)
	{
		var go = new GameObject(name) { tag = tag };
		go.transform.parent = parent?.transform;
		go.transform.position = position;
		go.transform.rotation = Quaternion.Euler(0, yaw, 0);
		return go;
	}

	/// <summary>
	/// A public instance field is filled only if it is null and its type is exactly one of
	/// Placeholders. Values already set by the component's initialisers are kept. A null AudioClip
	/// field engineSound_Clip, for example, gets a blank AudioClip named "engineSound_Clip".
	/// GUIStyle is named through its own name member; every other type is named through
	/// UnityEngine.Object.
	/// </summary>
	static T Add<T>(GameObject go) where T : Component
	{
		T c = go.AddComponent<T>();
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.GetValue(c) != null || !Placeholders.Contains(f.FieldType)) continue;
			object blank = Activator.CreateInstance(f.FieldType);
			if (blank is GUIStyle style) style.name = f.Name; else ((UnityEngine.Object)blank).name = f.Name;
			f.SetValue(c, blank);
		}
		return c;
	}

	/// <summary>
	/// The size is the full extent of a box centred on the object's position; Physics.Raycast reads
	/// it as position ± size / 2.
	/// </summary>
	static Collider Box(GameObject go, Vector3 size, bool trigger = false)
	{
		Collider c = Add<Collider>(go);
		c.size = size;
		c.isTrigger = trigger;
		return c;
	}

	/// <summary>
	/// The offset (x, -0.2, z) is in the car's own frame and turned into world space, so x = -0.8
	/// is the left side and z = 1.3 is toward the front. The wheel takes the car's yaw and becomes
	/// its child.
	/// </summary>
	static WheelCollider Wheel(GameObject car, string name, float x, float z, float radius)
	{
		WheelCollider w = Add<WheelCollider>(Make(name, car.transform.TransformPoint(new Vector3(x, -0.2f, z)), car.transform.eulerAngles.y, parent: car));
		w.radius = radius;
		return w;
	}

	/// <summary>A race car's rigidbody, driven by PlayerCar_Script through two front wheels.</summary>
	static PlayerCar_Script Drivable(GameObject car)
	{
		// FixedStep pushes each wheel forward with motorTorque / radius. With 600 torque at full
		// axis, that is about 1714 per wheel and 3429 for both; over one 0.02 s step, mass 1000
		// gains about 0.069 m/s before drag.
		Add<Rigidbody>(car).mass = 1000;
		PlayerCar_Script script = Add<PlayerCar_Script>(car);
		script.FrontLeftWheel = Wheel(car, car.name + "_FrontLeft", -0.8f, 1.3f, 0.35f);
		script.FrontRightWheel = Wheel(car, car.name + "_FrontRight", 0.8f, 1.3f, 0.35f);
		return script;
	}

	static GameObject Prefab(string name) => Engine.Prefab(new GameObject(name));

	/// <summary>Six cars in a row behind Target1, the first shown; Target2 lies beyond Target1.</summary>
	static void Garage()
	{
		var cars = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			// All six garage cars start at the same point and inactive. They are lighter (mass 80)
			// than the race cars (1000).
			GameObject car = cars[i] = Make("GarageCar" + (i + 1), new Vector3(0, 0.5f, -25));
			car.SetActive(false);
			Add<Rigidbody>(car).mass = 80;
			Box(car, new Vector3(2, 1.5f, 4));
			GarageCar_Script script = Add<GarageCar_Script>(car);
			script.GearRatio = new[] { 4.31f, 2.71f, 1.88f, 1.41f, 1.13f, 0.93f };
			script.FrontLeftWheel = Wheel(car, car.name + "_FrontLeft", -0.8f, 1.3f, 0.3f);
			script.FrontRightWheel = Wheel(car, car.name + "_FrontRight", 0.8f, 1.3f, 0.3f);
		}
		GameObject target1 = Make("Target1");
		Box(target1, new Vector3(10, 3, 1));
		Add<GarageTarget1Controller_Script>(target1);
		GameObject target2 = Make("Target2", new Vector3(0, 0, 25));
		Box(target2, new Vector3(10, 3, 1));
		Add<GarageTarget2Controller_Script1>(target2);
		GarageController_Script controller = Add<GarageController_Script>(Make("GarageController"));
		controller.grageCarsArray = cars;
		controller.targetArray = new[] { target1, target2 };
	}

	/// <summary>
	/// The track has this many waypoints per lap around a circle of this radius centred on the
	/// origin.
	/// </summary>
	const int TrackPoints = 10;
	const float TrackRadius = 100;

	/// <summary>A point of the circular track, k steps of TrackPoints around it, and the heading there.</summary>
	static Vector3 Track(float k, float radius, out float yaw)
	{
		// The angle is 2π·k/10. k = 0 gives (0, 0.5, 100) with yaw 90, facing +x; k = 2.5 gives
		// (100, 0.5, 0) with yaw 180. Raising k therefore follows the heading, and Repeat keeps
		// yaw within [0, 360). A fractional k is allowed: k = -0.02 lies about 1.26 m behind the
		// point for k = 0.
		float a = 2 * Mathf.PI * k / TrackPoints;
		yaw = Mathf.Repeat(90 + a * Mathf.Rad2Deg, 360);
		return new Vector3(radius * Mathf.Sin(a), 0.5f, radius * Mathf.Cos(a));
	}

	/// <summary>
	/// A circular track: the start grid just behind FinishLine, checkpoints 1..9 and two waypoint
	/// chains (WayPoint inside, WayPoint2 outside, both named WayPoint_1..10, WayPoint_10 on the
	/// line), six player cars and five AI cars, a Body on layer 8 ahead of Enemy_AICar01.
	/// </summary>
	static void GamePlay()
	{
		GameObject ground = Make("Ground", new Vector3(0, -0.5f, 0), tag: "Ground");
		Box(ground, new Vector3(400, 1, 400));
		var inner = new WayPoint[TrackPoints];
		var outer = new WayPoint2[TrackPoints];
		T WayPointAt<T>(int k, float radius) where T : Component
		{
			// Both chains use the same names, so Engine.Named("WayPoint_3") returns two objects:
			// the inner one first, then the outer.
			GameObject point = Make("WayPoint_" + k, Track(k, radius, out float yaw), yaw);
			Box(point, new Vector3(6, 4, 6), true);
			return Add<T>(point);
		}
		for (int k = 1; k <= TrackPoints; k++)
		{
			inner[k - 1] = WayPointAt<WayPoint>(k, TrackRadius - 4);
			outer[k - 1] = WayPointAt<WayPoint2>(k, TrackRadius + 4);
			// Checkpoints "1" to "9" are made only for k below 10, because k = 10 falls on the
			// same spot as k = 0, where FinishLine stands.
			if (k < TrackPoints)
			{
				GameObject checkPoint = Make(k.ToString(), Track(k, TrackRadius, out float yaw), yaw, "checkPoints");
				Box(checkPoint, new Vector3(24, 4, 1), true);
				Add<CheckPointController_Script>(checkPoint);
			}
		}
		// Index (k + 1) % 10 closes the loop: index 9, WayPoint_10, leads back to index 0,
		// WayPoint_1.
		for (int k = 0; k < TrackPoints; k++)
		{
			inner[k].next = inner[(k + 1) % TrackPoints];
			outer[k].next = outer[(k + 1) % TrackPoints];
		}
		// Index 0 is WayPoint_1, the first point after the line.
		inner[0].isStart = true;
		outer[0].isStart = true;
		GameObject finish = Make("FinishLine", Track(0, TrackRadius, out float finishYaw), finishYaw);
		Box(finish, new Vector3(24, 4, 1), true);
		Add<FinishLineController_Script>(finish);

		var players = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			// All six player cars share one grid spot, about 1.26 m behind the line, and start
			// inactive.
			GameObject car = players[i] = Make("PlayerCar" + (i + 1), Track(-0.02f, TrackRadius, out float yaw), yaw, "playerCar");
			car.SetActive(false);
			Box(car, new Vector3(2, 1.5f, 4));
			// This small child box at the front-left corner can be named as the part in a
			// `collide` command.
			Box(Make("FL_Collider", car.transform.TransformPoint(new Vector3(-0.8f, 0, 1.8f)), yaw, parent: car), new Vector3(0.5f, 0.5f, 0.5f));
			PlayerCar_Script script = Drivable(car);
			foreach (WheelCollider wheel in new[] { script.FrontLeftWheel, script.FrontRightWheel })
			{
				// Each wheel mesh sits where its collider sits, and gets a SkidMark prefab that is
				// kept out of the scene.
				WheelAlignment_Script mesh = Add<WheelAlignment_Script>(Make(wheel.name + "_Mesh", wheel.transform.position, yaw, parent: car));
				mesh.CorrespondingCollider = wheel;
				mesh.SlipPrefab = Prefab("SkidMark");
			}
		}

		// The order sets which brain each enemy gets; the fourth and fifth enemies both get
		// AI_Script3.
		Type[] brains = { typeof(AI_Script1), typeof(AI_Script), typeof(AI_Script2), typeof(AI_Script3), typeof(AI_Script3) };
		var enemies = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			// Enemies trail the grid in steps of 0.03 and alternate sides. i = 0 sits at k = -0.05
			// on radius 97; i = 1 at k = -0.08 on radius 103; i = 4 at k = -0.17 on radius 97. The
			// names run Enemy_AICar01 to 05 and the tags enemyCar1 to 5.
			GameObject car = enemies[i] = Make("Enemy_AICar0" + (i + 1), Track(-0.05f - 0.03f * i, TrackRadius + (i % 2 == 0 ? -3 : 3), out float yaw), yaw, "enemyCar" + (i + 1));
			Add<Rigidbody>(car).mass = 10;
			Box(car, new Vector3(2, 1.5f, 4));
			var wheels = new[] { "FL", "FR", "BL", "BR" }.Select((w, n) =>
			{
				// Even n are on the left (-0.8) and odd n on the right; n below 2 are at the front
				// (1.3), the others at the back. This gives the order FL, FR, BL, BR that Zip
				// pairs with the field names below.
				GameObject wheel = Make(car.name + "_" + w, car.transform.TransformPoint(new Vector3(n % 2 == 0 ? -0.8f : 0.8f, -0.2f, n < 2 ? 1.3f : -1.3f)), yaw, parent: car);
				Box(wheel, new Vector3(0.4f, 0.7f, 0.7f));
				return wheel.transform;
			}).ToArray();
			Component brain = car.AddComponent(brains[i]);
			// The brains are different types, so each wheel field is set by name through
			// reflection on that brain's own type.
			foreach (var (field, wheel) in new[] { "frontLeftWheel", "frontRightWheel", "backLeftWheel", "backRightWheel" }.Zip(wheels))
				brains[i].GetField(field).SetValue(brain, wheel);
		}
		// Body is placed 20 m ahead of the first enemy along its heading. Layer 8 is included in
		// DefaultRaycastLayers (-5 clears only bit 2), so default raycasts can hit it.
		GameObject body = Make("Body", enemies[0].transform.TransformPoint(new Vector3(0, 0, 20)), enemies[0].transform.eulerAngles.y);
		body.layer = 8;
		Box(body, new Vector3(2, 3, 4));

		carsController_Script cars = Add<carsController_Script>(Make("carsController"));
		cars.playerCarArray = players;
		cars.enemyCarArray = enemies;
		Add<CameraSmoothFollow_Script>(Make("MainCamera", new Vector3(0, 6, 80))).targetsArray = players;
		Add<Timer_Script>(Make("Timer"));
		Add<SoundController_Script>(Make("SoundController"));
		GameObject ad = Make("LeadBoltAd");
		Add<LeadBoltAd>(ad);
		Add<PauseController_Script>(Make("PauseController")).adsObj = ad;
	}

	static void MoreGamesList()
	{
		MoreGames_Script list = Add<MoreGames_Script>(Make("MoreGames"));
		list.mainMenuSceneName = "mainMenuScene";
		list.listMargin = new Vector2(10, 10);
		// IconGame, textHeading, textDetail and textlink have eight entries each and match by
		// index.
		list.IconGame = Enumerable.Range(1, 8).Select(i => new Texture2D { name = "IconGame" + i }).ToArray();
		list.textHeading = Enumerable.Range(1, 8).Select(i => "Game " + i).ToArray();
		list.textDetail = Enumerable.Range(1, 8).Select(i => "About game " + i).ToArray();
		list.textlink = Enumerable.Range(1, 8).Select(i => "https://example.com/game" + i).ToArray();
	}

	/// <summary>
	/// Snow falling on a SnowSurfaces mesh, SnowParticles, a Player under which footprints fall, a
	/// Shelter trigger that stops the snow, a Car that drives like the race cars and leaves prints
	/// too, and the Ground.
	/// </summary>
	static void Snow()
	{
		GameObject control = Make("SnowGlobalControl");
		SnowGlobalControl snow = Add<SnowGlobalControl>(control);
		snow.snowFall = true;
		snow.transitionSpeed = 2000;
		GameObject surface = Make("SnowSurface", tag: "SnowSurfaces");
		Add<Renderer>(surface).material.color = new Color(1, 1, 1, 0.2f);
		// Two triangles form a 2×2 square around the origin. The fifth vertex, at the Car's
		// position, belongs to no triangle, but `where SnowSurface` still prints its height.
		Add<MeshFilter>(surface).mesh = new Mesh
		{
			vertices = new[] { new Vector3(-1, 0, -1), new Vector3(1, 0, -1), new Vector3(-1, 0, 1), new Vector3(1, 0, 1), new Vector3(20, 0, 20) },
			triangles = new[] { 0, 2, 1, 1, 2, 3 }
		};
		SnowDeform deform = Add<SnowDeform>(surface);
		deform.riseScale = 1;
		deform.maximumHeight = 0.95f;
		deform.plowDistance = 3;
		deform.plowPower = 50;
		deform.plowingEnabled = true;
		deform.plowParticles = Prefab("PlowParticles");
		Add<ParticleEmitter>(Make("SnowParticles", tag: "SnowParticles"));
		Box(Make("Ground", new Vector3(0, -0.5f, 0), tag: "Ground"), new Vector3(100, 1, 100));

		GameObject player = Make("Player", new Vector3(0, 1, 0), tag: "Player");
		// FixedStep derives this controller's velocity from how far it moved since the last step.
		// A `move` of 0.1 m before one step gives 0.1 / 0.02 = 5 m/s.
		Add<CharacterController>(player).size = new Vector3(1, 2, 1);
		Add<AudioSource>(player);
		SnowFootprints steps = Add<SnowFootprints>(player);
		GameObject car = Make("Car", new Vector3(20, 0.5f, 20));
		Box(car, new Vector3(2, 1.5f, 4));
		Drivable(car);
		Add<AudioSource>(car);
		t tracks = Add<t>(car);
		foreach (object prints in new object[] { steps, tracks })
		{
			// The two print components are unrelated types, so the shared settings are set through
			// dynamic. A field missing from either type would throw at run time.
			dynamic p = prints;
			p.footPrintsEnabled = true;
			p.footprintR = Prefab("FootprintR");
			p.footprintL = Prefab("FootprintL");
			p.footDelay = 0.1f;
			p.decayRate = 1;
			p.minSpeed = 0.5f;
			p.groundDistance = 3;
			// The footSounds array is set here because Add fills only single placeholder fields,
			// not arrays.
			p.footSounds = new[] { new AudioClip { name = "footSound" } };
		}
		GameObject shelter = Make("Shelter", new Vector3(-10, 1, 0));
		Box(shelter, new Vector3(4, 3, 4), true);
		// The shelter trigger gets the control object, not the SnowGlobalControl component.
		Add<ParticleTrigger>(shelter).snowControl = control;
	}
}
