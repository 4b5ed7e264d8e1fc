// A test for each thing the game does, through the scripts as host/ joins them, then the rules those rest on.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives a built scene only through Program.Command strings ("start", "wait N",
/// "right/left/up/down/fire N", "rate", "replay", "next") and single Engine.Frame steps. Each test
/// then reads game objects it finds by name or path. Begin, Press and the finders are shared by
/// every test. Saved map, scene and console are global state, so tests run one at a time and a test
/// must restore anything it redirects. Begin's four-second wait is the time the first test shows
/// the camera pan needs before the buttons come on.
/// </summary>
public class GameTests {
	static GamePlay Begin(int map = 0) {
		PlayerPrefs.SetInt("CurrentMap", map);
		Scene.Build();
		Program.Command("start");
		Program.Command("wait 4");
		return GameObject.Find("Mission").GetComponent<GamePlay>();
	}

	/// <summary>
	/// Any non-null result from Program.Command fails the test. Begin calls Command directly and
	/// ignores that result.
	/// </summary>
	static void Press(string command) { Assert.Null(Program.Command(command)); }

	static Transform Canvas(GamePlay play) { return play.transform.FindChild("Canvas"); }

	/// <summary>
	/// Both checks must hold. The shoot button's ImageStatuts child is off while a shot is in
	/// flight, even when Program.ButtonsOn alone might pass.
	/// </summary>
	static bool ButtonsOn(GamePlay play) {
		return Program.ButtonsOn(Canvas(play)) && Canvas(play).FindChild("Shoot_Button/Button/ImageStatuts").gameObject.activeSelf;
	}

	static Gun2 Gun(GameObject tank) { return tank.transform.FindChild("Degree45/Gun").GetComponent<Gun2>(); }

	static BulletManage[] Shells(string name) { return UnityEngine.Object.FindObjectsOfType<BulletManage>().Where(b => b.name == name).ToArray(); }

	/// <summary>
	/// Iterates a copy, since a killed tank leaves the live list, which is how play.Bots ends
	/// empty. 100000 damage is far above any tested HP.
	/// </summary>
	static void KillAll(System.Collections.Generic.List<GameObject> tanks) {
		foreach (GameObject t in tanks.ToList()) t.GetComponent<Tank_Manage>().GetDamage(100000);
	}

	/// <summary>The player's shell takes the last bot, as in play: the others are taken first, and the last is left 1 HP.</summary>
	static void ShootTheLastBot(GamePlay play) {
		// Leaves bot 0 at 1 HP so any damage kills it. The drive, aim and fire steps repeat the
		// shot that hits a bot in the damage test.
		KillAll(play.Bots.Skip(1).ToList());
		play.Bots[0].GetComponent<Tank_Manage>().CurrentHP = 1;
		Press("right 1");
		Press("up 0.8");
		Press("fire 0.1");
		// Stops early once the last bot is removed. The 200-frame cap keeps a miss from hanging
		// the test.
		for (int i = 0; i < 200 && play.Bots.Count > 0; i++) Engine.Frame();
		Assert.Empty(play.Bots);
	}

	[Fact]
	public void StartBuildsTheSavedMissionAndPansToThePlayer() {
		PlayerPrefs.SetInt("CurrentMap", 0);
		Scene.Build();
		Press("start");
		GamePlay play = GameObject.Find("Mission").GetComponent<GamePlay>();
		Assert.Equal(0, play.MapNumber);
		Assert.Null(GameObject.Find("StartPage"));
		Assert.Equal("TankPlayer", play.Player.Single().name);
		Assert.Equal(new[] { "Tank_Bot1", "Tank_Bot1", "Tank_Bot1" }, play.Bots.Select(b => b.name));
		// The last argument is decimal places. The camera starts over BornPoint[2] and only
		// reaches the player after the four-second wait.
		Assert.Equal(play.BornPoint[2].x, Scene.Camera.transform.position.x, 2);
		Assert.False(ButtonsOn(play));
		Press("wait 4");
		Assert.Equal(play.Player[0].transform.position.x, Scene.Camera.transform.position.x, 0);
		Assert.True(ButtonsOn(play));
	}

