using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-round score. The scene is loaded anew for each round, so the score starts at zero.
/// </summary>
public class GameHUD : MonoBehaviour {
    [SerializeField]
    private Text scoreText;

    public int Score { get; private set; }

    void Awake() {
        Score = 0;
        scoreText.text = Score.ToString();
    }

    public void AddScore(int score) {
        Score += score;
        scoreText.text = Score.ToString();
    }
}
