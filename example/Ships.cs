// The ship prefabs: the player ships the menus offer and the computer ships the Storage names.
// Prefabs are outside the scene, only there to be cloned by Instantiate; a clone's references into
// its own hierarchy point at the clone's parts.
using UnityEngine;

public static class Ships
{
	// A player ship: the hull with the player's controls, items, effects and HUD.
	public static Transform Player(string name)
	{
		var root = Hull(name);
		var ai = root.GetComponent<AIControl>();

		var control = root.AddComponent<ShiftShipControl3>();
		control.vModel = ai.vModel;
		control.dust = ai.dust;
		control.boostFlame = ai.boostFlame;
		control.steamSucker = ai.steamSucker;
		control.scrapeSound = Sound("scrapeSound", root);
		control.brakeSound = Sound("brakeSound", root);
		control.guiSkin = new GUISkin();
		control.positionsFont = new Font("positions");
		control.wrongWayFont = new Font("wrongWay");
		control.guiStyle = new GUIStyle("hud");

		var launcher = root.transform.Find("Launcher").gameObject.AddComponent<launchpoint>();
		launcher.projectile = Rocket();
		launcher.mine = Mine();
		launcher.smokeBomb = SmokeBomb();

		var inventory = root.AddComponent<Inventory>();
		inventory.getItemSound = Sound("getItemSound", root);
		inventory.deployMineSound = Sound("deployMineSound", root);
		inventory.deploySmokeBombSound = Sound("deploySmokeBombSound", root);
		inventory.deployShieldSound = Sound("deployShieldSound", root);
		inventory.holdShieldSound = Sound("holdShieldSound", root);

		var fx = root.AddComponent<effects>();
		// At the volumes that effects brings them back to below the sound barrier.
		fx.shipSounds = Sound("shipSounds", root, 0.7f);
		fx.barrierSound = Sound("barrierSound", root);
		fx.wind = Sound("wind", root, 0);
		fx.brakes = control.brakeSound;
		fx.brakes.volume = 0.75f;
		fx.boosters = new[] { Scenes.Make("Booster", root.transform).AddComponent<Light>() };
		fx.mineItem = Scenes.Blank("mineItem");
		fx.missileItem = Scenes.Blank("missileItem");
		fx.shieldItem = Scenes.Blank("shieldItem");
		fx.smogItem = Scenes.Blank("smogItem");
		fx.boomWave = Scenes.Blank("boomWave");
		fx.ouchTex = Scenes.Blank("ouchTex");
		fx.smokeTex = Scenes.Blank("smokeTex");

		root.AddComponent<Speedometer>();
		var hud = root.AddComponent<RotatableGuiItem>();
		hud.gaugeTexture = Scenes.Blank("gauge");
		hud.needleTexture = Scenes.Blank("needle");
		hud.healthTexture = Scenes.Blank("health");
		hud.redHealthTexture = Scenes.Blank("redHealth");

		var standings = root.AddComponent<StandingsScript>();
		standings.standingsTexture = Scenes.Blank("standings");
		standings.standings1PTex = Scenes.Blank("1P");
		standings.standings2PTex = Scenes.Blank("2P");
		standings.standings3PTex = Scenes.Blank("3P");
		standings.standings4PTex = Scenes.Blank("4P");
		standings.standingsCOMTex = Scenes.Blank("COM");

		Emitter("ShieldParticleEmmitter", root, false);
		Emitter("Exhaust", root, false);
		var camTarget = Scenes.Make("CamTarget", root.transform);
		camTarget.transform.localPosition = new Vector3(0, 1, 6);
		camTarget.AddComponent<CamTarget>();
		return root.transform;
	}

	// A computer ship: the hull, driven by its AIControl once the race starts.
	public static Transform Computer(string name) => Hull(name).transform;

	// What every ship carries: body, colliders, model, health, respawn, a disabled AIControl and
	// its emitters.
	static GameObject Hull(string name)
	{
		var root = Engine.Prefab(new GameObject(name));
		root.AddComponent<Rigidbody>();
		root.AddComponent<BoxCollider>().size = new Vector3(3, 2, 5);
		var orient = Scenes.Make("Orient", root.transform, "Ship");
		orient.AddComponent<BoxCollider>().size = new Vector3(3, 2, 5);
		var model = Scenes.Make("RacerModel", orient.transform);
		model.AddComponent<MeshRenderer>();
		Emitter("blackSmokeEmitter", root, false);
		Scenes.Make("Launcher", root.transform).transform.localPosition = new Vector3(0, 0, 4);

		var health = root.AddComponent<HealthSystem>();
		health.lowHealthStyle = new GUIStyle("lowHealth");
		health.explosion = Explosion();
		health.explosionSound = Sound("explosionSound", root);
		root.AddComponent<RespawnScript>();

		var ai = root.AddComponent<AIControl>();
		ai.enabled = false;
		ai.vModel = model.transform;
		ai.dust = Emitter("dust", root, true);
		ai.boostFlame = Emitter("boostFlame", root, false);
		ai.steamSucker = Emitter("steamSucker", root, false);
		foreach (var e in new[] { ai.dust, ai.boostFlame, ai.steamSucker }) e.AddComponent<AudioSource>().volume = 0.75f;
		ai.finishedSkin = new GUISkin();
		ai.finishedFont = new Font("finished");
		return root;
	}

	static GameObject Emitter(string name, GameObject parent, bool emit)
	{
		var go = Scenes.Make(name, parent.transform);
		go.AddComponent<ParticleEmitter>().emit = emit;
		return go;
	}

	static AudioSource Sound(string name, GameObject parent, float volume = 1)
	{
		var sound = Scenes.Make(name, parent.transform).AddComponent<AudioSource>();
		sound.volume = volume;
		return sound;
	}

	// An explosion that emits briefly and removes itself.
	static GameObject Explosion()
	{
		var go = Engine.Prefab(new GameObject("Explosion"));
		go.AddComponent<ParticleEmitter>().emit = false;
		go.AddComponent<OnExplosion>();
		return go;
	}

	static Rigidbody Rocket()
	{
		var go = Engine.Prefab(new GameObject("Rocket"));
		var body = go.AddComponent<Rigidbody>();
		// Long enough that, moving 250 a second, it cannot pass a ship between two physics steps.
		var box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(1, 1, 4);
		go.AddComponent<Rocket>().explosion = Explosion();
		Emitter("Trail", go, true);
		return body;
	}

	static Rigidbody Mine()
	{
		var go = Engine.Prefab(new GameObject("Mine"));
		var body = go.AddComponent<Rigidbody>();
		// Tall enough to reach a ship hovering 2 above the track, the mine lying on it.
		var box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(3, 4, 3);
		go.AddComponent<mine>().explosion = Explosion();
		return body;
	}

	static GameObject SmokeBomb()
	{
		var go = Engine.Prefab(new GameObject("SmokeBomb"));
		go.AddComponent<BoxCollider>().isTrigger = true;
		// Across the track and short along it, so the ship that drops it, 5 ahead, is clear of it.
		go.GetComponent<BoxCollider>().size = new Vector3(20, 6, 4);
		go.AddComponent<ParticleEmitter>();
		go.AddComponent<smokeBomb>();
		Scenes.Make("SmokeBomb", go.transform).AddComponent<MeshRenderer>();
		return go;
	}
}