	[Fact]
	public void DriveMovesAndTurnsThePlayer() {
		GamePlay play = Begin();
		Transform tank = play.Player[0].transform;
		Press("right 0.1");
		Assert.True(tank.rigidbody.velocity.x > 0.6f);
		float x = tank.position.x;
		Press("right 1");
		Assert.True(tank.position.x > x + 0.5f);
		// Facing right sets yaw to 180 and facing left sets it to 0, so the same gun angle fires
		// either way.
		Assert.Equal(180, tank.eulerAngles.y, 2);
		x = tank.position.x;
		Press("left 1");
		Assert.True(tank.position.x < x - 0.3f);
		Assert.Equal(0, tank.eulerAngles.y, 2);
		Assert.False(tank.GetComponent<Tank_Control>().TurnRight);
	}

	[Fact]
	public void AimStopsAtThreeAndEightySevenDegrees() {
		GamePlay play = Begin();
		Gun2 gun = Gun(play.Player[0]);
		Press("up 3");
		Assert.Equal(3, gun.transform.localEulerAngles.z, 2);
		Assert.Equal(0.066f, gun.Vx, 3);
		Press("down 4");
		Assert.Equal(87, gun.transform.localEulerAngles.z, 2);
		Assert.Equal(1, gun.Vx, 3);
		Assert.Equal(2 - 87 * 0.022f, gun.Vy, 3);
		Press("right 0.1");
		Press("wait 0.1");
		Assert.Equal(-1, gun.Vx, 3);
	}

	[Fact]
	public void FireShootsWithTheForceOfTheLitBars() {
		GamePlay play = Begin();
		Press("fire 0.3");
		int lit = Program.LitBars(Canvas(play));
		Assert.InRange(lit, 3, 5);
		// Force is 5.5 plus 0.285 per lit bar, e.g. 4 bars give 6.64. Holding fire 0.3 s lights 3
		// to 5 bars.
		Assert.Equal(5.5f + lit * 0.285f, Gun(play.Player[0]).Force, 4);
		Assert.Single(Shells("Bullet"));
		Assert.False(ButtonsOn(play));
		Assert.True(Canvas(play).FindChild("Shoot_Button/Button/ImageOff").gameObject.activeSelf);
	}

