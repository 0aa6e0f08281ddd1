/*
 * Registers one builder per scene name with the engine; when a scene loads, its builder creates
 * the scene's objects in code. Each builder adds a main camera and the scene's controllers, then
 * sprites, buttons and labels assigned into their fields. The helpers at the end make each kind of
 * object. Every sprite gets a blank texture of the given size named after its object, so Look and
 * Point can find things by either name. The X-ray scene takes the bags packed in the sort scene
 * from CrossSerings and makes default bags for any person who has none.
 */
using System;
using System.Linq;
using Assets._Scripts.All;
using Assets._Scripts.Games.G1Sort;
using Assets._Scripts.Start;
using UnityEngine;
using UnityEngine.UI;
using UnityStub;
using Button = Assets._Scripts.All.Button;
using Menu = Assets._Scripts.Menu;
using G0 = Assets._Scripts.Games.G0Lottery;
using G1 = Assets._Scripts.Games.G1Sort;
using G3 = Assets._Scripts.Games.G3Customs;
using G6 = Assets._Scripts.Games.G6Delivery;

namespace Host
{
    /// <summary>
    /// Builds each scene's objects in code, as the engine would load them from the scene files, in
    /// the order that makes Application.loadedLevel.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Two items per person, indexed by the Persons value 0 to 3; the sort scene lays them out
        /// for packing, and the X-ray scene uses the same pairs as default bag contents.
        /// </summary>
        private static readonly Items[][] PackedItems =
        {
            new[] {Items.Glasses, Items.Camera}, new[] {Items.Dress, Items.Hat},
            new[] {Items.Ball, Items.Bear}, new[] {Items.Ship, Items.Car}
        };

        public static void Register()
        {
            Engine.AddScene("Start", Start);
            Engine.AddScene("Menu", MenuScene);
            Engine.AddScene("Intro", Intro);
            Engine.AddScene("LivingRoom", LivingRoom);
            // G1 is a second name for the living-room builder, so both names build the same
            // objects.
            Engine.AddScene("G1", LivingRoom);
            Engine.AddScene("roadtripin", RoadTrip);
            Engine.AddScene("X-ray", XRay);
            Engine.AddScene("airport_dep", AirportDeparture);
            Engine.AddScene("airport_arrival", AirportArrival);
            Engine.AddScene("Lottery", Lottery);
            Engine.AddScene("Cleaning", Cleaning);
        }

        private static void Start()
        {
            Camera();
            // LoadAssets gets its slider and error panel before StartController is added; the
            // Retry and Quit buttons call straight into the loader.
            var loader = Add<LoadAssets>(Object("LoadAssets"));
            loader.Slider = Add<Slider>(Object("Slider"));
            loader.Panel = Add<ErrorPanel>(Object("ErrorPanel"));
            Label("ErrorText", loader.Panel.transform, "No connection");
            Button("Retry", loader.Panel.transform, -1.5f, -2, loader.Restart);
            Button("Quit", loader.Panel.transform, 1.5f, -2, loader.Quit);
            Add<StartController>(Object("StartController"));
        }

        private static void MenuScene()
        {
            var camera = Camera();
            var controller = Add<Menu.MenuController>(Object("MenuController"));
            var face = Add<Menu.Interface>(Object("Interface"));
            controller.Interface = face;
            controller.Speed = 10;
            face.Camera = camera;

            var buttons = Object("Buttons").transform;
            face.PlayButton = Button("Play", buttons, 0, -2, null);
            controller.LeftButtons = Object("LeftButtons", buttons, -6, 0).transform;
            face.RateButton = Button("Rate", controller.LeftButtons, -6, 2, null);
            face.SiteButton = Button("Site", controller.LeftButtons, -6, 0.5f, null);
            face.ExitButton = Button("Exit", controller.LeftButtons, -6, -1, null);
            controller.PurchaseButton = Button("Purchase", controller.LeftButtons, -6, -2.5f, null);
            // At 100 pixels per unit, the 200x300 and 400x200 blank sprites cover 2x3 and 4x2
            // world units.
            controller.Right = Add<Animator>(Sprite("Right", null, 6, 0, 200, 300).gameObject);
            controller.Center = Add<Animator>(Sprite("Center", null, 0, 2, 400, 200).gameObject);
            controller.JetAudioSource = Add<AudioSource>(Object("Jet"));
            // 16000 samples at 8000 Hz make a 2 s clip.
            controller.JetAudioSource.clip = AudioClip.Create("jet", 16000, 1, 8000, false);

            face.EvdavioFamily = Object("EvdavioFamily", null, -20, -3).transform;
            // Persons values 0 to 3 give the four sprite names; the sprites sit one unit apart,
            // starting at x = -20.
            for (var person = 0; person < 4; person++)
                Add<Animator>(Sprite(((Persons) person).ToString(), face.EvdavioFamily, -20 + person, -3, 80, 160).gameObject);

            var exit = Add<Menu.ExitPanel>(Object("ExitPanel"));
            face.ExitPanel = exit;
            exit.Buttons = buttons;
            exit.Text = Label("ExitText", exit.transform, string.Empty);
            exit.OkButton = Button("OK", exit.transform, -1.5f, -1, null);
            exit.CancelButton = Button("Cancel", exit.transform, 1.5f, -1, null);

            var rate = Add<Menu.RateUs>(Object("RateUs"));
            rate.Text = Label("RateText", rate.transform, string.Empty);
            rate.RateButton = Button("RateNow", rate.transform, -1.5f, -1, null);
            rate.CloseButton = Button("Close", rate.transform, 1.5f, -1, null);

            Add<BillingManager>(Object("BillingManager"));
        }

