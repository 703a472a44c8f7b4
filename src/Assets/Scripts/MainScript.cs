/*
 * Keeps the game state and flips the pause flag when UI button 6 arrives.
 */
using UnityEngine;

public class MainScript : MonoBehaviour
{
    public string gameState;
    public bool gamePause;

    public void UiEventButton(int button)
    {
        if (button == 6)
            gamePause = !gamePause;
    }
}
