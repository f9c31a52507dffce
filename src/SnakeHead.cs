/*
 * Drives the snake. Each physics step, the head records its path into a 200-entry ring with points
 * filled in between. A pool of 20 segment objects is laid along that trail, each ten entries
 * behind the one before. The static body count shows as HP text. Balls add to it, and each
 * OnDecreasedBlockOneHp call removes the front segment and adds to the static Score. Blocks in
 * contact set PlayerMovement.Blocking. A BlackBoom, or running out of segments, calls SetGameOver,
 * and OnGameOver explodes the shown segments front to back.
 */
using System;
using System.Linq;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

using TMPro;

public class SnakeHead : MonoBehaviour {
    /// <summary>
    /// Static, and reset to 0 in Awake.
    /// </summary>
    public static int Score { get; private set; }
    [SerializeField]
    private GameObject snakeBodyPrefab;
    [SerializeField]
    private TextMeshPro hpText;
    [SerializeField]
    private AudioSource snakeBodyExplosionAudioEffect;

    private Vector3[] snakeBodyPositions;
    private int snakeBodyPosHeadIndex;

    const int MAX_SNAKE_BODY_COUNT = 20;
    /// <summary>
    /// Static so CurrentSnakeBodyCount can be read without an instance. The count may pass 20, but
    /// at most 20 segments are shown.
    /// </summary>
    static int mSnakeBodyCount = 10;

    const int MAX_BODY_POS_COUNT = 200;

    public static int CurrentSnakeBodyCount {
        get {
            return mSnakeBodyCount;
        }
    }

    public int SnakeBodyCount {
        get { return mSnakeBodyCount; }
        set {
            mSnakeBodyCount = value;
            UpdateHPText();
        }
    }

    PlayerMovement playerMovement;

    int mSnakeBodyHeadIndex = 0;

    HashSet<GameObject> blockings = new HashSet<GameObject>();

    public List<SnakeBody> bodies;

    void Awake() {
        mSnakeBodyCount = 10;
        Score = 0;
    }

    [SerializeField]
    private GameObject blockExplosionEffectPrefab;

    void Start () {
        // The 20 segments are created once and stay inactive until FixedUpdate places them.
        bodies = new List<SnakeBody>(MAX_SNAKE_BODY_COUNT);
        snakeBodyPositions = new Vector3[MAX_BODY_POS_COUNT];
        playerMovement = GetComponentInParent<PlayerMovement>();

        snakeBodyPosHeadIndex = 0;
        // Seeds the ring so the first FixedUpdate fills in points from the start position.
        snakeBodyPositions[snakeBodyPosHeadIndex] = transform.position;
        mSnakeBodyHeadIndex = 0;
        SnakeBodyCount = 10;
        
		for (int i = 0; i < MAX_SNAKE_BODY_COUNT; i++) {
			SnakeBody snakeBody = Instantiate(snakeBodyPrefab, transform.position, Quaternion.identity).GetComponent<SnakeBody>();
            snakeBody.gameObject.SetActive(false);
            snakeBody.snakeHead = this;
            bodies.Add(snakeBody);
        }
        hpText.gameObject.SetActive(false);
    }

    void OnGameStart() {
        this.DelayInvoke(1, () => {
            hpText.gameObject.SetActive(true);
        });
    }


    private Tweener hpTextTweener;

    private void UpdateHPText() {
        if (mSnakeBodyCount > 0) {
            hpText.enabled = true;
            hpText.text = mSnakeBodyCount.ToString();

            if (hpTextTweener != null) {
                // Kill(true) completes the running punch so its scale is restored before a new
                // punch starts.
                hpTextTweener.Kill(true);
            }

            hpTextTweener = hpText.transform.DOPunchScale(Vector3.one * 1.05f, 0.3f);
        }
        else {
            // At zero or below, the text is hidden and any punch is finished.
            if (hpTextTweener != null) {
                hpTextTweener.Kill(true);
                hpTextTweener = null;
            }
            hpText.enabled = false;
        }
    }

    void FixedUpdate() {
        // Recording stops at game over, so the segments freeze where they are.
        if (playerMovement.GameOver) {
            return;
        }

        playerMovement.Blocking = blockings.Count > 0;

        // The index grows past 199 in the loop below and is wrapped here and at every read.
        snakeBodyPosHeadIndex = snakeBodyPosHeadIndex % MAX_BODY_POS_COUNT;

        var lastPosition = snakeBodyPositions[snakeBodyPosHeadIndex];
        var distance = Vector3.Distance(lastPosition, transform.position);
        // Distance 0.1 gives 3 points; distance 1.0 gives (1 / 0.25) × 3 = 12 points. The step
        // divides by 13 in that case, so the points sit at 1/13 to 12/13 of the way.
        var totalCount = Mathf.Abs(distance) > 0.25f ? (int)((distance / 0.25f) * 3) : 3;

        var step = (transform.position - lastPosition) / (1 + totalCount);

        for (int i = 1; i <= totalCount; i++) {
            ++snakeBodyPosHeadIndex;
            snakeBodyPositions[snakeBodyPosHeadIndex % MAX_BODY_POS_COUNT] = lastPosition + step * i;
        }

        // Overwrites the last filled-in point with the exact head position.
        snakeBodyPositions[snakeBodyPosHeadIndex % MAX_BODY_POS_COUNT] = transform.position;

        for (int breakIndex = 0; breakIndex < bodies.Count; breakIndex++) {
            // Advancing mSnakeBodyHeadIndex rotates this mapping. With count 10 and index 1, pool
            // slots 1–9 show as body 0–8 and slot 0 is hidden, so each segment moves ten entries
            // closer to the head.
            var poolIndex = (mSnakeBodyHeadIndex + breakIndex) % MAX_SNAKE_BODY_COUNT;
            var snakeBody = bodies[poolIndex];
            if (breakIndex < SnakeBodyCount) {
                // For example, body 2 with interval 10 reads the trail entry 20 steps back.
                snakeBody.bodyIndex = breakIndex;

                snakeBody.gameObject.SetActive(true);
                snakeBody.UpdateBodyPosition();
            }
            else {
                snakeBody.gameObject.SetActive(false);
            }
        }
    }