        private static void Intro()
        {
            Camera();
            Add<Assets._Scripts.Intro.IntroController>(Sprite("Dark", null, 0, 0, 1920, 1080).gameObject);
        }

        private static void LivingRoom()
        {
            Camera();
            var controller = Add<SortController>(Object("SortController"));
            var face = Add<G1.Interface>(Object("Interface"));
            controller.Interface = face;
            controller.DeltaTime = 10;
            // 80000 samples at 8000 Hz make a 10 s clip.
            controller.MusicClip = AudioClip.Create("living_room", 80000, 1, 8000, false);

            face.ItemSelector = Add<ItemSelector>(Object("ItemSelector"));
            face.Bags = Add<Bags>(Object("Bags"));
            // Bag p sits at x = -6 + 4p, and its two items at -7 + 4p and -5 + 4p; for person 1
            // the bag is at -2 and the items are at -3 and -1, at y = 2.5.
            for (var person = 0; person < 4; person++)
            {
                var bag = Add<G1.Bag>(Sprite("Bag" + (Persons) person, face.Bags.transform, -6 + person * 4, -3, 200, 150).gameObject);
                bag.Person = (Persons) person;
                for (var i = 0; i < 2; i++)
                {
                    var item = Item(PackedItems[person][i], face.ItemSelector.transform, -7 + person * 4 + i * 2, 2.5f);
                    // Each item records the person whose bag it belongs in.
                    item.TargetPerson = (Persons) person;
                }
            }
            face.FatherAnimator = Add<Animator>(Sprite("Father", null, -7, -0.5f, 80, 160).gameObject);
            face.MotherAnimator = Add<Animator>(Sprite("Mother", null, -3, -0.5f, 80, 160).gameObject);
            face.EvdavioAnimator = Add<Animator>(Sprite("Evdavio", null, 1, -0.5f, 60, 120).gameObject);
            face.HenryAnimator = Add<Animator>(Sprite("Henry", null, 5, -0.5f, 60, 120).gameObject);
            // Menu button in the top right corner, wired to the controller's Menu.
            Button("Menu", null, 8, 4.5f, controller.Menu);
        }

        private static void RoadTrip()
        {
            Camera();
            var airport = Add<Assets._Scripts.Games.G2GotoAirpotr.AirportController>(Object("AirportController"));
            var car = Sprite("Car", null, 0, -2, 400, 200).gameObject;
            Add<Animator>(car);
            var animation = Add<c_anim>(Object("c_anim"));
            // The car is added to c_anim's two lists at the same position as its paired entry.
            animation.ml_players.Add(car);
            animation.ml_anim.Add(2);
            Button("Next", null, 8, -4.5f, airport.LoadLevel);
        }

