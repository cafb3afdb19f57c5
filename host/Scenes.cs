// The scenes, laid out in code as their scene files would be: the objects, their components, every field the
// scripts read, the children they reach by index, and each button's onClick pointing at its handler. Art,
// sound and animation are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using CompleteProject;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each scene is a builder method registered under its scene name. The builders make children in
/// the order the scripts expect, because that order is what lookups by index see.
/// </summary>
public static class Scenes
{
    // Sets up as below, then loads the first scene.
    public static void Start()
    {
        // The names must be registered before LoadScene can find HomeScene, so Setup runs first.
        Setup();
        Engine.LoadScene("HomeScene");
    }

    // What a build's player settings hold, and its scenes, without loading one.
    public static void Setup()
    {
        // productName also names the PlayerPrefs folder in Program.Main and goes into the share
        // text in Game_Mode, and identifier makes the store link there.
        Application.productName = "Jump Game";
        Application.identifier = "com.example.jumpgame";
        Engine.RegisterScene("HomeScene", Home);
        Engine.RegisterScene("PlayScene", Play);
        // PlayScene2 and PlayScene3 run the same builder. The layout that comes out depends on
        // Game_Mode.play_mode at load time, not on the name, so the mode has to be set before the
        // scene loads.
        Engine.RegisterScene("PlayScene2", Pillars);
        Engine.RegisterScene("PlayScene3", Pillars);
    }

    static GameObject Obj(string name, GameObject parent, params Type[] components)
    {
        var g = new GameObject(name, components);
        // "if (parent)" uses Unity's object test, so a null parent leaves the object at the root.
        // A child's local position is zeroed so it starts on its parent's origin until At moves
        // it.
        if (parent)
        {
            g.transform.SetParent(parent.transform);
            g.transform.localPosition = Vector3.zero;
        }
        return g;
    }

    /// <summary>
    /// UI objects always get a RectTransform on top of the components asked for.
    /// </summary>
    static GameObject Ui(string name, GameObject parent, params Type[] components) =>
        Obj(name, parent, components.Append(typeof(RectTransform)).ToArray());

