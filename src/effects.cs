/*
 * Drives a racing ship's screen and audio effects from the speed, health and item state that
 * sibling components expose. Start looks those components up by name and calls setUp, which sizes
 * the overlay rectangles from the ship camera's pixel size. Each Update adjusts volumes when speed
 * crosses the sound-barrier threshold, sets booster light intensity and engine pitch, expires the
 * exhaust smog and refreshes the rotatable HUD. OnGUI then animates three overlays: an expanding
 * boom wave, a damage flash and a smoke screen. The damage and smoke phases are read from other
 * components through the shared APPEAR/FADE/STANDBY codes, and set back to STANDBY here.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class effects : MonoBehaviour
{
	/// <summary>
	/// Sibling components are held as object and reached only by member name through the runtime
	/// services, so a renamed member fails at run time rather than at compile time.
	/// </summary>
	private object speedometer;

	private object healthSystem;

	private object inventory;

	private object shipControl;

	private bool smogEffects = false;

	/// <summary>
	/// Time.time when smog was started; updateSmog stops the exhaust once smogOnTime seconds have
	/// passed since then.
	/// </summary>
	private object smogTime;

	private object smogOnTime;

	private bool barrier = false;

	public AudioSource shipSounds;

	public AudioSource barrierSound;

	public AudioSource music;

	public AudioSource wind;

	public AudioSource brakes;

	public Light[] boosters;

	/// <summary>
	/// HUD component on the same transform; its angle, health and item icon are rewritten every
	/// frame by updateHud.
	/// </summary>
	private RotatableGuiItem hud;

	/// <summary>
	/// Stays true while speed is above the sound-barrier threshold, which keeps the boom wave in
	/// its first OnGUI branch.
	/// </summary>
	private bool boomWaveFired = false;

	public Texture mineItem;

	public Texture missileItem;

	public Texture shieldItem;

	public Texture smogItem;

	public Texture2D boomWave;

	public Texture2D ouchTex;

	public Texture2D smokeTex;

	/// <summary>
	/// Local to boomGroupRect. It starts as a zero-size rect at centerPoint and is grown outward
	/// symmetrically by OnGUI.
	/// </summary>
	private Rect boomWaveRect;

	private int boomWaveGrowSpeed = 1500;

	private Vector2 centerPoint;

	private Rect boomGroupRect;

	private Rect ouchWaveRect;

	private int ouchWaveGrowSpeed = 30;

	private Rect ouchGroupRect;

	private Rect smokeWaveRect;

	private float smokeAlpha = 1f;

	private Rect smokeGroupRect;

	/// <summary>
	/// Boxed 1 or 2, set by setUp; multiplies every vertical growth step so overlays stretch taller
	/// on a half-width camera.
	/// </summary>
	private object YStretch;

	/// <summary>
	/// Set by updateBarrierBreak only on the frame the threshold is first crossed; OnGUI consumes
	/// it to restart the wave from the center.
	/// </summary>
	private bool boomWaveTrueThisFrame = false;

	/// <summary>
	/// Shared phase codes: the health system's getOuch result and the ship control's smoked
	/// property are compared against these, and OnGUI writes STANDBY back when a fade ends.
	/// </summary>
	private int APPEAR = 0;

	private int FADE = 1;

	private int STANDBY = 2;

	public effects()
	{
	}

	public void Start()
	{
		// Components are looked up by type name on this same transform, so all of them must sit on
		// one GameObject.
		hud = (RotatableGuiItem)transform.GetComponent("RotatableGuiItem");
		speedometer = transform.GetComponent("Speedometer");
		healthSystem = transform.GetComponent("HealthSystem");
		inventory = transform.GetComponent("Inventory");
		shipControl = transform.GetComponent("ShiftShipControl3");
		// Takes the first object tagged Music; with no such object, indexing the empty array
		// throws.
		music = (AudioSource)GameObject.FindGameObjectsWithTag("Music")[0].GetComponent(typeof(AudioSource));
		hud.redHealth = RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(healthSystem, "getHealthPercent", new object[0], typeof(MonoBehaviour)));
		hud.itemTexture = smogItem;
		// Must follow the shipControl lookup above, because setUp reads its cameraRef and guiPos.
		setUp();
	}

	public void setUp()
	{
		// Center of the camera viewport in group-local pixels, e.g. an 800x600 camera gives (400,
		// 300).
		centerPoint = new Vector2(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Division", RuntimeServices.GetProperty(RuntimeServices.GetProperty(shipControl, "cameraRef"), "pixelWidth"), 2)), RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Division", RuntimeServices.GetProperty(RuntimeServices.GetProperty(shipControl, "cameraRef"), "pixelHeight"), 2)));
		// Each group rect sits at the camera's guiPos with the camera's pixel size, so overlay
		// coordinates are relative to the camera viewport and drawing is clipped to it.
		boomGroupRect = new Rect(RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(RuntimeServices.GetProperty(shipControl, "guiPos"), "x")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(RuntimeServices.GetProperty(shipControl, "guiPos"), "y")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(RuntimeServices.GetProperty(shipControl, "cameraRef"), "pixelWidth")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(RuntimeServices.GetProperty(shipControl, "cameraRef"), "pixelHeight")));
		boomWaveRect = new Rect(centerPoint.x, centerPoint.y, 0, 0);
		ouchGroupRect = new Rect(RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(RuntimeServices.GetProperty(shipControl, "guiPos"), "x")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(RuntimeServices.GetProperty(shipControl, "guiPos"), "y")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(RuntimeServices.GetProperty(shipControl, "cameraRef"), "pixelWidth")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(RuntimeServices.GetProperty(shipControl, "cameraRef"), "pixelHeight")));
		// Reaches 240 px past every edge of the viewport, e.g. 800x600 at guiPos (0,0) gives
		// (-240, -240, 1280, 1080).
		ouchWaveRect = new Rect(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", RuntimeServices.GetProperty(RuntimeServices.GetProperty(shipControl, "guiPos"), "x"), 240)), RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", RuntimeServices.GetProperty(RuntimeServices.GetProperty(shipControl, "guiPos"), "y"), 240)), ouchGroupRect.width + 480, ouchGroupRect.height + 480);
		smokeGroupRect = new Rect(RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(RuntimeServices.GetProperty(shipControl, "guiPos"), "x")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(RuntimeServices.GetProperty(shipControl, "guiPos"), "y")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(RuntimeServices.GetProperty(shipControl, "cameraRef"), "pixelWidth")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(RuntimeServices.GetProperty(shipControl, "cameraRef"), "pixelHeight")));
		smokeWaveRect = new Rect(RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(RuntimeServices.GetProperty(shipControl, "guiPos"), "x")), RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(RuntimeServices.GetProperty(shipControl, "guiPos"), "y")), smokeGroupRect.width, smokeGroupRect.height);
		// YStretch becomes 2 only when the camera spans the full screen height but exactly half
		// its width, such as one side of a side-by-side split.
		if (RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(RuntimeServices.GetProperty(shipControl, "cameraRef"), "pixelHeight"), Screen.height) && RuntimeServices.EqualityOperator(RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.GetProperty(RuntimeServices.GetProperty(shipControl, "cameraRef"), "pixelWidth"), 2), Screen.width))
		{
			YStretch = 2;
		}
		else
		{
			YStretch = 1;
		}
	}

	/// <summary>
	/// updateBarrierBreak runs first so that boomWaveTrueThisFrame is already set when this frame's
	/// OnGUI runs.
	/// </summary>
	public void Update()
	{
		updateBarrierBreak();
		// Both booster updates receive the speed as an untyped object, and the division inside
		// them is resolved at run time.
		updateBoosters(RuntimeServices.Invoke(speedometer, "getSpeed", new object[0]));
		updateBoosterSounds(RuntimeServices.Invoke(speedometer, "getSpeed", new object[0]));
		updateSmog();
		updateHud();
	}

	/// <summary>
	/// OnGUI can run several times per frame; the frame-based steps below advance once per call,
	/// not once per frame.
	/// </summary>
	public void OnGUI()
	{
		// In the tracking camera's fly-over mode nothing is drawn and no overlay state advances
		// until the mode ends.
		if (!RuntimeServices.ToBool(RuntimeServices.GetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(shipControl, "cameraRef"), "GetComponent", new object[]
		{
			"TrackingCamera"
		}), "flyOverMode")))
		{
			// Resets alpha so each pass starts opaque, since the smoke fade below leaves GUI.color
			// partially transparent.
			Color color = GUI.color;
			color.a = 1f;
			GUI.color = color;
			// Entered while the barrier is broken, or while a wave is still in its first two
			// phases after it ends. Once speed drops back and x is at or below -240, control falls
			// to the slower expansion branch.
			if (!RuntimeServices.EqualityOperator(boomWaveRect, null) && (boomWaveFired || (boomWaveRect.x > -240.0f && !RuntimeServices.EqualityOperator(boomWaveRect.x, centerPoint.x))))
			{
				// Restarts from a zero-size rect at the center so a fresh crossing never continues
				// an old wave.
				if (boomWaveTrueThisFrame)
				{
					boomWaveTrueThisFrame = false;
					boomWaveRect.x = centerPoint.x;
					boomWaveRect.y = centerPoint.y;
					boomWaveRect.width = 0f;
					boomWaveRect.height = 0f;
				}
				// The fast phase moves x left at 1500 px/s while width grows at 3000 px/s, keeping
				// the rect centered. From x = 400 reaching -20 takes about 0.28 s.
				if (boomWaveRect.x > -20f)
				{
					boomWaveRect.x = boomWaveRect.x - boomWaveGrowSpeed * Time.deltaTime;
					boomWaveRect.y = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", boomWaveRect.y, RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", boomWaveGrowSpeed, YStretch), Time.deltaTime)));
					boomWaveRect.width = boomWaveRect.width + (boomWaveGrowSpeed * 2) * Time.deltaTime;
					boomWaveRect.height = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", boomWaveRect.height, RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", (boomWaveGrowSpeed * 2), YStretch), Time.deltaTime)));
				}
				else if (boomWaveRect.x > -240.0f)
				{
					// The slow phase runs at a tenth of the speed, 150 px/s, so going from -20 to
					// -240 takes about 1.5 s. Past -240 while still fired, the rect is only
					// redrawn at its final size.
					boomWaveRect.x = boomWaveRect.x - (boomWaveGrowSpeed / 10) * Time.deltaTime;
					boomWaveRect.y = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", boomWaveRect.y, RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", boomWaveGrowSpeed / 10, YStretch), Time.deltaTime)));
					boomWaveRect.width = boomWaveRect.width + (boomWaveGrowSpeed / 5) * Time.deltaTime;
					boomWaveRect.height = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", boomWaveRect.height, RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", boomWaveGrowSpeed / 5, YStretch), Time.deltaTime)));
				}
				GUI.BeginGroup(boomGroupRect);
				GUI.DrawTexture(boomWaveRect, boomWave);
				GUI.EndGroup();
			}
			else if (!RuntimeServices.EqualityOperator(boomWaveRect, null) && (boomWaveRect.x > -1500.0f && !RuntimeServices.EqualityOperator(boomWaveRect.x, centerPoint.x)))
			{
				// After the barrier ends, the wave keeps expanding at 250 px/s per side until x
				// passes -1500. After that the else branch snaps it back to the center.
				boomWaveRect.x = boomWaveRect.x - (boomWaveGrowSpeed / 6) * Time.deltaTime;
				boomWaveRect.y = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", boomWaveRect.y, RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", boomWaveGrowSpeed / 6, YStretch), Time.deltaTime)));
				boomWaveRect.width = boomWaveRect.width + (boomWaveGrowSpeed / 3) * Time.deltaTime;
				boomWaveRect.height = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", boomWaveRect.height, RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", boomWaveGrowSpeed / 3, YStretch), Time.deltaTime)));
				GUI.BeginGroup(boomGroupRect);
				GUI.DrawTexture(boomWaveRect, boomWave);
				GUI.EndGroup();
			}
			else
			{
				// Parks the rect at the center with zero size, which keeps both branches above off
				// until the next crossing.
				boomWaveRect.x = centerPoint.x;
				boomWaveRect.y = centerPoint.y;
				boomWaveRect.width = 0f;
				boomWaveRect.height = 0f;
			}
			if (!RuntimeServices.EqualityOperator(ouchWaveRect, null))
			{
				// APPEAR draws the flash over the full padded rect and recomputes its size from
				// the current camera size.
				if (RuntimeServices.EqualityOperator(RuntimeServices.Invoke(healthSystem, "getOuch", new object[0]), APPEAR))
				{
					ouchWaveRect.x = -240f;
					ouchWaveRect.y = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", -240, YStretch));
					ouchWaveRect.width = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetProperty(RuntimeServices.GetProperty(shipControl, "cameraRef"), "pixelWidth"), 480));
					ouchWaveRect.height = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetProperty(RuntimeServices.GetProperty(shipControl, "cameraRef"), "pixelHeight"), RuntimeServices.InvokeBinaryOperator("op_Multiply", 480, YStretch)));
					GUI.BeginGroup(ouchGroupRect);
					GUI.DrawTexture(ouchWaveRect, ouchTex);
					GUI.EndGroup();
				}
				else if (RuntimeServices.EqualityOperator(RuntimeServices.Invoke(healthSystem, "getOuch", new object[0]), FADE))
				{
					// The fade grows the flash by a fixed amount per OnGUI call, not by
					// Time.deltaTime: integer 30/6 = 5 px left and 30/3 = 10 px wider. Going from
					// -240 to -1500 takes 252 calls.
					if (ouchWaveRect.x > -1500.0f)
					{
						ouchWaveRect.x = ouchWaveRect.x - (ouchWaveGrowSpeed / 6);
						ouchWaveRect.y = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", ouchWaveRect.y, RuntimeServices.InvokeBinaryOperator("op_Multiply", ouchWaveGrowSpeed / 6, YStretch)));
						ouchWaveRect.width = ouchWaveRect.width + ouchWaveGrowSpeed / 3;
						ouchWaveRect.height = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", ouchWaveRect.height, RuntimeServices.InvokeBinaryOperator("op_Multiply", ouchWaveGrowSpeed / 3, YStretch)));
						GUI.BeginGroup(ouchGroupRect);
						GUI.DrawTexture(ouchWaveRect, ouchTex);
						GUI.EndGroup();
					}
					else
					{
						// Once the flash has grown past -1500, the rect is restored to its APPEAR
						// size before the phase is handed back.
						ouchWaveRect.x = -240f;
						ouchWaveRect.y = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", -240, YStretch));
						ouchWaveRect.width = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetProperty(RuntimeServices.GetProperty(shipControl, "cameraRef"), "pixelWidth"), 480));
						ouchWaveRect.height = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetProperty(RuntimeServices.GetProperty(shipControl, "cameraRef"), "pixelHeight"), RuntimeServices.InvokeBinaryOperator("op_Multiply", 480, YStretch)));
						// Writing STANDBY back to the health system ends the fade, so the flash
						// does not restart until getOuch reports APPEAR again.
						UnityRuntimeServices.Invoke(healthSystem, "setOuch", new object[]
						{
							STANDBY
						}, typeof(MonoBehaviour));
					}
				}
			}
			// APPEAR holds the smoke fully opaque over the whole viewport and resets the alpha so
			// a later fade starts from 1.
			if (RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(shipControl, "smoked"), APPEAR))
			{
				smokeAlpha = 1f;
				Color smokeColor = GUI.color;
				smokeColor.a = smokeAlpha;
				GUI.color = smokeColor;
				smokeWaveRect.x = 0f;
				smokeWaveRect.y = 0f;
				smokeWaveRect.width = RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(RuntimeServices.GetProperty(shipControl, "cameraRef"), "pixelWidth"));
				smokeWaveRect.height = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.GetProperty(RuntimeServices.GetProperty(shipControl, "cameraRef"), "pixelHeight"), YStretch));
				GUI.BeginGroup(smokeGroupRect);
				GUI.DrawTexture(smokeWaveRect, smokeTex);
				GUI.EndGroup();
			}
			else if (RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(shipControl, "smoked"), FADE))
			{
				// Alpha falls by 1 per second, so the smoke fades out in about one second of real
				// frames.
				if (smokeAlpha > 0f)
				{
					Color fadeColor = GUI.color;
					fadeColor.a = smokeAlpha;
					GUI.color = fadeColor;
					smokeAlpha -= 1f * Time.deltaTime;
					GUI.BeginGroup(smokeGroupRect);
					GUI.DrawTexture(smokeWaveRect, smokeTex);
					GUI.EndGroup();
				}
				else
				{
					// When the alpha reaches zero, the rect is reset and smoked is set to STANDBY,
					// ending the fade.
					smokeWaveRect.x = 0f;
					smokeWaveRect.y = 0f;
					smokeWaveRect.width = RuntimeServices.UnboxSingle(RuntimeServices.GetProperty(RuntimeServices.GetProperty(shipControl, "cameraRef"), "pixelWidth"));
					smokeWaveRect.height = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.GetProperty(RuntimeServices.GetProperty(shipControl, "cameraRef"), "pixelHeight"), YStretch));
					RuntimeServices.SetProperty(shipControl, "smoked", STANDBY);
				}
			}
		}
	}

	public void updateBarrierBreak()
	{
		// Volume steps below are fixed amounts per frame, e.g. music falls 0.005 per frame from
		// 0.4 to its 0.1 floor in about 60 frames.
		if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", RuntimeServices.Invoke(speedometer, "getSpeed", new object[0]), RuntimeServices.GetProperty(shipControl, "soundBarrierBreak"))))
		{
			// barrier is never cleared, so after the first crossing the recovery branch runs on
			// every later frame below the threshold.
			barrier = true;
			if (!boomWaveFired)
			{
				boomWaveTrueThisFrame = true;
			}
			boomWaveFired = true;
			// Each check happens before its step, so a volume can overshoot its bound by one step
			// and then stops changing.
			if (music.volume > 0.1f)
			{
				music.volume = music.volume - 0.005f;
			}
			if (shipSounds.volume > 0)
			{
				shipSounds.volume = shipSounds.volume - 0.0075f;
			}
			if (brakes.volume > 0)
			{
				brakes.volume = brakes.volume - 0.0075f;
			}
			if (wind.volume < 0.75f)
			{
				wind.volume = wind.volume + 0.002f;
			}
			// The boostFlame and steamSucker audio sources are fetched through GetComponent on
			// each read and write, and fade by 0.01 per frame while above zero.
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", RuntimeServices.GetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(shipControl, "boostFlame"), "GetComponent", new object[]
			{
				typeof(AudioSource)
			}), "volume"), 0)))
			{
				RuntimeServices.SetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(shipControl, "boostFlame"), "GetComponent", new object[]
				{
					typeof(AudioSource)
				}), "volume", RuntimeServices.InvokeBinaryOperator("op_Subtraction", RuntimeServices.GetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(shipControl, "boostFlame"), "GetComponent", new object[]
				{
					typeof(AudioSource)
				}), "volume"), 0.01f));
			}
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", RuntimeServices.GetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(shipControl, "steamSucker"), "GetComponent", new object[]
			{
				typeof(AudioSource)
			}), "volume"), 0)))
			{
				RuntimeServices.SetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(shipControl, "steamSucker"), "GetComponent", new object[]
				{
					typeof(AudioSource)
				}), "volume", RuntimeServices.InvokeBinaryOperator("op_Subtraction", RuntimeServices.GetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(shipControl, "steamSucker"), "GetComponent", new object[]
				{
					typeof(AudioSource)
				}), "volume"), 0.01f));
			}
			barrierSound.enabled = true;
		}
		else if (barrier)
		{
			// Clearing boomWaveFired lets OnGUI move the wave into its final expansion, and lets
			// the next crossing set boomWaveTrueThisFrame again.
			boomWaveFired = false;
			if (music.volume < 0.4f)
			{
				music.volume = music.volume + 0.002f;
			}
			if (shipSounds.volume < 0.7f)
			{
				shipSounds.volume = shipSounds.volume + 0.005f;
			}
			if (brakes.volume < 0.75f)
			{
				brakes.volume = brakes.volume + 0.005f;
			}
			if (wind.volume > 0)
			{
				wind.volume = wind.volume - 0.005f;
			}
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", RuntimeServices.GetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(shipControl, "boostFlame"), "GetComponent", new object[]
			{
				typeof(AudioSource)
			}), "volume"), 0.75f)))
			{
				RuntimeServices.SetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(shipControl, "boostFlame"), "GetComponent", new object[]
				{
					typeof(AudioSource)
				}), "volume", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(shipControl, "boostFlame"), "GetComponent", new object[]
				{
					typeof(AudioSource)
				}), "volume"), 0.01f));
			}
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", RuntimeServices.GetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(shipControl, "steamSucker"), "GetComponent", new object[]
			{
				typeof(AudioSource)
			}), "volume"), 0.75f)))
			{
				RuntimeServices.SetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(shipControl, "steamSucker"), "GetComponent", new object[]
				{
					typeof(AudioSource)
				}), "volume", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(shipControl, "steamSucker"), "GetComponent", new object[]
				{
					typeof(AudioSource)
				}), "volume"), 0.01f));
			}
			// The barrier sound is only enabled and disabled here; its playback is left to the
			// AudioSource itself.
			barrierSound.enabled = false;
		}
	}

	public void updateSmog()
	{
		// Smog ends on the first frame after smogTime plus smogOnTime, e.g. started at 10 s for 3
		// s it stops just after 13 s.
		if (smogEffects && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", Time.time, RuntimeServices.InvokeBinaryOperator("op_Addition", smogTime, smogOnTime))))
		{
			ParticleEmitter exhaust = (ParticleEmitter)transform.Find("Exhaust").GetComponent(typeof(ParticleEmitter));
			// The flag is cleared only when the Exhaust emitter is found, so without one the check
			// repeats each frame.
			if (exhaust)
			{
				smogEffects = false;
				exhaust.emit = false;
			}
		}
	}

	public void smog(object smokeTime)
	{
		// Calling again while smog is active restarts the timer from now with the new duration.
		smogTime = Time.time;
		smogOnTime = smokeTime;
		ParticleEmitter exhaust = (ParticleEmitter)transform.Find("Exhaust").GetComponent(typeof(ParticleEmitter));
		if (exhaust)
		{
			// smogEffects is raised only when an emitter exists, so updateSmog never waits on a
			// missing exhaust.
			smogEffects = true;
			exhaust.emit = true;
		}
	}

	public void shieldOn()
	{
		// Starts shield particles on the ShieldParticleEmmitter child; nothing in this class sets
		// emit back to false.
		ParticleEmitter shield = (ParticleEmitter)transform.Find("ShieldParticleEmmitter").GetComponent(typeof(ParticleEmitter));
		if (shield)
		{
			shield.emit = true;
		}
	}

	public void updateBoosterSounds(object speed)
	{
		// Pitch rises linearly with speed from 0.5 at rest, e.g. speed 200 gives 0.5 + 2 = 2.5.
		shipSounds.pitch = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", 0.5f, RuntimeServices.InvokeBinaryOperator("op_Division", speed, 100)));
	}

	public void updateBoosters(object speed)
	{
		int index = 0;
		Light[] lights = boosters;
		int count = lights.Length;
		while (index < count)
		{
			// Every booster light gets the same intensity of speed / 1200, e.g. 2400 gives 2.
			lights[index].intensity = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Division", speed, 1200));
			checked
			{
				index += 1;
			}
		}
	}

	public Texture getItemIcon()
	{
		// The item comes back as an object, and each comparison with a string name is resolved at
		// run time.
		object item = UnityRuntimeServices.Invoke(inventory, "getItem", new object[0], typeof(MonoBehaviour));
		Texture icon = null;
		if (RuntimeServices.EqualityOperator(item, "missile"))
		{
			icon = missileItem;
		}
		else if (RuntimeServices.EqualityOperator(item, "shield"))
		{
			icon = shieldItem;
		}
		else if (RuntimeServices.EqualityOperator(item, "mine"))
		{
			icon = mineItem;
		}
		else if (RuntimeServices.EqualityOperator(item, "smokescreen"))
		{
			icon = smogItem;
		}
		// Null when the inventory reports any other value, so the HUD then shows no item texture.
		return icon;
	}

	public void updateHud()
	{
		// The needle sweeps 85 degrees from 90: 90 at rest and 175 at maxSpeedWithBoost.
		hud.angle = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", 90, RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Division", RuntimeServices.Invoke(speedometer, "getSpeed", new object[0]), RuntimeServices.GetProperty(shipControl, "maxSpeedWithBoost")), 85)));
		hud.healthpoint = RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(healthSystem, "getHealthPercent", new object[0], typeof(MonoBehaviour)));
		hud.itemTexture = getItemIcon();
	}
}
