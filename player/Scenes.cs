/*
 * Builds each scene in code instead of loading it: Register maps every scene name to a builder
 * that creates the objects, adds components and fills their fields and button listeners. Small
 * helpers make objects, labels, pictures and buttons. Shared pieces, such as the pet, the coin bar
 * and shop, the back button and help panels, come from the same helpers in each scene, so they are
 * wired alike. Inside a builder, order matters wherever a later step finds objects by name with
 * GameObject.Find. Player.Start calls Register before the first scene loads.
 */
using System;
using Soomla.Store;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's scenes (cthulhu, intro, feed, fun, heal, neconomicon, death and navigation), built in
/// code with the values a person would set in the editor.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These names are what ChangeScene.sceneName and the --scene option pass to the scene loader.
    /// neconomicon is only a canvas with a back button.
    /// </summary>
    public static void Register()
    {
        SceneManager.Register("cthulhu", Cthulhu);
        SceneManager.Register("intro", Intro);
        SceneManager.Register("feed", Feed);
        SceneManager.Register("fun", Fun);
        SceneManager.Register("heal", Heal);
        SceneManager.Register("neconomicon", () => Back(Make("Canvas", null, true, typeof(Canvas))));
        SceneManager.Register("death", Death);
        SceneManager.Register("navigation", Navigation);
    }

    /// <summary>
    /// Parents first, then sets the active state, then adds the components. SetParent with false
    /// keeps the new object's local position, rotation and scale.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true, params Type[] components)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform, false);
        g.SetActive(active);
        foreach (var type in components) g.AddComponent(type);
        return g;
    }

    static Text Label(string name, GameObject parent, string text, bool active = true)
    {
        var label = Make(name, parent, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(string name, GameObject parent = null, bool active = true, params Type[] more)
    {
        var g = Make(name, parent, active, more);
        return g.AddComponent<Image>();
    }

    /// <summary>
    /// Returns the object rather than the Button, so calls can nest, as in Press(Make(...), ...),
    /// and the result can go straight into a GameObject field.
    /// </summary>
    static GameObject Press(GameObject g, UnityAction call)
    {
        g.AddComponent<Button>().onClick.AddListener(call);
        return g;
    }

    /// <summary>
    /// A sprite carries only a name, and Player.Screen prints that name for an image.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// A letter prefab carries Text, FloatingLetter and Animation. FloatingLetter is the mark that
    /// Player.Screen uses to read letters as captions.
    /// </summary>
    static GameObject Letter(string name) => Engine.Prefab(Make(name, null, true, typeof(Text), typeof(FloatingLetter), typeof(Animation)));

    /// <summary>
    /// The dialog is named Payment, so a copy made by Instantiate goes by Payment(Clone), which is
    /// the name OpenPayment checks before opening a second one.
    /// </summary>
    static GameObject PaymentPrefab()
    {
        var dialog = Make("Payment", null, true, typeof(Image));
        var payment = dialog.AddComponent<Payment>();
        dialog.AddComponent<IAPEventHandler>();
        Label("Title", dialog, "Get coins");
        // Small, Big and Donate each get a GoldPack and a button whose listener calls payment.Buy
        // with that pack's product id.
        foreach (var (name, id) in new[] { ("Small", IAP.SMALL_PACK_PRODUCT_ID), ("Big", IAP.BIG_PACK_PRODUCT_ID), ("Donate", IAP.DONATE_PACK_PRODUCT_ID) })
            Make(name, dialog, true, typeof(GoldPack)).AddComponent<Button>().onClick.AddListener<string>(payment.Buy, id);
        Press(Label("Close", dialog, "Close").gameObject, payment.Close);
        return Engine.Prefab(dialog);
    }

    static DataManager Pet()
    {
        // Named Cthulhu because PinPoints.StartGame finds the DataManager with
        // GameObject.Find("Cthulhu").
        var pet = Make("Cthulhu", null, true, typeof(Renderer), typeof(Animation));
        pet.transform.position = new Vector3(0, 2.2f, 0);
        return pet.AddComponent<DataManager>();
    }

    /// <summary>
    /// Both lids start inactive, so the eyes stay open until blinking first closes them.
    /// </summary>
    static void Eyes(GameObject pet) =>
        pet.AddComponent<blinking>().eyeLids = new[] { Make("EyeLidLeft", pet, false, typeof(Renderer)), Make("EyeLidRight", pet, false, typeof(Renderer)) };

    // The coin count, wickedness and the coin icon that opens the shop.
    static void Coins(GameObject canvas)
    {
        var bar = Make("TopBar", canvas).AddComponent<TopBar>();
        bar.gold = Label("Gold", bar.gameObject, "");
        bar.malignity = Label("Wickedness", bar.gameObject, "");
        // CoinIcon holds OpenPayment and presses it through its Button. ItemManager also finds it
        // by this name when coins run short.
        var open = Picture("CoinIcon", canvas).gameObject.AddComponent<OpenPayment>();
        // Each Coins call builds a new shop prefab for its scene.
        open.paymentPrefab = PaymentPrefab();
        Press(open.gameObject, open.OnMouseDown);
    }

    /// <summary>
    /// Returns the Button so the scene's game script can hold it. The pulse clip is set by name on
    /// the object's Animation.
    /// </summary>
    static Button Back(GameObject canvas)
    {
        var back = Make("BackButton", canvas, true, typeof(Animation));
        back.GetComponent<Animation>().clip = "button_pulse";
        var change = back.AddComponent<ChangeScene>();
        change.sceneName = "cthulhu";
        Press(back, change.OnMouseDown);
        return back.GetComponent<Button>();
    }

    /// <summary>
    /// The panel starts inactive. Its own press runs CloseHelp with key as the PlayerPrefs entry,
    /// which is hunger, fun or life in the game scenes. With withButton, a HelpButton gets the
    /// panel as helpScreen and its press calls ShowHideHelp.
    /// </summary>
    static GameObject Help(GameObject canvas, string key, string text, bool withButton)
    {
        var help = Label("Help", canvas, text, false).gameObject;
        var close = help.AddComponent<CloseHelp>();
        close.key = key;
        Press(help, close.OnMouseDown);
        if (withButton)
        {
            var show = Make("HelpButton", canvas).AddComponent<ShowHelp>();
            show.helpScreen = help;
            Press(show.gameObject, show.ShowHideHelp);
        }
        return help;
    }

    /// <summary>
    /// Bar and Frame are children of the bubble, and whichAttr names the need that it shows.
    /// </summary>
    static void Bubble(GameObject canvas, string attr)
    {
        var fill = Make(attr + "Bubble", canvas).AddComponent<FillSingleBubble>();
        fill.whichAttr = attr;
        fill.bubbleBar = Picture("Bar", fill.gameObject);
        fill.bubbleFrame = Picture("Frame", fill.gameObject);
    }

    // A pet that is played with: a collider in the path of a throw from the start position.
    static GameObject Target(DataManager dm)
    {
        // The box around the pet is 1.6 wide and 2 high. The water box lies at z 10 and is far
        // larger, 100 by 40. The Swipe label has no parent.
        dm.gameObject.AddComponent<BoxCollider>().size = new Vector3(1.6f, 2, 1);
        Eyes(dm.gameObject);
        var water = Make("WaterProDaytime").AddComponent<BoxCollider>();
        water.size = new Vector3(100, 1, 40);
        water.transform.position = new Vector3(0, 0, 10);
        Label("Swipe", null, "Swipe up!");
        return dm.gameObject;
    }

    /// <summary>
    /// Every thrown thing starts at one spot, z -3.15 against the pet's z 0, with a Rigidbody and a
    /// sphere collider of radius 0.15.
    /// </summary>
    static GameObject Thrown(string name)
    {
        var thing = Make(name, null, true, typeof(Rigidbody), typeof(SphereCollider), typeof(Renderer));
        thing.transform.position = new Vector3(-0.19f, 2.24f, -3.15f);
        thing.GetComponent<SphereCollider>().radius = 0.15f;
        return thing;
    }

    static void Cthulhu()
    {
        // Both letter prefabs are made first and shared by Heal, Feed, Read, TextManager and
        // Tutorial below.
        var letter = Letter("Letter");
        var letterDown = Letter("LetterDown");
        var canvasObject = Make("Canvas", null, true, typeof(Canvas));
        var canvas = canvasObject.GetComponent<Canvas>();

        var pet = Pet().gameObject;
        // Unity sends OnMouseDown only to objects with a collider, so ClickCthulhu needs this box.
        pet.AddComponent<BoxCollider>();
        Make("Baby_2", pet, true, typeof(CapsuleCollider));
        Eyes(pet);
        pet.AddComponent<ClickCthulhu>();
        var items = pet.AddComponent<ItemManager>();
        // Three inactive objects per slot. ItemManager shows at most one, so item ids run 0 to 2.
        // Hat and face cycle through -1, 0, 1, 2: from 2, a right step gives (2+1+1)%4-1 = -1.
        GameObject[] Clothes(string slot) => new[] { 0, 1, 2 }.Map(i => Make(slot + i, pet, false, typeof(Renderer)));
        items.hats = Clothes("Hat");
        items.faces = Clothes("Face");
        items.bodies = Clothes("Body");
        items.trousers = Clothes("Trousers");
        // In slot order: hat, face, body, trousers. ItemManager compares the coin count with these
        // and passes them to ChangeCoins scaled by shuffle.
        items.prices = new[] { 100, 80, 150, 120 };

        // The story event and its result.
        var events = Make("EventManager").AddComponent<EventManager>();
        var eventPanel = Make("EventPanel", canvasObject, false);
        var story = Label("StoryText", eventPanel, "");
        var choices = new Text[4];
        var costs = new Text[4];
        var choiceButtons = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Four choice buttons, Choice1 to Choice4, each with an EventChoice numbered 0 to 3
            // and its own text and cost labels.
            choiceButtons[i] = Make("Choice" + (i + 1), eventPanel);
            var choice = choiceButtons[i].AddComponent<EventChoice>();
            choice.choiceNr = i;
            Press(choiceButtons[i], choice.OnClick);
            choices[i] = Label("Choice" + (i + 1) + "Text", choiceButtons[i], "");
            costs[i] = Label("Cost" + (i + 1), choiceButtons[i], "");
        }
        // The scroll view and the scroll bar start hidden, and ScrollWithButtons gets the same
        // Scrollbar.
        var scroll = eventPanel.AddComponent<ScrollEventPanel>();
        scroll.scrollRect = Picture("ScrollView", eventPanel, false).gameObject;
        scroll.scrollBar = Make("Scrollbar", eventPanel, false, typeof(Scrollbar));
        eventPanel.AddComponent<ScrollWithButtons>().sBar = scroll.scrollBar.GetComponent<Scrollbar>();
        var resultPanel = Make("ResultPanel", canvasObject, false);
        var result = Label("ResultText", resultPanel, "");
        // Three result icons: TextManager gets the first and Tutorial gets all three.
        var icons = new[] { 1, 2, 3 }.Map(i => Picture("ResultIcon" + i, resultPanel));
        events.MainstoryObj = story;
        events.ResultObj = result;
        (events.Choice1, events.Choice2, events.Choice3, events.Choice4) = (choices[0], choices[1], choices[2], choices[3]);
        (events.Cost1, events.Cost2, events.Cost3, events.Cost4) = (costs[0], costs[1], costs[2], costs[3]);
        events.resultIcons = icons;
        // One story file for each age from 0 to 2, loaded from Resources as Stories/age0 to
        // Stories/age2.
        events.stories = new[] { 0, 1, 2 }.Map(age => (TextAsset)Resources.Load("Stories/age" + age, typeof(TextAsset)));

        // The need bubbles: bar inside the bubble, frame and icon beside it.
        var text = canvasObject.AddComponent<TextManager>();
        // The bar sits inside its bubble object, while the frame and the icon sit directly on the
        // canvas. Mood alone has no icon, so its out value is null and is discarded.
        Image Need(string need, out Image frame, out GameObject icon)
        {
            var bar = Picture(need + "Bar", Make(need + "Bubble", canvasObject, true, typeof(Animation)));
            frame = Picture(need + "Frame", canvasObject, true, typeof(Animation));
            icon = need == "Mood" ? null : Picture(need + "Icon", canvasObject, true, typeof(Animation)).gameObject;
            return bar;
        }
        text.lifeBar = Need("Life", out text.lifeFrame, out var lifeIcon);
        text.hungerBar = Need("Hunger", out text.hungerFrame, out var hungerIcon);
        text.funBar = Need("Fun", out text.funFrame, out var funIcon);
        text.curiosityBar = Need("Curiosity", out text.curiosityFrame, out var curiosityIcon);
        text.moodBar = Need("Mood", out text.moodFrame, out _);
        text.moodBar.gameObject.AddComponent<Animation>();
        (text.lifeIcon, text.hungerIcon, text.funIcon, text.curiosityIcon) = (lifeIcon.GetComponent<Image>(), hungerIcon.GetComponent<Image>(), funIcon.GetComponent<Image>(), curiosityIcon.GetComponent<Image>());
        // The life, hunger and curiosity icons start their actions in this scene, and the fun icon
        // loads the fun scene. Each icon's Button calls that component's OnMouseDown.
        var heal = lifeIcon.AddComponent<global::Heal>();
        var feed = hungerIcon.AddComponent<global::Feed>();
        var read = curiosityIcon.AddComponent<Read>();
        (heal.letterPrefab, heal.canvas, feed.letterPrefab, feed.canvas, read.letterPrefab, read.canvas) = (letter, canvas, letter, canvas, letter, canvas);
        var fun = funIcon.AddComponent<ChangeScene>();
        fun.sceneName = "fun";
        Press(lifeIcon, heal.OnMouseDown);
        Press(hungerIcon, feed.OnMouseDown);
        Press(curiosityIcon, read.OnMouseDown);
        Press(funIcon, fun.OnMouseDown);
        (text.EventPanel, text.ResultPanel, text.EventText, text.malignityNr) = (eventPanel, resultPanel, result, Label("MalignityNr", resultPanel, ""));
        (text.resultIcon, text.letterPrefab, text.canvas) = (icons[0], letterDown, canvas);

        // Tutorial and the share list below find TopBar and CoinIcon by name, so this call must
        // come before them.
        Coins(canvasObject);

        // Sharing a picture.
        var camera = Picture("CameraButton", canvasObject).gameObject;
        var share = camera.AddComponent<Share>();
        Press(camera, share.SharePic);
        // CancelShare starts hidden. Press returns its object, which is what cancelShareBtn holds.
        share.cancelShareBtn = Press(Make("CancelShare", canvasObject, false), share.CancelShare);
        share.inputField = Label("InputField", canvasObject, "Name your picture", false).gameObject;
        share.watermark = Label("Watermark", canvasObject, "Your very own Cthulhu", false);
        share.editIcon = Picture("EditIcon", canvasObject);
        (share.camImage, share.shareImage) = (Art("camera"), Art("share"));
        camera.GetComponent<Image>().sprite = share.camImage;

        // Clothes.
        var clothes = Picture("ClothesButton", canvasObject).gameObject;
        var individ = clothes.AddComponent<ShowIndivid>();
        Press(clothes, individ.ShowHidePanel);
        individ.camButton = camera;
        individ.individPanel = Make("IndividPanel", canvasObject, false);
        // Eight arrows, a left and a right for each slot. Each carries its slot number and
        // direction for IndividArrow.ChangeItem.
        foreach (var (slot, type) in new[] { ("Hat", 0), ("Face", 1), ("Body", 2), ("Trousers", 3) })
            foreach (var right in new[] { false, true })
            {
                var arrow = Make(slot + (right ? "Right" : "Left"), individ.individPanel).AddComponent<IndividArrow>();
                (arrow.type, arrow.right) = (type, right);
                Press(arrow.gameObject, arrow.ChangeItem);
            }
        individ.selectButton = Make("SelectButton", canvasObject, false);
        var select = individ.selectButton.AddComponent<SelectItems>();
        Press(individ.selectButton, select.SelectionMade);
        (select.individButton, select.currentText) = (clothes, Label("SelectText", individ.selectButton, "Select"));
        // ItemManager writes its Select, price or Get More text into this label.
        items.label = select.currentText;
        (individ.ActiveImage, individ.CancelImage) = (Art("clothes"), Art("cancel"));
        clothes.GetComponent<Image>().sprite = individ.ActiveImage;
        (text.camIcon, text.indIcon, text.camButton, text.individButton) = (camera, clothes, camera.GetComponent<Button>(), clothes.GetComponent<Button>());
        // Both buttons start non-interactable, so Player's tap reports them until TextManager,
        // which holds them, turns them on.
        text.camButton.interactable = text.individButton.interactable = false;

        // Sound, sign-in services and credits.
        var soundIcon = Picture("SoundIcon", canvasObject);
        var toggle = soundIcon.gameObject.AddComponent<ToggleSound>();
        toggle.icon = soundIcon;
        Press(soundIcon.gameObject, toggle.OnMouseDown);
        var achievements = Make("AchievementsButton", canvasObject).AddComponent<ShowAchievements>();
        Press(achievements.gameObject, achievements.OnMouseDown);
        var boards = Make("LeaderboardButton", canvasObject).AddComponent<ShowLeaderboard>();
        Press(boards.gameObject, boards.OnMouseDown);
        // The wickedness board uses the leaderboard component and calls its second method.
        Press(Make("MalignityBoardButton", canvasObject), boards.ShowMalignityBoard);
        var credits = Label("CreditsButton", canvasObject, "Credits").gameObject.AddComponent<ShowCredits>();
        credits.Credits = Press(Label("Credits", canvasObject, "A game about a small Cthulhu.", false).gameObject, credits.HideCredits);
        // Find runs now, so each named object must already exist. All eight are active here, which
        // matters because Unity's GameObject.Find returns only active objects.
        share.hideObjects = new[] { "TopBar", "CoinIcon", "ClothesButton", "SoundIcon", "AchievementsButton", "LeaderboardButton", "MalignityBoardButton", "CreditsButton" }
            .Map(GameObject.Find);
        // SetupCamera gets the same input field and hide list as Share.
        var setup = camera.AddComponent<SetupCamera>();
        (setup.inputField, setup.hideObjects) = (share.inputField, share.hideObjects);

        Label("DebugCheat", canvasObject, "Debug").gameObject.AddComponent<DebugCheat>();
        var music = Make("DebugMusic", canvasObject).AddComponent<DebugMusic>();
        Press(music.gameObject, music.ChangeMusic);
        Make("Seagulls", null, true, typeof(Seagulls));

        // The rating prompt, then the Scheduler, which starts events once EventManager has its stories.
        var rating = Make("RatingWindow", canvasObject, false);
        Label("RatingText", rating, "Do you like your Cthulhu? Rate him!");
        // Each rating button gets its own StoreRating, and the paired function picks which of its
        // methods the press calls.
        foreach (var (name, call) in new (string, Func<StoreRating, UnityAction>)[] { ("RateNow", r => r.OpenStore), ("NoRating", r => r.NoRating), ("RateLater", r => r.RateLater) })
        {
            var button = Make(name, rating);
            Press(button, call(button.AddComponent<StoreRating>()));
        }
        // Fills Scheduler's timing fields. Its rating window is the inactive RatingWindow built
        // above.
        var scheduler = Make("Scheduler").AddComponent<Scheduler>();
        (scheduler.minSeconds, scheduler.maxSeconds, scheduler.returnInSeconds) = (60, 300, 60);
        (scheduler.secondsToHunger, scheduler.secondsToFun, scheduler.secondsToCuriosity) = (60, 120, 60);
        scheduler.ratingWindow = rating;

        // Tutorial names nine objects that are found now, which is why it is built after all of
        // them.
        var tutorial = Make("Tutorial").AddComponent<Tutorial>();
        tutorial.UIElements = new[] { "CameraButton", "ClothesButton", "CoinIcon", "TopBar", "SoundIcon", "AchievementsButton", "LeaderboardButton", "MalignityBoardButton", "CreditsButton" }
            .Map(GameObject.Find);
        (tutorial.soundSetting, tutorial.canvas3d, tutorial.Cthulhu, tutorial.eyeLids) = (soundIcon.gameObject, Make("Canvas3D"), pet, pet.GetComponent<blinking>().eyeLids);
        // Zzzz is an inactive particle child of the pet.
        tutorial.Zzzz = Make("Zzzz", pet, false, typeof(ParticleSystem));
        (tutorial.funBubble, tutorial.funFrame, tutorial.funIcon) = (text.funBar.transform.parent.gameObject, text.funFrame.gameObject, funIcon);
        (tutorial.moodBar, tutorial.moodFrame) = (text.moodBar, text.moodFrame);
        tutorial.bubbleFill = Picture("BubbleFill", canvasObject, false, typeof(Animation)).gameObject;
        // funBubble is the parent of funBar, the FunBubble object made by Need, while
        // originalBubble is the bar itself.
        tutorial.originalBubble = text.funBar.gameObject;
        // Three disabled bubbles, all hidden at the start.
        tutorial.disabledBubbles = new[] { 1, 2, 3 }.Map(i => Picture("DisabledBubble" + i, canvasObject, false, typeof(Animation)).gameObject);
        (tutorial.canvas, tutorial.letterPrefab, tutorial.letterPrefabDown, tutorial.eventPanel) = (canvas, letter, letterDown, eventPanel);
        tutorial.malignityPanel = Label("MalignityPanel", canvasObject, "This is his wickedness. It grows when he is happy.", false).gameObject;
        tutorial.scalePanel = Label("ScalePanel", canvasObject, "Full bubbles mean he needs you.", false).gameObject;
        tutorial.orangeArrow = Picture("OrangeArrow", canvasObject, false).gameObject;
        (tutorial.storyText, tutorial.choices, tutorial.choiceButtons) = (story, choices, choiceButtons);
        (tutorial.resultPanel, tutorial.resultIcons) = (resultPanel, icons);
        tutorial.bubbleScale = Picture("BubbleScale", canvasObject).gameObject;
        tutorial.TextBG = Picture("TextBG", canvasObject, false).gameObject;

        // InitGame gets the prefabs for the music and notification objects. The music source loops
        // the happy clip, which MusicPlayer's Start plays when "sound" is 2.
        var init = Make("InitGame").AddComponent<InitGame>();
        var musicPlayer = Make("MusicPlayer", null, true, typeof(AudioSource));
        var source = musicPlayer.GetComponent<AudioSource>();
        (source.clip, source.loop) = ((AudioClip)Resources.Load("Sounds/happy", typeof(AudioClip)), true);
        musicPlayer.AddComponent<MusicPlayer>();
        init.musicPrefab = Engine.Prefab(musicPlayer);
        init.notPrefab = Engine.Prefab(Make("Notifications", null, true, typeof(Notifications)));
    }

    /// <summary>
    /// The intro scene is a camera, water, bubbles and an empty underwater root. Its text
    /// background starts hidden.
    /// </summary>
    static void Intro()
    {
        var canvas = Make("Canvas", null, true, typeof(Canvas));
        var intro = Make("Intro").AddComponent<global::Intro>();
        (intro.canvas, intro.letterPrefab, intro.underwater) = (canvas.GetComponent<Canvas>(), Letter("Letter"), new Material());
        intro.mainCam = Make("Main Camera", null, true, typeof(Camera)).GetComponent<Camera>();
        intro.mainCam.transform.position = new Vector3(0, 2.3f, -5.13f);
        intro.water = Make("Water", null, true, typeof(Renderer));
        intro.bubbles = Make("Bubbles", null, true, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        intro.underwaterscene = Make("UnderwaterScene");
        intro.textBG = Picture("TextBG", canvas, false).gameObject;
    }

    static void Feed()
    {
        var canvas = Make("Canvas", null, true, typeof(Canvas));
        // Feed and Fun share Target and Thrown: a pet with colliders and eyes, and one thing to
        // throw from the shared start spot.
        var pet = Target(Pet());
        var food = Thrown("Food").AddComponent<FlingFood>();
        (food.CthulhuObj, food.letterPrefab, food.canvas) = (pet, Letter("Letter"), canvas.GetComponent<Canvas>());
        food.pling = Picture("Pling", canvas, false);
        // The help key is hunger, and withButton adds a HelpButton to reopen the panel.
        food.help = Help(canvas, "hunger", "Swipe up to throw him food. Each throw costs 20 coins.", true);
        food.backButton = Back(canvas);
        food.notEnoughCoins = Label("NotEnoughCoins", canvas, "Not enough coins!", false).gameObject;
        Coins(canvas);
        Bubble(canvas, "hunger");
    }

    static void Fun()
    {
        var canvas = Make("Canvas", null, true, typeof(Canvas));
        var pet = Target(Pet());
        var ball = Thrown("Ball").AddComponent<FlingBall>();
        // HitCounter is a TextMesh outside the canvas, and Player.Screen still prints its text.
        ball.hitCounter = Make("HitCounter").AddComponent<TextMesh>();
        (ball.CthulhuObj, ball.letterPrefab, ball.letterPrefabDown, ball.canvas) = (pet, Letter("Letter"), Letter("LetterDown"), canvas.GetComponent<Canvas>());
        ball.fountain = Make("Fountain", null, true, typeof(ParticleSystem));
        ball.pling = Picture("Pling", canvas, false);
        ball.Help = Help(canvas, "fun", "Swipe up to hit him with the ball. Each hit in a row pays more.", true);
        ball.backButton = Back(canvas);
        // Two fill pictures: the green one starts hidden and the other starts shown.
        ball.tutorialFill = new[] { Picture("TutorialFillGreen", canvas, false).gameObject, Picture("TutorialFill", canvas).gameObject };
        ball.tutorialBubble = Picture("TutorialBubble", canvas, true, typeof(Animation)).gameObject;
        ball.tutorialBubble.GetComponent<Animation>().clip = "bubble_move";
        ball.tutorialHitText = Label("TutorialHitText", canvas, "Hit him with the ball!").gameObject;
        ball.tutorialPanel = Label("TutorialPanel", canvas, "Each miss fills his fun bubble less.", false).gameObject;
        Bubble(canvas, "fun");
    }

    static void Heal()
    {
        var canvas = Make("Canvas", null, true, typeof(Canvas));
        // The pet here has only what Pet adds, with no collider and no eyes. PinPoints still finds
        // it by the name Cthulhu.
        Pet();
        var registration = Make("Registration", canvas, true, typeof(Animation)).AddComponent<HealApplication>();
        // Press returns the object, so registration.Button is the sign object and SignText becomes
        // its child.
        registration.Button = Press(Make("SignButton", registration.gameObject), registration.OnMouseDown);
        Label("SignText", registration.Button, "Sign");
        registration.costText = Label("CostText", registration.gameObject, "150 coins").gameObject;
        registration.help = Help(canvas, "life", "Sign for 150 coins, then tap each pin as it lights up.", false);
        registration.backButton = Back(canvas);
        var pins = Make("Acupuncture").AddComponent<PinPoints>();
        // Kept disabled until a treatment starts, because PinPoints.Update ends the game as soon
        // as Time.time passes litUntil, which starts at 0.
        pins.enabled = false;
        // Six pins, each given its index as HitPin.pinNr, which PinSelected compares with litPin.
        // With five pins to hit, 2 seconds each and 5 life per pin, a full treatment adds up to 25
        // life, capped at 100.
        pins.pins = new[] { 0, 1, 2, 3, 4, 5 }.Map(i => Make("Pin" + i, pins.gameObject, true, typeof(Renderer), typeof(SphereCollider)));
        for (int i = 0; i < pins.pins.Length; i++) pins.pins[i].AddComponent<HitPin>().pinNr = i;
        (pins.registration, pins.pinCount, pins.pinTime, pins.lifePerPin) = (registration, 5, 2f, 5);
        Coins(canvas);
        Bubble(canvas, "life");
    }

    static void Death()
    {
        var canvas = Make("Canvas", null, true, typeof(Canvas));
        var death = Make("Death").AddComponent<global::Death>();
        // DeathText is a TextMesh outside the canvas, with Renderer, Animation and FadeObject. The
        // letters go on the canvas.
        death.deathText = Make("DeathText", null, true, typeof(Renderer), typeof(Animation), typeof(FadeObject)).AddComponent<TextMesh>();
        (death.letterPrefab, death.canvas) = (Letter("Letter"), canvas.GetComponent<Canvas>());
    }

    static void Navigation()
    {
        // The navigation component gets the agent's NavMeshAgent and a target placed at (10, 0,
        // 5).
        var agent = Make("Agent", null, true, typeof(Renderer)).AddComponent<navigation>();
        agent.nav = agent.gameObject.AddComponent<NavMeshAgent>();
        agent.target = Make("Target", null, true, typeof(Renderer)).transform;
        agent.target.position = new Vector3(10, 0, 5);
    }

    /// <summary>
    /// Wraps make in a lambda because Array.ConvertAll takes a Converter, not a Func. As an array
    /// extension it allows calls like new[] { 0, 1, 2 }.Map(...) and method groups such as
    /// GameObject.Find.
    /// </summary>
    static T[] Map<TIn, T>(this TIn[] values, Func<TIn, T> make) => Array.ConvertAll(values, v => make(v));
}