    /// <summary>
    /// The position is local, so it is measured from the parent's origin. Returning the object lets
    /// calls nest, as in At(Button(...), x, y).
    /// </summary>
    static GameObject At(GameObject g, float x, float y, float z = 0)
    {
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    /// <summary>
    /// Children added later under a switched-off object stay hidden with it until it is switched
    /// on.
    /// </summary>
    static GameObject Off(GameObject g)
    {
        g.SetActive(false);
        return g;
    }

    static GameObject Button(string name, GameObject parent, UnityAction onClick)
    {
        GameObject g = Ui(name, parent, typeof(Image), typeof(Button));
        // A null handler leaves a button with no listener, such as Quit or Close; clicking it from
        // the host only runs a frame.
        if (onClick != null) g.GetComponent<Button>().onClick.AddListener(onClick);
        return g;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Ui(name, parent, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Names count from zero: Art("emoji", 5) gives emoji0 to emoji4.
    /// </summary>
    static List<Sprite> Art(string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite(name + i)).ToList();

    /// <summary>
    /// Clips(8) gives clip0 to clip7.
    /// </summary>
    static List<AudioClip> Clips(int count) => Enumerable.Range(0, count).Select(i => new AudioClip("clip" + i)).ToList();

    /// <summary>
    /// make is called with 0 to count-1 in order, and each result passes through Engine.MarkAsset
    /// before it goes in the list.
    /// </summary>
    static List<GameObject> Prefabs(int count, Func<int, GameObject> make) => Enumerable.Range(0, count).Select(i => Engine.MarkAsset(make(i))).ToList();

    // The loader: a spinner, a "Loading" text and a no-connection message.
    static GameObject Loader(GameObject canvas)
    {
        // The loader starts switched off; its three children are made under it, so they show only
        // when it does.
        GameObject loader = Off(Ui("Loader", canvas, typeof(Loader)));
        Ui("Spinner", loader, typeof(Image));
        Label("Loading", loader, "Loading");
        Label("No_Connection", loader, "No internet connection");
        return loader;
    }

    /// <summary>
    /// Switched off from the start, with an Animator and an Image.
    /// </summary>
    static GameObject Animated(string name, GameObject parent) => Off(Ui(name, parent, typeof(Animator), typeof(Image)));

    static void Home()
    {
        // The manager and the sound, ads and purchase objects are roots, outside every canvas.
        GameObject manager = Obj("Home_Scene_Manager", null, typeof(AudioSource), typeof(Home_Scene_Manager));
        var home = manager.GetComponent<Home_Scene_Manager>();
        GameObject ads = Obj("GoogleMobileAds", null, typeof(GoogleMobileAdsDemoScript));
        var purchaser = Obj("Purchaser", null, typeof(Purchaser)).GetComponent<Purchaser>();
        home.Button_click_sound = Obj("Button_click_sound", null, typeof(AudioSource)).GetComponent<AudioSource>();

        home.Canvas = Ui("Canvas", null, typeof(CanvasScaler));
        foreach (int i in Enumerable.Range(0, 3))
        {
            // The clouds step 400 right and 150 down each: cloud 0 at (-400, 700) with speed 40,
            // cloud 2 at (400, 400) with speed 60; all three share a limit and New_po of 800.
            var cloud = At(Obj("Cloud" + i, home.Canvas, typeof(Cloud_Mov)), -400 + 400 * i, 700 - 150 * i).GetComponent<Cloud_Mov>();
            cloud.Cloud_speed = 40 + 10 * i;
            cloud.limit = cloud.New_po = 800;
        }
        foreach (int i in Enumerable.Range(0, 4))
            At(Ui("Star" + i, home.Canvas, typeof(Image), typeof(Star_Blinking)), -450 + 300 * i, 850);
        home.Falling_star_1 = Ui("Falling_star_1", home.Canvas, typeof(Image));
        home.Falling_star_2 = Ui("Falling_star_2", home.Canvas, typeof(Image));
        foreach (int i in Enumerable.Range(0, 7))
        {
            // Seven points go in each list, 150 apart. Each end point is 500 left of its start
            // point and 1300 lower: start_point_1[0] is at (-600, 1000) and end_point_1[0] at
            // (-1100, -300).
            home.start_point_1.Add(At(Ui("Start_point_1_" + i, home.Canvas), -600 + 150 * i, 1000));
            home.end_point_1.Add(At(Ui("End_point_1_" + i, home.Canvas), -1100 + 150 * i, -300));
            home.start_point_2.Add(At(Ui("Start_point_2_" + i, home.Canvas), -300 + 150 * i, 1000));
            home.end_point_2.Add(At(Ui("End_point_2_" + i, home.Canvas), -800 + 150 * i, -300));
        }
        At(Button("Game1", home.Canvas, home.Game1), 0, 200);
        At(Button("Game2", home.Canvas, home.Game2), 0, 0);
        At(Button("Game3", home.Canvas, home.Game3), 0, -200);
        GameObject gifticon = Ui("Gifticon", home.Canvas, typeof(GifticonScript));
        var gift = gifticon.GetComponent<GifticonScript>();
        // The Gift button's listener is a method of the GifticonScript on its parent, and the
        // Animator is added to the button afterwards.
        gift.Gift_CardPlay = At(Button("Gift", gifticon, gift.Gift_Card_Adsplay), 400, 600);
        gift.Gift_CardPlay.AddComponent<Animator>();
        // The bar starts switched off, and the five buttons made under it, from x -400 to 400, are
        // hidden with it.
        home.Bottom_button = At(Off(Ui("Bottom_button", home.Canvas)), 0, -800);
        home.Sound_button = At(Button("Sound", home.Bottom_button, home.Sound), -400, 0);
        home.Music_button = At(Button("Music", home.Bottom_button, home.Music), -200, 0);
        At(Button("No_Ads", home.Bottom_button, home.No_Ads), 0, 0);
        At(Button("Share_Game", home.Bottom_button, home.Share_Game), 200, 0);
        // Restore calls into the Purchaser made above in the same scene.
        At(Button("Restore", home.Bottom_button, purchaser.Restore_NonConsumable_product), 400, 0);
        home.Fabric = Off(Ui("Fabric", home.Canvas, typeof(Image)));
        home.Padado = Ui("Padado", home.Canvas, typeof(Image));
        home.Splash_Screen = Animated("Splash_Screen", home.Canvas);
        home.Loading_Screen = Animated("Loading_Screen", home.Canvas);
        home.sound_on = new Sprite("sound_on");
        home.sound_off = new Sprite("sound_off");
        home.music_on = new Sprite("music_on");
        home.music_off = new Sprite("music_off");

        // A second canvas holds the overlays: the Layer with the feedback box, the exit screen and
        // the emoji.
        home.Canvas2 = Ui("Canvas2", null, typeof(CanvasScaler));
        home.Layer = Off(Ui("Layer", home.Canvas2, typeof(Image)));
        GameObject feedback = At(Ui("Feedback", home.Layer, typeof(Image)), 0, -400);
        Label("Message", feedback, "Tell us how to make the game better");
        // The lambda captures feedback so Set_False receives that very object.
        Button("Set_False", feedback, () => home.Set_False(feedback));
        home.Exit_Screen = Off(Ui("Exit_Screen", home.Canvas2));
        GameObject panel = Ui("Panel", home.Exit_Screen, typeof(Image));
        foreach (string part in new[] { "Title", "Question", "Face_bar", "Line1", "Line2", "Line3" })
            Ui(part, panel, typeof(Image));
        foreach (int i in Enumerable.Range(0, 5))
        {
            int face = i;
            // Each button passes its own index, 0 to 4, and sits 150 right of the one before, from
            // x -300. A child Label reads Face 0 to Face 4.
            Label("Label", At(Button("Rate_button_Click" + i, panel, () => home.Rate_button_Click(face)), -300 + 150 * i, 100), "Face " + i);
        }
        // Panel's children come in the order made: Title, Question, Face_bar and Line1 to Line3 at
        // 0 to 5, the rate buttons at 6 to 10, Line4 at 11, Quit at 12 and More_Games at 13.
        Ui("Line4", panel, typeof(Image));
        At(Button("Quit", panel, null), -150, -300);
        At(Button("More_Games", panel, null), 150, -300);
        home.Main_emoji = Off(Ui("Main_emoji", home.Canvas2, typeof(Image)));
        // Five emoji sprites, emoji0 to emoji4, as many as there are rate buttons.
        home.Emoji_sprites = Art("emoji", 5);

        home.Canvas3 = Ui("Canvas3", null, typeof(CanvasScaler));
        // A third canvas keeps the loader apart from the other two.
        home.Loader = Loader(home.Canvas3);
    }

    // PlayScene: the 3D box-jumping game.
    static void Play()
    {
        GameObject camera = At(Obj("Main Camera", null, typeof(Camera), typeof(Camera_Follow)), -8, 10, -8);
        camera.tag = "MainCamera";
        Obj("EventSystem", null, typeof(EventSystem));
        Obj("GoogleMobileAds", null, typeof(GoogleMobileAdsDemoScript));
        // The floor is centred 15 below the origin with a collider 1000 by 10 by 1000, so it spans
        // y -20 to -10; it is tagged gameover.
        GameObject ground = At(Obj("Ground", null, typeof(BoxCollider)), 0, -15);
        ground.tag = "gameover";
        ground.GetComponent<BoxCollider>().size = new Vector3(1000, 10, 1000);

        var player = Obj("Player_Controller", null, typeof(Player_Controller)).GetComponent<Player_Controller>();
        // Ten player prefabs. The body collider is centred 0.5 up and 1 high, so it spans y 0 to 1
        // from the root. The children come in the order Body, Dust, Charge, and the two particle
        // children start off.
        player.Players = Prefabs(10, i =>
        {
            GameObject p = Obj("Player" + i, null, typeof(Rigidbody), typeof(Animator), typeof(BoxCollider), typeof(Player_Collision), typeof(MeshRenderer));
            BoxCollider body = p.GetComponent<BoxCollider>();
            body.center = new Vector3(0, 0.5f, 0);
            body.size = new Vector3(0.8f, 1, 0.8f);
            Obj("Body", p, typeof(MeshRenderer));
            Off(Obj("Dust", p, typeof(ParticleSystem)));
            Off(Obj("Charge", p, typeof(ParticleSystem)));
            return p;
        });
        // Four diamond effects, as many as the diamond prefabs below.
        player.Diamond_effect = Prefabs(4, i => Obj("Diamond_effect" + i, null, typeof(ParticleSystem)));
        player.Landing_cloud = Obj("Landing_cloud", null, typeof(ParticleSystem));
        player.Takeoff_explosion = Obj("Takeoff_explosion", null, typeof(ParticleSystem));
        // Add_Score starts off, and its TextMesh is on the child Text, not on itself as in the
        // pillar scenes.
        player.Add_Score = Off(Obj("Add_Score", null));
        Obj("Text", player.Add_Score, typeof(TextMesh));

        var objects = Obj("Object_Controller", null, typeof(Object_Controller)).GetComponent<Object_Controller>();
        // Three prefabs in each of three widths: N boxes 3 wide, L boxes 4 and S boxes 2.
        objects.Objects_N = Prefabs(3, i => Box("Box_N" + i, 3f));
        objects.Objects_L = Prefabs(3, i => Box("Box_L" + i, 4f));
        objects.Objects_S = Prefabs(3, i => Box("Box_S" + i, 2f));
        objects.Diamonds = Prefabs(4, i =>
        {
            // Names and tags count from 1: prefab 0 is Diamond1 with tag diamond1, up to Diamond4.
            // The trigger is a 0.6 cube centred 0.5 up, so it spans y 0.2 to 0.8.
            GameObject d = Obj("Diamond" + (i + 1), null, typeof(BoxCollider), typeof(diamond_rotation));
            d.tag = "diamond" + (i + 1);
            BoxCollider c = d.GetComponent<BoxCollider>();
            c.isTrigger = true;
            c.center = new Vector3(0, 0.5f, 0);
            c.size = new Vector3(0.6f, 0.6f, 0.6f);
            return d;
        });
        // Ten resources, p_selection_1 to p_selection_10, registered by name and not held in any
        // field.
        foreach (int i in Enumerable.Range(1, 10))
            Engine.RegisterResource("p_selection_" + i, Engine.MarkAsset(Obj("p_selection_" + i, null, typeof(Animator))));

        var ui = Obj("UI_Controlller", null, typeof(UI_Controlller)).GetComponent<UI_Controlller>();
        ui.Background = Obj("Background", null, typeof(SpriteRenderer));
        // Three background colours: a light blue, a light orange and a light green.
        ui.Background_color = new List<Color> { new Color(0.55f, 0.8f, 0.95f), new Color(0.95f, 0.75f, 0.55f), new Color(0.7f, 0.9f, 0.6f) };
        ui.Bg1 = Off(Obj("Bg1", null, typeof(SpriteRenderer)));
        ui.Snow = Off(Obj("Snow", null, typeof(ParticleSystem)));
        ui.Canvas = Ui("Canvas", null, typeof(CanvasScaler));
        ui.Score_text = Label("Score_text", ui.Canvas);
        ui.High_Score_text = Label("High_Score_text", ui.Canvas);
        Button("Home", ui.Canvas, ui.Home);
        ui.Sound_button = Button("Sound", ui.Canvas, ui.Sound);
        Button("Share_Game", ui.Canvas, ui.Share_Game);
        ui.Skin_Button = Button("Open_Player_Selection", ui.Canvas, ui.Open_Player_Selection);
        ui.PLayer_Selection_Panel = Ui("Player_Selection_Panel", ui.Canvas, typeof(Animator), typeof(Image));
        Label("Title", ui.PLayer_Selection_Panel, "Choose your player");
        Ui("Frame", ui.PLayer_Selection_Panel, typeof(Image));
        Button("Close", ui.PLayer_Selection_Panel, null);
        ui.Lock = Label("Lock", ui.PLayer_Selection_Panel).gameObject;
        ui.UnLock = Ui("UnLock", ui.PLayer_Selection_Panel, typeof(Image));
        ui.Select_Button = Button("Select_Player", ui.PLayer_Selection_Panel, ui.Select_Player);
        ui.Selected_Button = Ui("Selected", ui.PLayer_Selection_Panel, typeof(Image));
        Ui("Left_Arrow", ui.PLayer_Selection_Panel, typeof(Image));
        Ui("Right_Arrow", ui.PLayer_Selection_Panel, typeof(Image));
        // ScrollRect and ScrollSanp sit on the same view. The content holds ten slots 180 apart,
        // slot 0 at x 0 up to slot 9 at 1620.
        GameObject view = Ui("Scroll_View", ui.PLayer_Selection_Panel, typeof(ScrollRect), typeof(ScrollSanp));
        GameObject content = Ui("Content", view);
        foreach (int i in Enumerable.Range(0, 10)) At(Ui("Slot" + i, content, typeof(Image)), 180 * i, 0);
        var scroll = view.GetComponent<ScrollRect>();
        var snap = view.GetComponent<ScrollSanp>();
        // Both components point at the same Content transform; the snap also gets the ScrollRect
        // and the view's own transform as _center.
        scroll.content = snap.ScrollPanel = (RectTransform)content.transform;
        snap._RectPanel = scroll;
        snap._center = (RectTransform)view.transform;
        // Every change of the scroll position calls Onvaluechange; the new position itself is
        // dropped.
        scroll.onValueChanged.AddListener(position => snap.Onvaluechange());
        ui.Banner = Ui("Banner", ui.Canvas, typeof(Image));
        ui.Padado = Off(Ui("Padado", ui.Canvas, typeof(Image)));
        // The handlers belong to this scene's UI_Controlller, so Continue, Reset and GiveUp_Game
        // call into it.
        ui.Continue_Panel = ContinuePanel(ui.Canvas, ui.Continue, ui.Reset, ui.GiveUp_Game);
        ui.Giveup_Screen = GiveupScreen(ui.Canvas, ui.Cancel_Giveup, ui.GiveUp_Game);
        ui.Loader = Loader(ui.Canvas);
        ui.Loading_Screen = Animated("Loading_Screen", ui.Canvas);
        // Three AudioSource components on one object.
        ui.Sounds = Obj("Sounds", null, typeof(AudioSource), typeof(AudioSource), typeof(AudioSource));
        ui.audio_clips = Clips(8);
        ui.sound_on = new Sprite("sound_on");
        ui.sound_off = new Sprite("sound_off");
        // The pressure bar is made last, so it is the canvas's last child.
        PressureBar(ui.Canvas);
    }

    // A box: its top 2 above the root, thin side colliders just outside it, below its top.
    static GameObject Box(string name, float width)
    {
        // The root carries no collider; each of its five children carries one collider and its own
        // tag.
        GameObject box = Obj(name, null, typeof(Destroy_Obj), typeof(Animator));
        Collide(Obj("Top", box, typeof(BoxCollider)), "box", new Vector3(0, 1, 0), new Vector3(width, 2, width));
        // Worked for width 3: Top spans y 0 to 2 and x -1.5 to 1.5. side is 1.65, so Right spans x
        // 1.5 to 1.8, flush with the top's edge, and y 0 to 1.95, stopping 0.05 under the top.
        float side = width / 2 + 0.15f;
        Collide(Obj("Right", box, typeof(BoxCollider)), "right", new Vector3(side, 0.975f, 0), new Vector3(0.3f, 1.95f, width));
        Collide(Obj("Left", box, typeof(BoxCollider)), "left", new Vector3(-side, 0.975f, 0), new Vector3(0.3f, 1.95f, width));
        Collide(Obj("Forward", box, typeof(BoxCollider)), "forward", new Vector3(0, 0.975f, side), new Vector3(width, 1.95f, 0.3f));
        Collide(Obj("Back", box, typeof(BoxCollider)), "back", new Vector3(0, 0.975f, -side), new Vector3(width, 1.95f, 0.3f));
        return box;
    }

    /// <summary>
    /// Tags the child and sizes its collider; the collider must already be on g, as Box adds it
    /// when it makes the child.
    /// </summary>
    static void Collide(GameObject g, string tag, Vector3 center, Vector3 size)
    {
        g.tag = tag;
        BoxCollider c = g.GetComponent<BoxCollider>();
        c.center = center;
        c.size = size;
    }

    // Child 1's child 0 holds the score (2), the high score (3, 0) and the fill (5, 0) and Continue; child 2
    // the buttons that slide up.
    static GameObject ContinuePanel(GameObject canvas, UnityAction onContinue, UnityAction onReset, UnityAction onGiveUp)
    {
        // The order of the calls below fixes the indices in the comment above: Shade, Window and
        // Buttons are children 0 to 2, and in Box, Title, Line, Score, Best, Timer, Timer_Frame
        // and Continue are 0 to 6. Adding a child before one of them moves its index.
        GameObject panel = Off(Ui("Continue_Panel", canvas, typeof(Image)));
        Ui("Shade", panel, typeof(Image));
        // Window carries no Image, only its RectTransform, and holds Box as child 0.
        GameObject box = Ui("Box", Ui("Window", panel), typeof(Image));
        Label("Title", box, "Continue?");
        Ui("Line", box, typeof(Image));
        Label("Score", box);
        Label("High_Score", Ui("Best", box, typeof(Image)));
        Ui("Timer", box, typeof(Image));
        Ui("Fill", Ui("Timer_Frame", box, typeof(Image)), typeof(Image));
        Button("Continue", box, onContinue);
        GameObject buttons = Ui("Buttons", panel);
        Button("Reset", buttons, onReset);
        Button("GiveUp_Game", buttons, onGiveUp);
        return panel;
    }

    static GameObject GiveupScreen(GameObject canvas, UnityAction onCancel, UnityAction onGiveUp)
    {
        // Starts off; Cancel_Giveup and GiveUp_Game call the handlers passed in.
        GameObject screen = Off(Ui("Giveup_Screen", canvas, typeof(Image)));
        Label("Question", screen, "Give up?");
        Button("Cancel_Giveup", screen, onCancel);
        Button("GiveUp_Game", screen, onGiveUp);
        return screen;
    }

    static void PressureBar(GameObject canvas)
    {
        GameObject bar = Ui("Pressure_Bar", canvas, typeof(Pressure_Bar));
        // Track is child 0 of the bar and Marker is child 0 of Track.
        Ui("Marker", Ui("Track", bar, typeof(Image)), typeof(Image));
    }

    // PlayScene2 and PlayScene3: the 2D pillar-jumping game; PlayScene3 has the mountains.
    static void Pillars()
    {
        // play_mode is read while building, so it must be set before PlayScene2 or PlayScene3
        // loads; second gives the mountains.
        bool mountains = Game_Mode.play_mode == Game_Mode.Play_Mode.second;
        GameObject camera = At(Obj("Main Camera", null, typeof(Camera), typeof(Camera_Follow)), 0, 0, -10);
        camera.tag = "MainCamera";
        // Sky, Middle and Backdrop are children of the camera, in that order, so they move with
        // it; Sky holds an empty Sky_Marker.
        Obj("Sky_Marker", Obj("Sky", camera));
        Obj("Middle", camera);
        Obj("Backdrop", camera, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.9f, 1f);
        if (mountains)
        {
            var follow = camera.GetComponent<Camera_Follow>();
            // Each mountain layer has two copies side by side, the second 16, 11.5 or 12.5 to the
            // right; a layer set lower sits at a smaller z, 5, 4 then 3.
            follow.mount1 = At(Obj("mount1", camera, typeof(SpriteRenderer)), 0, -3, 5);
            follow.mount1_1 = At(Obj("mount1_1", camera, typeof(SpriteRenderer)), 16, -3, 5);
            follow.mount2 = At(Obj("mount2", camera, typeof(SpriteRenderer)), 0, -3.5f, 4);
            follow.mount2_1 = At(Obj("mount2_1", camera, typeof(SpriteRenderer)), 11.5f, -3.5f, 4);
            follow.mount3 = At(Obj("mount3", camera, typeof(SpriteRenderer)), 0, -4, 3);
            follow.mount3_1 = At(Obj("mount3_1", camera, typeof(SpriteRenderer)), 12.5f, -4, 3);
            // next_po is 2 left of its start position (0, -2, 6).
            At(Obj("Far_Mountains", camera, typeof(SpriteRenderer), typeof(Mount_Movement)), 0, -2, 6).GetComponent<Mount_Movement>().next_po = new Vector3(-2, -2, 6);
        }
        Obj("EventSystem", null, typeof(EventSystem));
        Obj("GoogleMobileAds", null, typeof(GoogleMobileAdsDemoScript));
        // At z 10 the background is 20 from the camera at z -10, farther than any other object
        // here.
        GameObject background = At(Obj("Background", null, typeof(SpriteRenderer), typeof(scale_Image)), 0, 0, 10);
        background.GetComponent<SpriteRenderer>().sprite = new Sprite("background", 5.4f, 9.6f);
        // A trigger 100000 wide and 10 high, centred 25 below, so it spans y -30 to -20; it is
        // tagged gameover.
        GameObject ground = At(Obj("Ground", null, typeof(BoxCollider2D)), 0, -25);
        ground.tag = "gameover";
        ground.GetComponent<BoxCollider2D>().isTrigger = true;
        ground.GetComponent<BoxCollider2D>().size = new Vector2(100000, 10);

        var player = Obj("Player_Controller_2", null, typeof(Player_Controller_2)).GetComponent<Player_Controller_2>();
        player.Player_2d = Obj("Boy", null, typeof(Rigidbody2D), typeof(Animator), typeof(BoxCollider2D), typeof(Player_2d_Collision));
        BoxCollider2D feet = player.Player_2d.GetComponent<BoxCollider2D>();
        // The feet collider spans y -0.05 to 0.45 from the root.
        feet.offset = new Vector2(0, 0.2f);
        feet.size = new Vector2(0.4f, 0.5f);
        // The same Sprite goes to the renderer and to Player_2d_Normal_Sprite.
        Obj("Sprite", player.Player_2d, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = player.Player_2d_Normal_Sprite = new Sprite("boy");
        Off(Obj("Start_Effect", player.Player_2d, typeof(ParticleSystem)));
        player.Player_2d_Jump_sprite = new Sprite("boy_jump");
        player.Player_2d_Fall_Sprite = new Sprite("boy_fall");
        // 31 sprites, boy_start0 to boy_start30.
        player.Player_Start_Sprites = Art("boy_start", 31);
        // These four start off and sit at the root, not under the player.
        player.Detecter = Off(Obj("Detecter", null, typeof(Object_detecter)));
        player.Add_Score = Off(Obj("Add_Score", null, typeof(TextMesh)));
        player.Ring_Effect = Off(Obj("Ring_Effect", null, typeof(ParticleSystem)));
        player.Star_Effect = Off(Obj("Star_Effect", null, typeof(ParticleSystem)));

        var objects = Obj("Object_Controller_2", null, typeof(Object_Controller_2)).GetComponent<Object_Controller_2>();
        // Three pillars. Block is 1.2 wide and spans y -10 to 0 under the root; Red is 0.2 by
        // 0.15, centred 0.025 up, so it spans y -0.05 to 0.1 at the middle of the top. Both are
        // triggers.
        objects.Pillors = Prefabs(3, i =>
        {
            GameObject pillar = Obj("Pillar" + i, null, typeof(Destroy_Obj));
            BoxCollider2D block = Obj("Block", pillar, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
            block.gameObject.tag = "block";
            block.isTrigger = true;
            block.offset = new Vector2(0, -5);
            block.size = new Vector2(1.2f, 10);
            BoxCollider2D red = Obj("Red", pillar, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
            red.gameObject.tag = "red";
            red.isTrigger = true;
            red.offset = new Vector2(0, 0.025f);
            red.size = new Vector2(0.2f, 0.15f);
            return pillar;
        });

        var ui = Obj("UI_Controller_2", null, typeof(UI_Controller_2)).GetComponent<UI_Controller_2>();
        // Unlike PlayScene, the canvas is a local here and is not stored on the controller.
        GameObject canvas = Ui("Canvas", null, typeof(CanvasScaler));
        ui.Score_Text_2 = Label("Score_Text_2", canvas);
        ui.High_Score_Text_2 = Label("High_Score_Text_2", canvas);
        Button("Home", canvas, ui.Home);
        ui.Sound_button = Button("Sound", canvas, ui.Sound);
        Button("Share_Game", canvas, ui.Share_Game);
        ui.Banner = Ui("Banner", canvas, typeof(Image));
        ui.Padado = Off(Ui("Padado", canvas, typeof(Image)));
        ui.Continue_Panel = ContinuePanel(canvas, ui.Continue, ui.Reset, ui.GiveUp_Game);
        ui.Giveup_Screen = GiveupScreen(canvas, ui.Cancel_Giveup, ui.GiveUp_Game);
        ui.Loader = Loader(canvas);
        ui.Loading_Screen = Animated("Loading_Screen", canvas);
        ui.Sounds = Obj("Sounds", null, typeof(AudioSource), typeof(AudioSource), typeof(AudioSource));
        ui.audio_clips = Clips(8);
        ui.sound_on = new Sprite("sound_on");
        ui.sound_off = new Sprite("sound_off");
        PressureBar(canvas);
    }
}
