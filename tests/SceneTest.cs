/*
 * Base for scene tests. Each constructor empties the shared PlayerLoop and builds a new
 * AirHockeyScene, and the helpers chain frames, hand loading, menu clicks and trigger messages
 * into common setups.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
    protected AirHockeyScene scene;
    protected OVRInput.Controller left = OVRInput.Controller.LTouch;

    protected SceneTest()
    {
        // The player loop is shared across tests, so it is emptied before each new scene.
        PlayerLoop.Clear();
        scene = new AirHockeyScene();
    }

    protected void LoadHand()
    {
        scene.Play(1);
        scene.LoadJoints();
        scene.Play(2);
    }

    protected void PointAtMenu()
    {
        LoadHand();
        scene.Click(OVRInput.Button.Start);
    }

    protected void Touch(Collider other, string message = "OnTriggerEnter")
    {
        scene.hand.gameObject.SendMessage(message, other);
    }

    protected void GrabMallet()
    {
        LoadHand();
        Touch(scene.malletCollider);
        // The hand must touch the mallet and press the left trigger before GrabObject runs.
        OVRInput.Press(OVRInput.Button.PrimaryHandTrigger, left);
        scene.glove.GrabObject();
    }
}
