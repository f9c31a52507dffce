/*
 * Starts the game through the home panel while A or D is held, or when the first touch moves in
 * the lower half of the screen, where touch y counts up from the bottom.
 */
using UnityEngine;

public class StartGameButton : MonoBehaviour
{
    private void Update()
    {
        if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D))
        {
            MainGameController.Instance.homePanel.StartGame();
            return;
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                if (Input.GetTouch(0).position.y < Screen.height * 0.5f)
                {
                    MainGameController.Instance.homePanel.StartGame();
                }
            }
        }
    }
}
