/*
 * Adds the garage area to the "GUI" scene that BuildGui assembles. It fills the Database with
 * tanks, flags, special guns and commanders, then builds the showroom, the shop, skin, flag,
 * weapon and commander menus, the wallet counters, the fly-in coins and the unlock reminder. All
 * of this hangs off roots and children that stay inactive until WakeAll wakes them together. The
 * GarageMenu built by Showroom is shared: the shop's buttons, the weapon label and the reminder
 * are all wired to it. Private inspector fields are filled through SetField, so their names must
 * match the component's fields exactly.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Customization;
using WelbeVel.Garage;
using WelbeVel.Pool.Impl;
using WelbeVel.UI;
using WelbeVel.Utility;

namespace Example
{
	/// <summary>
	/// The garage in "GUI": the showroom with its tanks (GarageMenu, registered as "Shop"), the shop
	/// menu that browses and buys them, the skin, flag and weapon menus, the commanders, the wallet
	/// counters with their fly-in icons and the unlock reminder, reached from the main menu.
	/// </summary>
	public static partial class GameScenes
	{
		/// <summary>
		/// BuildGui calls this after the mission and battle menus are added and before WakeAll, so
		/// both the roots list and the menus list are still being filled; menus added here end up
		/// in MenuManager.Menus.
		/// </summary>
		static partial void AddGarageMenus(GameObject canvas, List<MenuInfo> menus)
		{
			// The "Database" root is made earlier in BuildGui and stays in roots until WakeAll
			// clears the list, so this lookup finds it only while the scene is still being built.
			Database database = roots.Find(r => r.name == "Database").GetComponent<Database>();
			AddGarageData(database);

			// Assumes MainMenu is already in the list; the button ids "Shop" and "Commanders"
			// match the ids given to the menus built below.
			MenuInfo mainMenu = menus.Find(m => m.Id == "MainMenu");
			Button(mainMenu, "GarageButton", MenuButton.ButtonType.OpenMenu, "Shop");
			Button(mainMenu, "CommandersButton", MenuButton.ButtonType.OpenMenu, "Commanders");

			// A single tank prefab serves both the showroom, as BoatPrefab, and the reminder, as
			// shopItem.
			GameObject tankPrefab = new GameObject("GarageTank");
			EngineLoop.AsPrefab(tankPrefab);
			tankPrefab.AddComponent<Rigidbody>();
			tankPrefab.AddComponent<GaragePlayer>();

			// The showroom has to come first, because ShopMenu wires the garage's arrows, buy
			// buttons and name label.
			GarageMenu garage = Showroom(canvas, tankPrefab);
			menus.Add(ShopMenu(canvas, garage));
			menus.Add(CustomizationMenu<SkinUI>(canvas, "Skins"));
			menus.Add(CustomizationMenu<FlagsUI>(canvas, "Flags"));
			menus.Add(CustomizationMenu<WeaponsUI>(canvas, "Weapons"));
			// The count is read after AddGarageData, so it covers the three commanders added here
			// as well as any other area added; one card is built for each.
			menus.Add(CommandersMenu(canvas, database.Commanders.Count));

			// The counters' RectTransforms double as the targets that the fly-in coins of each
			// currency head for.
			RectTransform cash = Wallet(mainMenu.MenuRect, "CashCounter", CurrencyType.SoftCurrency);
			RectTransform gold = Wallet(mainMenu.MenuRect, "GoldCounter", CurrencyType.HardCurrency);
			FeedBack(canvas, cash, gold);

			CurrentShipUI currentShip = Child(mainMenu.MenuRect, "CurrentShip").AddComponent<CurrentShipUI>();
			currentShip.NameTexts = new Text[] { Label(currentShip.transform, "CurrentShipName") };
			currentShip.Flags = new Image[] { Child(currentShip.transform, "CurrentShipFlag").AddComponent<Image>() };

			CurrentCommanderUI currentCommander = Child(mainMenu.MenuRect, "CurrentCommander").AddComponent<CurrentCommanderUI>();
			currentCommander.Name = Label(currentCommander.transform, "CurrentCommanderName");
			currentCommander.Avatar = Child(currentCommander.transform, "CurrentCommanderAvatar").AddComponent<Image>();

			UnlockReminder(mainMenu.MenuRect, tankPrefab, garage);
		}

		/// <summary>
		/// The garage's data in the Database, beside what other areas put there: three tanks with
		/// their skins, three flags, two special guns and three commanders.
		/// </summary>
		static void AddGarageData(Database database)
		{
			// Each group is guarded by a single id, so a repeated call adds nothing. If a tank
			// with id "Sherman" already exists, none of the three tanks is added. The special guns
			// are guarded by "Railgun" and the commanders by "Veteran" in the same way, while
			// flags are checked one at a time.
			if(!database.Tanks.Exists(t => t.ID == "Sherman"))
			{
				database.Tanks.Add(TankEntry("Sherman", "M4 Sherman", 0, 0));
				database.Tanks.Add(TankEntry("T90", "T-90", 5000, 40));
				database.Tanks.Add(TankEntry("Leopard", "Leopard 2", 20000, 150));
			}
			foreach(string id in new[] { "USA", "Germany", "Japan" })
			{
				// A null from GetFlag is taken to mean no flag has that id yet.
				if(database.GetFlag(id) == null)
				{
					database.Flags.Add(new Database.Flag { ID = id, Texture = NamedTexture(id + "Flag") });
				}
			}
			if(!database.SpecialGuns.Exists(g => g.ID == "Railgun"))
			{
				database.SpecialGuns.Add(SpecialGunEntry("Railgun", 40, CurrencyType.HardCurrency));
				database.SpecialGuns.Add(SpecialGunEntry("Mortar", 8000, CurrencyType.SoftCurrency));
			}
			if(!database.Commanders.Exists(c => c.Name == "Veteran"))
			{
				database.Commanders.Add(CommanderEntry("Rookie", false, 0, 0));
				database.Commanders.Add(CommanderEntry("Veteran", true, 30, 0));
				database.Commanders.Add(CommanderEntry("General", true, 100, 20000));
			}
		}

		static Texture2D NamedTexture(string name)
		{
			// A tiny 4 by 4 placeholder texture; only its name tells it apart from the others.
			Texture2D texture = new Texture2D(4, 4);
			texture.name = name;
			return texture;
		}

		static Sprite NamedSprite(string name)
		{
			// The sprite covers the whole 4 by 4 texture, with its pivot at the bottom-left
			// corner.
			Sprite sprite = Sprite.Create(NamedTexture(name), new Rect(0, 0, 4, 4), Vector2.zero);
			sprite.name = name;
			return sprite;
		}

		static Skin SkinEntry(string id, int cost)
		{
			// Each TankEntry call creates its own Skin objects, so tanks never share skin
			// instances.
			return new Skin { Id = id, Cost = cost, Texture = NamedTexture(id + "Skin"), Sprite = new SpriteReference { Value = NamedSprite(id + "Icon") } };
		}

		static SpecialGun SpecialGunEntry(string id, int price, CurrencyType currency)
		{
			SpecialGun gun = new SpecialGun { ID = id, Name = id, Description = id + " special gun", Price = price, CurrencyType = currency };
			gun.Sprite = new SpriteReference { Value = NamedSprite(id + "Icon") };
			gun.Prefab = SpecialTurretPrefab(id);
			gun.Duration = 10;
			gun.CoolDown = 30;
			gun.DamageUI = 0.8f;
			gun.FireRateUI = 0.4f;
			return gun;
		}

		static CommanderDataObject CommanderEntry(string name, bool locked, int hard, int soft)
		{
			CommanderDataObject commander = ScriptableObject.CreateInstance<CommanderDataObject>();
			commander.Name = name;
			commander.Locked = locked;
			commander.HardCurrency = hard;
			commander.SoftCurrency = soft;
			// Integer division: 0 hard currency gives rank 1, 30 gives rank 4 and 100 gives rank
			// 11.
			commander.Rank = hard / 10 + 1;
			commander.Armor = 0.2f;
			commander.Speed = 0.1f;
			commander.Avatar = NamedSprite(name + "Avatar");
			commander.AvatarBW = NamedSprite(name + "AvatarBW");
			return commander;
		}

		/// <summary>
		/// A tank's model prefab: a hull and a mast with the flag spawner, and its data.
		/// </summary>
		static Database.Tank TankEntry(string id, string name, int soft, int hard)
		{
			GameObject model = new GameObject(id + "Model");
			EngineLoop.AsPrefab(model);
			// The hull and the mast get separate Material instances, so changing one's shared
			// material leaves the other as it is.
			Material paint = new Material(Shader.Find("Standard"));
			Child(model.transform, "Hull").AddComponent<MeshRenderer>().sharedMaterial = paint;
			GameObject mast = Child(model.transform, "Mast");
			mast.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
			FlagSpawner spawner = Child(mast.transform, "FlagMount").AddComponent<FlagSpawner>();
			spawner.DefaultFlag = NamedTexture("DefaultFlag");
			spawner.FlagPrefab = new GameObject("Flag");
			// The flag is a prefab of its own, handed to the spawner instead of being placed in
			// the model.
			EngineLoop.AsPrefab(spawner.FlagPrefab);
			// Cloth works on a SkinnedMeshRenderer, and that renderer is added first.
			spawner.FlagPrefab.AddComponent<SkinnedMeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
			spawner.FlagPrefab.AddComponent<Cloth>();
			spawner.FlagPrefab.AddComponent<Flag>();

			PlayerShipData data = ScriptableObject.CreateInstance<PlayerShipData>();
			data.UIFriendlyName = name;
			data.UIFlag = NamedSprite(id + "Flag");
			data.SoftCurrency = soft;
			data.HardCurrency = hard;
			// Every tank offers the same four skins; the default costs 0.
			data.Skins = new Skin[] { SkinEntry("Default", 0), SkinEntry("Digital", 30), SkinEntry("Desert", 20), SkinEntry("Winter", 25) };
			// The camera backs off with the hard price: 0 gives z -8, 40 gives -10 and 150 gives
			// -15.5.
			data.ShopCameraSettings = new ShopCameraSettings { Position = new Vector3(0, 3, -8 - hard / 20f), FieldOfView = 50 };
			ShipObject ship = model.AddComponent<ShipObject>();
			ship.ShipData = data;
			// The tank's Prefab is the ShipObject component on the model, not the GameObject.
			return new Database.Tank { ID = id, Prefab = ship, ShopItem = true };
		}

		/// <summary>
		/// The 3D showroom behind the menus: the garage with its camera, touch panel and the shown
		/// tank's special gun.
		/// </summary>
		static GarageMenu Showroom(GameObject canvas, GameObject tankPrefab)
		{
			// Being a root, the showroom wakes in WakeAll together with the canvas. "Shop" is used
			// both as its instance name and as the id of the menu that ShopMenu builds.
			GameObject showroom = Root("Showroom");
			GarageMenu garage = showroom.AddComponent<GarageMenu>();
			garage.InstanceName = "Shop";
			garage.ShopMenu = "Shop";
			garage.BoatPrefab = tankPrefab;
			garage.ItemParent = Child(showroom.transform, "ShowroomItems").transform;
			garage.ShopCamera = Child(showroom.transform, "ShopCameraPivot").AddComponent<ShopCamera>();
			garage.ShopCamera.Camera = Child(garage.ShopCamera.transform, "ShopCamera").AddComponent<Camera>();
			// The touch panel lives under the canvas, not the showroom, yet it drives the
			// showroom's camera.
			CameraTouchPanel touchPanel = Child(canvas.transform, "ShowroomTouchPanel").AddComponent<CameraTouchPanel>();
			touchPanel.ShopCamera = garage.ShopCamera;

			// The shown tank's special gun, on a label beside it.
			CurrentWeaponUI currentWeapon = Child(showroom.transform, "CurrentWeapon").AddComponent<CurrentWeaponUI>();
			currentWeapon.GarageMenu = garage;
			currentWeapon.Image = Child(currentWeapon.transform, "CurrentWeaponIcon").AddComponent<Image>();
			currentWeapon.Glow = Child(currentWeapon.transform, "CurrentWeaponGlow").AddComponent<Image>();
			return garage;
		}

		/// <summary>
		/// The garage's menu: arrows to browse the tanks, buy buttons for each currency and the
		/// customisation menus.
		/// </summary>
		static MenuInfo ShopMenu(GameObject canvas, GarageMenu garage)
		{
			MenuInfo menu = Menu(canvas, "Shop", 1);
			Button(menu, "ShopBackButton", MenuButton.ButtonType.CloseCurrentMenu, null);
			Button(menu, "SkinsButton", MenuButton.ButtonType.OpenMenu, "Skins");
			Button(menu, "FlagsButton", MenuButton.ButtonType.OpenMenu, "Flags");
			Button(menu, "WeaponsButton", MenuButton.ButtonType.OpenMenu, "Weapons");
			// The arrows' clicks as the inspector wires them.
			UIButtonObject(menu.MenuRect, "NextShipButton").onClick.AddListener(garage.NextItem);
			UIButtonObject(menu.MenuRect, "PreviousShipButton").onClick.AddListener(garage.PreviousItem);
			// Built by PriceButton, so each buy button carries a label for its price.
			garage.HardCurrencyButton = PriceButton(menu.MenuRect, "BuyShipGoldButton");
			garage.SoftCurrencyButton = PriceButton(menu.MenuRect, "BuyShipCashButton");
			garage.ItemName = Label(menu.MenuRect, "ShipName");
			// AdOffer is set by reflection. A misspelled name leaves SetField with no field, and
			// its SetValue call then throws.
			SetField(garage, "AdOffer", Child(menu.MenuRect, "AdOffer"));

			return menu;
		}

		/// <summary>
		/// A button with a label for its price.
		/// </summary>
		static UIButton PriceButton(Transform parent, string name)
		{
			UIButton button = UIButtonObject(parent, name);
			// The price label is a child of the button, named after the button with "Price" added.
			button.Text = Label(button.transform, name + "Price");
			return button;
		}

		/// <summary>
		/// A paged shop menu of three slots, the slot being a SkinItem prefab with its buttons.
		/// </summary>
		static MenuInfo CustomizationMenu<T>(GameObject canvas, string id) where T : CustomizationUI
		{
			MenuInfo menu = Menu(canvas, id, 1);
			Button(menu, id + "BackButton", MenuButton.ButtonType.CloseCurrentMenu, null);

			// The slot is built as a free-standing prefab, not under the menu. Each call makes a
			// separate "SkinItem", so the three menus never share one.
			GameObject slot = new GameObject("SkinItem", typeof(RectTransform));
			EngineLoop.AsPrefab(slot);
			SkinItem item = slot.AddComponent<SkinItem>();
			item.PriceText = Label(slot.transform, "PriceText");
			item.CurrencyIcon = Child(slot.transform, "CurrencyIcon").AddComponent<Image>();
			item.SkinImageButton = UIButtonObject(slot.transform, "SkinImage");
			// The slot's picture is the Image that UIButtonObject placed on the same object as the
			// button.
			item.SkinImage = item.SkinImageButton.GetComponent<Image>();
			item.EquipButton = UIButtonObject(slot.transform, "EquipButton");
			item.PreviewButton = UIButtonObject(slot.transform, "PreviewButton");
			item.SelectedButton = UIButtonObject(slot.transform, "SelectedButton");

			T ui = menu.MenuRect.gameObject.AddComponent<T>();
			// Three slots make one page.
			ui.TotalItems = 3;
			ui.SkinItemPrefab = item;
			ui.SpawnParent = Child(menu.MenuRect, id + "Slots").transform;
			ui.PageCountText = Label(menu.MenuRect, id + "PageText");
			ui.NextButton = UIButtonObject(menu.MenuRect, id + "NextPageButton");
			ui.PreviewButton = UIButtonObject(menu.MenuRect, id + "PreviousPageButton");
			ui.BuyButton = PriceButton(menu.MenuRect, id + "BuyButton");
			ui.CurrentCurrency = Child(menu.MenuRect, id + "Currency").AddComponent<Image>();
			ui.HardCurrencyIcon = NamedSprite("GoldIcon");
			ui.SoftCurrencyIcon = NamedSprite("CashIcon");
			// Only WeaponsUI has the extra weapon fields; for SkinUI and FlagsUI the cast gives
			// null and the block is skipped.
			WeaponsUI weapons = ui as WeaponsUI;
			if(weapons != null)
			{
				weapons.NameText = Label(menu.MenuRect, "WeaponName");
				weapons.DescriptionText = Label(menu.MenuRect, "WeaponDescription");
				weapons.DurationText = Label(menu.MenuRect, "WeaponDuration");
				weapons.CoolDown = Label(menu.MenuRect, "WeaponCoolDown");
				weapons.Damage = Child(menu.MenuRect, "WeaponDamage").AddComponent<Image>();
				weapons.FireRate = Child(menu.MenuRect, "WeaponFireRate").AddComponent<Image>();
			}
			return menu;
		}

		/// <summary>
		/// A card for each commander in the Database, with its buy and select buttons.
		/// </summary>
		static MenuInfo CommandersMenu(GameObject canvas, int count)
		{
			MenuInfo menu = Menu(canvas, "Commanders", 1);
			Button(menu, "CommandersBackButton", MenuButton.ButtonType.CloseCurrentMenu, null);
			// A count of 0 builds no cards. Each card's index is its position in
			// Database.Commanders, and the index is also put in the child names so they stay
			// unique.
			for(int i = 0; i < count; i++)
			{
				CommanderUI card = Child(menu.MenuRect, "Commander" + i).AddComponent<CommanderUI>();
				card.index = i;
				card.Name = Label(card.transform, "Commander" + i + "Name");
				card.Rank = Label(card.transform, "Commander" + i + "Rank");
				card.Avatar = Child(card.transform, "Commander" + i + "Avatar").AddComponent<Image>();
				card.ArmorText = Label(card.transform, "Commander" + i + "Armor");
				card.Speed = Label(card.transform, "Commander" + i + "Speed");
				card.Selected = Child(card.transform, "Commander" + i + "Selected").AddComponent<Image>();
				card.HardCurrencyButton = PriceButton(card.transform, "Commander" + i + "GoldButton");
				card.SoftCurrencyButton = PriceButton(card.transform, "Commander" + i + "CashButton");
				card.SelectButton = UIButtonObject(card.transform, "Commander" + i + "SelectButton");
			}
			return menu;
		}

		/// <summary>
		/// A counter of one currency, the place the fly-in icons of that currency go to.
		/// </summary>
		static RectTransform Wallet(Transform parent, string name, CurrencyType currency)
		{
			CurrencyUI counter = Child(parent, name).AddComponent<CurrencyUI>();
			counter.Currency = currency;
			// The counter text sits on the same object as the CurrencyUI, so the counter's
			// RectTransform is also where the text is drawn.
			counter.CurrencyText = counter.gameObject.AddComponent<Text>();
			return counter.GetComponent<RectTransform>();
		}

		/// <summary>
		/// The fly-in icons over the canvas: a pool of coin icons that fly to the counters.
		/// </summary>
		static void FeedBack(GameObject canvas, RectTransform cash, RectTransform gold)
		{
			GameObject icon = new GameObject("CoinIcon", typeof(RectTransform));
			EngineLoop.AsPrefab(icon);
			icon.AddComponent<Image>();
			icon.AddComponent<FeedBackObject>();

			GameObject feedback = Child(canvas.transform, "FeedBack");
			// The coin pool sits on the same object as the FeedBackManager, and is added before
			// the manager.
			feedback.AddComponent<ComponentPool>();
			FeedBackManager manager = feedback.AddComponent<FeedBackManager>();
			// These are private fields, so the names given here must match them exactly.
			SetField(manager, "parent", canvas.transform);
			SetField(manager, "feedbackObject", icon);
			SetField(manager, "goldSprite", NamedSprite("GoldCoin"));
			SetField(manager, "cashSprite", NamedSprite("CashCoin"));
			SetField(manager, "goldPosition", gold);
			SetField(manager, "cashPosition", cash);
		}

		/// <summary>
		/// The reminder on the main menu that a locked tank has become affordable; its checkout shows
		/// that tank in the garage.
		/// </summary>
		static void UnlockReminder(Transform mainMenu, GameObject tankPrefab, GarageMenu garage)
		{
			GameObject reminder = Child(mainMenu, "UnlockReminder");
			UnlockMessageLayout layout = reminder.AddComponent<UnlockMessageLayout>();
			GameObject tab = Child(reminder.transform, "UnlockMessageTab");
			SetField(layout, "tab", tab);
			SetField(layout, "text_description", Label(tab.transform, "UnlockMessageText"));
			SetField(layout, "bt_cancel", UIButtonObject(tab.transform, "UnlockCancelButton"));
			// The checkout also opens the garage, as the scene wires it.
			MenuButton checkout = UIButtonObject(tab.transform, "UnlockCheckoutButton").gameObject.AddComponent<MenuButton>();
			checkout.Type = MenuButton.ButtonType.OpenMenu;
			checkout.MenuId = "Shop";
			// The checkout UIButton is the same object that carries the MenuButton, so a click on
			// it also opens the "Shop" menu.
			SetField(layout, "bt_checkout", checkout.GetComponent<UIButton>());
			SetField(layout, "bt_close", UIButtonObject(tab.transform, "UnlockCloseButton"));
			// The tab starts out hidden.
			tab.SetActive(false);

			UnlockMessageManager manager = reminder.AddComponent<UnlockMessageManager>();
			SetField(manager, "shopItem", tankPrefab);
			SetField(manager, "messageTab", layout);
			SetField(manager, "inMenu", true);
			SetField(manager, "garageMenu", garage);
			// The field names are spelled "Curreny" here, and SetField needs them exactly as the
			// component declares them.
			SetField(manager, "useSoftCurreny", true);
			SetField(manager, "useHardCurreny", true);
		}
	}
}
