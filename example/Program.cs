// The start: does the Unity engine's part for the game. Builds the Splash, Home and Game scenes in code, as
// their scene files would hold them (art is a blank placeholder), loads the first, steps frames and takes
// the player's typed commands from standard input, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    const int blockCount = 8;
    // Tall blocks: their tops (5.4 to 6.4) lie within 2 of the flight height of 7, below the flying ball.
    const float blockHeight = 12.8f;

    public static void Main()
    {
        Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Command(line);
    }

    public static void Start()
    {
        Engine.Begin(("Splash", Splash), ("Home", Home), ("Game", Game));
    }

    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        Dictionary<string, Action> buttons = Buttons();
        if (command == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
            Engine.Run(seconds);
        else if (command == "tap")
            Tap();
        else if (command == "look")
            Look();
        else if (buttons.ContainsKey(command))
            Engine.Step(buttons[command]);
        else
            Console.WriteLine("commands: wait S, tap, look" + string.Concat(buttons.Keys.Select(name => ", " + name)));
    }

    // What each button of the loaded scene calls, with the button's object where the method takes one.
    static Dictionary<string, Action> Buttons()
    {
        Dictionary<string, Action> buttons = new Dictionary<string, Action>();
        HomeUiController home = Engine.Find<HomeUiController>();
        UIController ui = Engine.Find<UIController>();
        if (home != null)
        {
            buttons["play"] = home.startGame;
            buttons["about"] = home.loadAbout;
            buttons["exit"] = home.exitGame;
        }
        if (ui != null)
        {
            buttons["restart"] = ui.restartGame;
            buttons["exit"] = ui.exitGame;
            buttons["language"] = ui.changeLanguage;
            buttons["sound"] = ui.enableSound;
            buttons["removeads"] = () => ui.openAdsRemoveDialog(ui.btnRemoveAds);
            buttons["back"] = () => ui.openAdsRemoveDialog(ui.adsDialogBackButtonLabel.gameObject);
            buttons["buy"] = () => ui.BuyPremium(ui.adsDialogPurchaseButton);
            buttons["rate"] = () => ui.RateUs(ui.rateUsDialogRateButton);
        }
        return buttons;
    }

    // While the touch-to-start overlay shows, a tap is that overlay's click.
    static void Tap()
    {
        UIController ui = Engine.Find<UIController>();
        if (ui != null && ui.touchToStart.active)
            Engine.Step(ui.startGame);
        else
            Engine.Tap();
    }

    static void Look()
    {
        foreach (GameObject shown in Engine.objects.Where(o => o.active))
        {
            string line = shown.name + " " + shown.transform.position;
            if (shown.GetComponent<Collider>() != null)
            {
                (Vector3 min, Vector3 max) = Engine.Box(shown.transform);
                line += " box " + min + "-" + max;
            }
            Text text = shown.GetComponent<Text>();
            if (text != null && text.text != "")
                line += " \"" + text.text + "\"";
            Image image = shown.GetComponent<Image>();
            if (image != null)
                line += FormattableString.Invariant($" alpha {image.color.a:F2}") + (image.sprite != null ? " " + image.sprite.name : "");
            Animator animator = shown.GetComponent<Animator>();
            if (animator != null)
                line += string.Concat(animator.values.Select(value => " " + value.Key + "=" + value.Value));
            Console.WriteLine(line);
        }
    }

    static void Splash()
    {
        GameObject image = new GameObject("SplashImage");
        image.AddComponent<Image>().color = new Color(0, 0, 0, 1);
        image.AddComponent<ImageFade>().timeout = 1;

        SplashLoad load = new GameObject("SplashLoad").AddComponent<SplashLoad>();
        load.timeToDisplayImage = 2;
        load.nextScene = 1;
        load.imageFade = image;
    }

    static void Home()
    {
        GameObject home = new GameObject("Home");
        home.AddComponent<HomeUiController>();
        home.AddComponent<AudioSource>();
    }

    // Objects are made in the order their scripts start: BallController publishes the speed that
    // BlocksController reads, and UIController resets the run state before the blocks are laid out.
    static void Game()
    {
        GameObject ball = Box("Ball", 0, blockHeight / 2 + 0.5f, 1, 1, 1);
        GameObject background = Part("Background");
        GameObject ballTrail = Part("BallTrail");

        // Cube_0 is the starting platform under the ball; BlocksController lays out the others.
        GameObject[] blocks = new GameObject[blockCount];
        for (int i = 0; i < blockCount; i++)
        {
            blocks[i] = Box("Cube_" + i, 2, 0, 1, blockHeight, i == 0 ? 6 : 1);
            blocks[i].tag = "Block";
            blocks[i].transform.eulerAngles = new Vector3(0, 90, 0);
            blocks[i].AddComponent<Animator>();
        }

        GameObject gem = Box("Diamond", 0, 20, 1, 1, 1);
        gem.GetComponent<Collider>().isTrigger = true;
        GameObject tutorial = new GameObject("Tutorial");
        GameObject fastForward = new GameObject("FastForward");
        GameObject ui = new GameObject("UI");

        ball.AddComponent<Rigidbody>();
        ball.AddComponent<AudioSource>().clip = new AudioClip { name = "jump" };
        ball.AddComponent<Animator>();
        BallController ballController = ball.AddComponent<BallController>();
        ballController.speed = 5;
        ballController.jumpForce = 8.5f;
        ballController.gameOverSound = new AudioClip { name = "gameover" };
        ballController.background = background;
        ballController.UIRef = ui;

        DiamondController diamond = gem.AddComponent<DiamondController>();
        diamond.diamond = new GameObject("DiamondMesh");
        diamond.diamondContainer = Part("DiamondContainer");
        diamond.diamondLight = Part("DiamondLight");
        diamond.diamondWrapper = new GameObject("DiamondWrapper");
        diamond.rotateSpeed = 2;
        diamond.jumpPowerUpTimeOut = 5;
        diamond.ball = ball;

        UIController controller = ui.AddComponent<UIController>();
        ui.AddComponent<AdManager>().showInterstitialAdAfter = 60;
        ui.AddComponent<IAPManager>();
        controller.ball = ball;
        controller.volumeOnImage = new Sprite { name = "volumeOn" };
        controller.volumeOffImage = new Sprite { name = "volumeOff" };
        controller.targetFps = 60;
        // Every other object the UI shows is named after its field and has what the scripts look up on it.
        Type[] shownTypes = { typeof(GameObject), typeof(Text), typeof(Image) };
        foreach (FieldInfo field in typeof(UIController).GetFields().Where(f => shownTypes.Contains(f.FieldType) && f.GetValue(controller) == null))
        {
            GameObject part = Part(field.Name);
            if (field.FieldType == typeof(Image))
                field.SetValue(controller, part.AddComponent<Image>());
            else
            {
                Text text = part.AddComponent<Text>();
                field.SetValue(controller, field.FieldType == typeof(Text) ? text : part);
            }
        }
        controller.adsDialogPurchaseButton.SetActive(false);
        controller.rateUsDialogRateButton.SetActive(false);

        // The camera carries the view's trigger box behind the ball, which blocks leave as the view moves on.
        GameObject view = Box("Camera", -3.5f, 3, 5, 40, 10);
        view.AddComponent<Camera>();
        view.AddComponent<Rigidbody>().isKinematic = true;
        view.GetComponent<Collider>().isTrigger = true;
        BlocksController blocksController = view.AddComponent<BlocksController>();
        blocksController.blocks = blocks;
        blocksController.ball = ball;
        blocksController.startCountDown = tutorial;
        blocksController.blockScoreValue = 1;
        blocksController.diamond = gem;
        blocksController.fastForward = fastForward;

        ThemeController theme = new GameObject("Theme").AddComponent<ThemeController>();
        theme.themesCount = 3;
        theme.background = background;
        theme.blocks = blocks;
        theme.ball = ball;
        theme.ballTrail = ballTrail;
    }

    static GameObject Box(string name, float x, float y, float sizeX, float sizeY, float sizeZ)
    {
        GameObject box = new GameObject(name);
        box.transform.position = new Vector3(x, y, 0);
        box.transform.localScale = new Vector3(sizeX, sizeY, sizeZ);
        box.AddComponent<Collider>();
        return box;
    }

    static GameObject Part(string name)
    {
        GameObject part = new GameObject(name);
        part.AddComponent<Animator>();
        part.AddComponent<AudioSource>();
        return part;
    }
}
