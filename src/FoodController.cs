/*
 * Moves a food item in bursts: it rests for a short random time, then turns toward a random point
 * and slides toward it until its stamina runs out. It records its grid cell on every frame it
 * moves.
 */
using UnityEngine;

public class FoodController : MonoBehaviour
{
    public float xRange;
    public float yRange;
    private bool isMoving;
    bool exhausted;
    public float speed;
    public float staminaTime;
    public float regenerateStaminaTime;
    public int[] position;
    public IEatable eatable;
    private float lookTime = 0.2f;
    private Vector2 currentWaypoint;
    public GridLayout gridLayout;

    AnimationCurve bobSide;
    AnimationCurve bobFront;

    private Quaternion targetRotation;
    private float lookTimer;
    private float staminaTimer = 10f;
    public float movementTimer;
    private float movementTime;
    private Vector2 startPos;

    void Start()
    {
        // gridLayout is read here, so it must be assigned before Start runs; FoodManager sets it
        // right after Instantiate, which is before Start.
        eatable = GetComponent<IEatable>();
        CheckGridPos();
    }

    void Update()
    {
        if (isMoving)
        {
            // Wykonywanie skretu
            lookTimer += Time.deltaTime;
            if (lookTimer < lookTime)
            {
                // The turn lasts lookTime (0.2 s); after that, the rotation is left alone.
                transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, lookTimer / lookTime);
            }
            // Wykonanie ruch
            staminaTimer += Time.deltaTime;
            // staminaTimer is not reset when moving starts, so the rest counts against the move: a
            // 0.5 s rest with staminaTime 3 leaves about 2.5 s of movement.
            if (staminaTimer > staminaTime)
            {
                staminaTimer = 0f;
                staminaTime = Random.Range(2.2f, 6.1f);
                isMoving = false;
            }
            movementTimer += Time.deltaTime;
            // Lerp clamps t to 1, so once movementTime has passed, the food waits at the waypoint
            // until its stamina runs out.
            Vector2 posToCoord = Vector2.Lerp(startPos, currentWaypoint, movementTimer / movementTime);
            transform.position = new Vector3(posToCoord.x, transform.position.y, posToCoord.y);
            CheckGridPos();
        }
        else
        {
            staminaTimer += Time.deltaTime;
            if (regenerateStaminaTime < staminaTimer)
            {
                regenerateStaminaTime = Random.Range(0f, 0.7f);
                FindNewTarget();
                isMoving = true;
            }
        }
    }

    void CheckGridPos()
    {
        int x, y;
        // The return value is ignored, so a position off the grid is stored as cell (0, 0).
        gridLayout.GetCellIndexesFromWorldPos(new Vector2(transform.position.x, transform.position.z), out x, out y);
        position = new int[] { x, y };
    }
    void FindNewTarget()
    {
        currentWaypoint = new Vector2(Random.Range(-xRange, xRange), Random.Range(-yRange, yRange));
        targetRotation = Quaternion.LookRotation(new Vector3(currentWaypoint.x, transform.position.y, currentWaypoint.y) - transform.position, Vector3.up);
        lookTimer = 0f;
        startPos = new Vector2(transform.position.x, transform.position.z);
        // Travel time is the distance over speed: 4 units at speed 2 take 2 s.
        movementTime = (currentWaypoint - startPos).magnitude / speed;
        movementTimer = 0f;
    }

    void GenerateWaypoints()
    {
    }
}