        private static void XRay()
        {
            Camera();
            for (var person = 0; person < 4; person++)
            {
                // A bag already made in the sort scene is kept; only persons without one get a
                // default bag holding their PackedItems pair.
                if (CrossSerings.CrossBags.GetBagShape((Persons) person) != null) continue;
                var shape = CrossSerings.CrossBags.InitBagShape((Persons) person);
                shape.Sprite = Art("Bag" + (Persons) person, 200, 150);
                shape.Items.AddRange(PackedItems[person]);
            }
            var controller = Add<G3.CustomsController>(Object("CustomsController"));
            var face = Add<G3.Interface>(Object("Interface"));
            controller.Interface = face;
            // One prefab per Items value, in enum order, each marked with Engine.Prefab and paired
            // with its kind.
            controller.ItemsPrefabs = Enum.GetValues(typeof(Items)).Cast<Items>().Select(item =>
            {
                var prefab = Item(item, null, 0, 0).gameObject;
                Engine.Prefab(prefab);
                return new G3.CustomsController.ItemContainer {Item = item, Prefab = prefab};
            }).ToArray();

            // PeppasFamily and Officer share this one Bag sprite.
            var bag = Sprite("Bag", null, -10, -1, 200, 150);
            face.PeppasFamily = Add<G3.PeppasFamily>(Object("PeppasFamily"));
            face.PeppasFamily.Bag = bag;
            face.PeppasFamily.Scanner = Object("Scanner", null, 0, -1).transform;
            face.Transporter = Add<G3.Transporter>(Object("Transporter"));
            face.Transporter.Exit = Object("BeltEnd", null, 11, -1).transform;
            face.Officer = Add<G3.Officer>(Object("Officer"));
            face.Officer.Bag = bag;
            face.Officer.Table = Object("Table", null, -5, 2.5f).transform;
            face.Officer.Transporter = face.Transporter;
            // The bug starts inactive with its animator disabled.
            var bug = Sprite("Bug", null, 0, 0, 60, 40).gameObject;
            bug.SetActive(false);
            Add<BoxCollider2D>(bug);
            var bugAnimator = Add<Animator>(bug);
            bugAnimator.enabled = false;
            face.Officer.Bug = Add<G3.Bug>(bug);
            face.Officer.Bug.Animator = bugAnimator;
            Button("Menu", null, 8, 4.5f, controller.Menu);
        }

        private static void AirportDeparture()
        {
            Camera();
            var controller = Add<G6.DeliveryController>(Object("DeliveryController"));
            var face = Add<G6.Interface>(Object("Interface"));
            controller.Interface = face;

            var transporterObject = Object("Transporter");
            Object("Track", transporterObject.transform, 0, 0);
            var prefab = Object("Bag");
            Add<SpriteRenderer>(prefab);
            var bagPrefab = Add<G6.Bag>(prefab);
            bagPrefab.TimeLength = 5;
            bagPrefab.TimeDiametr = 4;
            Engine.Prefab(prefab);
            var transporter = Add<G6.Transporter>(transporterObject);
            transporter.BagPrefab = prefab;
            // Fifteen sprites named bag1 to bag15; their width cycles 130, 120, 110, 100 with (i -
            // 1) mod 4, so bag5 is 130 wide and bag8 is 100 wide.
            transporter.BagSprites = Enumerable.Range(1, 15).Select(i => Art("bag" + i, 130 - (i - 1) % 4 * 10, 90)).ToList();
            // Mark objects 0 to 3 get sprites named after Persons 0 to 3.
            transporter.Marks = Enumerable.Range(0, 4).Select(i =>
            {
                var mark = Add<SpriteRenderer>(Object("Mark" + i));
                mark.sprite = Art("Mark" + (Persons) i, 40, 40);
                return mark.transform;
            }).ToArray();
            face.Transporter = transporter;

            face.EvdavioFamily = new[]
            {
                Member(Persons.Father, -7, -4), Member(Persons.Mother, -5, -4),
                Member(Persons.Evdavio, 5.5f, -4), Member(Persons.Henry, 5.5f, 1)
            };
            // All four family members and the panda share the one transporter.
            foreach (var member in face.EvdavioFamily) member.Transporter = transporter;
            var panda = Sprite("Panda", null, -4.5f, 2, 100, 160).gameObject;
            Add<Animator>(panda);
            Add<G6.PandaFamilyMember>(panda).Transporter = transporter;
            Button("Menu", null, 8, 4.5f, controller.Menu);
        }

        private static void AirportArrival()
        {
            Camera();
            var fatherObject = Sprite("Father", null, -6, -5.29f, 80, 160).gameObject;
            // Sprite placed the father at z = 0; setting the position again gives it z = 3.15.
            fatherObject.transform.position = new Vector3(-6, -5.29f, 3.15f);
            var father = Add<Assets._Scripts.Games._G0.Father>(fatherObject);
            father.AnimatorFather = Add<Animator>(fatherObject);
            // A 10 s clip at 8000 Hz.
            father.MusicClip = AudioClip.Create("airport", 80000, 1, 8000, false);
            Button("Menu", null, 8, 4.5f, father.Menu);
        }

        private static void Lottery()
        {
            Camera();
            Add<G0.LotteryController>(Object("LotteryController"));
            Add<G0.Interface>(Object("Interface"));
            Add<G0.Help>(Object("Help"));
            Add<G0.LotteryTicket>(Object("LotteryTicket")).Text = Label("TicketText", null, string.Empty);
        }

