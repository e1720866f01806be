// The game's two scenes, built in plain code as the engine would load them, and the small
// builders they share. "Start" is the start screen; "Level" (LevelScene) is the game.
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>Scenes by name, the hero prefabs (Resources "RoboHero/...") and the sprite sheets.</summary>
    public static void Register()
    {
        // "Level" is also the NextLevel that BuildStart gives the start screen, so the two names
        // must stay equal.
        Engine.RegisterScene("Start", BuildStart);
        Engine.RegisterScene("Level", LevelScene.Build);
        Art.RegisterSprites();
        foreach (string hero in Art.Heroes)
        {
            // Each loop pass gets its own hero variable, so every lambda builds the hero it was
            // registered for, under "RoboHero/" plus that name.
            Engine.RegisterResource("RoboHero/" + hero, Engine.Prefab(() => LevelScene.Hero(hero)));
        }
    }

    static void BuildStart()
    {
        Engine.SetupButton("Player1_Jump");
        // A null parent leaves the start screen at the root of the scene instead of under another
        // node.
        GameObject screen = Node("StartScreen", null);
        Label("Title", screen.transform, "Tap and fight - key Player1_Jump to start");
        var start = screen.AddComponent<StartScreen>();
        // The fader is a child Image that the StartScreen keeps a reference to; it is set to black
        // on the next line.
        start.Fader = Picture("Fader", screen.transform);
        start.Fader.color = Color.black;
        start.NextLevel = "Level";
        start.AutoSkipDelay = 0f;
    }

    public static GameObject Node(string name, Transform parent, bool active = true)
    {
        // Every node gets a RectTransform, so the UI parts built from it can be laid out by their
        // parents.
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
        {
            // Passing false keeps the node's local position, rotation and scale, not its world
            // ones.
            go.transform.SetParent(parent, false);
        }
        // The active state is set before Add puts a component on the node. With active false, that
        // component stays dormant until the node is shown.
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Node(name, parent, active).AddComponent<T>();
    }

    public static Text Label(string name, Transform parent, string text = "", bool active = true)
    {
        Text label = Add<Text>(name, parent, active);
        label.text = text;
        return label;
    }

    public static Image Picture(string name, Transform parent, bool active = true)
    {
        return Add<Image>(name, parent, active);
    }

    public static Slider Bar(string name, Transform parent, float max, bool active = true)
    {
        Slider bar = Add<Slider>(name, parent, active);
        bar.maxValue = max;
        return bar;
    }

    /// <summary>A button with an image; label, when given, is a child Text "Label".</summary>
    public static Button Btn(string name, Transform parent, string label, UnityAction onClick, bool active = true)
    {
        GameObject go = Node(name, parent, active);
        // The Image is added before the Button, on the same object.
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddPersistentListener(onClick);
        }
        // A null label adds no child at all, but an empty string still adds an empty "Label" text.
        if (label != null)
        {
            Label("Label", go.transform, label);
        }
        return button;
    }

    /// <summary>A CoolDownButton with the children it finds: layerOverlay, layer, number.</summary>
    public static Button CoolDown(string name, Transform parent, string slot, string label, bool active = true)
    {
        // Passing a null click action means no listener is added here.
        Button button = Btn(name, parent, label, null, active);
        // The three children start hidden and the fill layer starts empty. The CoolDownButton is
        // added after them, so they already exist when it is attached.
        Node("layerOverlay", button.transform, false);
        Picture("layer", button.transform, false).fillAmount = 0f;
        Label("number", button.transform, "", false);
        button.gameObject.AddComponent<Combo.CoolDownButton>().buttonSlot = slot;
        return button;
    }

    /// <summary>A Spine model: SkeletonAnimation, renderer, sound, SkeletonUtility with Bones/root/effect.</summary>
    public static Combo.CritterSpineModel Model(string name, Transform parent, SkeletonDataAsset skeleton, bool active)
    {
        GameObject go = Node(name, parent, active);
        go.AddComponent<SkeletonAnimation>().skeletonDataAsset = skeleton;
        go.AddComponent<MeshRenderer>();
        go.AddComponent<AudioSource>().clip = new AudioClip("hit");
        // Bones holds root, and root holds effect. Root sits one unit above the model, and Bones
        // becomes the SkeletonUtility bone root.
        Transform bones = Node("Bones", go.transform).transform;
        Transform root = Node("root", bones).transform;
        root.localPosition = new Vector3(0f, 1f, 0f);
        Node("effect", root);
        go.AddComponent<SkeletonUtility>().boneRoot = bones;
        var model = go.AddComponent<Combo.CritterSpineModel>();
        // These are the animation names for each state. The hit reaction plays "hit", the same
        // name given to the AudioSource clip.
        model.idle = "idle";
        model.getIn = "getIn";
        model.getOut = "getOut";
        model.startFight = "startFight";
        model.stopFight = "stopFight";
        model.fight = "fight";
        model.startDeath = "startDeath";
        model.death = "death";
        model.skillLeft = "skillLeft";
        model.skillRight = "skillRight";
        model.stun = "stun";
        model.ultimateWait = "ultimateWait";
        model.ultimateAttack = "ultimateAttack";
        model.ultimateStart = "ultimateStart";
        model.beHitted = "hit";
        // The array is empty rather than null, so the model has no default animations.
        model.defaultAnimations = new string[0];
        return model;
    }
}
