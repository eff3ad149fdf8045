/*
 * Builds the battle part of the game's scenes from code. AddBattleMenus runs while BuildGui builds
 * "GUI": it sets the layer collisions, fills Database with a frigate, its guns and shells, and
 * wires the Settings menu's control buttons. BuildBattleContent is called for every scene that the
 * mission area builds; "Essentials" gets the audio manager, the projectile pool, the player ship,
 * the camera and the HUD, and "Mission1" and "Mission2" get their enemies. Roots come from Root,
 * so they stay inactive until the calling builder's WakeAll wakes them together. Objects made to
 * be copied are passed to EngineLoop.AsPrefab.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Movement;
using BehaviorDesigner.Runtime.Tasks.Unity.UnityGameObject;
using EVP;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using WelbeVel.Audio;
using WelbeVel.UI;
using WelbeVel.Weapons;

namespace Example
{
	/// <summary>
	/// The battle area: the ships, guns and shells in Database and the controls settings in "GUI";
	/// the player's ship, the camera, the HUD and the projectile pool in "Essentials"; and the enemy
	/// ships of the mission scenes.
	/// </summary>
	public static partial class GameScenes
	{
		static partial void AddBattleMenus(GameObject canvas, List<MenuInfo> menus)
		{
			// Layer collision settings belong to the physics engine as a whole, so running this
			// again for "Essentials" sets the same pairs again.
			SetBattleLayers();
			// BuildGui creates the Database root before it calls this, and that root is still
			// inactive in roots. If no root had that name, Find would return null and GetComponent
			// would throw.
			FillBattleData(roots.Find(r => r.name == "Database").GetComponent<Database>());

			// The Settings menu comes from the list that BuildGui built. The control buttons below
			// are made under its panel.
			MenuInfo settings = menus.Find(m => m.Id == "Settings");
			ControlsUI controls = settings.MenuRect.gameObject.AddComponent<ControlsUI>();
			controls.PaddelsButton = UIButtonObject(settings.MenuRect, "PaddelsButton");
			controls.JoystickButton = UIButtonObject(settings.MenuRect, "JoystickButton");
			controls.TiltButton = UIButtonObject(settings.MenuRect, "TiltButton");
			controls.TouchButton = UIButtonObject(settings.MenuRect, "TouchButton");
			controls.AimToggleButton = UIButtonObject(settings.MenuRect, "AimToggleButton");
			controls.AimToggleButton.Toggle = true;

			UIButton pickerButton = UIButtonObject(settings.MenuRect, "CameraControlButton");
			// The picker sits on the camera control button itself. A click calls SwitchControls,
			// and buttonText is the label it writes to.
			ControlPicker picker = pickerButton.gameObject.AddComponent<ControlPicker>();
			picker.buttonText = Label(pickerButton.transform, "CameraControlText");
			pickerButton.onClick.AddListener(picker.SwitchControls);
		}

		static partial void BuildBattleContent(string sceneName)
		{
			// A scene name that matches neither branch gets nothing from the battle area.
			if(sceneName == "Essentials")
			{
				SetBattleLayers();
				// Only active objects are found. An AudioManager that is already running keeps its
				// place, and a second one is made only when none is found.
				if(Object.FindObjectOfType<AudioManager>() == null)
				{
					Root("AudioManager").AddComponent<AudioManager>();
				}
				GameObject pool = Root("ProjectilePool");
				// Unity throws when a tag is not defined in the project, so "ParticlePool" has to
				// exist there.
				pool.tag = "ParticlePool";
				// The pool subscribes to EventManager in OnEnable, so it starts serving spawn
				// requests only after WakeAll activates this root.
				pool.AddComponent<ProjectilePool>();
				BuildPlayer();
				BuildBattleHud();
			}
			else if(sceneName == "Mission1" || sceneName == "Mission2")
			{
				// The scene name prefixes the object names so that each mission's objects differ.
				// Mission1 gets one enemy at (-40, 0, 120). Mission2 also gets a second enemy at
				// (40, 0, 140) and a ground turret at (0, 0, 50).
				BuildEnemy(sceneName + "Enemy1", new Vector3(-40, 0, 120));
				if(sceneName == "Mission2")
				{
					BuildEnemy(sceneName + "Enemy2", new Vector3(40, 0, 140));
					BuildGroundTurret(sceneName + "GroundTurret", new Vector3(0, 0, 50));
				}
			}
		}

		/// <summary>
		/// The project's layers: shells pass through the ships that fire them and through each other.
		/// </summary>
		static void SetBattleLayers()
		{
			// NameToLayer gives -1 for a layer the project does not define, so all five layers
			// used here must exist in the project settings.
			int player = LayerMask.NameToLayer("Player");
			int playerFire = LayerMask.NameToLayer("PlayerFire");
			int enemy = LayerMask.NameToLayer("Enemy");
			int enemyFire = LayerMask.NameToLayer("EnemyFire");
			Physics.IgnoreLayerCollision(player, playerFire);
			Physics.IgnoreLayerCollision(enemy, enemyFire);
			Physics.IgnoreLayerCollision(playerFire, playerFire);
			Physics.IgnoreLayerCollision(enemyFire, enemyFire);
			// Player shells and enemy shells pass through each other as well as through their own
			// kind.
			Physics.IgnoreLayerCollision(playerFire, enemyFire);
			// Triggers on the PlayerTriggers layer (the ground turrets' detection spheres) meet only the player.
			int playerTriggers = LayerMask.NameToLayer("PlayerTriggers");
			// The third argument is true for every layer except Player and false for Player. This
			// turns collisions off with every layer but Player, PlayerTriggers included, and turns
			// them on with Player.
			for(int layer = 0; layer < 32; layer++)
			{
				Physics.IgnoreLayerCollision(playerTriggers, layer, layer != player);
			}
		}

		/// <summary>
		/// A frigate, its main gun and side gun, their shells and a commander, unless Database holds them.
		/// </summary>
		static void FillBattleData(Database db)
		{
			// When a "Frigate" tank is present, nothing is added. Building "GUI" again therefore
			// leaves the guns, shells and commander as they are.
			if(db.Tanks.Exists(t => t.ID == "Frigate"))
			{
				return;
			}
			GameObject mainGun = GunPrefab("MainGun");
			// The mount of the special gun the player equips.
			mainGun.GetComponent<Gun>().GunSpawnPoint = new[] { Child(mainGun.transform, "SpecialGunMount").transform };
			// These IDs are the names that the gun slots' UpgradeGunNames refer to further down
			// and in BuildEnemy.
			db.Guns.Add(new Database.Gun { ID = "MainGun", Prefab = mainGun });
			db.Guns.Add(new Database.Gun { ID = "SideGun", Prefab = GunPrefab("SideGun") });
			GameObject shell = ShellPrefab();
			// Both types use the same shell prefab. They differ only in FireRate, 1 for the flak
			// cannon and 0.25 for the machine gun.
			db.Projectiles.Add(new Database.Projectile { Type = ProjectileType.FlakCannon, Shell = shell, ProjectileData = new Database.ProjectileData { FireRate = 1f } });
			db.Projectiles.Add(new Database.Projectile { Type = ProjectileType.MachineGun, Shell = shell, ProjectileData = new Database.ProjectileData { FireRate = 0.25f } });
			if(db.GetProjectile(ProjectileType.Flamethrower) == null)
			{
				// The flames that each of the player's guns carries for the flamethrower special: they
				// reach 100 ahead and burn what they hit, with an impact effect there.
				GameObject flames = new GameObject("Flames");
				EngineLoop.AsPrefab(flames);
				ParticleSystem.MainModule main = flames.AddComponent<ParticleSystem>().main;
				// The speed and lifetime give the flames' reach: 40 × 2.5 = 100 units.
				main.startSpeed = 40f;
				main.startLifetime = 2.5f;
				flames.AddComponent<AudioSource>();
				GameObject impact = new GameObject("FlameImpact");
				EngineLoop.AsPrefab(impact);
				impact.AddComponent<ParticleSystem>();
				impact.AddComponent<AudioSource>();
				FlamethrowerCollision burn = flames.AddComponent<FlamethrowerCollision>();
				burn.ImpactEffectPrefab = impact;
				// 22050 samples at 44100 Hz on one channel make a mono clip half a second long. No
				// sample data is written to it.
				burn.ImpactAudioClips = new[] { AudioClip.Create("FlameImpact", 22050, 1, 44100, false) };
				db.Projectiles.Add(new Database.Projectile { Type = ProjectileType.Flamethrower, Shell = flames, ProjectileData = new Database.ProjectileData() });
			}
			// The missile that the airstrike's aircraft fires; it homes on its target.
			GameObject missile = new GameObject("HomingMissile");
			EngineLoop.AsPrefab(missile);
			missile.AddComponent<Rigidbody>().useGravity = false;
			missile.AddComponent<SphereCollider>().radius = 1f;
			HomingAirstrike homing = missile.AddComponent<HomingAirstrike>();
			homing.Speed = 60f;
			homing.RotationSpeed = 10f;
			db.Projectiles.Add(new Database.Projectile { Type = ProjectileType.HomingMissile, Shell = missile, ProjectileData = new Database.ProjectileData() });
			// A commander is added only when the list is empty, so commanders that are already
			// there stay as they are.
			if(db.Commanders.Count == 0)
			{
				CommanderDataObject commander = ScriptableObject.CreateInstance<CommanderDataObject>();
				commander.Name = "Ensign";
				db.Commanders.Add(commander);
			}

			PlayerShipData data = ScriptableObject.CreateInstance<PlayerShipData>();
			data.UIFriendlyName = "Frigate";
			// Only the main gun slot is controllable; the side gun slot is not.
			data.GunSlots.Add(new ShipDataObject.GunSlot { SlotType = SlotType.MainGunsA1, Controllable = true, UpgradeGunNames = new[] { "MainGun" } });
			data.GunSlots.Add(new ShipDataObject.GunSlot { SlotType = SlotType.SideGunsD, Controllable = false, UpgradeGunNames = new[] { "SideGun" } });
			data.GunModifiers.Add(new PlayerShipData.GunModifier { SlotType = SlotType.MainGunsA1 });
			data.GunModifiers.Add(new PlayerShipData.GunModifier { SlotType = SlotType.SideGunsD });
			// The chained assignment sets all four level maxima to 1.
			data.SpeedLvlMax = data.ArmorLvlMax = data.PrimaryGunLvlMax = data.AutomaticGunLvlMax = 1f;
			ShipObject model = ShipModelPrefab("FrigateModel", data, true);
			// Inserting at index 0 puts the frigate before any tanks that Database already lists.
			db.Tanks.Insert(0, new Database.Tank { ID = "Frigate", Prefab = model, ShopItem = true });
		}

		static GameObject GunPrefab(string name)
		{
			GameObject gun = new GameObject(name);
			EngineLoop.AsPrefab(gun);
			// The object chain is gun, then barrel, then muzzle. The muzzle sits 3 units along the
			// barrel's local z.
			GameObject barrel = Child(gun.transform, name + "Barrel");
			GameObject muzzle = Child(barrel.transform, name + "Muzzle");
			muzzle.transform.localPosition = new Vector3(0, 0, 3);
			Gun g = gun.AddComponent<Gun>();
			g.Barrel = barrel;
			g.FirePositions = new[] { muzzle.transform };
			return gun;
		}

		/// <summary>
		/// A special gun's turret: it yaws and pitches toward the nearest enemy in range and fires
		/// machine gun shells while the special turret button's firing window lasts.
		/// </summary>
		static GameObject SpecialTurretPrefab(string name)
		{
			GameObject turret = new GameObject(name + "Turret");
			EngineLoop.AsPrefab(turret);
			GameObject yaw = Child(turret.transform, name + "YAxis");
			// The pitch object is a child of the yaw object, so pitching happens inside the yaw
			// rotation. The muzzle, a child of the pitch object, follows both.
			GameObject pitch = Child(yaw.transform, name + "XAxis");
			GameObject muzzle = Child(pitch.transform, name + "Muzzle");
			muzzle.transform.localPosition = new Vector3(0, 0, 2);
			GameObject flash = Child(muzzle.transform, name + "MuzzleFlash");
			Gun gun = turret.AddComponent<Gun>();
			gun.FirePositions = new[] { muzzle.transform };
			gun.MuzzleFlashes = new[] { flash.AddComponent<ParticleSystem>() };
			flash.SetActive(false);
			turret.AddComponent<PlayerTurretAI>();
			TurretController controller = turret.AddComponent<TurretController>();
			controller.Guns.Add(gun);
			controller.ProjectileType = ProjectileType.MachineGun;
			controller.TurretType = TurretType.MachineGun_1;
			controller.RotateSpeed = 10f;
			// The yaw and pitch transforms come from the chain built above, and the same muzzle
			// serves as both the gun's fire position and the turret's fire point.
			controller.Turret = new TurretController.TurretMovement { TurretYaxis = yaw.transform, TurretXaxis = pitch.transform, TurretFirePoints = new[] { muzzle.transform } };
			return turret;
		}

		/// <summary>
		/// A shell that flies straight, hits what its collider meets and goes back to the pool.
		/// </summary>
		static GameObject ShellPrefab()
		{
			GameObject shell = new GameObject("Shell");
			EngineLoop.AsPrefab(shell);
			shell.AddComponent<Rigidbody>().useGravity = false;
			shell.AddComponent<SphereCollider>().radius = 0.5f;
			StraightShell straight = shell.AddComponent<StraightShell>();
			// The shell has no gravity and is given a CompleteSpeed of 150.
			straight.CompleteSpeed = 150f;
			return shell;
		}

		/// <summary>
		/// A hull with a main gun mount, two side gun mounts and a flag mast.
		/// </summary>
		static ShipObject ShipModelPrefab(string name, ShipDataObject data, bool player)
		{
			GameObject model = new GameObject(name);
			EngineLoop.AsPrefab(model);
			// The mount names match the SlotType names of the gun slots: MainGunsA1 sits at (0, 3,
			// 8), high and forward.
			Child(model.transform, "MainGunsA1").transform.localPosition = new Vector3(0, 3, 8);
			Child(model.transform, "SideGunsD").transform.localPosition = new Vector3(-3, 2, 0);
			// Two children share the name "SideGunsD", mirrored at x = -3 and x = 3.
			Child(model.transform, "SideGunsD").transform.localPosition = new Vector3(3, 2, 0);
			GameObject mast = Child(model.transform, "Mast");
			mast.AddComponent<MeshRenderer>();
			FlagSpawner flagSpawner = Child(mast.transform, "FlagSpawner").AddComponent<FlagSpawner>();
			GameObject flag = new GameObject(name + "Flag");
			EngineLoop.AsPrefab(flag);
			flag.AddComponent<Cloth>();
			// Shader.Find returns null when the "Standard" shader is not included in the build.
			flag.AddComponent<SkinnedMeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
			flag.AddComponent<Flag>();
			flagSpawner.FlagPrefab = flag;

			ShipObject obj = model.AddComponent<ShipObject>();
			// The same model builder serves both sides. A player model gets its data in ShipData
			// and an enemy model in EnemyData.
			if(player)
			{
				obj.ShipData = data;
			}
			else
			{
				obj.EnemyData = data;
			}
			return obj;
		}

		/// <summary>
		/// The player's ship: Player spawns the current tank of Database under it at its Start.
		/// </summary>
		static void BuildPlayer()
		{
			GameObject player = Root("PlayerShip");
			// On the Player layer the ship is ignored by PlayerFire and is the only layer that
			// PlayerTriggers meet.
			player.tag = "Player";
			player.layer = LayerMask.NameToLayer("Player");
			player.AddComponent<Rigidbody>().useGravity = false;
			// The hull's collider is the ship's child, as in a model: pickups fly to its parent.
			Child(player.transform, "PlayerHull").AddComponent<BoxCollider>().size = new Vector3(8, 6, 30);
			VehicleController controller = player.AddComponent<VehicleController>();
			player.AddComponent<SetVehicleStats>();
			// The player starts with 1000 health. The enemies in BuildEnemy start with 100.
			player.AddComponent<PlayerHealth>().StartHealth = 1000;
			Player ship = player.AddComponent<Player>();
			ship.Controller = controller;
			ship.Acceleration = 10f;
			ship.RotationSpeed = 30f;
			ship.BankCurve = AnimationCurve.Linear(0, 0, 1, 1);
			player.AddComponent<ShipDeath>();
		}

		/// <summary>
		/// The camera that follows the player, and the HUD: the steering, fire and zoom controls,
		/// the aim and the radar.
		/// </summary>
		static void BuildBattleHud()
		{
			// The camera wakes first: the HUD's zoom finds it as the main camera when it wakes.
			GameObject rig = Root("CameraRig");
			rig.tag = "GameCamera";
			GameCamera gameCamera = rig.AddComponent<GameCamera>();
			GameObject hud = Root("BattleHud");
			hud.AddComponent<Canvas>();
			RectTransform center = Child(hud.transform, "AimCenter").GetComponent<RectTransform>();
			// Integer division halves the screen size, so 1920 × 1080 gives (960, 540). The value
			// is taken once, at build time.
			center.position = new Vector3(Screen.width / 2, Screen.height / 2, 0);
			Targetting targetting = hud.AddComponent<Targetting>();
			// GetMask returns a bit mask (1 shifted by the layer index), where NameToLayer returns
			// the index itself.
			targetting.TargetLayer = LayerMask.GetMask("Enemy");
			targetting.Center = center;
			targetting.AimCrosshair = Child(hud.transform, "AimCrosshair").GetComponent<RectTransform>();
			targetting.AimCrosshair.gameObject.AddComponent<Image>();
			targetting.AimCrosshair.position = center.position;
			targetting.TargetHealth = Child(hud.transform, "TargetHealth").GetComponent<RectTransform>();
			targetting.HealthBar = Child(targetting.TargetHealth, "TargetHealthBar").AddComponent<Image>();
			targetting.Name = Label(targetting.TargetHealth, "TargetName");

			gameCamera.targetting = targetting;
			gameCamera.YawCurve = AnimationCurve.Linear(0, 0, 1, 1);
			gameCamera.distance = 30f;
			gameCamera.height = 10f;
			// Looks down a little, so the aim at the screen's centre meets ships ahead.
			gameCamera.RotationOffset = new Vector3(3, 0, 0);
			GameObject cam = Child(rig.transform, "MainCamera");
			// The "MainCamera" tag is what lets Camera.main find this camera.
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			cam.AddComponent<CameraShake>();
			rig.AddComponent<MissionFinishedCamFx>();
			CameraZoom zoom = hud.AddComponent<CameraZoom>();
			zoom.targetSystem = targetting;
			// Each of the four lists gets one entry, so together they give a single zoom setting
			// of distance 15, height 6, field of view 40 and yaw range -10 to 10.
			zoom.ZoomValue.Add(15f);
			zoom.HeightValue.Add(6f);
			zoom.FOVValue.Add(40f);
			zoom.YawValue.Add(new Vector2(-10, 10));
			UIButtonObject(hud.transform, "ZoomButton").onClick.AddListener(zoom.Zoom);

			InputManager input = hud.AddComponent<InputManager>();
			input.TouchControlsScreen = Child(hud.transform, "TouchScreen");
			input.TouchControlsScreen.AddComponent<TouchPanel>();
			GameObject paddles = Child(hud.transform, "Paddles");
			GameObject joystick = Child(hud.transform, "Joystick");
			CustomJoystick stick = joystick.AddComponent<CustomJoystick>();
			stick.stickMovement = Child(joystick.transform, "Stick").transform;
			// The paddles and the joystick are the two throttle control sets. The paddles carry
			// the four toggles below.
			input.ThrottleControls = new[] { paddles, joystick };
			InputToggles toggles = paddles.AddComponent<InputToggles>();
			// Each toggle passes its new on/off value to the matching InputManager method through
			// onValueChanged.
			toggles.Toggles = new[]
			{
				PaddleToggle(paddles, "ThrottleToggle", input.ToggleThrottle),
				PaddleToggle(paddles, "BrakeToggle", input.ToggleBrake),
				PaddleToggle(paddles, "LeftToggle", input.ToggleLeft),
				PaddleToggle(paddles, "RightToggle", input.ToggleRight)
			};
			UIButtonObject(hud.transform, "FireButton").onClick.AddListener(input.PressFire);
			// The special turret button calls the static EventManager.SpecialTurreFire, not a
			// method of this HUD.
			UIButtonObject(hud.transform, "SpecialTurretButton").onClick.AddListener(EventManager.SpecialTurreFire);

			GameRadar radar = hud.AddComponent<GameRadar>();
			radar.thisRadar = Child(hud.transform, "Radar").GetComponent<RectTransform>();
			radar.thisRadar.sizeDelta = new Vector2(300, 300);
			radar.EnemyPrefab = RadarBlip(radar.thisRadar, "EnemyBlip");
			radar.AllyPrefab = RadarBlip(radar.thisRadar, "AllyBlip");
			radar.DestinationPrefab = RadarBlip(radar.thisRadar, "DestinationBlip");
			// The target marker is made the same way as the blips: an inactive Image under the
			// radar.
			radar.TargetSprite = RadarBlip(radar.thisRadar, "TargetBlip");
		}

		static Toggle PaddleToggle(GameObject paddles, string name, UnityEngine.Events.UnityAction<bool> press)
		{
			Toggle toggle = Child(paddles.transform, name).AddComponent<Toggle>();
			toggle.onValueChanged.AddListener(press);
			return toggle;
		}

		static Image RadarBlip(RectTransform radar, string name)
		{
			Image blip = Child(radar, name).AddComponent<Image>();
			// Each blip starts inactive.
			blip.gameObject.SetActive(false);
			return blip;
		}

		/// <summary>
		/// An enemy gun on the shore: it fires at the weakest target that comes within its range.
		/// </summary>
		static void BuildGroundTurret(string name, Vector3 position)
		{
			GameObject turret = Root(name);
			turret.transform.position = position;
			GroundFireable fireable = turret.AddComponent<GroundFireable>();
			// The turret's gun is an instance of a fresh gun prefab, made under the turret so that
			// it moves with it.
			fireable.Guns.Add(Object.Instantiate(GunPrefab(name + "Gun"), turret.transform).GetComponent<Gun>());
			fireable.ProjectileType = ProjectileType.FlakCannon;
			fireable.SetGunValues(10f, 1f, 80f, false);
		}

		/// <summary>
		/// An enemy frigate that circles the player and fires at it, as its behaviour tree tells it.
		/// </summary>
		static void BuildEnemy(string name, Vector3 position)
		{
			ShipDataObject data = ScriptableObject.CreateInstance<ShipDataObject>();
			data.UIFriendlyName = "Enemy Frigate";
			// The one slot names "MainGun", which FillBattleData puts in Database.
			data.GunSlots.Add(new ShipDataObject.GunSlot { SlotType = SlotType.MainGunsA1, UpgradeGunNames = new[] { "MainGun" } });

			GameObject enemy = Root(name);
			enemy.tag = "Enemy";
			enemy.layer = LayerMask.NameToLayer("Enemy");
			enemy.transform.position = position;
			// A 180 degree yaw turns the enemy to face negative z.
			enemy.transform.rotation = Quaternion.Euler(0, 180, 0);
			enemy.AddComponent<Rigidbody>().useGravity = false;
			GameObject hull = Child(enemy.transform, name + "Hull");
			// The hull collider is put on the Enemy layer as well, so the targeting mask and the
			// Enemy/EnemyFire rule apply to it.
			hull.layer = enemy.layer;
			hull.AddComponent<BoxCollider>().size = new Vector3(8, 6, 30);
			// The enemy model is instantiated under the ship, so it moves with the ship.
			Object.Instantiate(ShipModelPrefab(name + "Model", data, false).gameObject, enemy.transform);

			GameObject explosion = new GameObject(name + "Explosion");
			EngineLoop.AsPrefab(explosion);
			explosion.AddComponent<ParticleSystem>();
			EnemyHealth health = enemy.AddComponent<EnemyHealth>();
			health.StartHealth = 100;
			health.ExplosionParticlePrefab = explosion;
			health.DestroyMaterial = new Material(Shader.Find("Standard"));
			enemy.AddComponent<Enemy>().Speed = 10;
			enemy.AddComponent<BehaviorEventListener>();
			enemy.AddComponent<NavMeshAgent>();
			enemy.AddComponent<BehaviorTree>();

			ExternalBehaviorTree invader = ScriptableObject.CreateInstance<ExternalBehaviorTree>();
			// The tree declares a "Player" variable. Each task below refers to it by that name
			// with IsShared set, so both tasks read the same object.
			invader.SetVariable("Player", new SharedGameObject());
			invader.SetVariable("GetPosFromGlobalVar", new SharedBool());
			CircleAttack circle = new CircleAttack();
			circle.target = new SharedGameObject { Name = "Player", IsShared = true };
			circle.KeepCircling = true;
			// The enemy keeps circling at a radius of 60 around the shared Player object.
			circle.CircleRadius = 60f;
			invader.Tasks.Add(circle);
			SendMessage attack = new SendMessage();
			// The next task sends the message "ShipAttack" with the shared Player object as its
			// value.
			attack.message = "ShipAttack";
			attack.value = new SharedGameObject { Name = "Player", IsShared = true };
			invader.Tasks.Add(attack);
			SetAI ai = enemy.AddComponent<SetAI>();
			ai.aiType = AIType.Invader;
			// SetAI gets the invader tree in its AI list and GetPosFromGlobalVar set to true,
			// which matches the SharedBool of that name that the tree declares.
			ai.GetPosFromGlobalVar = true;
			ai.AI.Add(invader);
		}
	}
}