	[Fact]
	public void AShellOnABotDamagesItShowsTheNumberAndPassesTheTurn() {
		GamePlay play = Begin();
		GameObject bot = play.Bots[0];
		Press("right 1");
		Press("up 0.8");
		Press("fire 0.1");
		int frames = 0;
		while (UnityEngine.Object.FindObjectsOfType<ExplodeRemove>().Length == 0 && frames++ < 300) Engine.Frame();
		int damage = int.Parse(Program.Digits(UnityEngine.Object.FindObjectsOfType<Animation>().Single()));
		Assert.InRange(damage, 100, 249);
		// HP never goes below 0, so a hit larger than BotHP leaves exactly 0.
		Assert.Equal(Math.Max(0, play.BotHP - damage), bot.GetComponent<Tank_Manage>().CurrentHP);
		Assert.Equal(0, Program.LitBars(Canvas(play)));
		// The explosion is gone within 1.1 s, and the player is back in turn 2.5 s after the hit.
		Press("wait 1.1");
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<ExplodeRemove>());
		Press("wait 1.4");
		Assert.True(play.IsPlayer);
	}

	[Fact]
	public void AShellOffTheMapPassesTheTurn() {
		GamePlay play = Begin();
		Press("fire 0.1");
		Press("wait 3");
		// A shell leaving the map is removed with no explosion, and the turn still moves on within
		// 4.5 s.
		Assert.Empty(Shells("Bullet"));
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<ExplodeRemove>());
		Press("wait 1.5");
		Assert.True(play.IsPlayer);
	}

	[Fact]
	public void ABotDrivesScansAndFires() {
		GamePlay play = Begin();
		Press("fire 0.1");
		Press("wait 5");
		GameObject bot = play.Bots[play.PlayNumber];
		// After the player's shot and 5 s, turn index 1 is active and that bot starts farther than
		// PlayerDis from the player.
		Assert.Equal(1, play.PlayNumber);
		Assert.True(Vector3.Distance(bot.transform.position, play.Player[0].transform.position) > bot.GetComponent<Bot>().PlayerDis);
		int frames = 0;
		while (Shells("Bullet").Length == 0 && frames++ < 1000) Engine.Frame();
		// The bot closes to PlayerDis before firing; 0.5 allows for the last frame's travel.
		// Target2[0] shows its scan found the player.
		Assert.True(Vector3.Distance(bot.transform.position, play.Player[0].transform.position) <= bot.GetComponent<Bot>().PlayerDis + 0.5f);
		Assert.NotNull(Gun(bot).Target2[0]);
		Assert.Single(Shells("Bullet"));
	}

	[Fact]
	public void TheBossComesWhenTheBotsAreGone() {
		GamePlay play = Begin();
		ShootTheLastBot(play);
		// Camera reaches BornPoint[1] at 1.8 s. The boss, scaled 1.5 with BossHP and Boss_Pro,
		// appears there by 2.1 s.
		Press("wait 1.8");
		Assert.Equal(play.BornPoint[1].x, Scene.Camera.transform.position.x, 0);
		Press("wait 0.3");
		GameObject boss = play.Bots.Single();
		Assert.Equal("Tank_Bot4", boss.name);
		Assert.Equal(1.5f, boss.transform.localScale.x);
		Assert.Equal(play.BornPoint[1].x, boss.transform.position.x, 2);
		Assert.Equal(play.BossHP, boss.GetComponent<Tank_Manage>().CurrentHP);
		Assert.Equal(play.Boss_Pro, boss.GetComponent<Bot>().Percent);
	}

	[Theory]
	[InlineData(0, false, "Mission Complete", true, 1)]
	[InlineData(3, false, "Game Over", false, 3)]
	[InlineData(0, true, "Mission Failed", false, 0)]
	public void TheMissionEnds(int map, bool playerLost, string text, bool next, int saved) {
		GamePlay play = Begin(map);
		if (playerLost) KillAll(play.Player);
		else {
			ShootTheLastBot(play);
			// After the last bot falls, the boss spawns within this wait. Killing all bots then
			// removes the boss too.
			Press("wait 2");
			KillAll(play.Bots);
		}
		Press("wait 1.5");
		Assert.True(Scene.EndGame.activeSelf);
		Assert.Equal(text, Scene.EndGame.transform.FindChild("FadeBG/Image/Text").GetComponent<Text>().text);
		Assert.Equal(next, Scene.EndGame.transform.FindChild("FadeBG/Image/Button_Next").gameObject.activeSelf);
		Assert.Equal(saved, PlayerPrefs.GetInt("CurrentMap"));
		Assert.False(Canvas(play).gameObject.activeSelf);
	}

	[Fact]
	public void TheEndScreenReplaysGoesNextAndRates() {
		GamePlay play = Begin();
		ShootTheLastBot(play);
		Press("wait 2");
		KillAll(play.Bots);
		Press("wait 1.5");
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		// "rate" writes its store link to the console. The finally restores output so later tests
		// print normally.
		Console.SetOut(output);
		try { Press("rate"); } finally { Console.SetOut(console); }
		Assert.Contains("market://details?id=", output.ToString());
		Press("replay");
		Assert.False(Scene.EndGame.activeSelf);
		Press("wait 0.1");
		Assert.Equal(0, GameObject.Find("Mission").GetComponent<GamePlay>().MapNumber);
		// Replay hid the end screen, so it is shown again. "next" loads whatever map is saved,
		// here 1.
		PlayerPrefs.SetInt("CurrentMap", 1);
		Scene.EndGame.SetActive(true);
		Press("next");
		Press("wait 0.1");
		GamePlay nextPlay = GameObject.Find("Mission").GetComponent<GamePlay>();
		Assert.Equal(1, nextPlay.MapNumber);
		Press("wait 4");
		// Map 1 spawns Tank_Bot2 rather than Tank_Bot1.
		Assert.Equal("Tank_Bot2", nextPlay.Bots[0].name);
		Assert.True(ButtonsOn(nextPlay));
	}

	[Fact]
	public void TheCameraFollowsAShellInsideItsRoom() {
		GamePlay play = Begin();
		MoveCamera camera = Scene.Camera.GetComponent<MoveCamera>();
		Press("right 1");
		Press("fire 0.55");
		float start = camera.transform.position.x;
		for (int i = 0; i < 300 && Shells("Bullet").Length > 0; i++) Engine.Frame();
		Assert.True(camera.transform.position.x > start + 10);
		// Placed far outside, the camera snaps to Right/Top or Left/bottom in one frame.
		foreach (float far in new[] { 100f, -100f }) {
			camera.transform.position = new Vector3(far, far, -10);
			Engine.Frame();
			Assert.Equal((far > 0 ? camera.Right : camera.Left, far > 0 ? camera.Top : camera.bottom), (camera.transform.position.x, camera.transform.position.y));
		}
		// Twelve gizmo lines in three colours outline the room, one starting at Left-8, Top+5.
		Assert.Equal(12, Gizmos.Lines.Count);
		Assert.Equal(new[] { Color.red, Color.green, Color.yellow }, Gizmos.Lines.Select(l => l.color).Distinct());
		Assert.Contains(Gizmos.Lines, l => l.from.x == camera.Left - 8 && l.from.y == camera.Top + 5);
	}

	[Fact]
	public void DamageNumbersKeepTheirZeros() {
		Scene.Build();
		GameObject bullet = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/Bullet"), new Vector3(0, 0, 0), Quaternion.identity);
		Engine.Frame();
		// 305 has an inner zero and 200 trailing zeros. Each must survive the sprite-digit
		// conversion.
		foreach (int damage in new[] { 305, 200 }) {
			bullet.GetComponent<Number_Point>().Create_Sprite_Number(damage);
			Assert.Equal(damage.ToString(), Program.Digits(UnityEngine.Object.FindObjectsOfType<Animation>().Last()));
		}
	}

	[Fact]
	public void AnAimedBotShotUsesTheScanOrMissesByOneOrMore() {
		GamePlay play = Begin();
		Gun2 gun = Gun(play.Bots[0]);
		gun.Force2[0] = 7;
		gun.Vx2[0] = 0.5f;
		gun.Vy2[0] = 1;
		gun.Degree2[0] = 23;
		// At 100 the scanned force, velocity and angle are used as-is. At 0 the force misses by
		// 1.0 or 1.2 either way.
		gun.AI_DegreeSet(100);
		Assert.Equal((7f, 0.5f, 1f), (gun.Force, gun.Vx, gun.Vy));
		Assert.Equal(23, gun.transform.localEulerAngles.z, 2);
		gun.AI_DegreeSet(0);
		Assert.Contains(Math.Round(Math.Abs(gun.Force - 7), 2), new[] { 1.0, 1.2 });
	}

	[Fact]
	public void NoTargetPassesTheTurnOnlyWhenNoScanReported() {
		GamePlay play = Begin();
		Gun2 gun = Gun(play.Bots[0]);
		// With ColliderB off, the bot's scan finds no target on the player. A GetInfoBullet report
		// then keeps the turn with the bot, while a later scan with none reported passes it back.
		play.Player[0].transform.FindChild("Collider/ColliderB").gameObject.SetActive(false);
		gun.TargetScan();
		gun.GetInfoBullet(play.Player[0], 45, 6, 1, 1);
		Press("wait 7");
		Assert.False(play.IsPlayer);
		gun.TargetScan();
		Press("wait 7");
		Assert.True(play.IsPlayer);
	}

	[Fact]
	public void ACrateStopsTheTankAndATiltedBodyRightsItself() {
		GamePlay play = Begin();
		Transform tank = play.Player[0].transform;
		Press("left 5");
		// The crate stops the tank near x = -2 however long left is held.
		Assert.InRange(tank.position.x, -2.1f, -1.9f);
		Press("wait 1");
		tank.localEulerAngles = new Vector3(0, 0, 30);
		Engine.Frame();
		// Each frame moves the tilt 2 degrees back toward level, from either side: 30 becomes 28
		// and 320 becomes 322.
		Assert.Equal(28, tank.localEulerAngles.z, 1);
		tank.localEulerAngles = new Vector3(0, 0, 320);
		Engine.Frame();
		Assert.Equal(322, tank.localEulerAngles.z, 1);
	}
}
