/*
 * Exercises hover, selection, grab and pinch behaviour on the scene's menu button and boxes. Each
 * test advances frames with scene.Play, then reads the outline colour, tooltip state, event
 * counters or box transforms. Every test starts from a fresh scene built by the SceneTest
 * constructor, so no state carries over between tests.
 */
using UnityEngine;
using Xunit;

public class ObjectTests : SceneTest
{
    [Fact]
    public void HoverShowsTooltipAndColourUntilCleared()
    {
        scene.menuButton.SetColor(scene.menuButton.hoverColor);
        scene.Play(1);
        // The colour set before the first frame is already cleared after one frame, so hovering
        // starts from no outline.
        Assert.Equal(default(Color), scene.Outline());
        Assert.False(scene.menuButton.toolTip.enabled);
        scene.menuButton.HoverObject();
        Assert.Equal(scene.menuButton.hoverColor, scene.Outline());
        Assert.Equal("Resume", scene.menuButton.toolTip.text);
        Assert.True(scene.menuButton.toolTip.enabled);
        // Six frames without a new hover clear both the outline colour and the tooltip.
        scene.Play(6);
        Assert.Equal(default(Color), scene.Outline());
        Assert.False(scene.menuButton.toolTip.enabled);
    }

    [Fact]
    public void SelectColourLastsOneSecondAndTriggerClearsIt()
    {
        scene.Play(1);
        scene.menuButton.SelectObject();
        scene.Play(45);
        // The selection colour is still present after 45 frames and gone after 6 more.
        Assert.Equal(scene.menuButton.selectedColor, scene.Outline());
        scene.Play(6);
        Assert.Equal(default(Color), scene.Outline());
        scene.menuButton.SetColor(scene.menuButton.selectedColor);
        // A trigger entry from the laser cursor ends the selected colour within the next 11
        // frames.
        scene.menuButton.gameObject.SendMessage("OnTriggerEnter", scene.laserCursor);
        scene.Play(11);
        Assert.Equal(default(Color), scene.Outline());
    }

    [Fact]
    public void HoverWithoutRendererColoursNothing()
    {
        scene.Play(1);
        scene.boxInteractable.HoverObject();
        scene.boxInteractable.SelectObject();
        scene.Play(60);
        // Hover and select on this box leave the tooltip disabled, with null text, even after 60
        // frames.
        Assert.False(scene.boxInteractable.toolTip.enabled);
        Assert.Null(scene.boxInteractable.toolTip.text);
    }

    [Fact]
    public void GrabAndPinchEventsFireAndKeepState()
    {
        int grabs = 0, ends = 0, pinches = 0;
        scene.menuButton.onGrab.AddListener(() => grabs++);
        scene.menuButton.grabEnd.AddListener(() => ends++);
        scene.menuButton.onPinch.AddListener(() => pinches++);
        scene.menuButton.Grabbed(scene.hand);
        Assert.Equal(OVRInput.Controller.LTouch, scene.menuButton.m_controller);
        scene.menuButton.GrabEnd();
        Assert.Equal(OVRInput.Controller.None, scene.menuButton.m_controller);
        scene.menuButton.Pinched(scene.hand);
        Assert.True(scene.menuButton.isPinched);
        scene.menuButton.PinchEnd();
        Assert.False(scene.menuButton.isPinched);
        // Each listener fires exactly once, for one grab, one grab end and one pinch.
        Assert.Equal((1, 1, 1), (grabs, ends, pinches));
    }

    [Fact]
    public void PinchStretchesBoxTowardPointerUntilPinchEnd()
    {
        int grabs = 0, pinches = 0;
        scene.box.onGrab.AddListener(() => grabs++);
        scene.box.onPinch.AddListener(() => pinches++);
        scene.pointer.position = new Vector3(0.15f, 1.2f, 0);
        scene.box.Pinched(scene.hand);
        scene.Play(10);
        scene.box.PinchEnd();
        scene.pointer.position = new Vector3(0.5f, 1.2f, 0);
        scene.Play(2);
        // The scale and position keep the values reached while pinched with the pointer at x 0.15.
        // Moving the pointer to 0.5 after PinchEnd changes nothing.
        Assert.Equal(0.25f, scene.box.transform.localScale.x, 3);
        Assert.Equal(0.025f, scene.box.transform.position.x, 3);
        scene.box.Grabbed(scene.hand);
        // Grabbing after a pinch still raises onGrab, so one grab and one pinch are counted.
        Assert.Equal((1, 1), (grabs, pinches));
    }

    [Fact]
    public void PinchBelowStretchesBoxDownward()
    {
        scene.pointer.position = new Vector3(0, 1.05f, 0);
        scene.box.Pinched(scene.hand);
        scene.Play(10);
        Assert.Equal(0.25f, scene.box.transform.localScale.y, 3);
        Assert.Equal(1.175f, scene.box.transform.position.y, 3);
        // A pointer below the box stretches only y, and the x scale stays at 0.2.
        Assert.Equal(0.2f, scene.box.transform.localScale.x, 3);
    }
}
