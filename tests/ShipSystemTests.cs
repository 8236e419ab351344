// The ships' own systems in a race in the example's track scene: items and weapons,
// health, effects and the HUD, each as a player meets them; then the rules they rest on.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Run;
using Object = UnityEngine.Object;

public class ShipSystemTests : LoggedTest
{
	// A race of the player alone, at Go; the player's ship.
	static ShiftShipControl3 Started(int players = 1)
	{
		Race(players, computers: 0);
		Go();
		return Player();
	}

	// A button pressed for a frame, then let go.
	static void Press(string button) => Commands("hold " + button, "wait 0.02", "release " + button, "wait 0.02");

	// The ship holds this item, and the player uses it.
	static void Use(Component ship, string item)
	{
		ship.GetComponent<Inventory>().items = new UnityScript.Lang.Array((object)item);
		Press("item1");
	}

	// The rect of a texture in the last frame's drawing.
	static float[] Rect(string texture)
	{
		var m = Regex.Match(Drawn, @"texture \(([-\d.]+), ([-\d.]+), ([-\d.]+), ([-\d.]+)\) \[" + texture + @"\]");
		Assert.True(m.Success, texture + " is not drawn");
		return Enumerable.Range(1, 4).Select(i => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray();
	}

	[Fact]
	public void ItemsAreBoughtOrPickedUpAndEachDoesItsPart()
	{
		var ship = Started();
		var inventory = ship.GetComponent<Inventory>();
		var health = ship.GetComponent<HealthSystem>();

		// The item box on the start straight gives one for nothing; getItem1 buys another for 15.
		Commands("axis Vertical1 -1", "wait 2", "axis Vertical1 0", "hold Brake1", "wait 1.5", "release Brake1");
		Assert.Equal(1, inventory.items.length);
		Assert.Equal(150, health.shipHealth);
		object boxed = inventory.items[0];
		Press("getItem1");
		Assert.Equal(1, inventory.items.length);
		Assert.NotEqual(boxed, inventory.items[0]);
		Assert.Equal(135, health.shipHealth);
		Assert.True(inventory.getItemSound.isPlaying);

		// Missile: five rockets 2 degrees apart, 2 above the track, that blow up on the far wall.
		Use(ship, "missile");
		var rockets = All<Rocket>();
		Assert.Equal(new float[] { -4, -2, 0, 2, 4 }, rockets.Select(r => (float)Math.Round(r.transform.eulerAngles.y - ship.transform.eulerAngles.y)).OrderBy(a => a));
		Commands("wait 0.3");
		Assert.All(rockets, r => Assert.Equal(2, r.transform.position.y, 1));
		Commands("wait 0.7");
		Assert.Empty(All<Rocket>());
		Assert.Equal(5, All<OnExplosion>().Count(e => e.transform.position.x > 180));

		// Mine and smokescreen: each dropped 5 behind on the track; the exhaust smokes too.
		Vector3 behind = ship.transform.position - ship.transform.forward * 5 - Vector3.up * 1.9f;
		Use(ship, "mine");
		Near(behind, All<mine>().Single().transform.position, 0.2f);
		Use(ship, "smokescreen");
		Near(behind, All<smokeBomb>().Single().transform.position, 0.2f);
		var exhaust = ship.transform.Find("Exhaust").particleEmitter;
		Assert.True(exhaust.emit);

		// Shield item: the shield holds for shieldTime, 10 s, as the exhaust smokes for smokeTime.
		Use(ship, "shield");
		var shieldEmitter = ship.transform.Find("ShieldParticleEmmitter").particleEmitter;
		Commands("wait 9.8");
		Assert.True(health.shield && shieldEmitter.emit && exhaust.emit);
		Commands("wait 0.3");
		Assert.False(health.shield || shieldEmitter.emit || exhaust.emit);
		Assert.Equal(2, ship.smoked); // the ship that dropped it is clear of its smoke
		// The smoke bomb clears itself after 15 s, once its last smoke is gone.
		Commands("wait 6.5");
		Assert.Empty(All<smokeBomb>());

		// Heal: healPlayerAmmt, 30.
		Use(ship, "heal");
		Assert.Equal(165, health.shipHealth);

		// Holding Shield1 raises the shield, with its sounds, for 30 health a second.
		Commands("hold Shield1", "wait 1");
		Assert.True(health.shield && shieldEmitter.emit && inventory.deployShieldSound.isPlaying && inventory.holdShieldSound.isPlaying);
		Assert.Equal(135, health.shipHealth, 0);
		Commands("release Shield1", "wait 0.02");
		Assert.False(health.shield || shieldEmitter.emit || inventory.holdShieldSound.isPlaying);
		NoExceptions();
	}

	[Fact]
	public void LowHealthWarnsTheCloudHealsAndAShipAtZeroExplodesAndComesBack()
	{
		var ship = Started();
		var health = ship.GetComponent<HealthSystem>();
		var model = ship.transform.Find("Orient").Find("RacerModel");
		var steam = ship.steamSucker;

		// Under a quarter of 300, LOW HEALTH shows.
		health.selfDamage(80);
		Commands("wait 0.1");
		Assert.Contains(GUI.lastFrame, l => l.EndsWith("LOW HEALTH"));

		// The healing cloud heals 40% (120) a second, with the steam; over a quarter the warning fades.
		ship.transform.position = All<HealingCloud>().Single().transform.position;
		Commands("wait 0.5");
		Assert.InRange(health.shipHealth, 125, 135);
		Assert.True(steam.particleEmitter.emit && steam.GetComponent<AudioSource>().isPlaying);
		Assert.True(Drew("LOW HEALTH alpha"));
		Commands("wait 2");
		Assert.Equal(300, health.shipHealth);
		Assert.False(steam.particleEmitter.emit);
		Assert.False(Drew("LOW HEALTH"));

		// At zero: an explosion that emits for a moment and is gone after 2.5 s; the ship darkens.
		health.selfDamage(300);
		Commands("wait 0.2");
		Assert.True(ship.isDead && health.explosionSound.isPlaying);
		var explosion = All<OnExplosion>().Single();
		Assert.True(explosion.particleEmitter.emit);
		Commands("wait 1");
		Assert.False(explosion.particleEmitter.emit);
		Assert.Equal(new Color(0.1f, 0.1f, 0.1f, 1).ToString(), model.renderer.material.color.ToString());
		Commands("wait 1.5");
		Assert.Empty(All<OnExplosion>());

		// 3 s after it died, it is back at the spawn point with full health.
		Commands("wait 0.6");
		Near(GameObject.FindGameObjectsWithTag("Spawn")[0].transform.position, ship.transform.position, 0.5f);
		Assert.False(ship.isDead);
		Assert.Equal(300, health.shipHealth);
		Assert.Equal(Color.white.ToString(), model.renderer.material.color.ToString());
		NoExceptions();
	}

	[Fact]
	public void TheHudFollowsSpeedHealthAndItemAndTheSoundBarrierBooms()
	{
		// Four players: each HUD in its own quarter, at half size.
		var ship = Started(players: 4);
		var fx = ship.GetComponent<effects>();
		var music = GameObject.Find("Music").GetComponent<AudioSource>();
		Assert.Equal(new float[] { 5, 5, 100, 100 }, Rect("gauge"));
		Assert.True(Drew("texture (517, 389, 100, 100) [needle] turned 90 about (567.0, 439.0)"));
		Assert.True(Drew("texture (110, 5, 75, 15) [health]"));

		// The item held shows; health lost shows red, which follows it down at 20% a second.
		ship.GetComponent<Inventory>().items.Push("mine");
		ship.GetComponent<HealthSystem>().selfDamage(60);
		Commands("wait 0.5");
		Assert.True(Drew("texture (110, 25, 40, 40) [mineItem]"));
		Assert.Equal(45, Rect("health")[2], 1);
		Assert.InRange(Rect("redHealth")[2], 59, 61);
		Commands("wait 1");
		Assert.Equal(45, Rect("redHealth")[2], 1);

		// Speed turns the needle (175 at 180), and raises the engine's pitch and the booster lights.
		// Over the sound barrier, set low here, the boom wave spreads from the view's centre while
		// the music and the engine fade and the wind rises.
		ship.soundBarrierBreak = 40;
		Commands("axis Vertical1 -1");
		float speed = 0;
		for (int i = 0; i < 120 && !Drew("[boomWave]"); i++)
		{
			Commands("wait 0.02");
			speed = ship.rigidbody.velocity.magnitude;
			Assert.Equal(0.5f + speed / 100, fx.shipSounds.pitch, 3);
			Assert.Equal(speed / 1200, fx.boosters[0].intensity, 3);
			float needle = float.Parse(Regex.Match(Drawn, @"\(5, 5, 100, 100\) \[needle\] turned ([\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture);
			Assert.InRange(needle - (90 + speed / 180 * 85), -0.06f, 0.06f);
		}
		Assert.InRange(speed, 40, 42);
		var wave = Rect("boomWave");
		Assert.Equal(new float[] { 256, 192 }, new[] { wave[0] + wave[2] / 2, wave[1] + wave[3] / 2 });
		Commands("wait 1");
		Assert.True(music.volume < 0.4f && fx.shipSounds.volume < 0.7f && fx.wind.volume > 0 && fx.barrierSound.enabled);
		Assert.True(Rect("boomWave")[2] > 512);

		// Below it again, all come back.
		Commands("axis Vertical1 0", "hold Brake1", "wait 4");
		Assert.InRange(music.volume, 0.4f, 0.41f);
		Assert.InRange(fx.shipSounds.volume, 0.7f, 0.71f);
		Assert.True(fx.wind.volume <= 0 && !fx.barrierSound.enabled);

		// Once that player finishes, its HUD is gone; the others' stay.
		var watcher = All<RaceWatcher>()[0];
		for (int lap = 0; lap < 2; lap++)
			for (int c = 0; c < 4; c++) watcher.updateRacerPos(0, c);
		Commands("wait 0.1");
		Assert.False(Drew("texture (5, 5, 100, 100) [gauge]"));
		Assert.True(Drew("texture (517, 389, 100, 100) [gauge]"));
		NoExceptions();
	}

	[Fact]
	public void HealthStaysInBoundsAndTheShieldBlocksDamageButNotCosts()
	{
		var health = Started().GetComponent<HealthSystem>();
		health.healPlayer(500);
		Assert.Equal(300, health.shipHealth);

		// While Shield1 is held, damage does nothing; healing and the costs in health still count:
		// an item bought (15) and the shield's own upkeep (30 a second).
		Commands("hold Shield1", "wait 0.02");
		float held = health.shipHealth;
		health.healPlayer(-100);
		Assert.Equal(held, health.shipHealth);
		Press("getItem1");
		health.healPlayer(10);
		Assert.Equal(held - 15 - 1 + 10, health.shipHealth, 3);

		// Damage and costs never take it under the minimum, and a ship at the minimum is not healed.
		Commands("release Shield1", "wait 0.02");
		health.healPlayer(-1000);
		Assert.Equal(0, health.shipHealth);
		health.selfDamage(10);
		health.healPlayer(100);
		Assert.Equal(0, health.shipHealth);
		NoExceptions();
	}

	[Fact]
	public void AnItemBoughtIsNeverTheOneHeldOneIsKeptAndTheCostNeedsHealthLeft()
	{
		var ship = Started();
		var inventory = ship.GetComponent<Inventory>();
		var health = ship.GetComponent<HealthSystem>();
		string[] possible = { "missile", "mine", "smokescreen" };
		foreach (var held in possible)
		{
			inventory.items = new UnityScript.Lang.Array((object)held);
			var picks = Enumerable.Range(0, 60).Select(_ => (string)inventory.itemSelector()).Distinct().OrderBy(p => p);
			Assert.Equal(possible.Where(p => p != held).OrderBy(p => p), picks);
		}

		// Each buy replaces the item held, for 15, while health stays above the minimum after it.
		inventory.items = new UnityScript.Lang.Array();
		health.shipHealth = 31;
		Press("getItem1");
		Press("getItem1");
		Assert.Equal(1, inventory.items.length);
		Assert.Equal(1, health.shipHealth, 3);
		health.shipHealth = 15;
		object held2 = inventory.items[0];
		Press("getItem1");
		Assert.Equal(15, health.shipHealth);
		Assert.Equal(held2, inventory.items[0]);

		// An item box gives nothing while the one slot is full.
		health.shipHealth = 100;
		ship.transform.position = GameObject.Find("ItemBox").transform.position;
		Commands("wait 0.1");
		Assert.Equal(new[] { held2 }, inventory.items.Cast<object>());
		NoExceptions();
	}

	// Runs frames until the weapon is gone, blown up; the ship's speed just before it struck.
	static float SpeedAtHit(Component ship, Object weapon)
	{
		var explosions = All<OnExplosion>();
		float speed = 0;
		for (int i = 0; i < 120 && weapon; i++)
		{
			speed = ship.rigidbody.velocity.magnitude;
			Commands("wait 0.02");
		}
		Assert.False(weapon, weapon + " is still there");
		Assert.Contains(All<OnExplosion>(), e => !explosions.Contains(e));
		Commands("wait 0.05");
		return speed;
	}

	[Fact]
	public void RocketsAndMinesCostAShip100AndThreeQuartersOfItsSpeedUnlessShielded()
	{
		var ship = Started();
		var health = ship.GetComponent<HealthSystem>();
		var launcher = ship.transform.Find("Launcher").GetComponent<launchpoint>();
		Transform t = ship.transform;
		health.shipHealth = 300;
		Commands("axis Vertical1 -1", "wait 1");

		// A rocket from behind, then a mine on the track ahead.
		Object rocket = Object.Instantiate(launcher.projectile, t.position - t.forward * 30, t.rotation);
		float speed = SpeedAtHit(ship, rocket);
		Assert.Equal(200, health.shipHealth);
		Assert.InRange(ship.rigidbody.velocity.magnitude, speed / 4, speed / 4 + 2.5f);
		Object mine = Object.Instantiate(launcher.mine, t.position + t.forward * 10 - t.up * 1.9f, t.rotation);
		speed = SpeedAtHit(ship, mine);
		Assert.Equal(100, health.shipHealth);
		Assert.InRange(ship.rigidbody.velocity.magnitude, speed / 4, speed / 4 + 2.5f);

		// Shielded, each still blows up, to no effect.
		Use(ship, "shield");
		rocket = Object.Instantiate(launcher.projectile, t.position - t.forward * 30, t.rotation);
		speed = SpeedAtHit(ship, rocket);
		mine = Object.Instantiate(launcher.mine, t.position + t.forward * 10 - t.up * 1.9f, t.rotation);
		Assert.True(SpeedAtHit(ship, mine) > speed);
		Assert.Equal(100, health.shipHealth);

		// A rocket that finds no track under it stays put, and is gone after 3 s.
		rocket = Object.Instantiate(launcher.projectile, new Vector3(0, 2, -200), Quaternion.identity);
		Commands("wait 2.9");
		Assert.True(rocket);
		Commands("wait 0.2");
		Assert.False(rocket);
		NoExceptions();
	}

	[Fact]
	public void TheOuchAndSmokeOverlaysShowThenGrowOrFadeAway()
	{
		var ship = Started();
		var health = ship.GetComponent<HealthSystem>();

		// Low health holds the ouch overlay 240 beyond each edge of the view; back over a quarter
		// it grows 5 a side each frame, and at 1500 out it is gone.
		health.selfDamage(80);
		Commands("wait 0.5");
		Assert.Equal(0, health.getOuch());
		Assert.Equal(new float[] { -240, -240, 1504, 1248 }, Rect("ouchTex"));
		health.healPlayer(20);
		Commands("wait 0.02");
		Assert.Equal(1, health.getOuch());
		Assert.Equal(new float[] { -245, -245, 1514, 1258 }, Rect("ouchTex"));
		Commands("wait 4.1");
		Assert.Equal(-1475, Rect("ouchTex")[0]);
		Commands("wait 0.2");
		Assert.Equal(2, health.getOuch());
		Assert.False(Drew("[ouchTex]"));

		// A smoke bomb ahead: driven through, the smoke covers the view for 4 s (from the time it
		// was entered at, kept to the nearest second), then fades out in a second.
		Object.Instantiate(ship.transform.Find("Launcher").GetComponent<launchpoint>().smokeBomb, ship.transform.position + ship.transform.forward * 15 - Vector3.up * 1.9f, ship.transform.rotation);
		Commands("axis Vertical1 -1");
		for (int i = 0; i < 120 && ship.smoked != 0; i++) Commands("wait 0.02");
		float smoked = Time.timeSinceLevelLoad;
		Commands("axis Vertical1 0");
		Assert.Equal(new float[] { 0, 0, 1024, 768 }, Rect("smokeTex"));
		Assert.DoesNotContain(GUI.lastFrame, l => l.Contains("[smokeTex] alpha"));
		for (int i = 0; i < 300 && ship.smoked == 0; i++) Commands("wait 0.02");
		Assert.InRange(Time.timeSinceLevelLoad - smoked, 3.5f, 4.55f);
		Commands("wait 0.5");
		Assert.True(Drew("[smokeTex] alpha 0."));
		Commands("wait 0.6");
		Assert.Equal(2, ship.smoked);
		Assert.False(Drew("[smokeTex]"));
		NoExceptions();
	}
}