        private static void Cleaning()
        {
            Camera();
            var cleaning = Add<global::Cleaning>(Object("Cleaning"));
            cleaning.Text = Label("CityName", null, string.Empty);
            cleaning.Renderer = Sprite("City", null, 0, 0, 600, 240);
            // One 600x240 city sprite per Citye name, in declaration order.
            cleaning.CotyesSprites = Enum.GetNames(typeof(Citye)).Select(city => Art(city, 600, 240)).ToArray();
            cleaning.Finger = Sprite("Finger", null, 0, 0, 60, 90).transform;
            // Fully transparent at the start, so look does not list the finger.
            cleaning.Finger.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            // ~0 sets every bit of the mask.
            Add<InputManager>(Object("InputManager")).touchInputMask = ~0;

            var maskObject = Object("MaskCamera", null, 0, 0, -10);
            // A second camera at z = -10 that renders into a 150x60 texture.
            Add<Camera>(maskObject).targetTexture = new RenderTexture(150, 60, 0);
            var mask = Add<MaskCamera>(maskObject);
            mask.dust = Sprite("Dust", null, 0, 0, 600, 240).gameObject;
            // At z = -1 the dust lies between the camera and objects at z = 0.
            mask.dust.transform.position = new Vector3(0, 0, -1);
            // Eraser-shader material with a blank 128x128 texture.
            mask.eraser_material = new Material(Shader.Find("Eraser")) {mainTexture = new Texture2D(128, 128)};

            Button("Next", null, 7.5f, -4, cleaning.Next);
            Button("Menu", null, 8, 4.5f, cleaning.Menu);
            var exit = Object("Exit", null, -8, 4.5f);
            // Tagged exit, with a 3D BoxCollider.
            exit.tag = "exit";
            Add<BoxCollider>(exit);
        }

        /// <summary>
        /// Builds an 80x160 family sprite with an Animator and sets its person.
        /// </summary>
        private static G6.EvdavioFamilyMember Member(Persons person, float x, float y)
        {
            var memberObject = Sprite(person.ToString(), null, x, y, 80, 160).gameObject;
            Add<Animator>(memberObject);
            var member = Add<G6.EvdavioFamilyMember>(memberObject);
            member.Persons = person;
            return member;
        }

        /// <summary>
        /// Items get a 3D BoxCollider, which is the kind that the Physics.Raycast in MoveSelectable
        /// can hit.
        /// </summary>
        private static Item Item(Items kind, Transform parent, float x, float y)
        {
            var itemObject = Sprite(kind.ToString(), parent, x, y, 100, 100).gameObject;
            Add<BoxCollider>(itemObject);
            var item = Add<Item>(itemObject);
            item.ThisItem = kind;
            return item;
        }

        /// <summary>
        /// Placed at z = -10 and tagged MainCamera so that Camera.main, used by Commands and
        /// MoveSelectable, returns it.
        /// </summary>
        private static Camera Camera()
        {
            var cameraObject = Object("Main Camera", null, 0, 0, -10);
            cameraObject.tag = "MainCamera";
            return Add<Camera>(cameraObject);
        }

        /// <summary>
        /// A 160x80 sprite with a BoxCollider2D so it can be tapped; a null onClick leaves the
        /// button unwired.
        /// </summary>
        private static Button Button(string name, Transform parent, float x, float y, Action onClick)
        {
            var buttonObject = Sprite(name, parent, x, y, 160, 80).gameObject;
            Add<BoxCollider2D>(buttonObject);
            var button = Add<Button>(buttonObject);
            if (onClick != null) button.OnClick += onClick;
            return button;
        }

        private static Text Label(string name, Transform parent, string text)
        {
            // The label sits at the origin, under parent when one is given.
            var label = Add<Text>(Object(name, parent, 0, 0));
            label.text = text;
            return label;
        }

        /// <summary>
        /// The sprite shares the object's name, so either name finds it.
        /// </summary>
        private static SpriteRenderer Sprite(string name, Transform parent, float x, float y, int width, int height)
        {
            var renderer = Add<SpriteRenderer>(Object(name, parent, x, y));
            renderer.sprite = Art(name, width, height);
            return renderer;
        }

        /// <summary>
        /// Blank texture, full-size rect, centred pivot and 100 pixels per unit: a 200-pixel width
        /// becomes 2 world units.
        /// </summary>
        private static Sprite Art(string name, int width, int height)
        {
            var texture = new Texture2D(width, height) {name = name};
            return UnityEngine.Sprite.Create(texture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f), 100);
        }

        private static GameObject Object(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
        {
            var gameObject = new GameObject(name);
            if (parent != null) gameObject.transform.parent = parent;
            // Set after parenting, so the given position is in world space.
            gameObject.transform.position = new Vector3(x, y, z);
            return gameObject;
        }

        private static T Add<T>(GameObject gameObject) where T : Component
        {
            return gameObject.AddComponent<T>();
        }
    }
}
