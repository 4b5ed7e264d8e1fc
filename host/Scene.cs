// The engine's scene and prefabs for this game: the objects, children, components and field values
// that the scripts look up, and that the stand-in's physics needs. The art is blank placeholder sprites.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Camera and EndGame are kept for Program, which reads the end screen and calls the camera's
/// StatToPlay.
/// </summary>
public static class Scene {
	public static GameObject Camera, EndGame;

	/// <summary>Empties the scene, registers the prefabs and art, and builds the start page, the camera and the end screen.</summary>
	public static void Build() {
		// Clearing first lets Build run again on an empty scene.
		Engine.Clear();
		// Ten digit sprites, named 0 to 9.
		Resources.Add("Pic/Number_Red", Enumerable.Range(0, 10).Select(i => new Sprite { name = i.ToString() }).ToArray());
		Resources.Add("Pic/Bullet", new Sprite { name = "Bullet_A" }, new Sprite { name = "Bullet_B" }, new Sprite { name = "Bullet_C" });
		Resources.Add("Prefab/TankPlayer", () => Tank("TankPlayer", "Player", 6));
		for (int i = 1; i <= 4; i++) {
			// Copying i into n gives each builder its own number: bot force is 6, 6.5, 7 and 7.5
			// for bots 1 to 4, and MissionN gets map N-1.
			int n = i;
			Resources.Add("Prefab/Tank_Bot" + n, () => Tank("Tank_Bot" + n, "Bot", 5.5f + 0.5f * n));
			Resources.Add("Prefab/Mission" + n, () => Mission(n - 1));
		}
		Resources.Add("Prefab/Bullet", () => Shell("Bullet"));
		Resources.Add("Prefab/BulletScan", () => Shell("BulletScan"));
		Resources.Add("Prefab/Explosion", () => { GameObject g = Make("Explosion", null); g.AddComponent<ExplodeRemove>(); return g; });
		Resources.Add("Prefab/Rocket_Smoke", () => Make("Rocket_Smoke", null));
		Resources.Add("Prefab/Damage_Number", () => {
			// Placed at z -1, with a Number child that is the first child Program.Digits reads.
			GameObject g = Make("Damage_Number", null, 0, 0, -1);
			g.AddComponent<Animation>().clip = new AnimationClip();
			Make("Number", g.transform);
			return g;
		});
		Make("StartPage", null);
		EndGame = Make("EndGame", null);
		// Built inactive, so End, added last, gets no Awake until the end screen is shown.
		EndGame.SetActive(false);
		// FadeBG/Image holds Button_Next and Text, the paths Program looks up.
		Transform panel = Make("Image", Make("FadeBG", EndGame.transform).transform).transform;
		Make("Button_Next", panel);
		Make("Text", panel).AddComponent<Text>();
		Camera = Make("Main Camera", null, 0, 0, -10);
		MoveCamera camera = Camera.AddComponent<MoveCamera>();
		camera.Left = -2;
		camera.Right = 24;
		camera.bottom = 0;
		camera.Top = 8;
		camera.EndGame = EndGame;
		EndGame.AddComponent<End>();
	}

