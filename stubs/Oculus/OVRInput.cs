// Stands in for the Oculus Integration's OVRInput, the Touch controllers (a device): the host presses and releases their buttons.
using System.Collections.Generic;
using UnityEngine;

public static class OVRInput
{
    public enum Controller
    {
        None,
        LTouch,
        RTouch,
    }

    [System.Flags]
    public enum Button
    {
        PrimaryIndexTrigger = 1,
        PrimaryHandTrigger = 2,
        Start = 4,
        Any = ~0,
    }

    internal class State
    {
        public Button held, down, up;
        public int frame;
    }

    internal static Dictionary<Controller, State> states = new Dictionary<Controller, State>();
    /// <summary>
    /// Records each SetControllerVibration call by controller; the Oculus class sends it to the
    /// hardware and keeps no such record.
    /// </summary>
    public static Dictionary<Controller, (float frequency, float amplitude)> vibration = new Dictionary<Controller, (float, float)>();

    static State StateOf(Controller controller)
    {
        if (!states.TryGetValue(controller, out State state))
            states[controller] = state = new State();
        return state;
    }

    static State NextFrameOf(Controller controller)
    {
        State state = StateOf(controller);
        if (state.frame != Time.frameCount + 1)
        {
            state.frame = Time.frameCount + 1;
            state.down = state.up = 0;
        }
        return state;
    }

    /// <summary>
    /// Press and Release exist only here, to feed input into frames.
    /// </summary>
    public static void Press(Button button, Controller controller)
    {
        State state = NextFrameOf(controller);
        state.held |= button;
        state.down |= button;
    }

    public static void Release(Button button, Controller controller)
    {
        State state = NextFrameOf(controller);
        state.held &= ~button;
        state.up |= button;
    }

    public static bool Get(Button button, Controller controller)
    {
        return (StateOf(controller).held & button) != 0;
    }

    public static bool GetDown(Button button, Controller controller)
    {
        State state = StateOf(controller);
        return state.frame == Time.frameCount && (state.down & button) != 0;
    }

    public static bool GetUp(Button button, Controller controller)
    {
        State state = StateOf(controller);
        return state.frame == Time.frameCount && (state.up & button) != 0;
    }

    public static void SetControllerVibration(float frequency, float amplitude, Controller controller)
    {
        vibration[controller] = (frequency, amplitude);
    }
}
