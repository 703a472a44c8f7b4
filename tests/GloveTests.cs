/*
 * Checks the left glove in AirHockeyScene: touch feedback and grab candidates, joint lookup, laser
 * hover and selection, the Start pause toggle, and grabbing and dragging the mallet. Tests press
 * OVRInput buttons, play frames and read glove fields by name through AirHockeyScene.Get, so
 * renaming such a field breaks them only at run time.
 */
using System.Collections.Generic;
using UnityEngine;
using VRPlayerController;
using Xunit;

public class GloveTests : SceneTest
{
    /// <summary>
    /// Keys are touched OVRGrabbable components; each value counts touches not yet ended, so two
    /// enters and one exit leave 1.
    /// </summary>
    Dictionary<OVRGrabbable, int> Candidates()
    {
        return AirHockeyScene.Get<Dictionary<OVRGrabbable, int>>(scene.glove, "m_grabCandidates");
    }

    [Fact]
    public void TouchVibratesAndCountsGrabCandidate()
    {
        LoadHand();
        OVRGrabbable grabbable = scene.mallet.GetComponent<OVRGrabbable>();
        // Enter is expected to vibrate at (0.5, 0.5) and select the mallet; exit sets (0, 0),
        // drops the key and clears selected.
        Touch(scene.malletCollider);
        Assert.Equal((0.5f, 0.5f), OVRInput.vibration[left]);
        Assert.Equal(1, Candidates()[grabbable]);
        Assert.Equal(scene.mallet.gameObject, scene.glove.selected);
        Touch(scene.malletCollider, "OnTriggerExit");
        Assert.Equal((0f, 0f), OVRInput.vibration[left]);
        Assert.False(Candidates().ContainsKey(grabbable));
        Assert.Null(scene.glove.selected);
    }

    [Fact]
    public void SecondTouchKeepsCandidateAfterOneExit()
    {
        LoadHand();
        Touch(scene.malletCollider);
        Touch(scene.malletCollider);
        Touch(scene.malletCollider, "OnTriggerExit");
        Assert.Equal(1, Candidates()[scene.mallet.GetComponent<OVRGrabbable>()]);
    }

    [Fact]
    public void NoVibrationForObjectNotTaggedPhysical()
    {
        LoadHand();
        // Once untagged, the mallet triggers no vibration call, so the dictionary gets no key for
        // the left controller.
        scene.mallet.gameObject.tag = "Untagged";
        Touch(scene.malletCollider);
        Assert.False(OVRInput.vibration.ContainsKey(left));
    }

    [Fact]
    public void PointerSetUpFindsJointsOnceLoaded()
    {
        // Before LoadJoints only handTransform is set; one frame after it, all three joints are
        // found by name.
        scene.Play(2);
        Assert.Equal(scene.hand.SDKHandTrans, AirHockeyScene.Get<Transform>(scene.glove, "handTransform"));
        Assert.Null(AirHockeyScene.Get<Transform>(scene.glove, "indexBaseTrans"));
        scene.LoadJoints();
        scene.Play(1);
        Assert.Equal("hands:b_l_index1", AirHockeyScene.Get<Transform>(scene.glove, "indexBaseTrans").name);
        Assert.Equal("hands:b_l_index_ignore", AirHockeyScene.Get<Transform>(scene.glove, "indexTipTrans").name);
        Assert.Equal("hands:l_hand_world", AirHockeyScene.Get<Transform>(scene.glove, "handModelTrans").name);
    }

    [Fact]
    public void LaserHoversMenuButtonAndCursorOnlyInReleaseFrame()
    {
        PointAtMenu();
        Assert.Equal(scene.menuButton.gameObject, scene.glove.selected);
        Assert.Equal(scene.menuButton.hoverColor, scene.Outline());
        // The beam ends on the button's front face, z = 0.5 - 0.05 / 2 = 0.475.
        Assert.Equal(0.475f, scene.laserPointer.dest.z, 3);
        Assert.Equal(-0.025f, scene.laserPointer.start.z, 3);
        scene.Click(OVRInput.Button.PrimaryIndexTrigger);
        Assert.True(scene.laserCursor.enabled);
        // 55 frames are 1.1 s; by then the cursor collider is off and the beam starts at the
        // pointer.
        scene.Play(55);
        Assert.False(scene.laserCursor.enabled);
        Assert.Equal(scene.pointer.position.z, scene.laserPointer.start.z, 3);
    }

    [Fact]
    public void PointerOffHoversNothingAndSetsOnlyTheRay()
    {
        // With the pointer off, nothing is selected, the laser's ray is set to the pointer, and
        // dest stays at zero.
        LoadHand();
        Assert.Null(scene.glove.selected);
        Assert.Equal(scene.pointer, scene.laserPointer.cursorRay);
        Assert.Equal(Vector3.zero, scene.laserPointer.dest);
    }

    [Fact]
    public void LaserMissClearsSelected()
    {
        PointAtMenu();
        scene.menuButton.transform.position = new Vector3(0, -5, 0);
        scene.Play(1);
        Assert.Null(scene.glove.selected);
    }

