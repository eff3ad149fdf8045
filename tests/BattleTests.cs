/*
 * Runs the game's battle through its own engine loop and checks what players would see: ship
 * handling, weapons, enemy AI, aircraft behavior trees, the camera, the HUD and the radar. Most
 * tests call Game.Start, then StartBattle, then EngineLoop.Run to move simulated time forward.
 * Click.Click stands in for pressing a named UI object. Any exception logged along the way goes
 * through OnLog into a static list, and most tests assert that list is empty at the end. Tests
 * that subscribe to EventManager events unsubscribe with the same delegate before asserting, so no
 * handler carries over into later tests.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Click = Example.Program;

namespace Tests
{
	/// <summary>
	/// The battle: steering, aiming and firing, the enemy AI, the camera and the radar.
	/// </summary>
	public class BattleTests
	{
		/// <summary>
		/// Mission 1 loaded through LoadInScenes and begun with the loading screen's button.
		/// </summary>
		static Player StartBattle()
		{
			// The list is static and shared by every test, so it is cleared here; otherwise
			// exceptions logged by an earlier test would fail this one.
			exceptions.Clear();
			// Removing before adding keeps OnLog attached exactly once, however many times
			// StartBattle runs in the process; without it each exception would be recorded once
			// per earlier call.
			Application.logMessageReceived -= OnLog;
			Application.logMessageReceived += OnLog;
			LoadInScenes.Instance.StartScenes();
			// Gives the scenes three seconds of engine time to load before the loading screen's
			// button is pressed, and the battle half a second to begin after it.
			EngineLoop.Run(3f);
			Click.Click("StartBattle");
			EngineLoop.Run(0.5f);
			return Player.GetPlayer().GetComponent<Player>();
		}

		/// <summary>
		/// Filled by OnLog; only StartBattle and ObjectiveMarkersFollowAMainCameraMadeAfterTheHud
		/// clear it, so each test that checks it must start a battle or clear it itself.
		/// </summary>
		static readonly List<string> exceptions = new List<string>();

		/// <summary>
		/// Keeps only LogType.Exception entries, with message and stack trace joined so a failing
		/// Assert.Empty shows where each was thrown.
		/// </summary>
		static void OnLog(string condition, string stackTrace, LogType type)
		{
			if(type == LogType.Exception)
			{
				exceptions.Add(condition + stackTrace);
			}
		}

		/// <summary>
		/// The enemy of mission 1, its AI stopped and moved to lie ahead of the player.
		/// </summary>
		static GameObject EnemyAhead()
		{
			// Finds the enemy tagged "Enemy"; with the behavior tree and nav agent switched off,
			// nothing moves the enemy back from where it is placed.
			GameObject enemy = GameObject.FindWithTag("Enemy");
			enemy.GetComponent<BehaviorTree>().enabled = false;
			enemy.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
			// Later checks depend on this spot, for example the flame test expects the enemy's
			// near end at z 85.
			enemy.transform.position = new Vector3(0, 0, 100);
			return enemy;
		}

		[Fact]
		public void PaddlesMoveTheShip_AndTheControlsSettingsAreSaved()
		{
			Game.Start();
			Click.Click("SettingsButton");
			Click.Click("PaddelsButton");
			Click.Click("TiltButton");
			// The two clicks change the Account settings before any battle starts, so StartBattle
			// reads the new controls.
			Assert.Equal(ThrottleType.Paddels, Account.Instance.MovementControls);
			Assert.Equal(ControlType.Tilt, Account.Instance.RotateControls);

			Transform ship = StartBattle().transform;
			// With paddle controls the touch screen and the stick are not shown at all.
			Assert.Null(GameObject.Find("TouchScreen"));
			Assert.Null(GameObject.Find("Stick"));
			Input.SetTouch(0, new Vector2(100, 100), TouchPhase.Stationary);
			// Throttle and right turn are toggles: one click turns each on and a second click
			// turns it off again.
			Click.Click("ThrottleToggle");
			Click.Click("RightToggle");
			EngineLoop.Run(3f);
			float speed = ship.GetComponent<EVP.VehicleController>().speed;
			Assert.True(speed > 5f, "speed " + speed);
			Assert.True(ship.position.z > 10f, "position " + ship.position);
			// Unity reports euler angles from 0 to 360, so a yaw between 5 and 90 means the ship
			// turned right while moving forward along +z.
			Assert.InRange(ship.eulerAngles.y, 5f, 90f);

			Click.Click("ThrottleToggle");
			Click.Click("RightToggle");
			Click.Click("BrakeToggle");
			EngineLoop.Run(1f);
			// The throttle and turn are released and the brake applied; within one second the
			// speed must fall by more than 5.
			Assert.True(ship.GetComponent<EVP.VehicleController>().speed < speed - 5f);
			Assert.Empty(exceptions);
		}

		[Fact]
		public void GunsFireAtTheTarget_ShellsHit_AndTheEnemyDies()
		{
			Game.Start();
			Player player = StartBattle();
			GameObject enemy = EnemyAhead();
			List<Transform> killed = new List<Transform>();
			// The method group is subscribed here and removed below with an equal delegate (same
			// target and method), so the handler does not outlive the test.
			EventManager.OnEnemyKilled += killed.Add;
			EngineLoop.Run(0.5f);
			Transform target = null;
			// The callback writes the current target into the local, so the assertion sees the
			// enemy that was just moved ahead.
			EventManager.RequestTarget(t => target = t);
			Assert.Equal(enemy.transform, target);

			Click.Click("FireButton");
			EngineLoop.Run(1.5f);
			Health health = enemy.GetComponent<Health>();
			// The first volley, 1.5 s after the click, must damage the enemy without needing to
			// kill it.
			Assert.True(health.CurrentHealth < health.StartHealth);
			Click.Click("FireButton");
			EngineLoop.Run(1.5f);
			EventManager.OnEnemyKilled -= killed.Add;
			// OnEnemyKilled must be raised exactly once, for this enemy, over both volleys.
			Assert.Equal(new[] { enemy.transform }, killed);
			Assert.False(health.IsAlive());
			EngineLoop.Run(10f);
			// Uses UnityEngine.Object's overloaded ==, which is true once the object is destroyed;
			// the 10 s give the wreck time to be removed.
			Assert.True(enemy == null);
			Assert.Empty(exceptions);
		}

		[Fact]
		public void AGunWhoseArcCrossesZeroTurnsAndFiresAcrossIt()
		{
			Game.Start();
			StartBattle();
			// A gun set at yaw 20 on a mount, free 40 degrees to either side.
			GameObject mount = new GameObject("GunMount");
			GameObject gunObject = new GameObject("LimitedGun");
			gunObject.transform.SetParent(mount.transform, false);
			// The rest yaw is 20, so with ±40 the allowed local yaw runs from -20 to 60, which
			// Unity shows as 340..360 and 0..60.
			gunObject.transform.localEulerAngles = new Vector3(0, 20, 0);
			Gun gun = gunObject.AddComponent<Gun>();
			gun.HasRotationLimit = true;
			EngineLoop.RunFrame(0.02f);
			// SetRotationLimit is called after one frame has already passed with HasRotationLimit
			// on.
			gun.SetRotationLimit(new Vector2(-40, 40));

			// 350 is -10 as a signed angle, 30 from rest and inside the ±40 arc, so the gun turns
			// there and may fire.
			gun.Rotate(350f);
			EngineLoop.Run(0.5f);
			// The third argument is the precision in decimal places, so the yaw must round to
			// 350.0.
			Assert.Equal(350f, gunObject.transform.localEulerAngles.y, 1);
			Assert.True(gun.CanAttack(0f));
			// Beyond the arc it holds fire and swings back to rest.
			gun.Rotate(330f);
			EngineLoop.Run(0.5f);
			Assert.Equal(20f, gunObject.transform.localEulerAngles.y, 1);
			Assert.False(gun.CanAttack(0f));
			Assert.Empty(exceptions);
		}

		[Fact]
		public void AnEnemyGunEnabledAgainStaysOffThePlayersCamera()
		{
			Game.Start();
			StartBattle();
			GameObject enemy = EnemyAhead();
			Gun gun = enemy.GetComponentInChildren<Gun>();
			// A ±10 pitch limit so that the later camera pitch of -7.5 lies inside it and would
			// visibly move the barrel if the gun still followed the camera.
			gun.PitchLimit = new Vector2(-10, 10);
			Transform barrel = gun.Barrel.transform;
			EngineLoop.Run(0.5f);
			// The barrel pitch after half a second is the reference; nothing later may change it.
			float pitch = barrel.localEulerAngles.x;

			// Deactivating and reactivating the enemy runs the gun's disable/enable path, which is
			// where a stale camera subscription would come back.
			enemy.SetActive(false);
			EngineLoop.Run(0.5f);
			enemy.SetActive(true);
			EngineLoop.Run(0.5f);
			EventManager.CameraPitchChanged(-7.5f);
			Assert.Equal(pitch, barrel.localEulerAngles.x);
			enemy.SetActive(false);
			// Raised again while the enemy is inactive; the barrel must still not move.
			EventManager.CameraPitchChanged(-7.5f);
			Assert.Equal(pitch, barrel.localEulerAngles.x);
			Assert.Empty(exceptions);
		}

		[Fact]
		public void TheSpecialTurretFiresAtAnEnemyInRange_DamagesIt_ThenCoolsDown()
		{
			Game.Start();
			ShipStats stats = CharacterShip.CreateDefaultShipsStats(true);
			stats.SpecialGunId = "Railgun";
			// The ship's stats are stored as XML under "Frigate_Stats" before the battle, so the
			// player's ship starts with the Railgun as its special gun.
			SecurePlayerPrefs.SetString("Frigate_Stats", WelbeVel.Serialize.SerializeToString.XmlSerializeToString(stats));
			List<TurretType> available = new List<TurretType>();
			List<bool> inRange = new List<bool>();
			List<float> cooldown = new List<float>();
			// Subscribed before StartBattle so the events raised while the battle starts are also
			// captured.
			EventManager.OnSpecialTurretAvailable += available.Add;
			EventManager.OnSpecialTurretInRange += inRange.Add;
			EventManager.OnUpdateSpecialTurretCooldown += cooldown.Add;
			Player player = StartBattle();
			TurretController turret = player.GetComponentInChildren<TurretController>();
			Assert.Equal("Railgun", turret.SpecialGun.ID);
			// At the start the turret reports MachineGun_1 available once.
			Assert.Equal(new[] { TurretType.MachineGun_1 }, available);

			GameObject enemy = EnemyAhead();
			// Sturdy enough to outlast the turret's firing window.
			Health health = enemy.GetComponent<Health>();
			// 2000 keeps the enemy alive through the whole firing window, so the flash checks are
			// not cut short by its death.
			health.SetStartHealth(2000f);
			// The first gun's first muzzle flash shows whether the turret is firing.
			GameObject flash = turret.Guns[0].MuzzleFlashes[0].gameObject;
			EngineLoop.Run(1f);
			// Once the enemy is ahead, in-range is raised exactly once, with true.
			Assert.Equal(new[] { true }, inRange);
			Transform yaw = turret.Turret.TurretYaxis;
			// The turret's yaw axis must point within 5 degrees of the enemy.
			Assert.True(Vector3.Angle(yaw.forward, enemy.transform.position - yaw.position) < 5f);
			Assert.False(flash.activeSelf);

			Click.Click("SpecialTurretButton");
			EngineLoop.Run(2f);
			Assert.True(flash.activeSelf);
			// Its shells carry the special gun's damage.
			Assert.True(health.CurrentHealth < health.StartHealth);
			// Ten more seconds end the firing window; the flash is off and at least one cooldown
			// update was raised.
			EngineLoop.Run(10f);
			Assert.False(flash.activeSelf);
			Assert.NotEmpty(cooldown);
			// Fired again during the cooldown: nothing.
			Click.Click("SpecialTurretButton");
			EngineLoop.Run(2f);
			Assert.False(flash.activeSelf);
			// After the cooldown the turret becomes available again, giving a second entry: the
			// one at start and this one.
			EngineLoop.Run(30f);
			EventManager.OnSpecialTurretAvailable -= available.Add;
			EventManager.OnSpecialTurretInRange -= inRange.Add;
			EventManager.OnUpdateSpecialTurretCooldown -= cooldown.Add;
			Assert.Equal(2, available.Count);
			Assert.Empty(exceptions);
		}

		[Fact]
		public void TheAirstrikeMissileSinksTheEnemy()
		{
			Game.Start();
			Player player = StartBattle();
			// The side guns held off: only the airstrike hurts the enemy.
			System.Array.Find(player.GetComponents<PlayerFireable>(), f => !f.Controllable).enabled = false;
			Health health = EnemyAhead().GetComponent<Health>();
			// One airstrike charge, so the button is usable.
			Account.Instance.SpecialPowerAmounts[SpecialType.Airstrike] = 1;
			// The spawner refuses an airstrike within 3 s of the battle's start.
			EngineLoop.Run(3f);
			Click.Click("Airstrike");
			// Six seconds for the aircraft to arrive and its missile to sink the enemy.
			EngineLoop.Run(6f);
			Assert.False(health.IsAlive());
			Assert.Empty(exceptions);
		}

		/// <summary>
		/// A homing missile fired from the player at the enemy ahead, as a weapon fires its shells.
		/// </summary>
		static HomingProjectile FireHomingMissile(Player player, GameObject enemy)
		{
			GameObject prefab = new GameObject("HomingMissile");
			// Marked as a prefab so RequestSpawnProjectile can spawn copies of it.
			EngineLoop.AsPrefab(prefab);
			// Without gravity the missile's path depends only on its own homing code.
			prefab.AddComponent<Rigidbody>().useGravity = false;
			HomingProjectile missile = prefab.AddComponent<HomingProjectile>();
			missile.Speed = 20f;
			missile.RotationSpeed = 5f;
			// The spawned copy is the one positioned and set up; the prefab itself is left alone.
			HomingProjectile fired = EventManager.RequestSpawnProjectile(prefab).GetComponent<HomingProjectile>();
			fired.transform.position = player.transform.position;
			fired.SetProjectile(player.transform, enemy.transform.position, 10f, false);
			return fired;
		}

		[Fact]
		public void AHomingMissileWithNoEnemyLeftSelfDestructs()
		{
			Game.Start();
			Player player = StartBattle();
			// Array.ForEach switches off every player fireable, so only the test's missile is in
			// the air.
			System.Array.ForEach(player.GetComponents<PlayerFireable>(), f => f.enabled = false);
			GameObject enemy = EnemyAhead();
			EngineLoop.Run(0.5f);
			// Its target sinks while it homes, and no other enemy is left.
			HomingProjectile missile = FireHomingMissile(player, enemy);
			// After 2.5 s the missile is still flying toward its live target.
			EngineLoop.Run(2.5f);
			Assert.True(missile.gameObject.activeSelf);
			// 1000 damage sinks the enemy; within half a second the missile, with no enemy left,
			// deactivates itself.
			enemy.GetComponent<Health>().Damage(1000f);
			EngineLoop.Run(0.5f);
			Assert.False(missile.gameObject.activeSelf);
			Assert.Empty(exceptions);

			// No enemy at all when its climb ends.
			EngineLoop.Run(1f);
			missile = FireHomingMissile(player, enemy);
			enemy.SetActive(false);
			EngineLoop.Run(3f);
			Assert.False(missile.gameObject.activeSelf);
			Assert.Empty(exceptions);
		}

		[Fact]
		public void TheFlamesBurnTheEnemyInFrontOfTheGuns()
		{
			Game.Start();
			Player player = StartBattle();
			// As in the airstrike test, only the non-controllable fireable is switched off.
			System.Array.Find(player.GetComponents<PlayerFireable>(), f => !f.Controllable).enabled = false;
			Health health = EnemyAhead().GetComponent<Health>();
			Account.Instance.SpecialPowerAmounts[SpecialType.Flamethrower] = 1;
			EngineLoop.Run(0.5f);
			Click.Click("Flamethrower");
			EngineLoop.Run(0.1f);
			// After 0.1 s the flames have hurt the enemy but not finished it; half a second more
			// must kill it.
			Assert.InRange(health.CurrentHealth, 1f, 99f);
			// The impact effect shows where the flames meet the enemy's hull (its near end at 85).
			Assert.Equal(85f, GameObject.Find("FlameImpact(Clone)").transform.position.z, 0.5f);
			EngineLoop.Run(0.5f);
			Assert.False(health.IsAlive());
			Assert.Empty(exceptions);
		}

		[Fact]
		public void HudStatusShowsTheHealthFlashingRedBelowAQuarter_AndTheSpeed()
		{
			Game.Start();
			Player player = StartBattle();
			Image healthBar = GameObject.Find("HealthBar").GetComponent<Image>();
			Color normal = healthBar.color;

			PlayerHealth health = player.GetComponent<PlayerHealth>();
			// Damaging 80% of the start health leaves 20%, so the bar reads 0.2 to one decimal
			// and, being below a quarter, changes color.
			health.Damage(health.StartHealth * 0.8f);
			EngineLoop.Run(0.25f);
			Assert.Equal(0.2f, healthBar.fillAmount, 1);
			Assert.NotEqual(normal, healthBar.color);
			// A full recovery restores the normal color at once, without running a frame.
			health.RecoverHealth(health.StartHealth);
			Assert.Equal(normal, healthBar.color);

			// Half a unit of speed must not display as zero, and the label ends with the sized Kmh
			// suffix.
			EventManager.PlayerSpeedChanged(0.5f);
			Assert.EndsWith("<size=16>Kmh</size>", GameObject.Find("SpeedText").GetComponent<Text>().text);
			Assert.False(GameObject.Find("SpeedText").GetComponent<Text>().text.StartsWith("0 "));
		}

		[Fact]
		public void TheEnemyShipCirclesThePlayerAndFiresAtIt()
		{
			Game.Start();
			Player player = StartBattle();
			// The enemy's AI is left running here, unlike in tests that use EnemyAhead.
			GameObject enemy = GameObject.FindWithTag("Enemy");
			Vector3 start = enemy.transform.position;
			float health = player.GetComponent<Health>().CurrentHealth;
			EngineLoop.Run(3f);
			// In three seconds the enemy must move more than 10 units and hurt the player.
			Assert.True((enemy.transform.position - start).magnitude > 10f);
			Assert.True(player.GetComponent<Health>().CurrentHealth < health);
			Assert.Empty(exceptions);
		}

		[Fact]
		public void TheGroundTurretFiresAtThePlayerInRange()
		{
			Game.Start();
			// Mission 2, whose dialogue boxes are dismissed by the two clicks before the fighting
			// starts.
			EventManager.SetMission(2);
			Player player = StartBattle();
			EngineLoop.Run(2.5f);
			Click.Click("DialogueBox");
			EngineLoop.Run(1f);
			Click.Click("DialogueBox");
			EngineLoop.Run(1f);
			// FindGameObjectsWithTag returns only active objects; every tagged enemy found is
			// switched off.
			foreach(GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
			{
				enemy.SetActive(false);
			}
			Health health = player.GetComponent<Health>();
			float start = health.CurrentHealth;
			EngineLoop.Run(3f);
			// Only the ground turret is left to hurt the player: some 10 a shot, one shot a second.
			Assert.InRange(health.CurrentHealth, start - 35f, start - 15f);
			Assert.Empty(exceptions);

			// Switched off and on again, as a toggled unit, it fires on.
			GroundFireable turret = Object.FindObjectOfType<GroundFireable>();
			// Half a second disabled, then enabled again; the turret must resume the same firing
			// rate.
			turret.enabled = false;
			EngineLoop.Run(0.5f);
			turret.enabled = true;
			start = health.CurrentHealth;
			EngineLoop.Run(3f);
			Assert.InRange(health.CurrentHealth, start - 35f, start - 15f);
			// Its whole object switched off: put away without a fault.
			turret.gameObject.SetActive(false);
			EngineLoop.Run(0.5f);
			Assert.Empty(exceptions);
		}

		[Fact]
		public void TheAirstrikeAircraftFliesToItsTarget_FiresWithinRange_AndPullsUp()
		{
			Game.Start();
			Player player = StartBattle();
			System.Array.Find(player.GetComponents<PlayerFireable>(), f => !f.Controllable).enabled = false;
			Transform enemy = EnemyAhead().transform;
			Account.Instance.SpecialPowerAmounts[SpecialType.Airstrike] = 1;
			// Waits 3 s so the airstrike request is accepted.
			EngineLoop.Run(3f);
			Click.Click("Airstrike");
			// The aircraft exists right after the click, so it can be found before any frame runs.
			Transform aircraft = GameObject.Find("Aircraft(Clone)").transform;
			IFireLoad load = aircraft.GetComponent<IFireLoad>();
			System.Func<float> distance = () => Vector3.Distance(aircraft.position, enemy.position);
			Assert.True(distance() > 100f);
			// Up to 150 frames of 1/30 s, 5 s in all, stopping at the first frame where the load
			// fires.
			for(int frame = 0; frame < 150 && !load.IsFiring; frame++)
			{
				EngineLoop.RunFrame(1f / 30f);
			}
			Assert.True(load.IsFiring);
			// It started more than 100 away and fires only once within 100.
			Assert.True(distance() < 100f);
			float height = aircraft.position.y;
			EngineLoop.Run(3f);
			// Three seconds after firing it must have climbed more than 50 units.
			Assert.True(aircraft.position.y > height + 50f);
			Assert.Empty(exceptions);
		}

		[Fact]
		public void AircraftTasksTurnTowardTheTargetAndDropTheirLoad()
		{
			Game.Start();
			GameObject target = new GameObject("AirTarget");
			target.transform.position = new Vector3(200, 0, 0);
			GameObject bomb = new GameObject("TestBomb");
			EngineLoop.AsPrefab(bomb);

			GameObject aircraft = new GameObject("TestAircraft");
			// Built while inactive so the components and tree are fully set up before anything
			// starts.
			aircraft.SetActive(false);
			AirCraftController craft = aircraft.AddComponent<AirCraftController>();
			BombDrop load = aircraft.AddComponent<BombDrop>();
			load.Bomb = bomb;
			BehaviorTree tree = aircraft.AddComponent<BehaviorTree>();
			// Declares the shared Target variable; each task's Target refers to it by Name with
			// IsShared, so all tasks read one value.
			tree.SetVariable("Target", new SharedTransform());
			tree.Tasks.Add(new TurnToTarget { Target = new SharedTransform { Name = "Target", IsShared = true } });
			// The target at 200 is well within the WithinRange distance of 1000, so the tree goes
			// on to AirCraftFire and IsFiring.
			tree.Tasks.Add(new Throttle { Target = new SharedTransform { Name = "Target", IsShared = true }, DistanceToDeAccelerate = 50 });
			tree.Tasks.Add(new WithinRange { Target = new SharedTransform { Name = "Target", IsShared = true }, Distance = 1000 });
			tree.Tasks.Add(new AirCraftFire { Target = new SharedTransform { Name = "Target", IsShared = true } });
			tree.Tasks.Add(new IsFiring());
			tree.SetVariableValue("Target", target.transform);
			aircraft.SetActive(true);

			EngineLoop.Run(2f);
			// The target lies to the right: the aircraft banks right while it flies on.
			Assert.InRange(aircraft.transform.eulerAngles.y, 10f, 90f);
			Assert.True(aircraft.transform.position.magnitude > 100f);
			Assert.True(load.IsFiring);
			// The tree runs its own copies of the tasks.
			Assert.Equal(BehaviorDesigner.Runtime.Tasks.TaskStatus.Success, tree.Tasks[2].OnUpdate());
			Assert.Equal(BehaviorDesigner.Runtime.Tasks.TaskStatus.Success, tree.Tasks[4].OnUpdate());
			// The bomb prefab was instantiated, so the load was actually dropped.
			Assert.NotNull(GameObject.Find("TestBomb(Clone)"));
		}

		[Fact]
		public void AnAircraftHeadingForItsTargetKeepsItsCourse()
		{
			Game.Start();
			GameObject target = new GameObject("AirTarget");
			target.transform.position = new Vector3(300, 0, 0);
			GameObject aircraft = new GameObject("TestAircraft");
			aircraft.SetActive(false);
			// Spawned facing the target, as the airstrike faces its aircraft along the camera.
			aircraft.transform.rotation = Quaternion.Euler(0, 90, 0);
			aircraft.AddComponent<AirCraftController>();
			BehaviorTree tree = aircraft.AddComponent<BehaviorTree>();
			tree.SetVariable("Target", new SharedTransform());
			tree.Tasks.Add(new TurnToTarget { Target = new SharedTransform { Name = "Target", IsShared = true } });
			tree.SetVariableValue("Target", target.transform);
			aircraft.SetActive(true);

			EngineLoop.Run(1f);
			// Already facing the target, it must neither turn more than 5 degrees nor drift more
			// than 10 sideways.
			Assert.InRange(aircraft.transform.eulerAngles.y, 85f, 95f);
			Assert.True(aircraft.transform.position.x > 50f, "position " + aircraft.transform.position);
			Assert.InRange(aircraft.transform.position.z, -10f, 10f);
		}

		[Fact]
		public void ThePlayerDiesOnce_RaisesPlayerKilledAndSinks()
		{
			Game.Start();
			Player player = StartBattle();
			PlayerHealth health = player.GetComponent<PlayerHealth>();
			List<float> reported = new List<float>();
			int kills = 0;
			EventManager.GenericDelegate<float> report = reported.Add;
			EventManager.Event killed = () => kills++;
			EventManager.OnPlayerHealthChanged += report;
			EventManager.OnPlayerKilled += killed;

			// The 5000 hit kills, and the 10 after death must change nothing.
			health.TakeDamage(250);
			health.TakeDamage(5000);
			health.TakeDamage(10);
			float y = player.transform.position.y;
			EngineLoop.Run(3f);
			EventManager.OnPlayerHealthChanged -= report;
			EventManager.OnPlayerKilled -= killed;

			// Exactly two reports: the fraction left after 250, for example 0.75 with a start
			// health of 1000, then 0; the hit after death reports nothing.
			Assert.Equal(new[] { 1f - 250f / health.StartHealth, 0f }, reported);
			// OnPlayerKilled is raised once despite the extra hit.
			Assert.Equal(1, kills);
			Assert.False(health.IsAlive());
			Assert.True(player.transform.position.y < y);
		}

		[Fact]
		public void AShellThatHitsNothingGoesBackToThePoolAndIsFiredAgain()
		{
			Game.Start();
			StartBattle();
			// With the enemy off, the shell hits nothing.
			GameObject.FindWithTag("Enemy").SetActive(false);
			Transform pool = Object.FindObjectOfType<WelbeVel.Weapons.ProjectilePool>().transform;
			Click.Click("FireButton");
			EngineLoop.Run(0.5f);
			StraightShell shell = pool.GetComponentInChildren<StraightShell>();
			Assert.NotNull(shell);
			EngineLoop.Run(10f);
			// After 10 s the shell has expired and is inactive again under the pool.
			Assert.False(shell.gameObject.activeSelf);

			// Counts inactive shells too, because GetComponentsInChildren is passed true.
			int pooled = pool.GetComponentsInChildren<StraightShell>(true).Length;
			Click.Click("FireButton");
			// The next shot reuses the same shell at once, with no frame run, and the pool does
			// not grow.
			Assert.True(shell.gameObject.activeSelf);
			Assert.Equal(pooled, pool.GetComponentsInChildren<StraightShell>(true).Length);
		}

		[Fact]
		public void ControlsSettings_FirstTimeJoystick_PickerCycles_AimToggleDropsTheLock()
		{
			Game.Start();
			Click.Click("SettingsButton");
			// On first use the movement controls default to the joystick.
			Assert.Equal(ThrottleType.Joystick, Account.Instance.MovementControls);
			// The picker moves through its options on each click: Tilt first, then Touch.
			Click.Click("CameraControlButton");
			Assert.Equal("Tilt", GameObject.Find("CameraControlText").GetComponent<Text>().text);
			Assert.Equal(ControlType.Tilt, Account.Instance.RotateControls);
			Click.Click("CameraControlButton");
			Assert.Equal(ControlType.Touch, Account.Instance.RotateControls);

			Click.Click("AimToggleButton");
			// Auto-aim off, so no target lock may be raised in the half second after the enemy is
			// placed ahead.
			Assert.False(Account.Instance.AutoAim);
			StartBattle();
			EnemyAhead();
			Transform locked = null;
			EventManager.GenericDelegate<Transform> onLock = t => locked = t;
			EventManager.OnTargetLocked += onLock;
			EngineLoop.Run(0.5f);
			EventManager.OnTargetLocked -= onLock;
			Assert.Null(locked);
			// Joystick movement shows the stick object.
			Assert.NotNull(GameObject.Find("Stick"));
		}

		[Fact]
		public void SpeedPickupRaisesTheTopSpeedForTenSeconds()
		{
			Game.Start();
			Player player = StartBattle();
			EVP.VehicleController vehicle = player.GetComponent<EVP.VehicleController>();
			InputManager input = Object.FindObjectOfType<InputManager>();
			// The throttle is toggled on directly through the InputManager rather than by a UI
			// click.
			input.ToggleThrottle(true);
			EngineLoop.Run(3f);
			float top = vehicle.speed;

			EventManager.Pickup(PickupType.Speed, 0.5f);
			EngineLoop.Run(3f);
			// A 0.5 pickup multiplies the top speed by 1.5: 20 would become 30.
			Assert.Equal(top * 1.5f, vehicle.speed, 1);
			// When the boost ends the ship keeps its speed until it brakes; it then sails at its own top.
			EngineLoop.Run(10f);
			input.ToggleBrake(true);
			EngineLoop.Run(2f);
			input.ToggleBrake(false);
			EngineLoop.Run(2f);
			// Braking and releasing after the boost ends brings the ship back to its own top
			// speed, to one decimal.
			Assert.Equal(top, vehicle.speed, 1);
		}

		[Fact]
		public void TheCameraLocksOnATargetWhileTheShipStandsStill()
		{
			Game.Start();
			StartBattle();
			GameObject enemy = EnemyAhead();
			EngineLoop.Run(1f);
			Transform camera = Camera.main.transform;
			// Locking while the ship stands still must leave the camera position a number.
			Assert.False(float.IsNaN(camera.position.x));
			// The camera must look within 10 degrees of the enemy.
			Assert.True(Vector3.Angle(camera.forward, enemy.transform.position - camera.position) < 10f);
		}

		[Fact]
		public void TheCameraFollowsZoomsAndShakes_AndTheRadarShowsTheEnemy()
		{
			Game.Start();
			Player player = StartBattle();
			GameCamera gameCamera = Object.FindObjectOfType<GameCamera>();
			player.transform.position = new Vector3(50, 0, 50);
			EngineLoop.Run(0.5f);
			Vector3 behind = player.transform.position - gameCamera.transform.position;
			// The camera follows the moved ship and trails it horizontally at 20 to 40 units.
			Assert.InRange(new Vector2(behind.x, behind.z).magnitude, 20f, 40f);

			Click.Click("ZoomButton");
			EngineLoop.Run(0.5f);
			// One zoom step gives a distance of 15 and a height of 6, to two decimals.
			Assert.Equal(15f, gameCamera.ZoomDistance);
			Assert.Equal(6f, gameCamera.height, 2);

			Click.Click("FireButton");
			EngineLoop.Run(0.1f);
			// A shot shakes the camera, moving it off its parent's origin.
			Assert.NotEqual(Vector3.zero, Camera.main.transform.localPosition);

			GameObject blip = GameObject.Find("EnemyBlip(Clone)");
			Assert.NotNull(blip);
			// The enemy's radar blip is off the radar's centre.
			Assert.NotEqual(Vector3.zero, blip.transform.localPosition);
			Assert.Empty(exceptions);
		}

		[Fact]
		public void AShotLongAfterTheLastShakesTheCameraNoHarderThanTheFirst()
		{
			Game.Start();
			StartBattle();
			GameObject.FindWithTag("Enemy").SetActive(false);
			Transform camera = Camera.main.transform;
			float[] shaken = new float[2];
			for (int shot = 0; shot < 2; shot++)
			{
				Click.Click("FireButton");
				// 250 frames of 0.002 s, half a second in all, recording the largest offset the
				// shake reaches.
				for (int i = 0; i < 250; i++)
				{
					EngineLoop.RunFrame(0.002f);
					shaken[shot] = Mathf.Max(shaken[shot], camera.localPosition.magnitude);
				}
				EngineLoop.Run(1.5f);
				// After 1.5 s more the shake must be completely over, back at exactly zero.
				Assert.Equal(Vector3.zero, camera.localPosition);
			}
			// The second shot's peak must not exceed the configured intensity, so shake left over
			// from the first shot does not add to it.
			Assert.InRange(shaken[1], 0.5f, camera.GetComponent<CameraShake>().Intensity);
		}

		[Fact]
		public void TheFieldOfViewZoomShowsTheScope_AndLevelZeroTurnsThePitchBack()
		{
			Game.Start();
			StartBattle();
			GameCamera gameCamera = Object.FindObjectOfType<GameCamera>();
			// A scope zoom with two levels, as the Inspector sets it.
			CameraZoom zoom = Object.FindObjectOfType<CameraZoom>();
			zoom.zoomtype = CameraZoom.ZoomType.FieldOfView;
			// Adds a second FOV level; YawValue gets its second entry replaced and a third added,
			// one for each zoom level.
			zoom.FOVValue.Add(30f);
			zoom.YawValue[1] = new Vector2(-40, 40);
			zoom.YawValue.Add(new Vector2(-40, 40));
			zoom.useScope = true;
			zoom.scope = new GameObject("Scope");
			zoom.VisionBlock = new GameObject("VisionBlock");
			// Resetting after the changes returns the zoom to level zero with the new settings.
			zoom.ResetZoom();
			float pitch = gameCamera.CurrentMovementRotation.x;

			Click.Click("ZoomButton");
			// The first zoom level pitches the camera down 12 and shows the scope and vision
			// block.
			Assert.Equal(pitch - 12, gameCamera.CurrentMovementRotation.x, 3);
			Assert.True(zoom.scope.activeSelf && zoom.VisionBlock.activeSelf);
			Click.Click("ZoomButton");
			// The second level keeps the same pitch.
			Assert.Equal(pitch - 12, gameCamera.CurrentMovementRotation.x, 3);
			Click.Click("ZoomButton");
			// A third click wraps to level zero: the pitch is restored and the scope and block are
			// hidden.
			Assert.Equal(pitch, gameCamera.CurrentMovementRotation.x, 3);
			Assert.False(zoom.scope.activeSelf || zoom.VisionBlock.activeSelf);
			zoom.ResetZoom();
			// Resetting while already at level zero must not shift the pitch a second time.
			Assert.Equal(pitch, gameCamera.CurrentMovementRotation.x, 3);
		}

		[Fact]
		public void ResettingTheRadarTakesItsBlipsOff()
		{
			Game.Start();
			StartBattle();
			Assert.NotNull(GameObject.Find("EnemyBlip(Clone)"));
			Object.FindObjectOfType<GameRadar>().ResetRadar();
			EngineLoop.RunFrame(0.02f);
			// GameObject.Find sees only active objects, so after one frame no active blip remains.
			Assert.Null(GameObject.Find("EnemyBlip(Clone)"));
		}

		[Fact]
		public void ObjectiveMarkersFollowAMainCameraMadeAfterTheHud()
		{
			Game.Start();
			// This test starts no battle, so it clears the list and subscribes OnLog itself.
			exceptions.Clear();
			Application.logMessageReceived -= OnLog;
			Application.logMessageReceived += OnLog;
			GameObject canvas = new GameObject("ObjectiveHud", typeof(Canvas), typeof(CanvasScaler));
			new GameObject("ObjectiveMarkers").transform.SetParent(canvas.transform);
			canvas.transform.Find("ObjectiveMarkers").gameObject.AddComponent<WelbeVel.Hud.HudObjective>();
			// The camera is created after the HUD and tagged MainCamera afterwards, so the HUD
			// must find the camera later rather than when it is created.
			GameObject cam = new GameObject("MainCamera", typeof(Camera));
			cam.tag = "MainCamera";
			GameObject goal = new GameObject("Goal");
			// Inactive until its icon fields are filled, so the component starts with everything
			// set.
			goal.SetActive(false);
			goal.transform.position = new Vector3(0, 0, 50);
			WelbeVel.Hud.ObjectiveIcon icon = goal.AddComponent<WelbeVel.Hud.ObjectiveIcon>();
			icon.UIIcon = new GameObject("GoalMarker", typeof(RectTransform)).GetComponent<RectTransform>();
			icon.Arrow = new GameObject("GoalArrow", typeof(RectTransform)).GetComponent<RectTransform>();
			icon.DistanceText = new GameObject("GoalDistance", typeof(RectTransform)).AddComponent<Text>();
			goal.SetActive(true);

			EngineLoop.RunFrame(0.02f);
			// The message lists every captured exception if the assertion fails.
			Assert.True(exceptions.Count == 0, string.Join("\n", exceptions));
			// The goal lies straight ahead of a camera at the origin, so its marker sits at the
			// screen's centre.
			Assert.Equal(new Vector2(Screen.width / 2f, Screen.height / 2f), (Vector2)icon.UIIcon.position);
		}

		[Fact]
		public void ADestroyedPropPlaysTheEffectsUnderItsWreck()
		{
			Game.Start();
			DestructiblePropHealth prop = new GameObject("Tower").AddComponent<DestructiblePropHealth>();
			prop.PropAlive = new GameObject("TowerAlive");
			prop.PropAlive.transform.SetParent(prop.transform);
			prop.PropDestroyed = new GameObject("TowerWreck");
			prop.PropDestroyed.transform.SetParent(prop.transform);
			ParticleSystem smoke = new GameObject("Smoke").AddComponent<ParticleSystem>();
			// The smoke is a child of the wreck, so it can only play once the wreck is shown.
			smoke.transform.SetParent(prop.PropDestroyed.transform);
			EngineLoop.RunFrame(0.02f);
			// After the first frame only the live prop is shown.
			Assert.False(prop.PropDestroyed.activeSelf);

			// Damage equal to the start health destroys the prop immediately, showing the wreck
			// and playing the smoke beneath it.
			prop.TakeDamage(prop.StartHealth);
			Assert.True(prop.PropDestroyed.activeSelf);
			Assert.True(smoke.isPlaying);
		}
	}
}
