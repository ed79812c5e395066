/*
 * Builds the kitchen scene in code. Build sets the physics layer rule and hands Create to
 * Engine.Load. Create then builds the manager, the UI canvas, the player with the chef's cameras
 * and hands, the crosshairs, the counter items, the oven, the customers and the menu, and finally
 * the two level objects and the sandwich recipe. Small static helpers make the boxes, dishes and
 * action spots. Create must keep its order, because later steps read fields set by earlier ones:
 * Chef before the crosshairs, Oven and OvenDoor before the pizza level, and ui before any Spot.
 * Each level object is left inactive, and Manager.Spawning turns on LevelManagers[LevelNum - 1].
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// The engine's part of loading the kitchen scene: scenes are not written here, so this creates the
/// scene's objects with the game's own classes and sets the fields and events that the inspector
/// would. Boxes and empty objects stand for the art. The player stands at the origin looking along
/// +z; what he works with lies around him on the counter, within reach of a hand, but the pizza, which
/// lies between its saucing and spreading spots.
/// </summary>
public class Kitchen
{
    /// <summary>
    /// Only Create and the methods it calls set these public fields. Until Create has run, they are
    /// null.
    /// </summary>
    public Manager Manager;
    public LevelIndicatorManager Indicators;
    public MenuControl Menu;
    public CustomerOnOff[] Customers;
    public FirstPersonController Player;
    public ChefController Chef;
    public Choping Choping;
    public SauceControl Saucing;
    public IngredientSpread Spreading;
    public Camera Camera;
    public CrossHair RightCross, LeftCross;
    public Pickable Knife, Apple, Tomato, Bread, Dough, SauceBottle, KetchUpBottle, Chicken, Onion;
    public Transform TableSpot, LeftTableSpot;
    public HearthBurner Burner;
    public Oven Oven;
    public OpenningObject OvenDoor;
    public Level2Manager Level2;
    public GameObject Pizza, BakedPizza;
    public PlaceNHold SaucingSpot, SpreadingSpot;
    public SaladLevelManager Salad;
    public ChoppingIndicatorTrack ChopTrack;
    public Dish Plate, Sandwich1, Sandwich2;
    public Pickable ChoppingBoard;
    /// <summary>
    /// The canvas transform, set early in Create. Spot is static, so CreatePizzaLevel passes this
    /// field to it.
    /// </summary>
    Transform ui;

    /// <summary>
    /// Layer numbers. Camera1 holds the pickable items, Camera2 holds the hand triggers, and
    /// IgnoreRaycast (Unity's built-in layer 2) holds the triggers of the player, dishes, oven and
    /// spots. The crosshairs' HittingMask leaves layer 2 out, so they never aim at those triggers.
    /// </summary>
    const int Camera1 = 8, Camera2 = 9, IgnoreRaycast = 2;
    /// <summary>Where the pizza lies: between the saucing spot, whose player faces -x, and the spreading spot.</summary>
    static readonly Vector3 PizzaPlace = new Vector3(-0.6f, 1f, -2f);

    public static Kitchen Build()
    {
        var k = new Kitchen();
        // The project's physics settings: what is held (Camera2) meets no dish, oven or action spot.
        Physics.IgnoreLayerCollision(Camera2, IgnoreRaycast, true);
        // The delegate is bound to k, so whenever Engine.Load calls it, Create fills this
        // instance's fields.
        Engine.Load(k.Create);
        return k;
    }

    static GameObject Obj(string name, Transform parent, Vector3 localPosition, params Type[] components)
    {
        // The components in the list are added when the object is made. Passing false to SetParent
        // keeps the local pose, so localPosition is measured from the parent. With a null parent,
        // it is the world position.
        var g = new GameObject(name, components);
        g.transform.SetParent(parent, false);
        g.transform.localPosition = localPosition;
        return g;
    }

    static GameObject Box(string name, Transform parent, Vector3 localPosition, Vector3 size, string tag = "Untagged",
                          int layer = 0, bool trigger = false)
    {
        // The collider is centred on the object. Callers that need it to rise from the base move
        // its center afterwards.
        GameObject g = Obj(name, parent, localPosition);
        var box = g.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        g.tag = tag;
        g.layer = layer;
        return g;
    }

    static GameObject Ui(string name, Transform parent, bool active = true)
    {
        // A bare RectTransform under the given parent. When active is false, the object stays
        // hidden until game code turns it on.
        GameObject g = Obj(name, parent, Vector3.zero, typeof(RectTransform));
        g.SetActive(active);
        return g;
    }

    /// <summary>A place on the counter around the player, by its bearing in degrees.</summary>
    static Vector3 Counter(float bearing, float radius = 0.9f) =>
        new Vector3((float)Math.Sin(bearing * Mathf.Deg2Rad) * radius, 1f, (float)Math.Cos(bearing * Mathf.Deg2Rad) * radius);

    static Pickable Item(string name, float bearing, int holdChild = 0)
    {
        // Counter gives x = sin(bearing)·radius and z = cos(bearing)·radius at height 1. Bearing 0
        // gives (0, 1, 0.9) straight ahead, 90 gives (0.9, 1, 0) to the right, and -120 gives
        // about (-0.78, 1, -0.45), behind on the left. The Pickable tag and layer Camera1 make the
        // item something the crosshairs can hit, and the Rigidbody lets it move under physics.
        GameObject g = Box(name, null, Counter(bearing), new Vector3(0.1f, 0.1f, 0.1f), "Pickable", Camera1);
        g.AddComponent<Rigidbody>();
        var p = g.AddComponent<Pickable>();
        p.holdChildIndex = holdChild;
        return p;
    }

    static Pickable Ingredient(string name, float bearing)
    {
        // The item also gets an Ingredient component, which is what the dish recipes and the pizza
        // are built from.
        Pickable p = Item(name, bearing);
        p.gameObject.AddComponent<Ingredient>().name = name;
        return p;
    }

    /// <summary>
    /// Builds a dish with one hint box per recipe step, in the order the steps are given. Each hint
    /// is a Dropable box on layer 0, so the crosshair mask reaches it.
    /// </summary>
    static Dish Dish(string name, Transform parent, Vector3 localPosition, ChefController chef, params string[] steps)
    {
        // The trigger, as wide as the hints, reaches up to where a drop lets go, 0.2 above the hint aimed at.
        GameObject g = Box(name, parent, localPosition, new Vector3(0.3f, 0.8f, 0.3f), "Untagged", IgnoreRaycast, true);
        // With height 0.8 and center 0.2, the trigger spans -0.2 to 0.6 in local height.
        g.GetComponent<BoxCollider>().center = new Vector3(0, 0.2f, 0);
        var dish = g.AddComponent<Dish>();
        dish.chef = chef;
        // Step i's hint sits 0.08·i above the dish. Bread then Tomato gives hints at 0 and 0.08.
        dish.Recipee = steps.Select((s, i) => new RequiredIngredients {
            RecipeIng = s,
            Hint = Box(s + " Hint", g.transform, new Vector3(0, 0.08f * i, 0), new Vector3(0.3f, 0.02f, 0.3f), "Dropable"),
        }).ToArray();
        // The loop starts at 1, so only the first step's hint shows. A one-step dish hides
        // nothing.
        for (int i = 1; i < steps.Length; i++) dish.Recipee[i].Hint.SetActive(false);
        return dish;
    }

    /// <summary>A step that the dish then shows itself: the ingredient added is hidden and the dish's
    /// own part, carried with it, is shown.</summary>
    static void ShowsItself(Dish dish, int step, string part)
    {
        // The dish's own part sits where the step's hint is and starts hidden. The listener below
        // shows it.
        GameObject own = Obj(part, dish.transform, dish.Recipee[step].Hint.transform.localPosition);
        own.SetActive(false);
        dish.Recipee[step].Dummy = true;
        // The ?? keeps an event that was set before this call, so earlier listeners survive. A
        // caller that sets a new OnIngredientAdd after ShowsItself would drop the listener added
        // here.
        dish.Recipee[step].OnIngredientAdd = dish.Recipee[step].OnIngredientAdd ?? new UnityEvent();
        dish.Recipee[step].OnIngredientAdd.AddListener(() => own.SetActive(true));
    }

    static PlaceNHold Spot(string name, Vector3 position, Transform ui, bool active)
    {
        // A 1×2×1 trigger centred at height 1 spans the floor to 2, which covers the player's
        // 2-high box.
        GameObject g = Box(name, null, position, new Vector3(1f, 2f, 1f), "Untagged", IgnoreRaycast, true);
        g.GetComponent<BoxCollider>().center = new Vector3(0, 1, 0);
        var spot = g.AddComponent<PlaceNHold>();
        spot.AlternateBtns = new[] { Ui(name + " Start", ui, false), Ui(name + " End", ui, false) };
        spot.particles = Obj(name + " Particles", g.transform, Vector3.zero);
        spot.OnStartAction = new UnityEvent();
        spot.OnEndAction = new UnityEvent();
        // Hold and ReleasePlayer are added first. Listeners that callers add later, such as
        // saucing or spreading, come after them.
        spot.OnStartAction.AddListener(spot.Hold);
        spot.OnEndAction.AddListener(spot.ReleasePlayer);
        // The spreading spot is made inactive, so it stays out of play until game code turns it
        // on.
        g.SetActive(active);
        return spot;
    }

    void Create()
    {
        new GameObject("Global", typeof(Global));
        // Manager and LevelIndicatorManager share one object, and the Awake of each sets its
        // static reference if none is set yet.
        GameObject manager = Obj("Manager", null, Vector3.zero);
        Manager = manager.AddComponent<Manager>();
        Indicators = manager.AddComponent<LevelIndicatorManager>();
        Indicators.indicator = Engine.MakePrefab(new GameObject("Indicator"));
        // LevelIndicatorManager.Update puts each indicator this far above its target. A target at
        // height 1 gets its indicator at 1.3.
        Indicators.height = 0.3f;
        ui = Obj("Canvas", null, Vector3.zero, typeof(RectTransform), typeof(Canvas)).transform;

        GameObject dialogue = Ui("Dialogue", ui);
        dialogue.AddComponent<Dialogue>().dlgTxt = dialogue.AddComponent<Text>();
        GameObject warning = Ui("Warning", ui);
        // The warning text starts hidden. WarningText.Showing shows it for the given seconds and
        // then hides it again.
        warning.AddComponent<WarningText>().warningTxt = Ui("Warning Text", warning.transform, false).AddComponent<Text>();

        // The player, the chef under him, the chef's cameras and his two hands.
        GameObject player = Box("Player", null, Vector3.zero, new Vector3(0.6f, 2f, 0.6f), "Player", IgnoreRaycast);
        // With height 2 and center 1, the player's box spans from its feet at 0 up to 2.
        player.GetComponent<BoxCollider>().center = new Vector3(0, 1, 0);
        Player = player.AddComponent<FirstPersonController>();
        // The chef is a child of the player, and the two cameras sit at eye height 1.6 under the
        // chef, so all of them move with the player.
        GameObject chef = Obj("Chef", player.transform, Vector3.zero);
        chef.AddComponent<Animator>();
        GameObject cam = Obj("Main Camera", chef.transform, new Vector3(0, 1.6f, 0));
        cam.tag = "MainCamera";
        Camera = cam.AddComponent<Camera>();
        GameObject handsCam = Obj("Hands Camera", chef.transform, new Vector3(0, 1.6f, 0), typeof(Camera));
        Chef = chef.AddComponent<ChefController>();
        Chef.rightHandBentRange = 1.2f;
        Chef.leftHandBentRange = 0.9f;
        // The right hand sits at +x and the left at -x, both 1.2 up and 0.3 forward. Each fills
        // the chef's in-hand array through the out parameter.
        Chef.pickingHand = Hand("RightHand", new Vector3(0.25f, 1.2f, 0.3f), out Chef.InhandObjects);
        Chef.leftPickingHand = Hand("LeftHand", new Vector3(-0.25f, 1.2f, 0.3f), out Chef.leftInhandObjects);
        Transform Hand(string name, Vector3 at, out Transform[] inHand)
        {
            // The hand triggers are on Camera2, which Build set to ignore collisions with the
            // IgnoreRaycast layer.
            GameObject hand = Box(name, chef.transform, at, new Vector3(0.1f, 0.1f, 0.1f), "PickingHand", Camera2, true);
            // Thirteen in-hand slots, all at the same point 0.05 ahead of the hand.
            inHand = Enumerable.Range(0, 13).Select(i => Obj("In Hand " + i, hand.transform, new Vector3(0, 0, 0.05f)).transform).ToArray();
            return hand.transform;
        }

        // The chopping board with the points the hands hold while chopping.
        GameObject board = Box("Chopping Board", null, Counter(-120), new Vector3(0.4f, 0.02f, 0.3f), "Pickable", Camera1);
        // The board lies at Counter(-120), about (-0.78, 1, -0.45). CreateSaladLevel later moves
        // it under the salad level.
        ChoppingBoard = board.AddComponent<Pickable>();
        Choping = chef.AddComponent<Choping>();
        Choping.leftHandPoint = Obj("Left Hand Point", board.transform, new Vector3(-0.1f, 0.05f, 0)).transform;
        Choping.rightHandPoint = Obj("Right Hand Point", board.transform, new Vector3(0.1f, 0.05f, 0)).transform;
        // The slice tweens move the right-hand point 0.05 down and turn it 30° about x, each over
        // 0.3 s.
        Choping.slicePositionCont = Choping.rightHandPoint.gameObject.AddComponent<TweenPosition>();
        Choping.slicePositionCont.duration = 0.3f;
        Choping.slicePositionCont.to = new Vector3(0, -0.05f, 0);
        Choping.sliceRotationCont = Choping.rightHandPoint.gameObject.AddComponent<TweenRotation>();
        Choping.sliceRotationCont.duration = 0.3f;
        Choping.sliceRotationCont.to = new Vector3(30, 0, 0);
        // The Chop and End Chop buttons start shown. The Slice and end-action buttons start
        // hidden.
        Choping.choppingBtn = Ui("Chop", ui);
        Choping.endBtn = Ui("End Chop", ui);
        Choping.SliceBtn = Ui("Slice", ui, false);
        Choping.OnChopControlsOff = new[] { Ui("Walk Controls", ui) };
        Choping.EndActionBtnLevel1 = Ui("End Action Level 1", ui, false);
        Choping.EndActionBtnLevel5 = Ui("End Action Level 5", ui, false);
        Choping.Cameras = new[] { cam.transform, handsCam.transform };
        Choping.source = chef.AddComponent<AudioSource>();
        Choping.peelingClip = new AudioClip();

        Saucing = chef.AddComponent<SauceControl>();
        // Both IK points sit 0.3 above the pizza, 0.05 apart along z. At the saucing spot (x 0)
        // the player faces -x, so his right hand is toward +z.
        Saucing.LeftIkPos = Obj("Saucing Left Ik", null, PizzaPlace + new Vector3(0, 0.3f, -0.05f)).transform;
        Saucing.RightIkPos = Obj("Saucing Right Ik", null, PizzaPlace + new Vector3(0, 0.3f, 0.05f)).transform;
        Spreading = chef.AddComponent<IngredientSpread>();
        // The spreading spot at x -1.2 has the player facing +x, where right is -z, so the two
        // sides are swapped here.
        Spreading.LeftIkPos = Obj("Spreading Left Ik", null, PizzaPlace + new Vector3(0, 0.3f, 0.05f), typeof(Animator)).transform;
        Spreading.RightIkPos = Obj("Spreading Right Ik", null, PizzaPlace + new Vector3(0, 0.3f, -0.05f), typeof(Animator)).transform;
        Spreading.LeftIkPos.GetComponent<Animator>().enabled = Spreading.RightIkPos.GetComponent<Animator>().enabled = false;
        var opener = chef.AddComponent<FridgeOpener>();

        // The two crosshairs: the left hand aims through the left one, the right hand the right one.
        RightCross = Cross("Right CrossHair", false);
        LeftCross = Cross("Left CrossHair", true);
        Choping.rightCrossHair = RightCross.gameObject;
        Choping.leftCrossHair = LeftCross.gameObject;
        CrossHair Cross(string name, bool left)
        {
            GameObject g = Ui(name, ui);
            var cross = g.AddComponent<CrossHair>();
            cross.leftCrosshair = left;
            // This mask covers layers 0 and 8 (value 257). It hits the Dropable boxes on layer 0
            // and the pickables on Camera1.
            cross.HittingMask = (1 << 0) | (1 << Camera1);
            cross.crossHair = g.AddComponent<Image>();
            cross.controller = Chef;
            cross.NormalClr = Color.white;
            cross.PickableClr = new Color(0, 1, 0);
            cross.DropableClr = new Color(0, 0, 1);
            // The pick, burner and fridge buttons start hidden. The aiming text starts shown.
            GameObject pick = Ui(name + " Pick", ui, false);
            pick.AddComponent<Image>();
            cross.PickBtn = pick.AddComponent<Button>();
            cross.PickSpr = new Sprite();
            cross.DropSpr = new Sprite();
            cross.BrnrBtn = Ui(name + " Burner", ui, false);
            cross.FridgeBtn = Ui(name + " Fridge", ui, false);
            cross.curAimmingObj = Ui(name + " Aiming", ui).AddComponent<Text>();
            cross.fridgeOpener = opener;
            return cross;
        }

        // What lies on the counter around the player.
        TableSpot = Box("Table Spot", null, Counter(0) - new Vector3(0, 0.05f, 0), new Vector3(0.3f, 0.02f, 0.3f), "Dropable").transform;
        // Both spots are lowered 0.05 so they sit under the items. Counter(-20) moved down this
        // way is about (-0.31, 0.95, 0.85).
        LeftTableSpot = Box("Left Table Spot", null, Counter(-20) - new Vector3(0, 0.05f, 0), new Vector3(0.3f, 0.02f, 0.3f), "Dropable").transform;
        Knife = Item("Knife", 20);
        Knife.gameObject.AddComponent<Knife>();
        Apple = Item("Apple", 40);
        var fruit = Apple.gameObject.AddComponent<FruitInfo>();
        fruit.sliceZScale = 0.25f;
        fruit.ingredientName = "Apple";
        fruit.Slice = Engine.MakePrefab(Box("Apple Slice", null, Vector3.zero, new Vector3(0.1f, 0.1f, 0.02f)));
        fruit.Slice.AddComponent<Rigidbody>();
        // The slice point and knife point are children of the apple, 0.05 ahead of it, so they
        // move with it.
        fruit.sliceTrans = Obj("Slice Point", Apple.transform, new Vector3(0, 0, 0.05f)).transform;
        fruit.myKnifeIkPoint = Obj("Knife Point", Apple.transform, new Vector3(0, 0.05f, 0.05f)).transform;
        // These objects hang on the chef's hands at their origin and start hidden.
        fruit.ChoppedObjectInPlayerLeftHand = Obj("Chopped In Left Hand", Chef.leftPickingHand, Vector3.zero);
        fruit.ChoppedObjectInPlayerRightHand = Obj("Chopped In Right Hand", Chef.pickingHand, Vector3.zero);
        fruit.ChoppedObjectInPlayerLeftHand.SetActive(false);
        fruit.ChoppedObjectInPlayerRightHand.SetActive(false);

        // The knob lies farther out, at Counter(60, 1.1), about (0.95, 1, 0.55), turned 180° about
        // y.
        GameObject knob = Box("Burner", null, Counter(60, 1.1f), new Vector3(0.1f, 0.1f, 0.1f), "Burner");
        knob.transform.localRotation = Quaternion.Euler(0, -180, 0);
        Burner = knob.AddComponent<HearthBurner>();
        Burner.IkPos = Obj("Burner Ik", knob.transform, Vector3.zero).transform;
        // The fire is not a child of the knob. It is placed 0.1 above the knob in world space and
        // starts hidden.
        Burner.Fire = Obj("Fire", null, Counter(60, 1.1f) + new Vector3(0, 0.1f, 0));
        Burner.Fire.SetActive(false);

        Tomato = Ingredient("Tomato", 180);
        Bread = Ingredient("Bread", 200);

        // The oven, its door on a hinge, and the handle that shows once the door is open.
        GameObject oven = Box("Oven", null, Counter(-80, 1f), new Vector3(0.5f, 0.6f, 0.5f), "Untagged", IgnoreRaycast, true);
        oven.transform.localRotation = Quaternion.Euler(0, -80, 0);
        Oven = oven.AddComponent<Oven>();
        Oven.ind = 1;
        Oven.BakingObject = new System.Collections.Generic.List<BakeObject>();
        Oven.OvenAudioSource = oven.AddComponent<AudioSource>();
        Oven.timeOutSound = new AudioClip();
        Oven.ovenTrigger = oven.GetComponent<BoxCollider>();
        Oven.particles = Obj("Oven Particles", oven.transform, Vector3.zero);
        Oven.particles.SetActive(false);
        // The oven box is 0.5 deep, so z -0.25 puts the door on its front face.
        GameObject door = Obj("Oven Door", oven.transform, new Vector3(0, 0, -0.25f));
        // The hinge is 0.2 below the door, and the panel is 0.2 above the hinge. The panel
        // therefore sits at the door's centre and turns about its lower edge.
        GameObject hinge = Obj("Hinge", door.transform, new Vector3(0, -0.2f, 0));
        Box("Door Panel", hinge.transform, new Vector3(0, 0.2f, 0), new Vector3(0.5f, 0.4f, 0.05f), "Fridge");
        OvenDoor = door.AddComponent<OpenningObject>();
        OvenDoor.Info = new OpenningObjectInfo {
            IKPos = Obj("Door Ik", door.transform, new Vector3(0, 0.1f, -0.05f)).transform,
            ClosingIkPos = Obj("Door Closing Ik", door.transform, new Vector3(0, -0.2f, -0.3f)).transform,
            FridgeDoorTween = hinge.AddComponent<TweenRotation>(),
            ClosingTagObject = Box("Door Handle", door.transform, new Vector3(0, -0.2f, -0.3f), new Vector3(0.3f, 0.05f, 0.1f)),
        };
        // Turning the hinge -90° about x folds the panel down, about its lower edge.
        OvenDoor.Info.FridgeDoorTween.to = new Vector3(-90, 0, 0);
        OvenDoor.OnOpen = new UnityEvent();
        OvenDoor.OnClose = new UnityEvent();
        OvenDoor.OnOpen.AddListener(() => Oven.OvenOpenCloseStatus(true));
        OvenDoor.OnClose.AddListener(() => Oven.OvenOpenCloseStatus(false));
        // On close, OvenOpenCloseStatus(false) is added before StartBaking, so the oven is marked
        // closed first.
        OvenDoor.OnClose.AddListener(Oven.StartBaking);

        // The customers: three tables of seated groups, and who of them orders.
        GameObject customers = Obj("Customers", null, new Vector3(0, 0, 6));
        // Three CustomerOnOff components on one object, each with two groups. Group j of table i
        // is at local (2i, 0, 2j), with its guest 0.5 farther along z. Under the parent at z 6,
        // table 1, group 1 is at (2, 0, 8) in the world.
        Customers = Enumerable.Range(0, 3).Select(i => {
            var table = customers.AddComponent<CustomerOnOff>();
            table.NumOfGroupsToOn = 1;
            table.groups = Enumerable.Range(0, 2).Select(j => {
                GameObject place = Obj($"Order Place {i}.{j}", customers.transform, new Vector3(i * 2, 0, j * 2));
                Obj("Order Point", place.transform, new Vector3(0, 1, 0));
                Box("Order Table", place.transform, new Vector3(0, 0.95f, 0), new Vector3(0.6f, 0.02f, 0.6f), "Dropable");
                // Every order place and guest starts hidden.
                place.SetActive(false);
                GameObject guest = Obj($"Customer {i}.{j}", customers.transform, new Vector3(i * 2, 0, j * 2 + 0.5f));
                guest.SetActive(false);
                return new Group { Customers = new[] { guest }, orderPlace = place };
            }).ToArray();
            return table;
        }).ToArray();
        Manager.customersOrderPlacing = customers.AddComponent<OrderPlacing>();
        // The order placing starts disabled. Manager.OrderPlacing enables it, and its Start then
        // runs.
        Manager.customersOrderPlacing.enabled = false;
        Manager.generalOrderPlacingPositions = Obj("Order Placing Position", null, new Vector3(0, 1, 5)).transform;

        // The order menu that opens the level.
        GameObject menu = Ui("Menu", ui);
        Menu = menu.AddComponent<MenuControl>();
        Menu.scrolbar = Ui("Menu Scrollbar", menu.transform).AddComponent<Scrollbar>();
        Menu.check = new Sprite();
        Menu.levelManagerSpawnDelay = 1f;
        Menu.globalSource = menu.AddComponent<AudioSource>();
        Menu.OrderCheckClip = new AudioClip();
        Order MenuOrder(params string[] items) => new Order {
            orderItems = items.Select((s, i) => new MenuInfo {
                sliderValue = i * 0.5f, check = Ui(s + " Check", menu.transform).AddComponent<Image>() }).ToArray()
        };
        Manager.LevelOrders = new[] { MenuOrder("Salad", "Salad"), MenuOrder("Pizza", "Drink") };

        // Spawning activates LevelManagers[LevelNum - 1], so index 0 must be the salad level
        // (level 1) and index 1 the pizza level (level 2). Manager.Start runs the recipe's
        // DishProgression only when recipe.Plat is set.
        Manager.LevelManagers = new[] { CreateSaladLevel(), CreatePizzaLevel() };
        CreateSandwich();
    }

    /// <summary>Level 1: two salad bowls filled in turn, then served.</summary>
    GameObject CreateSaladLevel()
    {
        GameObject level = Obj("Salad Level", null, Vector3.zero);
        Salad = level.AddComponent<SaladLevelManager>();
        Salad.SaladPlateStands = Obj("Salad Plate Stands", level.transform, Counter(150)).transform;
        // Bowl 1 at bearing -40 takes the apple, and bowl 2 at 140 takes the tomato. Only bowl 1's
        // stand hint starts shown.
        Dish bowl1 = Dish("Salad Bowl 1", level.transform, Counter(-40), Chef, "Apple");
        Dish bowl2 = Dish("Salad Bowl 2", level.transform, Counter(140), Chef, "Tomato");
        GameObject hint2 = Obj("Salad Bowl 2 Stand Hint", level.transform, Counter(140));
        hint2.SetActive(false);
        Salad.thisLevelDishes = new[] {
            new DishesInfo { Dish = bowl1, dishHint = Obj("Salad Bowl 1 Stand Hint", level.transform, Counter(-40)), HoldIndex = 1 },
            new DishesInfo { Dish = bowl2, dishHint = hint2, HoldIndex = 1 },
        };
        ChopTrack = level.AddComponent<ChoppingIndicatorTrack>();
        ChopTrack.curDish = bowl1;
        ChopTrack.choppingBoard = ChoppingBoard;
        // The board point lies farther out, at Counter(-140, 1.2), lowered 0.05 like the table
        // spots.
        ChopTrack.choppingBoardAdjustingPoint = Box("Board Point", level.transform, Counter(-140, 1.2f) - new Vector3(0, 0.05f, 0),
                                                    new Vector3(0.4f, 0.02f, 0.3f), "Dropable").transform;
        ChopTrack.OrderPlacement = Manager.generalOrderPlacingPositions;
        // The board and the fruit are this level's: picking them sets the chopping indicators going.
        ChoppingBoard.transform.parent = Apple.transform.parent = level.transform;
        ChoppingBoard.OnPicked = new UnityEvent();
        ChoppingBoard.OnPicked.AddListener(ChopTrack.ChoppingBoardCall);
        Apple.OnPicked = new UnityEvent();
        Apple.OnPicked.AddListener(ChopTrack.ChoppingElementCheck);
        // The event is created before ShowsItself is called, so the ?? there keeps this listener
        // and adds its own after it.
        bowl1.Recipee[0].OnIngredientAdd = new UnityEvent();
        bowl1.Recipee[0].OnIngredientAdd.AddListener(ChopTrack.StartOnFinalDishPickable);
        ShowsItself(bowl1, 0, "Salad Apple");
        ShowsItself(bowl2, 0, "Salad Tomato");
        // The level stays inactive until Manager.Spawning turns it on.
        level.SetActive(false);
        return level;
    }

    /// <summary>Level 2: the pizza, from dough to the oven.</summary>
    GameObject CreatePizzaLevel()
    {
        GameObject level = Obj("Pizza Level", null, Vector3.zero);
        Level2 = level.AddComponent<Level2Manager>();
        Level2.chef = Chef;
        Level2.levelStartIndicator = Obj("Level Start", level.transform, Counter(160)).transform;

        // The dough lies at bearing 160, the same place as the level start indicator.
        Dough = Ingredient("Dough", 160);
        Dough.transform.parent = level.transform;
        // The pizza has a trigger box, plus a solid box of the same size added next.
        Pizza = Box("Pizza", level.transform, PizzaPlace, new Vector3(0.3f, 0.05f, 0.3f), "Pickable", Camera1, true);
        Pizza.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.05f, 0.3f);
        // Both colliders and the Pickable start disabled, so the pizza cannot be aimed at or
        // picked until game code enables them.
        foreach (BoxCollider c in Pizza.GetComponents<BoxCollider>()) c.enabled = false;
        var pan = Pizza.AddComponent<Pickable>();
        pan.holdChildIndex = 1;
        pan.enabled = false;
        Pizza.AddComponent<Ingredient>().name = "Pizza";
        Level2.OrgPizza = Pizza;
        // The pan dish is a child of the pizza at its origin, so the dough hint lies at PizzaPlace
        // and moves with the pizza.
        Level2.thisLvlDish = Dish("Pizza Pan", Pizza.transform, Vector3.zero, Chef, "Dough");
        Level2.thisLvlDish.indicatorOn = true;
        Level2.thisLvlDish.Recipee[0].Guidence = "Place The Dough In The Pizza Pan";
        ShowsItself(Level2.thisLvlDish, 0, "Pizza Dough");
        Level2.pizaSauce = Obj("Pizza Sauce", Pizza.transform, Vector3.zero).transform;
        Level2.ketchUp = Obj("Ketch Up", Pizza.transform, Vector3.zero).transform;
        // Both layers lie at the pizza's origin, flattened to a tenth along z.
        Level2.pizaSauce.localScale = Level2.ketchUp.localScale = new Vector3(1, 1, 0.1f);
        // The baked pizza waits hidden where the oven is, at Counter(-80, 1).
        BakedPizza = Box("Baked Pizza", level.transform, Counter(-80, 1f), new Vector3(0.3f, 0.05f, 0.3f), "Pickable", Camera1);
        BakedPizza.AddComponent<Pickable>().holdChildIndex = 1;
        BakedPizza.SetActive(false);
        Level2.BakedPizza = BakedPizza;

        SauceBottle = Bottle("Pizza Sauce Bottle", 80, Level2.pizaSauce);
        KetchUpBottle = Bottle("Ketch Up Bottle", 100, Level2.ketchUp);
        Level2.pizaSauceBottle = SauceBottle.transform;
        Level2.ketchUpBottle = KetchUpBottle.transform;
        Pickable Bottle(string name, float bearing, Transform sauceObject)
        {
            // Each bottle is a counter item moved under the level, so it shows only with the
            // level. The sauce layer it fills is passed in as sauceObject.
            Pickable p = Item(name, bearing);
            p.transform.parent = level.transform;
            var sauce = p.gameObject.AddComponent<Sauce>();
            sauce.Name = name;
            sauce.Quantity = 2f;
            sauce.EjectionSpeed = 0.5f;
            sauce.viscosity = 0.5f;
            sauce.SauceObject = sauceObject;
            sauce.StreamParticles = Obj(name + " Stream", p.transform, Vector3.zero);
            sauce.StreamParticles.SetActive(false);
            return p;
        }

        Chicken = Topping("Chicken", 120, out Level2.chicken);
        Onion = Topping("Onion", 140, out Level2.onion);
        Level2.chickenIng = Chicken.transform;
        Level2.onionIng = Onion.transform;
        Pickable Topping(string name, float bearing, out IngredientToSpread spread)
        {
            Pickable p = Item(name, bearing);
            p.transform.parent = level.transform;
            spread = p.gameObject.AddComponent<IngredientToSpread>();
            // Each topping keeps a prefab of small 0.03 pieces, each with a Rigidbody.
            spread.obj = Engine.MakePrefab(Box(name + " Piece", null, Vector3.zero, new Vector3(0.03f, 0.03f, 0.03f)));
            spread.obj.AddComponent<Rigidbody>();
            spread.delay = 0.5f;
            return p;
        }

        // The spots lie 0.6 either side of the pizza in x: saucing at x 0, spreading at x -1.2.
        // Only the saucing spot starts active.
        SaucingSpot = Spot("Saucing Spot", new Vector3(0, 0, -2), ui, true);
        SaucingSpot.OnStartAction.AddListener(Saucing.SuacingCall);
        SaucingSpot.OnEndAction.AddListener(Saucing.EndSaucing);
        SpreadingSpot = Spot("Spreading Spot", new Vector3(-1.2f, 0, -2), ui, false);
        SpreadingSpot.OnStartAction.AddListener(Spreading.SpreadIngredients);
        SpreadingSpot.OnEndAction.AddListener(Spreading.EndSpreading);
        Level2.saucingPositionParticles = SaucingSpot;
        Level2.spreadingPositionParticles = SpreadingSpot;
        Level2.SaucingBtnEndAction = Ui("Saucing End Action", ui).AddComponent<Animator>();
        Level2.IngBtnEndAction = Ui("Spreading End Action", ui).AddComponent<Animator>();
        // Both end-action animators start disabled.
        Level2.SaucingBtnEndAction.enabled = Level2.IngBtnEndAction.enabled = false;

        // The baking place in the oven: the pizza put there starts the bake when the door closes.
        Level2.ovenDoor = OvenDoor;
        Level2.OvenDoorIkPos = OvenDoor.Info.IKPos;
        // The baking place is made at the oven's origin and then moved under the level. Its world
        // position stays inside the oven, while its visibility follows the level.
        Dish bakingPlace = Dish("Baking Place", Oven.transform, Vector3.zero, Chef, "Pizza");
        bakingPlace.transform.parent = level.transform;
        bakingPlace.Recipee[0].OnIngredientAdd = new UnityEvent();
        bakingPlace.Recipee[0].OnIngredientAdd.AddListener(Level2.PutToBake);
        // The hint of the baking step is the place the pizza is aimed at inside the oven.
        Level2.pizaBakingPlace = bakingPlace.Recipee[0].Hint.transform;
        level.SetActive(false);
        return level;
    }

    /// <summary>The sandwich recipe that the manager runs: a plate, then two sandwiches on it.</summary>
    void CreateSandwich()
    {
        // Bread comes first. The tomato hint, 0.08 higher, stays hidden until the bread step is
        // done. Counter(200, 0.6) is about (-0.21, 1, -0.56).
        Plate = Dish("Sandwich Plate", null, Counter(200, 0.6f), Chef, "Bread", "Tomato");
        Plate.indicatorOn = true;
        Plate.Recipee[1].Guidence = "Put The Tomato On The Bread";
        // The sandwiches and their hints have no parent, so they are not tied to either level
        // object. The two hints sit at the sandwiches' own places and start hidden.
        Sandwich1 = Dish("Sandwich 1", null, Counter(230, 0.6f), Chef, "Bread");
        Sandwich2 = Dish("Sandwich 2", null, Counter(260, 0.6f), Chef, "Tomato");
        Manager.recipe = new RecipeInfo {
            Plat = Plate, Sandwich1 = Sandwich1, Sandwich2 = Sandwich2,
            sandwich1Hint = Obj("Sandwich 1 Hint", null, Counter(230, 0.6f)),
            sandwich2Hint = Obj("Sandwich 2 Hint", null, Counter(260, 0.6f)),
        };
        Manager.recipe.sandwich1Hint.SetActive(false);
        Manager.recipe.sandwich2Hint.SetActive(false);
    }
}