    public void AddBodyToTail(int newBodiesCount) {
        SnakeBodyCount += newBodiesCount;
    }

    public void RemoveHeadBody() {
        ++mSnakeBodyHeadIndex;
        mSnakeBodyHeadIndex = mSnakeBodyHeadIndex % MAX_SNAKE_BODY_COUNT;
        --SnakeBodyCount;
    }
    
    /// <summary>
    /// Index 0 is the newest entry. With head index 10, position 30 reads (10 − 30 + 200) % 200 =
    /// 180. Indexes of 200 or more read the oldest slot, and negative indexes return the head
    /// position.
    /// </summary>
    public Vector3 GetSnakeBodyPosition(int positionIndex) {
        if (positionIndex >= 0) {
            if (positionIndex >= MAX_BODY_POS_COUNT) {
                return snakeBodyPositions[(snakeBodyPosHeadIndex + 1) % MAX_BODY_POS_COUNT];
            }
            return snakeBodyPositions[(snakeBodyPosHeadIndex - positionIndex + MAX_BODY_POS_COUNT) % MAX_BODY_POS_COUNT];
        }
        return transform.position;
    }

    void OnTriggerEnter(Collider other) {
        if (other.CompareTag("SnakeBall")) {
            SnakeBall snakeBall = other.GetComponentInParent<SnakeBall>();
            // The ball's value lengthens the snake before the ball is told to play its pickup and
            // hide.
            AddBodyToTail(snakeBall.SnakeBallValue);
            snakeBall.SendMessage("OnSnakePicked", this);
        }
        else if (other.CompareTag("Block")) {
            Block block = other.GetComponentInParent<Block>();
            // Blocking is cleared on exit, when the block reaches 0 hp, or when the snake runs
            // out.
            block.Blocking = this;

            // The set ignores repeat entries, so the same block is never counted twice.
            blockings.Add(block.gameObject);
        }
        else if (other.CompareTag("BlackBoom")) {
            other.GetComponentInParent<BlackBoom>().SendMessage("Explosion");
            playerMovement.SetGameOver();
        }
    }

    void OnTriggerExit(Collider other) {
        if (other.CompareTag("Block")) {
            Block block = other.GetComponentInParent<Block>();
            blockings.Remove(block.gameObject);
            block.Blocking = null;
        }
    }

    void OnCollisionEnter(Collision other) {

    }

    void OnCollisionExit(Collision other) {

    }

    public void OnDecreasedBlockOneHp(Block block) {
        // With no segments left, the call does nothing.
        if (SnakeBodyCount > 0) {
            RemoveHeadBody();

            ++Score;
            SnakeGameController.Instance.AddScore(1);
            // Light haptic while the block still has hp, Medium on the hit that brings it to 0.
            AudioManager.PlayTapticImpact(block.HP > 0 ? TapticPlugin.ImpactFeedback.Light : TapticPlugin.ImpactFeedback.Medium);
            if (SnakeBodyCount == 0) {
                playerMovement.SetGameOver();
                block.Blocking = null;
            }
            // At 0 hp: shake the camera, drop the block from the set so Blocking clears next step,
            // and spawn the explosion one unit ahead in z.
            if (block.HP == 0) {
                SnakeGameController.Instance.ShakingCamera(0.0f, 0.3f);
                block.Blocking = null;
                blockings.Remove(block.gameObject);

                if (blockExplosionEffectPrefab != null) {
                    var explosionPosition = transform.position;
                    explosionPosition.z = explosionPosition.z + 1;
                    GameObject.Instantiate(blockExplosionEffectPrefab, explosionPosition, Quaternion.identity);
                }
                else {
                    Debug.LogWarning("Block.explosionPrefab Not Assign");
                }
            }

            
        }
        else {
            return;
        }
    }

    void OnGameOver() {
        hpText.gameObject.SetActive(false);

        float blackBoomExplosionDelay = 0.06f;
        // Only the segments shown now, sorted front to back by bodyIndex.
        var activeBodies = new List<SnakeBody>(from s in bodies where s.gameObject.activeSelf select s);
        activeBodies.Sort((a, b) => {
            return a.bodyIndex - b.bodyIndex;
        });
        // With 8 segments, the shake starts after 0.06 s and lasts 0.48 s. Body i explodes at i ×
        // 0.06 s, the last at 0.42 s, and the sound stops at 0.48 s.
        SnakeGameController.Instance.ShakingCamera(blackBoomExplosionDelay, activeBodies.Count * blackBoomExplosionDelay);
        AudioManager.PlayVibration();
        
        for (int i = 0; i < activeBodies.Count; i++) {
            if (activeBodies[i].gameObject.activeSelf) {
                activeBodies[i].SendMessage("PlayExplosion", i * blackBoomExplosionDelay);
            }
        }

        if (snakeBodyExplosionAudioEffect != null && AudioManager.IsSoundOn) {
            snakeBodyExplosionAudioEffect.Play();
            this.DelayInvoke(blackBoomExplosionDelay * activeBodies.Count, () => {
                snakeBodyExplosionAudioEffect.Stop();
            });
        }
    }
}
