using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Controllers;
using UnityEngine;

/// <summary>
/// player's algorithm to reuse road to improve performance
///   each road prefab instantiate SplineControllers for road reusing, 
///   only one SplineController keep enabled and player's follwer to finish road splines and reuse the road
///   player's follower is disabled after player change a new spline to follow and update position without using SplineController
///   because SplineController is too heavy so it performance will become bad when there are many roads instantiated
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    private PipeRoadSpline mNeedReuseRoad;
    private CurvySplineSegment mReuseRoadAtPoint;
    [SerializeField]private PipeRoadSpline mCurRoad;
    private SplineController playerSplineController;

    [SerializeField] private bool updateWithSplineController = true;
    public float speed = 10;
    public bool Blocking { get; set; }
    public RotatePlayer RotatePlayer { get; private set; }
    public bool GameOver { get; private set; }

    private void Awake()
    {
        playerSplineController = GetComponent<SplineController>();
        RotatePlayer = GetComponentInChildren<RotatePlayer>();
        Blocking = false;
        GameOver = false;
    }

    private void Start()
    {
        playerSplineController.enabled = updateWithSplineController;
    }

    /// <summary>
    /// called when player crush something in game
    /// </summary>
    public void SetGameOver()
    {
        RotatePlayer.enabled = false;
        GameOver = true;
        Blocking = false;
        BroadcastMessage("OnGameOver", SendMessageOptions.DontRequireReceiver);
        SnakeGameController.Instance.GameOver();
    }

    /// <summary>
    /// callback event of player follower reach road spline's end point
    /// </summary>
    /// <param name="e"></param>
    public void OnReachEndPointOfSpline(CurvySplineMoveEventArgs e)
    {
        // Hands the follower on to the spline that follows this one, so movement carries on across
        // road pieces.
        e.Follow(e.ControlPoint.FollowUp, e.ControlPoint.FollowUpHeading);
        var followerController = (SplineController)e.Sender;
        followerController.Spline = e.Spline;
    }

    /// <summary>
    /// callback event of player follower reach road spline's control point
    /// </summary>
    /// <param name="e"></param>
    public void OnReachControlPointOfSpline(CurvySplineMoveEventArgs e)
    {
        // Only recycles the previous road once the follower has passed the first visible control
        // point of the new spline, so the piece it just left is off the track before reuse.
        if (e.ControlPoint == e.Spline.FirstVisibleControlPoint.NextControlPoint)
        {
            var finishChangedSpline = e.Spline.GetComponent<PipeRoadSpline>();
            // The first road has no previous road, so nothing is recycled there.
            if (finishChangedSpline.PrevRoadSpline != null)
            {
                finishChangedSpline.PrevRoadSpline.ReuseSpline();
            }
        }
    }

    private void FixedUpdate()
    {
        if(updateWithSplineController)
        {
            UpdateWithSplineController();
        }
        else
        {
            UpdateWithoutSplineController();
        }
    }

    private void LateUpdate()
    {
        var itemGeneratorsManager = SnakeGameController.Instance.ItemsGenerator;
        if (itemGeneratorsManager.IsNewItemsNeedSpawn(transform.position))
        {
            var recyclePoint = transform.position;
            // Items more than 50 units behind the player are recycled before new ones are created.
            recyclePoint.z -= 50.0f;
            itemGeneratorsManager.RecycleGameItems(recyclePoint);
            itemGeneratorsManager.CreateNewGameItems();
        }
    }

    private void UpdateWithSplineController()
    {
        // Setting the speed to zero stops the controller without disabling it.
        playerSplineController.Speed = GameOver || Blocking ? 0 : speed;
    }

    private void UpdateWithoutSplineController()
    {
        if (!GameOver && !Blocking)
        {
            // Without the controller the player only moves along world z, so roads are assumed to
            // run along that axis.
            transform.position += new Vector3(0, 0, speed * Time.deltaTime);
            var z = transform.position.z;
            // The road checks run every 30th physics step to save work. A road switch can
            // therefore lag behind the player's actual position.
            if (Time.frameCount % 30 == 0)
            {
                if (mCurRoad.NextRoadSpline != null)
                {
                    // Moves to the next road once the player passes its first control point.
                    if (z >= mCurRoad.NextRoadSpline.FirstControlPoint.transform.position.z)
                    {
                        mCurRoad = mCurRoad.NextRoadSpline;
                    }
                }
                // Uses the same rule as the spline callback: the previous road is reused after the
                // second control point of the current road.
                if (z >= mCurRoad.FirstControlPoint.NextControlPoint.transform.position.z && mCurRoad.PrevRoadSpline != null)
                {
                    mCurRoad.PrevRoadSpline.ReuseSpline();
                }
            }
        }
    }
}
