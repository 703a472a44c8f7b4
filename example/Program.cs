/*
 * Plays one scripted session on AirHockeyScene and prints what the glove, game and objects report
 * after each step. It loads the hand joints after three frames, toggles pause and the pointer with
 * Start, and hovers and selects the menu button with the laser. It then touches, grabs and drags
 * the mallet, and finally hovers and pinches the box. Most steps press or release an OVRInput
 * button before playing frames, because GetDown and GetUp report a change only in the frame after
 * it.
 */
using System;
using UnityEngine;

var scene = new AirHockeyScene();
var left = OVRInput.Controller.LTouch;
// The first frames run Start before any joint exists; GloveTests shows the joint fields stay null
// until LoadJoints.
scene.Play(3);
scene.LoadJoints();
scene.Play(2);
Console.WriteLine($"joints found: index base {AirHockeyScene.Get<Transform>(scene.glove, "indexBaseTrans").name}, index tip {AirHockeyScene.Get<Transform>(scene.glove, "indexTipTrans").name}, hand model {AirHockeyScene.Get<Transform>(scene.glove, "handModelTrans").name}");

scene.Click(OVRInput.Button.Start);
Console.WriteLine($"Start (left): game paused {scene.game.gamePause}, pointer on {scene.glove.PointerActivated}");
Console.WriteLine($"laser hovers {scene.glove.selected.name}: outline {scene.Outline()}, tooltip '{scene.menuButton.toolTip.text}' shown {scene.menuButton.toolTip.enabled}, beam {scene.laserPointer.start} -> {scene.laserPointer.dest}");

OVRInput.Press(OVRInput.Button.PrimaryIndexTrigger, left);
scene.Play(1);
Console.WriteLine($"index trigger held: outline {scene.Outline()}");
OVRInput.Release(OVRInput.Button.PrimaryIndexTrigger, left);
scene.Play(1);
Console.WriteLine($"index trigger released: laser cursor collider on {scene.laserCursor.enabled}");
scene.Click(OVRInput.Button.Start);
// These 60 frames move Time.time on by 1.2 s.
scene.Play(60);
Console.WriteLine($"Start (left) again: game paused {scene.game.gamePause}, pointer on {scene.glove.PointerActivated}; 1 s later: outline {scene.Outline()}, tooltip shown {scene.menuButton.toolTip.enabled}, laser cursor collider on {scene.laserCursor.enabled}");

scene.hand.gameObject.SendMessage("OnTriggerEnter", scene.malletCollider);
Console.WriteLine($"hand touches the mallet: vibration {OVRInput.vibration[left]}, selected {scene.glove.selected.name}");
// GrabObject runs before any frame: OVRInput.Get sees the press at once, while GetDown would
// report it only in the next frame.
OVRInput.Press(OVRInput.Button.PrimaryHandTrigger, left);
scene.glove.GrabObject();
Console.WriteLine($"GrabObject: in hand {scene.glove.inHand.name}, left hand pose {scene.hand.GetComponentInParent<OvrAvatar>().LeftHandCustomPose.name}");
// Only the hand moves: its pointer and grip children keep their positions, because Transform here
// stores world positions and does not carry children along.
scene.hand.transform.position = new Vector3(3f, 1.2f, -0.2f);
scene.Play(1);
scene.glove.MoveMallet();
Console.WriteLine($"hand moves past the table's edge to {scene.hand.transform.position}: mallet dragged to {scene.mallet.transform.position}, hand model at {AirHockeyScene.Get<Transform>(scene.glove, "handModelTrans").position}, MoveMallet target at {scene.mallet.targetTr.position}");
scene.hand.gameObject.SendMessage("OnTriggerExit", scene.malletCollider);
OVRInput.Release(OVRInput.Button.PrimaryHandTrigger, left);
scene.Play(1);
Console.WriteLine($"hand leaves, trigger released: vibration {OVRInput.vibration[left]}, selected {scene.glove.selected?.name ?? "none"}, in hand {scene.glove.inHand?.name ?? "none"}, left hand pose {scene.hand.GetComponentInParent<OvrAvatar>().LeftHandCustomPose?.name ?? "none"}");

scene.boxInteractable.HoverObject();
Console.WriteLine($"hover on the box, which has no Renderer: tooltip shown {scene.boxInteractable.toolTip.enabled}");
Console.WriteLine($"box before the pinch: scale {scene.box.transform.localScale}, position {scene.box.transform.position}");
// The box spans 0.1 on each side of its centre, so the pointer starts 0.05 beyond its right face.
scene.pointer.position = scene.box.transform.position + new Vector3(0.15f, 0, 0);
scene.box.Pinched(scene.hand);
scene.Play(10);
scene.box.PinchEnd();
scene.pointer.position = new Vector3(1, 1, 1);
scene.Play(2);
Console.WriteLine($"box pinched with the pointer 0.15 right of its centre, then let go: scale {scene.box.transform.localScale}, position {scene.box.transform.position}");
scene.box.Grabbed(scene.hand);
