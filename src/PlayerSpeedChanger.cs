/*
 * Raises player speed by speedStep as the score passes each threshold, from startSpeed up to
 * maxSpeed.
 */
using UnityEngine;

public class PlayerSpeedChanger : MonoBehaviour
{
    [SerializeField] int[] scoreLevel = null;
    [SerializeField] PlayerMovement playerMovement = null;

    private int curLevel = 0;
    [SerializeField] private float startSpeed = 15;
    [SerializeField] private float maxSpeed = 18;
    [SerializeField] private float speedStep = 0.5f;
    void Start()
    {
        curLevel = 0;
        playerMovement.speed = startSpeed;        
    }

    void Update()
    {
        // Advances at most one level per frame, only when the score strictly exceeds that
        // threshold and speed is still under maxSpeed.
        if (curLevel < scoreLevel.Length && scoreLevel[curLevel] < SnakeHead.Score && playerMovement.speed < maxSpeed)
        {
            ++curLevel;
            playerMovement.speed = Mathf.Min(playerMovement.speed + speedStep, maxSpeed);
        }
    }
}
