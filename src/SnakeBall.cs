/*
 * A pickup ball set on one of five lanes around the pipe road. It shows its value as text and
 * tints its own material by that value. SetPosition turns it about z to a lane and sets the value.
 * OnSnakePicked, sent by the snake head on contact, plays haptics and sound and hides the ball.
 */
using DG.Tweening;
using UnityEngine;
using TMPro;

public class SnakeBall : MonoBehaviour {
    [SerializeField] private TextMeshPro hpText;
    [SerializeField] private Renderer ballColorRenderer;
    [SerializeField]
    private string ballMatColorName = "_EmissionColor";
    [SerializeField]
    private AudioClip eatSnakeBallAudioEffect;

    public int SnakeBallValue {
        get { return mSnakeBallValue; }
        set {
            mSnakeBallValue = value;
            UpdateHPText();
        }

    }
    private const float DEGREE = 37.44f;
    private int mSnakeBallValue;

    private const int ROAD_COLUMN = 5;
    private const float ROAD_PIPE_RADIUS = -5.5f;

    void Awake() {
        // Gives this ball its own material so the color tween below leaves other balls unchanged.
        ballColorRenderer.material = new Material(ballColorRenderer.material);
    }

    private void UpdateHPText() {
        var mapColor = HPColorMap.GetColor(mSnakeBallValue);

        hpText.text = mSnakeBallValue.ToString();
        ballColorRenderer.material.DOColor(mapColor, ballMatColorName, 0.5f);
    }

    public void SetPosition(int column, int ballValue) {
        var angles = transform.eulerAngles;

        // The lanes are 37.44° apart and centered on zero. Start = -2.5 × 37.44 = -93.6, so column
        // 0 → -74.88, column 2 → 0 and column 4 → 74.88.
        angles.z = -ROAD_COLUMN / 2f * DEGREE + (column + 0.5f) * DEGREE;
        transform.eulerAngles = angles;

        SnakeBallValue = ballValue;
    }

    private void OnSnakePicked(SnakeHead snakeHead) {
        AudioManager.PlayTapticImpact(TapticPlugin.ImpactFeedback.Medium);
        AudioManager.PlayEffect(eatSnakeBallAudioEffect);
        gameObject.SetActive(false);
    }
}