    [Fact]
    public void IndexTriggerSelectsWhereHandTriggerHovers()
    {
        PointAtMenu();
        int presses = 0;
        scene.menuButton.GetComponent<ObjectUiTarget>().onPress.AddListener(() => presses++);
        // The hand trigger alone gives the hover colour and fires onPress once.
        OVRInput.Press(OVRInput.Button.PrimaryHandTrigger, left);
        scene.Play(1);
        Assert.Equal(scene.menuButton.hoverColor, scene.Outline());
        Assert.Equal(1, presses);
        // Queued before one frame, the index press and the hand release arrive together as GetDown
        // and GetUp; the outline turns to the selected colour and onPress fires again.
        OVRInput.Press(OVRInput.Button.PrimaryIndexTrigger, left);
        OVRInput.Release(OVRInput.Button.PrimaryHandTrigger, left);
        scene.Play(1);
        Assert.Equal(scene.menuButton.selectedColor, scene.Outline());
        Assert.Equal(2, presses);
    }

    [Fact]
    public void StartOnLeftPausesGameAndTurnsPointerOn()
    {
        LoadHand();
        scene.Click(OVRInput.Button.Start);
        Assert.True(scene.game.gamePause);
        Assert.True(scene.glove.PointerActivated);
        scene.Click(OVRInput.Button.Start);
        Assert.False(scene.game.gamePause);
        Assert.False(scene.glove.PointerActivated);
    }

    [Fact]
    public void StartOnLeftInMenuLeavesPointerOff()
    {
        LoadHand();
        // In the menu state, Start still toggles pause but leaves the pointer off.
        scene.game.gameState = "menu";
        scene.Click(OVRInput.Button.Start);
        Assert.True(scene.game.gamePause);
        Assert.False(scene.glove.PointerActivated);
    }

    [Fact]
    public void GrabObjectTakesSelectedInCustomGripUntilHandTriggerReleased()
    {
        GrabMallet();
        Assert.Equal(scene.mallet.gameObject, scene.glove.inHand);
        Assert.Equal(1, Candidates()[scene.mallet.GetComponent<OVRGrabbable>()]);
        Assert.Equal(scene.customGrip, scene.hand.GetComponentInParent<OvrAvatar>().LeftHandCustomPose);
        // Releasing the hand trigger clears selected and inHand, while the candidate stays until
        // the trigger exit.
        OVRInput.Release(OVRInput.Button.PrimaryHandTrigger, left);
        scene.Play(1);
        Assert.Null(scene.glove.selected);
        Assert.Null(scene.glove.inHand);
        Touch(scene.malletCollider, "OnTriggerExit");
        Assert.False(Candidates().ContainsKey(scene.mallet.GetComponent<OVRGrabbable>()));
    }

    [Fact]
    public void MalletDragIsClampedToTheTable()
    {
        GrabMallet();
        // With the hand at (3, 1.2, -0.2), the mallet keeps its 0.8 height and stops short of the
        // hand at x 2.38, z -0.435.
        scene.hand.transform.position = new Vector3(3f, 1.2f, -0.2f);
        scene.Play(1);
        Assert.Equal(new Vector3(2.38f, 0.8f, -0.435f), scene.mallet.transform.position);
        // This matches the mallet's start with y raised by gripYOff: 0.8 + 0.06 = 0.86.
        Assert.Equal(new Vector3(1.8f, 0.86f, -1f), AirHockeyScene.Get<Transform>(scene.glove, "handModelTrans").position);
        scene.hand.transform.position = new Vector3(1f, 1.2f, -2f);
        scene.Play(1);
        Assert.Equal(new Vector3(1.34f, 0.8f, -1.48f), scene.mallet.transform.position);
    }

    [Fact]
    public void CustomPoseReleasedWhenNoButtonHeld()
    {
        GrabMallet();
        OVRInput.Release(OVRInput.Button.PrimaryHandTrigger, left);
        // With no button held, the frame drops the custom pose and the mallet stays at its start
        // even though the hand moved.
        scene.hand.transform.position = new Vector3(2f, 1.2f, -1f);
        scene.Play(1);
        Assert.Null(scene.hand.GetComponentInParent<OvrAvatar>().LeftHandCustomPose);
        Assert.Equal(new Vector3(1.8f, 0.8f, -1f), scene.mallet.transform.position);
    }

    [Fact]
    public void MoveMalletMovesTargetToHand()
    {
        GrabMallet();
        scene.hand.transform.position = new Vector3(2f, 1.2f, -0.9f);
        scene.glove.MoveMallet();
        // The target takes the hand's x and z at the mallet's 0.8 height.
        Assert.Equal(new Vector3(2f, 0.8f, -0.9f), scene.mallet.targetTr.position);
    }

    [Fact]
    public void MoveMalletWithoutButtonDropsObjectNoLongerSelected()
    {
        LoadHand();
        Touch(scene.malletCollider);
        scene.glove.MoveMallet();
        // With no button held, MoveMallet still takes the touched mallet, and drops it once the
        // exit clears the selection.
        Assert.Equal(scene.mallet.gameObject, AirHockeyScene.Get<GameObject>(scene.glove, "grabbedObj"));
        Touch(scene.malletCollider, "OnTriggerExit");
        scene.glove.MoveMallet();
        Assert.Null(AirHockeyScene.Get<GameObject>(scene.glove, "grabbedObj"));
    }
}
