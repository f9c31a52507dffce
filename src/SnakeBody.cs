/*
 * One pooled snake segment. Each physics step the head sets its index and it moves to a point on
 * the head's recorded trail. On game over it hides and spawns an explosion after a delay.
 */
using UnityEngine;
using DG.Tweening;

public class SnakeBody : MonoBehaviour {
    [SerializeField]
    GameObject explosionPrefab;
    [SerializeField]
    private Renderer bodyRenderer;

    public SnakeHead snakeHead;
    public int offset;
    public int bodyIndex;
    public int bodyInterval = 10;

    public void UpdateBodyPosition() {
        // For example, offset 0, bodyIndex 3 and interval 10 read the trail entry 30 steps behind
        // the newest.
        int posIndex = offset + bodyIndex * bodyInterval;
        transform.position = snakeHead.GetSnakeBodyPosition(posIndex);
        bodyRenderer.enabled = true;
    }

    void PlayExplosion(float delay) {
        // The delay comes from SnakeHead.OnGameOver, which sends this message with i × 0.06 s.
        Invoke("Explosion", delay);
    }

    void Explosion() {
        bodyRenderer.enabled = false;
        Instantiate(explosionPrefab, bodyRenderer.transform.position, Quaternion.identity);
    }
}
