/*
 * Builds the scene in a fixed order: it resets the engine, creates the cameras, the four managers,
 * the ball and Control, the UI tree under a canvas and the prefabs under an inactive holder, wires
 * the scripts' fields to one another, and loads the scene last. Reset leaves the engine unloaded,
 * so the components added along the way are not woken until LoadScene, and every Awake finds its
 * fields already set. NextStair later walks the children of StairCreator.stairsParent to find the
 * first stair the ball has not yet landed on. The static helpers create parented objects; Child
 * gives an object a RectTransform whenever its parent has one, so everything below the canvas is a
 * UI object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds what the game's Unity scene holds, on the engine stand-in: the cameras, the managers, the
/// ball, the UI and the prefabs, with every field that the scripts read. The art is blank: plain
/// colours and sizes. Stairs are 0.65 up and 1.6 ahead of each other, 4.2 wide and 1.4 deep.
/// </summary>
public class Scene
{
    public GameManager GameManager;
    public MenuManager MenuManager;
    public LevelManager LevelManager;
    public StairCreator StairCreator;
    public BallActivities Ball;
    public Control Control;
    public CameraShake CameraShake;
    /// <summary>
    /// Gets every panel made through Panel, nested ones included, in creation order: Menu,
    /// GamePoints, LevelFail, SecondChance, SecondChanceOffer, FailNormal and LevelSuccess.
    /// </summary>
    public List<GameObject> Panels = new List<GameObject>();

    /// <summary>
    /// Set A fills GameManager.colorList and the first LevelColorSettings, and set B fills the
    /// second; PerfectColors goes to GameManager.perfectPointColors and to both sets. Each use
    /// copies the array into a new list, so changing one of those lists leaves these arrays as they
    /// are.
    /// </summary>
    static readonly Color[] StairColorsA = { new Color(0.91f, 0.3f, 0.24f), new Color(0.2f, 0.6f, 0.86f), new Color(0.18f, 0.8f, 0.44f) };
    static readonly Color[] StairColorsB = { new Color(0.95f, 0.77f, 0.06f), new Color(0.61f, 0.35f, 0.71f), new Color(0.9f, 0.49f, 0.13f) };
    static readonly Color[] PerfectColors = { new Color(1f, 1f, 1f), new Color(0.5f, 0.5f, 0.5f), new Color(1f, 0.84f, 0f) };

    /// <summary>
    /// Empties the engine's scene, builds this one and loads it.
    /// </summary>
    public static Scene Build()
    {
        // Clears every object, coroutine, invoke, contact and tween of an earlier scene and marks
        // the engine unloaded, which keeps the AddComponent calls below from waking behaviours
        // before their fields are filled.
        Engine.Reset();
        Scene scene = new Scene();

        GameObject mainCamera = new GameObject("Main Camera", typeof(Camera), typeof(CameraShake));
        mainCamera.tag = "MainCamera";
        mainCamera.transform.position = new Vector3(0, 4, -11.06f);
        // The shake script is created on the main camera itself, so it is fetched with
        // GetComponent rather than added.
        scene.CameraShake = mainCamera.GetComponent<CameraShake>();
        // This second camera is only handed to Control as cameraToGetPos during the wiring at the
        // end.
        Camera uiCamera = new GameObject("UI Camera", typeof(Camera)).GetComponent<Camera>();

        // Each chained assignment stores the new manager both in the Scene's public field and in a
        // local that the wiring below uses.
        LevelManager level = scene.LevelManager = new GameObject("LevelManager").AddComponent<LevelManager>();
        GameManager game = scene.GameManager = new GameObject("GameManager").AddComponent<GameManager>();
        MenuManager menu = scene.MenuManager = new GameObject("MenuManager").AddComponent<MenuManager>();
        StairCreator stairs = scene.StairCreator = new GameObject("StairCreator").AddComponent<StairCreator>();
        // NextStair reads the children of this root object in child order.
        stairs.stairsParent = new GameObject("Stairs").transform;

        GameObject ball = new GameObject("Ball", typeof(Rigidbody), typeof(SphereCollider), typeof(MeshRenderer), typeof(BallActivities));
        ball.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        ball.transform.position = new Vector3(0, 0.8f, -2);
        // The same ball object is also given to GameManager and Control further down.
        scene.Ball = ball.GetComponent<BallActivities>();
        Control control = scene.Control = new GameObject("Control").AddComponent<Control>();
        UIAnimations animations = new GameObject("UIAnimations").AddComponent<UIAnimations>();

        // The UI: the menu, the in-game points, the fail panels with the second chance, and success.
        Transform canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
        // The canvas has a RectTransform, so Child adds one to each object made under it and, in
        // turn, to their descendants.
        menu.menuBackImage = Child("MenuBack", canvas, typeof(Image)).GetComponent<Image>();
        menu.menuBackImage.color = new Color(0, 0, 0, 0.6f);
        // The menu starts as the only visible top-level panel, while GamePoints, LevelFail and
        // LevelSuccess start hidden. Its object is what MenuManager holds as failPanelObj.
        Transform menuPanel = scene.Panel("Menu", canvas, true);
        menu.failPanelObj = menuPanel.gameObject;
        level.level_info_text = Label("LevelInfo", menuPanel, "");
        menu.bestPointTextMenu = Label("Best", menuPanel, "");
        animations.loadingText = Label("TapToPlay", menuPanel, "TAP TO PLAY");
        menu.playFinger = Child("Hand", menuPanel, typeof(Image)).GetComponent<Image>();

        Transform points = scene.Panel("GamePoints", canvas, false);
        menu.gamePointsPanel = points.gameObject;
        menu.pointTextGame = Label("Points", points, "0");
        level.currentLevel_text = Label("CurrentLevel", points, "");
        level.nextLevel_text = Label("NextLevel", points, "");
        level.progression_image = Child("Progress", points, typeof(Image)).GetComponent<Image>();
        // The progress bar starts empty, and the second knob starts grey.
        level.progression_image.fillAmount = 0;
        level.knob1 = Child("Knob1", points, typeof(Image)).GetComponent<Image>();
        level.knob2 = Child("Knob2", points, typeof(Image)).GetComponent<Image>();
        level.knob2.color = new Color(0.5f, 0.5f, 0.5f);
        // Child with no types still gets a RectTransform here because its parent has one, which is
        // what makes this cast valid.
        menu.increaseTextRef = (RectTransform)Child("IncreaseTextRef", points).transform;
        menu.increaseTextRef.localPosition = new Vector3(0, 700, 0);
        menu.perfectTextRef = (RectTransform)Child("PerfectTextRef", points).transform;
        menu.perfectTextRef.localPosition = new Vector3(0, 500, 0);

        Transform fail = scene.Panel("LevelFail", canvas, false);
        level.LevelFail_panel = fail.gameObject;
        // SecondChance and FailNormal both start active, so both show as soon as LevelFail is
        // shown unless a script hides one. The offer area inside SecondChance starts hidden and
        // carries an Image of its own.
        Transform second = scene.Panel("SecondChance", fail, true);
        level.LevelFail_SecondChance_panel = second.gameObject;
        level.level_completed_ratio_SecondChance = Label("CompletedSecondChance", second, "");
        Transform secondArea = scene.Panel("SecondChanceOffer", second, false, typeof(Image));
        menu.secondChancePanel = secondArea.gameObject;
        menu.secondChanceButton = Child("SecondChanceButton", secondArea, typeof(Image), typeof(Button)).GetComponent<Button>();
        animations.heart_SecondChance = Child("Heart", secondArea, typeof(Image)).GetComponent<Image>();
        menu.secondChanceCounter = Child("Counter", secondArea, typeof(Image)).GetComponent<Image>();
        menu.noThanksText = Label("NoThanks", secondArea, "No thanks");
        menu.noThanksText.gameObject.SetActive(false);
        Transform normal = scene.Panel("FailNormal", fail, true);
        level.LevelFail_Normal_panel = normal.gameObject;
        level.level_completed_ratio = Label("Completed", normal, "");
        menu.bestPointTextFail = Label("BestFail", normal, "");
        level.LevelSuccess_panel = scene.Panel("LevelSuccess", canvas, false).gameObject;

        menu.readyForStartText = Label("ReadyForStart", canvas, "");
        menu.readyForStartText.gameObject.SetActive(false);
        menu.touchArea = Child("TouchArea", canvas, typeof(Image)).GetComponent<Image>();
        // A bare marker object under the canvas, held by GameManager as die_particle_ref.
        game.die_particle_ref = Child("DieParticleRef", canvas);

        // The prefabs, kept under an inactive holder.
        Transform prefabs = new GameObject("Prefabs").transform;
        // With the holder inactive, nothing under it is active in the hierarchy, so the prefabs
        // are never woken or started, and GameObject.Find and FindObjectsOfType skip them.
        // Instantiate clones a prefab with no parent and copies the prefab's own active flag,
        // which is true, so each clone is live.
        prefabs.gameObject.SetActive(false);
        // Stair1 is one 4.2-wide piece at x 0. Stair3 is three 1.4-wide pieces at x -1.4, 0 and
        // 1.4, which together span the same 4.2.
        GameObject stair1 = Stair("Stair1", prefabs, 4.2f, 0);
        GameObject stair3 = Stair("Stair3", prefabs, 1.4f, -1.4f, 0, 1.4f);
        // The gate is a holder tagged ColorChanger, with Gate and Frame nested inside. The frame
        // holds an arch and one full-width piece that is also tagged ColorChanger, so NextStair
        // judges that piece by its collider instead of its renderer.
        GameObject gate = Child("ColorGate", prefabs, typeof(ParentObject_Script));
        gate.tag = "ColorChanger";
        Transform frame = Child("Frame", Child("Gate", gate.transform).transform).transform;
        Child("Arch", frame, typeof(MeshRenderer));
        GameObject gatePiece = Piece("GatePiece", frame, 4.2f, 0);
        gatePiece.tag = "ColorChanger";
        Child("Tube", gatePiece.transform, typeof(MeshRenderer), typeof(ColorTube));
        // Stair1 fills two of the four entries, so any choice by index reaches it at two indexes
        // out of four.
        stairs.stairPrefabList = new List<GameObject> { stair1, stair1, stair3, gate };
        stairs.finishObjPrefab = Child("Finish", prefabs, typeof(MeshRenderer), typeof(BoxCollider));
        stairs.finishObjPrefab.tag = "Finish";
        // The finish collider matches a full stair piece: 4.2 wide, 0.3 thick and 1.4 deep.
        stairs.finishObjPrefab.GetComponent<BoxCollider>().size = new Vector3(4.2f, 0.3f, 1.4f);
        GameObject perfect = stairs.perfectObjPrefab = Child("Perfect", prefabs, typeof(MeshRenderer), typeof(BoxCollider), typeof(PerfectScript));
        perfect.tag = "Perfect";
        // The perfect spot is a trigger measuring 0.6 by 0.3 by 0.8, much smaller than a stair
        // piece.
        perfect.GetComponent<BoxCollider>().size = new Vector3(0.6f, 0.3f, 0.8f);
        perfect.GetComponent<BoxCollider>().isTrigger = true;
        Child("Point", perfect.transform, typeof(MeshRenderer), typeof(PerfectPoint));
        // Each number becomes the timer of the DestroyTimer on the particle holder; the Die
        // particle gets 0.
        game.color_splash_particle = Particle("ColorSplash", prefabs, 1f);
        game.all_color_splash_particle = Particle("AllColorSplash", prefabs, 1f);
        game.rainbow_effect_particle = Particle("Rainbow", prefabs, 1f);
        game.step_light_particle = Particle("StepLight", prefabs, 0.5f);
        game.die_particle = Particle("Die", prefabs, 0f);
        game.success_particle = Particle("SuccessBurst", prefabs, 2f);
        menu.increaseText = Child("IncreaseText", prefabs, typeof(RectTransform), typeof(Text), typeof(IncreaseText));

        // The links between the scripts, and the colours.
        game.script_LevelManager = level;
        // The same StairCreator goes into two GameManager fields.
        game.script_StairCreator = stairs;
        game.stairCreatorScr = stairs;
        game.ballActivitiesScr = scene.Ball;
        game.controlScr = control;
        game.cameraShakeScr = scene.CameraShake;
        game.ball = ball;
        game.colorList = new List<Color>(StairColorsA);
        game.perfectPointColors = new List<Color>(PerfectColors);
        game.perfectMaterial = new Material();
        level.gameManScr = game;
        level.ColorSets = new List<LevelColorSettings> { ColorSet(StairColorsA), ColorSet(StairColorsB) };
        control.cameraToGetPos = uiCamera;
        control.ball = ball;

        // This call comes last, so the scene is loaded only after every field above is set. Only
        // root objects are woken, and the inactive Prefabs holder is passed over.
        Engine.LoadScene();
        return scene;
    }

    /// <summary>
    /// The first stair not yet landed on: one with a piece still shown, a gate still solid, or the finish.
    /// </summary>
    public GameObject NextStair()
    {
        // Walks the stairs in child order. A piece tagged ColorChanger, which is the gate's piece,
        // counts as not landed on while its BoxCollider is enabled; any other piece counts while
        // its MeshRenderer is enabled. For example, a Stair3 whose three renderers are all
        // disabled is passed over, and the next child is checked. The Finish stair has no
        // StairScript, so it is returned by its tag alone. With no stair left, or no children at
        // all, the result is null.
        Transform stairs = StairCreator.stairsParent;
        for (int i = 0; i < stairs.childCount; i++)
        {
            GameObject stair = stairs.GetChild(i).gameObject;
            foreach (StairScript piece in stair.GetComponentsInChildren<StairScript>())
            {
                if (piece.tag == "ColorChanger" ? piece.GetComponent<BoxCollider>().enabled : piece.GetComponent<MeshRenderer>().enabled)
                {
                    return stair;
                }
            }
            if (stair.tag == "Finish")
            {
                return stair;
            }
        }
        return null;
    }

    /// <summary>
    /// Creates the panel with Child, sets its starting visibility and records it in Panels.
    /// </summary>
    Transform Panel(string name, Transform parent, bool active, params Type[] types)
    {
        GameObject panel = Child(name, parent, types);
        panel.SetActive(active);
        Panels.Add(panel);
        return panel.transform;
    }

    /// <summary>
    /// A null parent is not a RectTransform, so such an object stays a plain one with no parent.
    /// </summary>
    static GameObject Child(string name, Transform parent, params Type[] types)
    {
        List<Type> all = new List<Type>(types);
        if (parent is RectTransform)
        {
            all.Insert(0, typeof(RectTransform));
        }
        GameObject child = new GameObject(name, all.ToArray());
        child.transform.SetParent(parent);
        // SetParent keeps the world position, and a new object starts at the world origin. Without
        // this line, the child would stay at the origin, with a local position equal to the
        // parent's position negated.
        child.transform.localPosition = Vector3.zero;
        return child;
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text label = Child(name, parent, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// The collider is width wide, 0.3 thick and 1.4 deep. Pieces keep the default Untagged tag, so
    /// NextStair judges them by their renderers.
    /// </summary>
    static GameObject Piece(string name, Transform parent, float width, float x)
    {
        GameObject piece = Child(name, parent, typeof(MeshRenderer), typeof(BoxCollider), typeof(StairScript));
        piece.transform.localPosition = new Vector3(x, 0, 0);
        piece.GetComponent<BoxCollider>().size = new Vector3(width, 0.3f, 1.4f);
        return piece;
    }

    /// <summary>
    /// The tag also serves as the object's name; the pieces are all named Piece and carry no tag.
    /// </summary>
    static GameObject Stair(string tag, Transform parent, float width, params float[] xs)
    {
        GameObject stair = Child(tag, parent, typeof(ParentObject_Script));
        stair.tag = tag;
        foreach (float x in xs)
        {
            Piece("Piece", stair.transform, width, x);
        }
        return stair;
    }

    /// <summary>
    /// The holder carries the DestroyTimer, and its child Particles carries the renderer and
    /// ParticleColorChange.
    /// </summary>
    static GameObject Particle(string name, Transform parent, float seconds)
    {
        GameObject particle = Child(name, parent, typeof(DestroyTimer));
        particle.GetComponent<DestroyTimer>().timer = seconds;
        Child("Particles", particle.transform, typeof(MeshRenderer), typeof(ParticleColorChange));
        return particle;
    }

    /// <summary>
    /// Each call gets a new background material and its own copies of the colour lists, so the two
    /// sets share no list.
    /// </summary>
    static LevelColorSettings ColorSet(Color[] stairColors)
    {
        return new LevelColorSettings { backgroundMaterial = new Material(), stairColors = new List<Color>(stairColors), perfectColors = new List<Color>(PerfectColors) };
    }
}
