/*
 * Moves one player cell by cell on the manager's grid and lets it eat food. Start takes the
 * starting cell from the x and z position, then registers the player and its score with the
 * manager. While the player is idle, each frame takes this player's instructions from the network.
 * Move then claims a neighbouring cell unless it is blocked or another player holds it. While
 * moving, Update glides toward the claimed cell and updates currentGridPos only on arrival. Every
 * frame, whatever CheckFood returns for currentGridPos is eaten, mid-glide included.
 */
using System;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public string id;
    public float speed = 5f;
    public GameManager manager;
    public FakeNetwork network;
    public PlayerScore score;
    public Vector2 requestedPos;
    public int[] currentGridPos;
    private int[] requestedGridPos;
    private bool isMoving;
    private float movementTimer;
    private Vector2 startPos;

    // Start is called before the first frame update
    void Start()
    {
        score = GetComponent<PlayerScore>();
        manager.gridLayout.GetCellIndexesFromWorldPos(new Vector2(transform.position.x, transform.position.z), out int x, out int y);
        currentGridPos = new int[] { x, y };
        manager.gridLayout.GetWorldPosFromCellIndexes(x, y, out requestedPos);
        manager.players.Add(this);
        manager.scores.Add(new Tuple<string, PlayerScore>(id, score));
    }

    // Update is called once per frame
    void Update()
    {
        if (isMoving)
        {
            // The player glides to the claimed cell in 1 / speed seconds, keeping its height.
            movementTimer += Time.deltaTime;
            // At speed 5 the glide takes 0.2 s. With 0.1 s frames, t is 0.5 after the first frame
            // and 1 after the second, where Lerp's clamp puts the player exactly on the centre.
            Vector2 pos = Vector2.Lerp(startPos, requestedPos, movementTimer * speed);
            transform.position = new Vector3(pos.x, transform.position.y, pos.y);
            if (movementTimer * speed >= 1)
            {
                currentGridPos = requestedGridPos;
                isMoving = false;
            }
        }
        else
        {
            foreach (InstructionObject instruction in network.GetInstructionObjects())
            {
                if (instruction.ID == id)
                {
                    Move(instruction.Action);
                }
            }
        }
        foreach (FoodController food in manager.foodManager.CheckFood(currentGridPos))
        {
            food.eatable.OnEat(score, this);
        }
    }

    void Move(int action)
    {
        // A copy, so currentGridPos stays unchanged if the move is refused.
        int[] cell = new int[] { currentGridPos[0], currentGridPos[1] };
        switch (action)
        {
            case 0:
                cell[1] += 1;
                break;
            case 1:
                cell[0] += 1;
                break;
            case 2:
                cell[1] -= 1;
                break;
            // Any action other than 0, 1 or 2 is taken as left.
            default:
                cell[0] -= 1;
                break;
        }
        // A blocked move leaves the player where it is.
        if (manager.CheckMapCol(cell))
        {
            return;
        }
        manager.gridLayout.GetWorldPosFromCellIndexes(cell[0], cell[1], out Vector2 cellCentre);
        if (!manager.CheckForPlayer(this, cell, cellCentre))
        {
            requestedPos = cellCentre;
            requestedGridPos = cell;
            startPos = new Vector2(transform.position.x, transform.position.z);
            movementTimer = 0f;
            isMoving = true;
        }
    }
}
