/*
 * Creates every object of a playable level in the Host scene and returns a Level whose public
 * fields let the caller reach the car, HUD labels, jumbotron and goal objects. Build empties the
 * Host scene first, so objects from an earlier build are no longer run. The car is built before
 * the level object so the object tagged Player exists when the state machine looks it up. The
 * level object exists before any pad that searches for it by tag. Run only holds keys and advances
 * Host frames; everything the level does happens in the components' own messages during those
 * frames.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds one level in code, as a scene load would: the ground, the car with every part wired, the
/// level object with its state machine, jumbotron and goal script, the goal's checkpoints or pads and
/// an avoid zone off the course. Then runs it frame by frame with the keys it is given.
/// </summary>
public class Level
{
	/// <summary>
	/// Goal names accepted by Build and by Program's command line; the switch in BuildLevelObject
	/// has one case for each entry.
	/// </summary>
	public static readonly string[] Goals = { "SingleCp", "MultiCp", "SingleLZ", "MultiLZ", "MultiMixed", "TargetAltitude" };

	public FcgCar car;
	public GameObject levelObject;
	public LevelStateMachine levelStateMachine;
	public Jumbotron jumbotron;
	/// <summary>
	/// Filled by Label in BuildCar; they start with alpha 0 because their parent is named Hud.
	/// </summary>
	public UILabel altimeter, speedometer, bonus;
	/// <summary>
	/// Every checkpoint and pad that MakeCheckpoint and MakePad create, in creation order,
	/// whichever goal script they belong to.
	/// </summary>
	public List<Checkpoint> checkpoints = new List<Checkpoint>();
	public List<LZ> pads = new List<LZ>();
	public GameObject avoidZone;
	/// <summary>
	/// Invoked after each frame that Run advances; Program uses it to print what changed on screen.
	/// </summary>
	public Action afterFrame;

	public static Level Build(string goal)
	{
		// An unknown name throws before the scene is touched, so an earlier level stays intact.
		if (Array.IndexOf(Goals, goal) < 0) throw new ArgumentException("unknown goal " + goal + ", one of: " + string.Join(", ", Goals));
		Host.NewScene();
		Level level = new Level();

		// A 10-high box centred at y -5 puts the ground's top at y 0 and spans 2000 each way from
		// the origin.
		GameObject ground = Make("Ground", null, new Vector3(0, -5, 0));
		Box(ground, new Vector3(4000, 10, 4000), false);

		level.BuildCar();
		level.BuildLevelObject(goal);
		return level;
	}

	// Holds the keys for that long, in frames of 0.02 s.
	public void Run(float seconds, params KeyCode[] keys)
	{
		Host.Hold(keys);
		// The frame count is seconds over 0.02, rounded, so 1.5 s gives 75 frames. Zero or
		// negative seconds run no frame, yet the keys stay held for the next Run.
		for (int frames = (int)Math.Round(seconds / Time.fixedDeltaTime); frames > 0; frames--)
		{
			Host.Frame();
			if (afterFrame != null) afterFrame();
		}
	}

	void BuildCar()
	{
		// The root is centred at y 0.75 with a 1.5-high box, so the car starts with its underside
		// on the ground's top at y 0. The Player tag is what LZ and the state machine look for.
		GameObject root = Make("FcgCar", null, new Vector3(0, 0.75f, 0), "Player");
		car = root.AddComponent<FcgCar>();
		Rigidbody body = root.AddComponent<Rigidbody>();
		body.mass = 1000;
		body.drag = 1;
		body.angularDrag = 10;
		Box(root, new Vector3(3, 1.5f, 6), false);

		// Crash sensor: past the solid box at the front, never below it.
		GameObject sensor = Make("CrashSensor", root.transform, Vector3.zero);
		// A local centre of 0.3 and a length of 6.6 run the sensor from z -3 to 3.6, 0.6 past the
		// nose. Its height spans y -0.25 to 0.75, against the body's -0.75 to 0.75.
		Box(sensor, new Vector3(2.8f, 1, 6.6f), true).center = new Vector3(0, 0.25f, 0.3f);
		sensor.AddComponent<FcgCarCrashTrigger>().fcgCar = car;
		// Tagged ZoneControl under the Player root, the two things LZ.IsPlayer checks. Its 2-high
		// box centred at -0.25 reaches y -1.25, half a metre below the body, so it enters a pad's
		// trigger while the body is still 0.5 above the pad.
		GameObject zone = Make("ZoneControl", root.transform, Vector3.zero, "ZoneControl");
		Box(zone, new Vector3(3, 2, 6), true).center = new Vector3(0, -0.25f, 0);

		car.fcgCarInput = root.AddComponent<FcgCarInput>();
		car.fcgCarInput.fcgCar = car;

		GameObject engineObject = Make("Engine", root.transform, Vector3.zero);
		FcgCarEngine engine = car.fcgCarEngine = engineObject.AddComponent<FcgCarEngine>();
		engine.fcgCar = car;
		// Placed 0.7 below the root centre, which is 0.05 above the underside of the body box.
		engine.lrra = Make("Lrra", root.transform, new Vector3(0, -0.7f, 0));
		engine.engineAudio = engineObject.AddComponent<FcgCarEngineAudio>();
		// Five engine sources of 1.5 s each, added in this order: the first three loop and the
		// last two do not.
		foreach (bool loop in new[] { true, true, true, false, false }) Sound(engineObject, 1.5f, loop);

		GameObject roll = Make("BodyRoll", root.transform, Vector3.zero);
		car.fcgCarBodyRoll = roll.AddComponent<FcgCarBodyRoll>();
		car.fcgCarBodyRoll.fcgCar = car;
		GameObject bodyObject = Make("Body", roll.transform, Vector3.zero);
		List<Vector3> verts = new List<Vector3>();
		// A 3 by 2 by 5 grid of 30 points spanning the body box's corners and midpoints; only
		// vertices are given, no triangles.
		foreach (float x in new[] { -1.5f, 0, 1.5f }) foreach (float y in new[] { -0.75f, 0.75f }) foreach (float z in new[] { -3f, -1.5f, 0, 1.5f, 3f }) verts.Add(new Vector3(x, y, z));
		bodyObject.AddComponent<MeshFilter>().mesh.vertices = verts.ToArray();
		bodyObject.AddComponent<MeshRenderer>();
		car.fcgCarBody = bodyObject.AddComponent<FcgCarBody>();
		car.fcgCarBody.fcgCar = car;

		// One material shared by both exhaust flames.
		Material flames = new Material(Shader.Find("Particles/Additive"));
		car.fcgCarExhausts = new FcgCarExhaust[2];
		for (int i = 0; i < 2; i++)
		{
			// Index 0 is the left exhaust at x -1 and index 1 the right one at x 1, both at the
			// rear face z -3. They sit under BodyRoll so they follow the body's roll.
			GameObject exhaust = Make(i == 0 ? "ExhaustL" : "ExhaustR", roll.transform, new Vector3(i == 0 ? -1 : 1, 0, -3));
			FcgCarExhaust e = car.fcgCarExhausts[i] = exhaust.AddComponent<FcgCarExhaust>();
			e.haloL = Halo("HaloL", exhaust.transform);
			e.haloR = Halo("HaloR", exhaust.transform);
			GameObject flame = Make("Flame", exhaust.transform, new Vector3(0, 0, -0.5f));
			flame.AddComponent<MeshRenderer>().sharedMaterial = flames;
			flame.AddComponent<AnimateTiledTexture>();
			e.exhaustEffect = flame.AddComponent<FlyingCarGame.ExhaustEffect>();
		}

		GameObject tail = Make("TailLight", roll.transform, new Vector3(0, 0.5f, -3));
		car.fcgCarTailLight = tail.AddComponent<FcgCarTailLight>();
		car.fcgCarTailLight.tailLight = Halo("Glow", tail.transform);

		GameObject brake = Make("AirBrake", roll.transform, new Vector3(0, 0.75f, -2));
		FcgCarAirBrake airBrake = car.fcgCarAirBrake = brake.AddComponent<FcgCarAirBrake>();
		airBrake.fcgCar = car;
		// Each flap is an Animation holding one 0.5 s clip registered under the flap's own name.
		airBrake.airBrakeD = Flap("FlapD", brake.transform);
		airBrake.airBrakeC = Flap("FlapC", brake.transform);
		airBrake.airBrakeL = Flap("FlapL", brake.transform);
		airBrake.airBrakeR = Flap("FlapR", brake.transform);
		airBrake.haloL = Halo("HaloL", brake.transform);
		airBrake.haloR = Halo("HaloR", brake.transform);

		GameObject pivot = Make("CameraPivot", root.transform, Vector3.zero);
		pivot.AddComponent<FcgCarCameraPivot>().fcgCar = car;
		GameObject mount = Make("CameraMount", pivot.transform, new Vector3(0, 3, -12));
		// The camera sits at the scene root, not under the car. myParent gives it the mount 3 up
		// and 12 behind the pivot, and the default watch target is 10 ahead and 1 up.
		GameObject cameraObject = Make("Camera", null, Vector3.zero);
		FcgCarCamera camera = car.fcgCarCamera = cameraObject.AddComponent<FcgCarCamera>();
		camera.fcgCar = car;
		camera.myParent = mount;
		camera.defaultWatchTarget = Make("WatchTarget", root.transform, new Vector3(0, 1, 10)).transform;
		cameraObject.AddComponent<WireframeCamera>();
		cameraObject.AddComponent<Skybox>();

		car.fcgVanityCamera = Make("VanityCamera", null, new Vector3(20, 5, 20)).AddComponent<FcgVanityCamera>();

		GameObject compass = Make("Compass", root.transform, new Vector3(0, 2, 4));
		car.fcgCarCompass = compass.AddComponent<FcgCarCompass>();
		car.fcgCarCompass.compassArrow = Make("Arrow", compass.transform, Vector3.zero).AddComponent<MeshRenderer>();

		GameObject hud = Make("Hud", null, Vector3.zero);
		FcgCarHud fcgCarHud = car.fcgCarHud = hud.AddComponent<FcgCarHud>();
		fcgCarHud.fcgCar = car;
		// Label returns the label's object, so each HUD script is added beside the UILabel it
		// reads with GetComponent in Start.
		fcgCarHud.fcgCarLrra = Label("Altimeter", hud.transform, out altimeter).AddComponent<FcgCarLrra>();
		fcgCarHud.fcgCarLrra.fcgCar = car;
		fcgCarHud.fcgCarSpeedo = Label("Speedometer", hud.transform, out speedometer).AddComponent<FcgCarSpeedo>();
		fcgCarHud.fcgCarSpeedo.fcgCar = car;
		fcgCarHud.fcgCarBonus = Label("Bonus", hud.transform, out bonus).AddComponent<FcgCarBonus>();
	}

	void BuildLevelObject(string goal)
	{
		// The LevelObject tag is how LZ finds this object in Awake, which is why it is made before
		// any pad.
		levelObject = Make("Level", null, Vector3.zero, "LevelObject");
		levelStateMachine = levelObject.AddComponent<LevelStateMachine>();
		GameObject board = Make("Jumbotron", levelObject.transform, Vector3.zero);
		jumbotron = levelStateMachine.jumbotron = board.AddComponent<Jumbotron>();
		// Jumbotron labels get alpha 1 because their parent is named Jumbotron, not Hud.
		Label("Goal", board.transform, out jumbotron.goalLabel);
		Label("Message", board.transform, out jumbotron.messageLabel);
		Label("Fanfare", board.transform, out jumbotron.fanfareLabel);
		jumbotron.tutorial = Make("Tutorial", board.transform, Vector3.zero);
		UILabel timerLabel;
		// The timer's UILabel is not kept here; Timer fetches it from its own object in Start.
		jumbotron.timer = Label("Timer", board.transform, out timerLabel).AddComponent<Timer>();

		switch (goal)
		{
			case "SingleCp":
				// Checkpoints sit 45 up along the z axis; MultiCp's three are spaced 230 apart, at
				// z 170, 400 and 630.
				levelObject.AddComponent<SingleCp>().checkpoint = MakeCheckpoint(new Vector3(0, 45, 170));
				break;
			case "MultiCp":
				levelObject.AddComponent<MultiCp>().checkpoints = new[] {
					MakeCheckpoint(new Vector3(0, 45, 170)), MakeCheckpoint(new Vector3(0, 45, 400)), MakeCheckpoint(new Vector3(0, 45, 630)) };
				break;
			case "SingleLZ":
				SingleLZ single = levelObject.AddComponent<SingleLZ>();
				// One pad at z 62, with a 30 s time goal and a perfect landing required.
				single.lz = MakePad(new Vector3(0, 0, 62));
				single.timeGoal = 30;
				single.requirePerfectLanding = true;
				break;
			case "MultiLZ":
				// MultiLZ gets no references here; its two pads exist only in the scene, tagged
				// LZ, and in pads.
				MakePad(new Vector3(0, 0, 62));
				MakePad(new Vector3(0, 0, 127));
				levelObject.AddComponent<MultiLZ>();
				break;
			case "MultiMixed":
				// Mixed goals are given as GameObjects in order: a checkpoint, then a pad.
				levelObject.AddComponent<MultiMixed>().goals = new[] {
					MakeCheckpoint(new Vector3(0, 45, 170)).gameObject, MakePad(new Vector3(0, 0, 400)).gameObject };
				break;
			case "TargetAltitude":
				// No goal objects are created for this goal.
				levelObject.AddComponent<TargetAltitude>();
				break;
		}
		// Added after the goal script, for every goal.
		levelObject.AddComponent<LockInput>();

		// A 100-wide trigger cube centred 300 to the side spans x 250 to 350, clear of the course
		// along x 0; it carries the ZoneControl tag.
		avoidZone = Make("AvoidZone", null, new Vector3(300, 50, 60), "ZoneControl");
		Box(avoidZone, new Vector3(100, 100, 100), true);
		avoidZone.AddComponent<AvoidZone>();
	}

	// A ring facing the course, a tenth of its modelled 380 size.
	Checkpoint MakeCheckpoint(Vector3 position)
	{
		GameObject o = Make("Checkpoint", null, position, "Checkpoint");
		// Scale 0.1 makes the 380 by 380 by 20 box 38 by 38 by 2 in the world, thin along z, the
		// course's direction.
		o.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		Box(o, new Vector3(380, 380, 20), true);
		o.AddComponent<MeshRenderer>();
		Checkpoint cp = o.AddComponent<Checkpoint>();
		cp.untriggeredColor = Color.green;
		cp.triggeredColor = Color.gray;
		cp.heightGuideColorOk = Color.green;
		cp.heightGuideColorBad = Color.red;
		cp.heightGuide = Make("HeightGuide", o.transform, Vector3.zero);
		cp.heightGuide.AddComponent<MeshRenderer>();
		// A 1 s one-shot sound on a child of the ring.
		Sound(Make("Sound", o.transform, Vector3.zero), 1, false);
		checkpoints.Add(cp);
		return cp;
	}

	// A platform tagged "LZ" with the landing zone's trigger on it and a beacon beside it.
	LZ MakePad(Vector3 position)
	{
		GameObject platform = Make("Pad", null, position, "LZ");
		// The 1-high collider centred at 0.5 puts the pad's top 1 above its position.
		Box(platform, new Vector3(12, 1, 12), false).center = new Vector3(0, 0.5f, 0);
		// The trigger runs from 1 to 4 above the pad position, on the platform's top. A car
		// resting there has its root at 1.75 and its zone box from 0.5 to 2.5, so the two overlap.
		GameObject zone = Make("LandingZone", platform.transform, new Vector3(0, 2.5f, 0), "ZoneControl");
		Box(zone, new Vector3(12, 3, 12), true);
		zone.AddComponent<MeshRenderer>();
		LZ lz = zone.AddComponent<LZ>();
		lz.untriggeredColor = Color.green;
		lz.triggeredColor = Color.gray;
		// The beacon sits at the platform's corner, 6 out on x and z.
		GameObject beacon = Make("Beacon", platform.transform, new Vector3(6, 1, 6));
		beacon.AddComponent<BeaconLight>().myLightC = Halo("BeaconLight", beacon.transform);
		pads.Add(lz);
		return lz;
	}

	/// <summary>
	/// Parent is set before position, so localPosition is relative to the parent, or to the world
	/// when parent is null. The tag defaults to Untagged.
	/// </summary>
	static GameObject Make(string name, Transform parent, Vector3 localPosition, string tag = "Untagged")
	{
		GameObject o = new GameObject(name);
		o.tag = tag;
		o.transform.parent = parent;
		o.transform.localPosition = localPosition;
		return o;
	}

	/// <summary>
	/// Returns the collider so callers can move its centre.
	/// </summary>
	static BoxCollider Box(GameObject o, Vector3 size, bool trigger)
	{
		BoxCollider box = o.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// A child holding a Light; callers switch the whole object on or off, as the tail light does.
	/// </summary>
	static GameObject Halo(string name, Transform parent)
	{
		GameObject o = Make(name, parent, Vector3.zero);
		o.AddComponent<Light>();
		return o;
	}

	static Animation Flap(string name, Transform parent)
	{
		Animation a = Make(name, parent, Vector3.zero).AddComponent<Animation>();
		a.AddClip(new AnimationClip { length = 0.5f }, name);
		return a;
	}

	static void Sound(GameObject o, float seconds, bool loop)
	{
		AudioSource source = o.AddComponent<AudioSource>();
		// A mono clip at 44100 Hz named after its object, so 1.5 s holds 66150 samples.
		source.clip = AudioClip.Create(o.name, (int)(seconds * 44100), 1, 44100, false, false);
		source.loop = loop;
	}

	// HUD and jumbotron labels start hidden: the level shows the HUD when it starts.
	static GameObject Label(string name, Transform parent, out UILabel label)
	{
		GameObject o = Make(name, parent, Vector3.zero);
		label = o.AddComponent<UILabel>();
		// Only a direct parent named exactly Hud gives alpha 0; every other label is opaque white.
		label.color = new Color(1, 1, 1, parent.name == "Hud" ? 0 : 1);
		return o;
	}
}
