/*
 * xUnit tests that build scene objects in code, advance time through EngineLoop's simulated
 * frames, and assert what the components did. Each test first calls Game.Start(), then creates
 * objects, often while they are inactive so their fields are in place before they wake. It fills
 * private serialized fields through Set and drives input through pointer events, key state or
 * EventManager calls. Tests that subscribe to EventManager's static events remove their handlers
 * in finally, so a failing assertion leaves no handler behind for later tests.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using WelbeVel.LoadingScreen;
using WelbeVel.UI;
using WelbeVel.UI.Examples;
using ExampleDialogue = WelbeVel.UI.Examples.DialogueData;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The scene behaviours that no menu reaches: each built plainly in a test and run by the frame loop.
	/// </summary>
	public class UtilityTests
	{
		/// <summary>Sets a private [SerializeField] as the Inspector would.</summary>
		static void Set(object target, string name, object value)
		{
			// Only fields declared on the runtime type itself are found, because private fields of
			// base classes are not returned for a derived type. A misspelled name makes GetField
			// return null, so SetValue throws NullReferenceException, and a value of the wrong
			// type makes SetValue throw ArgumentException.
			target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
		}

		static GameObject UI(string name, Vector2 size, Vector3 position)
		{
			// Passing typeof(RectTransform) gives the object a RectTransform in place of a plain
			// Transform, which is what lets the cast on the next line succeed.
			GameObject go = new GameObject(name, typeof(RectTransform));
			((RectTransform)go.transform).sizeDelta = size;
			go.transform.position = position;
			return go;
		}

		[Fact]
		public void DraggedItemFollowsThePointerOntoADropSlotAndOffIt()
		{
			Game.Start();
			Camera cam = new GameObject("UICamera", typeof(Camera)).GetComponent<Camera>();
			// The MainCamera tag makes Camera.main return this camera, and its position at z = -10
			// keeps the z = 0 UI objects in front of it for WorldToScreenPoint.
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0, 0, -10);
			UIDraggable card = UI("Card", Vector2.one, new Vector3(-3, 0, 0)).AddComponent<UIDraggable>();
			UIDroppable slot = UI("Slot", Vector2.one, new Vector3(3, 0, 0)).AddComponent<UIDroppable>();

			// The card spans x from -3.5 to -2.5, so a press at -2.8 lands inside it, 0.2 to the
			// right of its centre.
			PointerEventData finger = new PointerEventData(null) { position = cam.WorldToScreenPoint(new Vector3(-2.8f, 0, 0)) };
			card.OnPointerDown(finger);
			finger.position = cam.WorldToScreenPoint(new Vector3(3.2f, 0, 0));
			// With the pointer at 3.2, keeping the 0.2 grab offset puts the card at 3.2 - 0.2 = 3,
			// exactly on the slot, and the slot records the card as the one over it.
			EngineLoop.Run(0.2f);
			Assert.True(Vector3.Distance(new Vector3(3, 0, 0), card.transform.position) < 0.01f);
			Assert.Same(card, slot.curDragable);

			// At x = 0.2 the card sits at x = 0, clear of the slot, and the slot is expected to
			// drop its reference before the pointer is released.
			finger.position = cam.WorldToScreenPoint(new Vector3(0.2f, 0, 0));
			EngineLoop.Run(0.2f);
			card.OnPointerUp(finger);
			Assert.Null(slot.curDragable);

			// Moved into the slot, the card glides there, a unit a second, and then hangs under it.
			slot.StartCoroutine(slot.MoveToPosition(card.transform));
			EngineLoop.Run(1f);
			// Starting from x = 0 and moving one unit per second, the card should be near x = 1
			// after one second and not yet parented to the slot.
			Assert.InRange(card.transform.position.x, 0.8f, 1.2f);
			Assert.NotSame(slot.transform, card.transform.parent);
			// After 3.5 seconds in all, the 3 units are covered and the card is expected both on
			// the slot and parented to it.
			EngineLoop.Run(2.5f);
			Assert.True(Vector3.Distance(new Vector3(3, 0, 0), card.transform.position) < 0.01f);
			Assert.Same(slot.transform, card.transform.parent);
		}

		[Fact]
		public void AButtonGroupSetActiveTwiceRelaysEachClickOnce()
		{
			Game.Start();
			GameObject go = UI("Mission1", Vector2.one, Vector3.zero);
			// Awake and OnEnable of a component added to an inactive object wait until the object
			// is activated, so the group is set up before they run.
			go.SetActive(false);
			ButtonStateGroup group = go.AddComponent<ButtonStateGroup>();
			GameObject button = UI("Mission1Button", Vector2.one, Vector3.zero);
			button.transform.SetParent(go.transform);
			button.AddComponent<Image>();
			group.ActiveButton = button.AddComponent<UIButton>();
			int clicks = 0;
			group.OnClick = new UnityEngine.Events.UnityEvent();
			group.OnClick.AddListener(() => clicks++);
			// Active from the Inspector, then again as the mission select sets each unlocked mission.
			Set(group, "_buttonState", State.Active);
			go.SetActive(true);
			// The group now receives Active a second time. The single click below must still raise
			// OnClick only once, so clicks must equal 1 and not 2.
			group.SetState(State.Active);
			Assert.True(Example.Program.Click("Mission1Button"));
			Assert.Equal(1, clicks);
		}

		[Fact]
		public void APadButtonSelectedTintsItsGraphicsWithTheSelectedColour()
		{
			Game.Start();
			GameObject go = UI("CrossFireButton", Vector2.one, Vector3.zero);
			go.SetActive(false);
			// Passing false for worldPositionStays keeps the button's local layout under the
			// Canvas, which Game.Start() must already have created for Find to succeed.
			go.transform.SetParent(GameObject.Find("Canvas").transform, false);
			Image image = go.AddComponent<Image>();
			CrossPlatformButton button = go.AddComponent<CrossPlatformButton>();
			button.buttonInput = ButtonInputs.Fire;
			button.targetGraphic = image;
			go.SetActive(true);
			// One frame lets the event system and the newly enabled button run before any pointer
			// events are sent.
			EngineLoop.RunFrame(0.1f);
			PointerEventData data = new PointerEventData(EventSystem.current);
			// The events go straight to the button object through ExecuteEvents, so no raycast or
			// pointer position is involved.
			ExecuteEvents.Execute(go, data, ExecuteEvents.pointerDownHandler);
			ExecuteEvents.Execute(go, data, ExecuteEvents.pointerUpHandler);
			ExecuteEvents.Execute(go, data, ExecuteEvents.pointerClickHandler);
			EngineLoop.Run(0.5f);
			Assert.Same(go, EventSystem.current.currentSelectedGameObject);
			// Selectable tints its target graphic with the state colour multiplied by
			// colorMultiplier, and the 0.5 s run gives the colour fade time to finish.
			Assert.Equal(button.colors.selectedColor * button.colors.colorMultiplier, image.canvasRenderer.GetColor());
		}

		[Fact]
		public void TimedObjectsActivateDeactivateAndDestroyWhenDue()
		{
			Game.Start();
			GameObject hidden = new GameObject("Hidden");
			hidden.SetActive(false);
			GameObject shown = new GameObject("Shown");
			GameObject doomed = new GameObject("Doomed");
			GameObject timer = new GameObject("Timer");
			// The timer stays inactive until its entries are assigned, so it starts with all three
			// of them.
			timer.SetActive(false);
			timer.AddComponent<TimedObjectActivator>().entries.entries = new[] {
				new TimedObjectActivator.Entry { target = hidden, action = TimedObjectActivator.Action.Activate, delay = 1 },
				new TimedObjectActivator.Entry { target = shown, action = TimedObjectActivator.Action.Deactivate, delay = 1 },
				new TimedObjectActivator.Entry { target = doomed, action = TimedObjectActivator.Action.Destroy, delay = 1 } };
			GameObject shell = new GameObject("Shell");
			GameObject smoke = new GameObject("Smoke");
			smoke.transform.SetParent(shell.transform);
			shell.SetActive(false);
			// The destructor is added while the shell is inactive, so m_DetachChildren is already
			// true when the component wakes, and the smoke child is expected to outlive the shell.
			Set(shell.AddComponent<TimedObjectDestructor>(), "m_DetachChildren", true);
			shell.SetActive(true);
			timer.SetActive(true);

			EngineLoop.Run(0.9f);
			// At 0.9 s no entry with a 1 s delay has fired, and the shell still exists under its
			// default lifetime.
			Assert.True(shown.activeSelf && !hidden.activeSelf && doomed != null && shell != null);
			EngineLoop.Run(0.2f);
			// Unity's overloaded == reports destroyed objects as null, so at 1.1 s these checks
			// confirm destruction, not just a cleared reference.
			Assert.True(!shown.activeSelf && hidden.activeSelf && doomed == null && shell == null);
			Assert.True(smoke != null && smoke.transform.parent == null);
		}

		[Fact]
		public void SmoothFollowKeepsTheCameraBehindAndAboveItsTarget()
		{
			Game.Start();
			Transform ship = new GameObject("Ship").transform;
			ship.position = new Vector3(5, 0, 0);
			// A yaw of 90 degrees points the ship's forward along +x.
			ship.eulerAngles = new Vector3(0, 90, 0);
			SmoothFollow follow = new GameObject("FollowCam").AddComponent<SmoothFollow>();
			Set(follow, "target", ship);
			// Very high damping makes the smoothing reach its target within the 0.1 s run, so the
			// assertions can check the settled position.
			Set(follow, "rotationDamping", 100f);
			Set(follow, "heightDamping", 100f);

			EngineLoop.Run(0.1f);
			// The expected point is 10 units behind the ship along -x and 5 units above it:
			// (5,0,0) - (10,0,0) + (0,5,0) = (-5,5,0).
			Assert.True(Vector3.Distance(new Vector3(-5, 5, 0), follow.transform.position) < 0.01f);
			// The camera must also face the ship, with its forward vector along the line from the
			// camera to the ship.
			Assert.True(Vector3.Angle(ship.position - follow.transform.position, follow.transform.forward) < 0.1f);
		}

		[Fact]
		public void RowHelperStacksRowsInTheScrollContentAndAddsMissingOnes()
		{
			Game.Start();
			GameObject prefab = new GameObject("Row", typeof(RectTransform));
			// The row object is marked as a prefab before it is configured, so the rows are
			// instantiated from a template and not from a live scene object.
			EngineLoop.AsPrefab(prefab);
			((RectTransform)prefab.transform).sizeDelta = new Vector2(100, 40);
			RowItem row = prefab.AddComponent<RowItem>();
			row.BackGround = prefab.AddComponent<Image>();
			ScrollRect scroll = new GameObject("Scroll").AddComponent<ScrollRect>();
			scroll.content = (RectTransform)UI("Content", Vector2.zero, Vector3.zero).transform;

			var rows = RowHelper.CreateRows(row, 3, scroll, new[] { Color.white, Color.gray });
			// Three 40-unit rows make content 3 * 40 = 120 tall. Row 2 sits at -(2 * 40 + 20) =
			// -100, its centre below the top.
			Assert.Equal(new Vector2(0, 120), scroll.content.sizeDelta);
			Assert.Equal(new Vector2(0, -100), ((RectTransform)rows[2].transform).anchoredPosition);
			// Colours alternate by index, so row 1 takes the second colour.
			Assert.Equal(Color.gray, rows[1].BackGround.color);

			// Asking for index 4 with three existing rows makes the list five long. The content
			// grows to 5 * 40 = 200, and the new last row sits at -(4 * 40 + 20) = -180.
			RowItem fifth = RowHelper.CreateRowsIfNotExist(row, ref rows, 4, scroll);
			Assert.Equal(5, rows.Count);
			Assert.Equal(new Vector2(0, 200), scroll.content.sizeDelta);
			Assert.Equal(new Vector2(0, -180), ((RectTransform)fifth.transform).anchoredPosition);
		}

		[Fact]
		public void SceneLoaderLoadsItsScenesAndStaysAcrossThem()
		{
			Game.Start();
			EngineLoop.RegisterScene("UtilA", () => new GameObject("InA"));
			EngineLoop.RegisterScene("UtilB", () => new GameObject("InB"));
			SceneLoader loader = new GameObject("Loader").AddComponent<SceneLoader>();
			// A second SceneLoader is created so the test can check that only the first one
			// survives.
			SceneLoader copy = new GameObject("Loader2").AddComponent<SceneLoader>();

			SceneLoader.Instance.LoadScenes(new[] { "UtilA", "UtilB" });
			EngineLoop.Run(0.5f);
			Assert.NotNull(GameObject.Find("InA"));
			Assert.NotNull(GameObject.Find("InB"));
			// The assertions expect both registered scenes present and the MainMenu object gone
			// after loading.
			Assert.Null(GameObject.Find("MainMenu"));
			// The first loader survives the scene loads, and the later copy is destroyed.
			Assert.True(loader != null && copy == null);
		}

		[Fact]
		public void ProgressBarFollowsTheLoadingScreensProgress()
		{
			Game.Start();
			EngineLoop.RegisterScene("UtilEmpty", () => { });
			LoadingScreen screen = LoadingScreen.Instance;
			// The bar lives on the loading screen's own object and reads progress from it.
			ProgressBar bar = screen.gameObject.AddComponent<ProgressBar>();
			bar.Bar = new GameObject("Fill").AddComponent<Image>();
			bar.Text = new GameObject("Percent").AddComponent<Text>();

			screen.Load("UtilEmpty");
			EngineLoop.RunFrame(0.03f);
			EngineLoop.RunFrame(0.03f);
			// After two short frames the bar is expected at 0.9 fill, with the text showing the
			// same value as a whole percent.
			Assert.Equal(0.9f, bar.Bar.fillAmount);
			Assert.Equal("90%", bar.Text.text);
		}

		[Fact]
		public void ChildAffectorFlashesEachChildInTurnThenFadesIt()
		{
			Game.Start();
			GameObject group = new GameObject("Group");
			group.SetActive(false);
			Image[] images = new Image[2];
			for (int i = 0; i < 2; i++)
			{
				images[i] = UI("Child" + i, Vector2.one, Vector3.zero).AddComponent<Image>();
				images[i].transform.SetParent(group.transform);
			}
			ChildAffector fx = group.AddComponent<ChildAffector>();
			// PlayOnAwake and the other settings are assigned while the group is inactive, so they
			// are in place when it wakes on activation.
			fx.PlayOnAwake = true;
			fx.ScaleFrom = 2;
			fx.ChildDelay = 0.5f;
			fx.EndDelay = 0.5f;
			fx.StartingColor = Color.clear;
			fx.FlashToColor = Color.white;
			fx.EndColor = Color.red;
			group.SetActive(true);

			EngineLoop.Run(1.1f);
			// At 1.1 s the first child has finished shrinking from scale 2 to 1, and the second
			// child, started 0.5 s later, is still part way down.
			Assert.Equal(Vector3.one, images[0].transform.localScale);
			Assert.InRange(images[1].transform.localScale.x, 1.3f, 1.6f);
			EngineLoop.Run(2f);
			// By 3.1 s both children have passed their flash and faded to EndColor, and the second
			// child has also reached scale 1.
			Assert.True(images[0].color == Color.red && images[1].color == Color.red);
			Assert.Equal(Vector3.one, images[1].transform.localScale);
		}

		[Fact]
		public void VehicleStuckBetweenCarsWithThrottleHeldIsLiftedNearby()
		{
			Game.Start();
			GameObject ground = new GameObject("Ground", typeof(BoxCollider));
			ground.transform.position = new Vector3(0, -1, 0);
			ground.GetComponent<BoxCollider>().size = new Vector3(10, 1, 10);
			// Two cars on layer 25 sit close beside the tank so that it is boxed in.
			GameObject car = new GameObject("Car", typeof(BoxCollider)) { layer = 25 };
			car.transform.position = new Vector3(0.9f, 0, 0);
			GameObject car2 = new GameObject("Car2", typeof(BoxCollider)) { layer = 25 };
			car2.transform.position = new Vector3(0.9f, 0, 0.5f);
			GameObject tank = new GameObject("Tank", typeof(Rigidbody), typeof(BoxCollider), typeof(Health));
			tank.SetActive(false);
			Transform wheel = new GameObject("Wheel").transform;
			wheel.SetParent(tank.transform);
			wheel.localPosition = new Vector3(0, -0.4f, 0);
			// The single wheel sits 0.4 below the tank's centre.
			tank.AddComponent<EVP.VehicleController>().wheels = new[] { new EVP.Wheel { wheelTransform = wheel } };
			tank.AddComponent<VehicleSelfRighting>();
			tank.SetActive(true);

			EventManager.UpdateThrottleInput(1);
			// With throttle held, the tank is expected to stay at the origin for the first 2.5 s.
			EngineLoop.Run(2.5f);
			Assert.Equal(Vector3.zero, tank.transform.position);
			EngineLoop.Run(1f);
			// After 3.5 s in all, the tank is expected lifted to y = 2 and moved to x = 0.9, near
			// where it was stuck.
			Assert.Equal(2, tank.transform.position.y);
			Assert.Equal(0.9f, tank.transform.position.x);
		}

		[Fact]
		public void VehicleOffItsWheelsIsRightedOnItsRoof_AndLiftedWhereItLiesOnItsSide()
		{
			Game.Start();
			GameObject[] tanks = new GameObject[2];
			for (int i = 0; i < 2; i++)
			{
				tanks[i] = new GameObject("Tank" + i, typeof(Rigidbody), typeof(BoxCollider), typeof(Health));
				tanks[i].SetActive(false);
				Transform wheel = new GameObject("Wheel").transform;
				wheel.SetParent(tanks[i].transform);
				wheel.localPosition = new Vector3(0, -0.4f, 0);
				tanks[i].AddComponent<EVP.VehicleController>().wheels = new[] { new EVP.Wheel { wheelTransform = wheel } };
				tanks[i].AddComponent<VehicleSelfRighting>();
				tanks[i].transform.position = new Vector3(40 + i * 20, 0, 40);
				tanks[i].SetActive(true);
			}
			// Roll 180 puts the first tank on its roof, and roll 90 puts the second on its side,
			// both with a 30 degree yaw.
			tanks[0].transform.eulerAngles = new Vector3(0, 30, 180);
			tanks[1].transform.eulerAngles = new Vector3(0, 30, 90);

			EngineLoop.Run(1.1f);
			// The tank that was on its roof is expected upright at 0.5 height in the same x and z.
			Assert.Equal(new Vector3(40, 0.5f, 40), tanks[0].transform.position);
			Assert.True(Vector3.Angle(tanks[0].transform.up, Vector3.up) < 0.1f);
			// The tank on its side is expected raised to y = 2 at its own x and z.
			Assert.Equal(new Vector3(60, 2, 40), tanks[1].transform.position);
		}

		[Fact]
		public void WobbleRotatorsBlingAndVisibilityRunEachFrame()
		{
			Game.Start();
			GameObject go = new GameObject("Gizmo");
			ScaleWobble wobble = go.AddComponent<ScaleWobble>();
			wobble.startScale = Vector3.one;
			wobble.pulseScale = 0.2f;
			go.AddComponent<ObjectRotator>().target = go.transform;
			go.GetComponent<ObjectRotator>().speed = new Vector3(0, 2, 0);
			Transform dial = new GameObject("Dial").transform;
			dial.gameObject.AddComponent<UIRotate>().speed = new Vector3(0, 0, 3);
			BlingShaderAnim bling = go.AddComponent<BlingShaderAnim>();
			bling.Mat = new Material((Shader)null);
			bool? visible = null;
			go.AddComponent<VisibleEvents>().OnVisible.AddListener(v => visible = v);

			for (int i = 0; i < 7; i++)
			{
				EngineLoop.RunFrame(0.1f);
			}
			// Seven frames of 0.1 s are run, and the wobble scale is expected to follow 1 +
			// cos(unscaled time) * 0.2.
			Assert.Equal(1 + Mathf.Cos(Time.unscaledTime) * 0.2f, go.transform.localScale.x, 4);
			// A speed of 2 gives 14 degrees after 7 frames, which is 2 per frame. A per-second
			// rate would give only 1.4 degrees.
			Assert.Equal(14, go.transform.eulerAngles.y, 3);
			// In the same way, 3 per frame over 7 frames gives 21 degrees.
			Assert.Equal(21, dial.eulerAngles.z, 3);
			// The shader's _time property is expected to equal the 0.7 s that have elapsed.
			Assert.Equal(0.7f, bling.Mat.GetFloat("_time"), 4);
			// The renderer's visibility messages, as the engine sends them when drawn.
			go.SendMessage("OnBecameVisible");
			Assert.True(visible);
			go.SendMessage("OnBecameInvisible");
			Assert.False(visible);
		}

		[Fact]
		public void ShipHolderSwapsOnlyOnItsOwnShipsVisibility_AndRecyclesEachShipOnce()
		{
			Game.Start();
			GameObject ship = new GameObject("Ship");
			new GameObject("Hull", typeof(IsShipVisible)).transform.SetParent(ship.transform);
			GameObject placeholder = new GameObject("Placeholder");
			new GameObject("Hull", typeof(IsShipVisible)).transform.SetParent(placeholder.transform);
			EngineLoop.AsPrefab(ship);
			EngineLoop.AsPrefab(placeholder);
			// The pool: each request a new copy, each recycled one kept to be handed out again.
			List<GameObject> requested = new List<GameObject>();
			List<Transform> recycled = new List<Transform>();
			// Each request instantiates a fresh copy, so the length of requested counts the
			// requests.
			EventManager.ReturnDelegate<GameObject> request = prefab =>
			{
				requested.Add(Object.Instantiate(prefab));
				return requested[requested.Count - 1];
			};
			EventManager.GenericDelegate<Transform> recycle = recycled.Add;
			EventManager.OnRequestEnemy += request;
			EventManager.OnShipRecycle += recycle;
			try
			{
				GameObject enemy = new GameObject("Enemy", typeof(Health));
				IsShipVisibleListener holder = new GameObject("Holder").AddComponent<IsShipVisibleListener>();
				holder.transform.SetParent(enemy.transform);
				holder.SetShipPrefabs(ship, placeholder, null);
				// One frame lets the holder request its first instance.
				EngineLoop.RunFrame(0.02f);

				requested[0].GetComponentInChildren<IsShipVisible>().OnBecameVisible();
				requested[1].GetComponentInChildren<IsShipVisible>().OnBecameInvisible();
				// Two visibility changes on the held copies make two swaps, so three instances in
				// all have been requested.
				Assert.Equal(3, requested.Count);
				// The first placeholder, handed back, is seen again elsewhere.
				requested[0].GetComponentInChildren<IsShipVisible>().OnBecameVisible();
				// The event comes from a copy the holder has already handed back, so it neither
				// requests another instance nor marks the holder visible.
				Assert.Equal(3, requested.Count);
				Assert.False(holder.VisibilityState);

				holder.Recycle();
				// Setting prefabs again after Recycle must not return anything a second time, so
				// recycled lists each of the three instances exactly once, in request order.
				holder.SetShipPrefabs(ship, placeholder, null);
				Assert.Equal(new[] { requested[0].transform, requested[1].transform, requested[2].transform }, recycled);
			}
			finally
			{
				// The handlers are static events, so they are removed even when an assertion
				// fails.
				EventManager.OnRequestEnemy -= request;
				EventManager.OnShipRecycle -= recycle;
			}
		}

		[Fact]
		public void SpaceShowsTheExampleDialogueThroughTheDialogueBox()
		{
			Game.Start();
			SceneManager.LoadScene("Essentials", LoadSceneMode.Additive);
			EngineLoop.Run(0.2f);
			// A second dialogue box that wakes gives way to the scene's.
			Object.Instantiate(DialogueText.Instance.gameObject);
			// One frame lets the duplicate wake and yield to the scene's dialogue box.
			EngineLoop.RunFrame(0.03f);
			ExampleDialogue data = ScriptableObject.CreateInstance<ExampleDialogue>();
			data.Dialogue = new ExampleDialogue.DialogueSequenceData { Dialogues = new[] { new ExampleDialogue.DialogueInfo { Name = "Captain", Text = "Hi" } } };
			new GameObject("DialogueTest").AddComponent<DisplayDialogueTest>().Dialogue = data;

			Input.SetKey(KeyCode.Space, true);
			EngineLoop.RunFrame(0.03f);
			// Space is held for exactly one frame, which gives the test object a single press to
			// react to.
			Input.SetKey(KeyCode.Space, false);
			// A second of frames gives the dialogue box time to write out the full line.
			EngineLoop.Run(1f);
			Assert.Equal("Captain", GameObject.Find("DialogueName").GetComponent<Text>().text);
			Assert.Equal("Hi<color=#0000></color>", GameObject.Find("DialogueLine").GetComponent<Text>().text);
		}

		[Fact]
		public void TestPlayerEnemyAndAllyReportThemselvesToEventManager()
		{
			Game.Start();
			Transform player = null, enemy = null, ally = null;
			EventManager.GenericDelegate<Transform> onPlayer = t => player = t, onEnemy = t => enemy = t, onAlly = t => ally = t;
			EventManager.OnRegisterPlayer += onPlayer;
			EventManager.OnEnemyKilled += onEnemy;
			EventManager.OnAllyKilled += onAlly;
			try
			{
				TestPlayer p = new GameObject("P").AddComponent<TestPlayer>();
				TestEnemy e = new GameObject("E").AddComponent<TestEnemy>();
				TestAlly a = new GameObject("A").AddComponent<TestAlly>();
				// Both flags are set before the first frame, so enemy and ally report their deaths
				// in the same frame as the player registers.
				e.killMe = a.killMe = true;
				EngineLoop.RunFrame(0.03f);
				Assert.Same(p.transform, player);
				// Each killed object reports its own transform and is then deactivated.
				Assert.True(enemy == e.transform && !e.gameObject.activeSelf);
				Assert.True(ally == a.transform && !a.gameObject.activeSelf);
			}
			finally
			{
				EventManager.OnRegisterPlayer -= onPlayer;
				EventManager.OnEnemyKilled -= onEnemy;
				EventManager.OnAllyKilled -= onAlly;
			}
		}

		[Fact]
		public void MeshCanvasRenderEmitsItsCentredMeshAndScalesACopy()
		{
			Game.Start();
			Mesh mesh = new Mesh();
			mesh.vertices = new[] { Vector3.zero, new Vector3(2, 0, 0), new Vector3(0, 2, 0) };
			mesh.normals = new[] { Vector3.back, Vector3.back, Vector3.back };
			mesh.uv = new[] { Vector2.zero, Vector2.right, Vector2.up };
			mesh.triangles = new[] { 0, 1, 2 };
			GameObject go = UI("MeshUI", Vector2.one, Vector3.zero);
			go.SetActive(false);
			MeshCanvasRender render = go.AddComponent<MeshCanvasRender>();
			render.mesh = mesh;
			render.hoi = 3;
			render.lol = 2;
			render.Scale = new Vector3(2, 2, 2);
			render.material = new Material((Shader)null);
			go.SetActive(true);
			// On enable, the component is expected to hand its material to the CanvasRenderer.
			Assert.Same(render.material, go.GetComponent<CanvasRenderer>().GetMaterial());

			// The canvas's rebuild asks the graphic for its vertices.
			VertexHelper vh = new VertexHelper();
			// OnPopulateMesh is not public, so the test reaches it by message, as a canvas rebuild
			// would.
			go.SendMessage("OnPopulateMesh", vh);
			UIVertex v = new UIVertex();
			vh.PopulateUIVertex(ref v, 1);
			Assert.Equal(3, vh.currentVertCount);
			Assert.Equal(3, vh.currentIndexCount);
			// The vertices are centred on the bounds centre (1,1,0), then scaled by 2: (2,0,0)
			// becomes (1,-1,0) and then (2,-2,0).
			Assert.Equal(new Vector3(2, -2, 0), v.position);
			// UpdateScale returns a scaled mesh with vertex 1 at (2,0,0) * 2 = (4,0,0), while the
			// next check shows the source mesh unchanged.
			Assert.Equal(new Vector3(4, 0, 0), render.UpdateScale().vertices[1]);
			Assert.Equal(new Vector3(2, 0, 0), mesh.vertices[1]);
		}
	}
}
