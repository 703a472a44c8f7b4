/*
 * Builds a left-hand air hockey scene and drives it frame by frame. The constructor creates the
 * game, the avatar's hand with its pointer and grip children, the laser pointer and its cursor, a
 * menu button, a grabbable mallet and a box. Each new GameObject registers itself with PlayerLoop,
 * and the glove's private fields are written by reflection. LoadJoints later adds the hand's joint
 * chain. Play and Click step frames and tap buttons, Outline reads the menu button's colour, and
 * Get exposes private fields for checks.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using VRPlayerController;

// The scene as Unity would load it: objects, components and their serialized fields.
public class AirHockeyScene
{
    public MainScript game;
    public HandState hand;
    public OculusGlove glove;
    public Transform pointer, customGrip;
    public LaserPointer laserPointer;
    public Collider laserCursor, malletCollider;
    public ObjectInteractable menuButton, boxInteractable;
    public Renderer menuButtonRenderer;
    public MalletPlayerScript mallet;
    public ObjectManipulation box;

    public AirHockeyScene()
    {
        game = new GameObject("Game").AddComponent<MainScript>();

        GameObject avatar = new GameObject("LocalAvatar");
        avatar.AddComponent<OvrAvatar>();
        GameObject handObject = Make("LeftHand", new Vector3(1.8f, 1.2f, -1.3f), 0.1f, avatar.transform);
        hand = handObject.AddComponent<HandState>();
        hand.controller = OVRInput.Controller.LTouch;
        // SDKHandTrans starts with no children, so HandState.JointsLoaded stays false until
        // LoadJoints gives it one.
        hand.SDKHandTrans = Make("hands:l_hand_root", handObject.transform.position, 1, handObject.transform).transform;
        pointer = Make("Pointer", handObject.transform.position, 1, handObject.transform).transform;
        hand.pointerTransform = pointer;
        customGrip = Make("CustomGrip", handObject.transform.position, 1, handObject.transform).transform;
        // The hand's collider is a box the size of its 0.1 scale, since raycasts here size boxes
        // by localScale.
        handObject.AddComponent<Collider>();
        laserPointer = new GameObject("LaserPointer").AddComponent<LaserPointer>();
        laserCursor = Make("LaserCursor", new Vector3(0, -10, 0), 0.02f, null).AddComponent<Collider>();

        glove = handObject.AddComponent<OculusGlove>();
        // These names must match non-public fields of the glove's type exactly; otherwise GetField
        // returns null and Set throws a NullReferenceException.
        Set(glove, "pointTrans", pointer);
        Set(glove, "laserPointer", laserPointer);
        Set(glove, "customGrip", customGrip);
        Set(glove, "laserCursorCollider", laserCursor);
        glove.airHockeyScript = game;
        glove.gripYOff = 0.06f;

        GameObject button = Make("MenuButton", new Vector3(1.8f, 1.2f, 0.5f), 0.05f, null);
        // The 0.4 × 0.1 × 0.05 scale is also the collider box, so its front face lies at z = 0.5 -
        // 0.025 = 0.475.
        button.transform.localScale = new Vector3(0.4f, 0.1f, 0.05f);
        button.AddComponent<Collider>();
        menuButtonRenderer = button.AddComponent<Renderer>();
        menuButton = Interactable(button, "Resume");
        ObjectUiTarget target = button.AddComponent<ObjectUiTarget>();
        target.onPress.AddListener(() => Console.WriteLine("menu button: onPress"));
        target.onHover.AddListener(() => Console.WriteLine("menu button: onHover"));

        GameObject malletObject = Make("Mallet", new Vector3(1.8f, 0.8f, -1.0f), 0.1f, null);
        // GloveTests expect touch vibration only for objects with this tag.
        malletObject.tag = "Physical";
        malletCollider = malletObject.AddComponent<Collider>();
        malletObject.AddComponent<Rigidbody>();
        malletObject.AddComponent<OVRGrabbable>();
        mallet = malletObject.AddComponent<MalletPlayerScript>();
        mallet.canMove = true;
        mallet.targetTr = Make("MalletTarget", malletObject.transform.position, 1, null).transform;

        GameObject boxObject = Make("Box", new Vector3(0, 1.2f, 0), 0.2f, null);
        box = boxObject.AddComponent<ObjectManipulation>();
        box.onGrab.AddListener(() => Console.WriteLine("box: onGrab"));
        box.onPinch.AddListener(() => Console.WriteLine("box: onPinch"));
        boxInteractable = Interactable(boxObject, "Stretch me");
    }

    // The avatar SDK adds the hand's joints once it has loaded them.
    public void LoadJoints()
    {
        // Builds the chain world → index1 → index_ignore, each parented to the one before, with
        // index1 0.03 and the tip 0.08 ahead of the hand root in z.
        Transform world = Make("hands:l_hand_world", hand.SDKHandTrans.position, 1, hand.SDKHandTrans).transform;
        Transform index1 = Make("hands:b_l_index1", world.position + new Vector3(0, 0, 0.03f), 1, world).transform;
        Make("hands:b_l_index_ignore", index1.position + new Vector3(0, 0, 0.05f), 1, index1);
    }

    /// <summary>
    /// Each frame adds 0.02 to Time.time, so 50 frames make one second.
    /// </summary>
    public void Play(int frames)
    {
        for (int i = 0; i < frames; i++)
            PlayerLoop.Step();
    }

    /// <summary>
    /// The press shows as GetDown during the first frame and the release as GetUp during the
    /// second; Get reads the button as held from Press until Release.
    /// </summary>
    public void Click(OVRInput.Button button, OVRInput.Controller controller = OVRInput.Controller.LTouch)
    {
        OVRInput.Press(button, controller);
        Play(1);
        OVRInput.Release(button, controller);
        Play(1);
    }

    /// <summary>
    /// A colour never set under that name reads back as a zero Color.
    /// </summary>
    public Color Outline()
    {
        MaterialPropertyBlock block = new MaterialPropertyBlock();
        menuButtonRenderer.GetPropertyBlock(block);
        return block.GetColor(menuButton.m_materialColorField);
    }

    public static T Get<T>(object target, string field)
    {
        return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }

    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// SetParent comes after the position is set and keeps it as given; size sets all three scale
    /// axes.
    /// </summary>
    static GameObject Make(string name, Vector3 position, float size, Transform parent)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.position = position;
        gameObject.transform.localScale = new Vector3(size, size, size);
        gameObject.transform.SetParent(parent);
        return gameObject;
    }

    static ObjectInteractable Interactable(GameObject gameObject, string toolTipText)
    {
        ObjectInteractable interactable = gameObject.AddComponent<ObjectInteractable>();
        interactable.toolTip = Make(gameObject.name + "Tooltip", gameObject.transform.position, 1, gameObject.transform).AddComponent<Text>();
        interactable.toolTipText = toolTipText;
        return interactable;
    }
}