	/// <summary>
	/// The parent is set before the local position, so x, y and z are relative to the parent.
	/// </summary>
	static GameObject Make(string name, Transform parent, float x = 0, float y = 0, float z = 0) {
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static void Box(GameObject g, float x, float y, float width, float height, bool trigger) {
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.center = new Vector3(x, y, 0);
		box.size = new Vector3(width, height, 1);
		box.isTrigger = trigger;
	}

	/// <summary>A tank stands on its wheels; the barrel's ShootPoint starts a shell outside its own hit box at 3 to 87 degrees.</summary>
	static GameObject Tank(string name, string layer, float forceBot) {
		GameObject tank = Make(name, null);
		tank.layer = LayerMask.NameToLayer(layer);
		tank.AddComponent<Rigidbody>().mass = 50;
		tank.AddComponent<Animator>();
		// A radius of 0.4 at height 0.4 puts the wheels' bottoms level with the tank's origin.
		Make("Wheel_A", tank.transform, -0.7f, 0.4f).AddComponent<WheelCollider>().radius = 0.4f;
		Make("Wheel_B", tank.transform, 0.7f, 0.4f).AddComponent<WheelCollider>().radius = 0.4f;
		Make("Bar", Make("HP_Bar", tank.transform, 0, 1.9f).transform);
		GameObject hitBox = Make("ColliderB", Make("Collider", tank.transform).transform);
		hitBox.layer = tank.layer;
		// The hit box is a trigger spanning x -1 to 1 and y 0.3 to 1.3 relative to the tank, on
		// the tank's layer.
		Box(hitBox, 0, 0.8f, 2, 1, true);
		GameObject gun = Make("Gun", Make("Degree45", tank.transform, 0, 1.2f).transform);
		Make("ShootPoint", Make("Arrow", gun.transform).transform, 0, 1.2f);
		// The barrel is turned after its children are made, so Arrow and ShootPoint turn with it.
		gun.transform.localEulerAngles = new Vector3(0, 0, 45);
		gun.AddComponent<Gun2>().ForceBot = forceBot;
		tank.AddComponent<Tank_Control>();
		tank.AddComponent<Tank_Manage>();
		if (layer == "Bot") tank.AddComponent<Bot>();
		return tank;
	}

	static GameObject Shell(string name) {
		GameObject shell = Make(name, null);
		shell.AddComponent<Rigidbody>().mass = 1.75f;
		Box(shell, 0, 0, 0.2f, 0.2f, true);
		Make("Sprite", shell.transform).AddComponent<SpriteRenderer>();
		// Only the plain Bullet gets a Tail and a Number_Point.
		if (name == "Bullet") {
			Make("Tail", shell.transform, 0, -0.2f);
			shell.AddComponent<Number_Point>();
		}
		shell.AddComponent<BulletManage>();
		return shell;
	}

	/// <summary>The player on the left, behind it a crate; the bots a little beyond 13, 18 and 23 units to its right; the ground ends a few units past them.</summary>
	static GameObject Mission(int map) {
		GameObject mission = Make("Mission" + (map + 1), null);
		GamePlay play = mission.AddComponent<GamePlay>();
		play.MapNumber = map;
		// Map 2, for example, gives the player 800 HP, bots 300, the boss 600, Bot_Pro 40 and
		// Boss_Pro 60.
		play.PlayerHP = 1000 - 100 * map;
		play.BotHP = 200 + 50 * map;
		play.BossHP = 400 + 100 * map;
		play.Bot_Pro = 20 + 10 * map;
		play.Boss_Pro = 40 + 10 * map;
		Transform born = Make("Born_Point", mission.transform).transform;
		Make("Born_Player", born, 0, 0.5f);
		// Born points sit 0.5 above the ground's top at y 0, the bots' at x 13.5, 18.5 and 23.5.
		for (int i = 0; i < 3; i++) Make("Born_Bot" + (i + 1), born, 13.5f + 5 * i, 0.5f);
		// The ground spans x -6 to 27 with its top at y 0; with no Rigidbody on it or above it, it
		// is static.
		Box(Make("Ground", mission.transform), 10.5f, -0.5f, 33, 1, false);
		GameObject crate = Make("Crate", mission.transform);
		crate.layer = LayerMask.NameToLayer("Boxs");
		// The crate fills x -4 to -3 and y 0 to 1.5; as a solid static box it also counts as
		// ground that wheels can stand on.
		Box(crate, -3.5f, 0.75f, 1, 1.5f, false);
		GameObject canvas = Make("Canvas", mission.transform);
		Transform button = Make("Shoot_Button", canvas.transform).transform;
		Transform bars = Make("ImagePowBG", Make("ImageBar", button).transform).transform;
		// All seven bars start unlit, so the screen shows power 0/7.
		for (int i = 1; i <= 7; i++) Make("Pow" + i, bars).AddComponent<Image>().enabled = false;
		Transform status = Make("Button", button).transform;
		Make("ImageStatuts", status).SetActive(false);
		Make("ImageOff", status);
		// The raycaster starts disabled, so the mission's buttons are off until a script enables
		// it.
		canvas.AddComponent<GraphicRaycaster>().enabled = false;
		canvas.AddComponent<Canvas_PowerPrice>();
		return mission;
	}
}
