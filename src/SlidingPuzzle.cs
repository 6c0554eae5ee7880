/*
 * Runs a 3x3 sliding puzzle whose eight tiles sit at integer local positions from -1 to 1 on x and
 * y, with freeField naming the empty cell. Each moveFreeField call picks the tile next to the
 * empty cell and aims it at that cell, moving freeField at once. Update then glides the tile and,
 * on arrival, snaps it into place and runs checkSolved. A move is refused at the board edge or
 * while a tile is still sliding.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SlidingPuzzle : MonoBehaviour
{
    /// <summary>
    /// Every entry must be set and carry a SlidingPuzzleTile, because findTileAt and checkSolved
    /// read each one.
    /// </summary>
    public GameObject[] board = new GameObject[8];

    public Vector2 freeField = new Vector2(0, 0);
    private bool moveAvailable;
    private bool tileIsMoving;

    public float animationSpeed = 0.3f;
    public float animationShutoffThreshold = 0.01f;
    private Vector3 velMovingTile;
    private GameObject movingTile;
    private Vector3 targetPosition;

    public bool solved = false;

    void Start()
    {
        
    }

    void Update()
    {
        if(tileIsMoving && !solved)
        {
            // animationSpeed is the SmoothDamp smoothing time, so a larger value gives a slower
            // slide.
            movingTile.transform.localPosition = Vector3.SmoothDamp(movingTile.transform.localPosition, targetPosition, ref velMovingTile, animationSpeed);

            if(Vector3.Distance(movingTile.transform.localPosition, targetPosition) < animationShutoffThreshold)
            {
                stopAnimation();
            }
        }
    }

    public bool moveFreeFieldTop()
    {
        // An empty cell on the top row has no tile above it to pull down.
        if (freeField.y == 1)
        {
            return false;
        }
        if (tileIsMoving)
        {
            return false;
        }

        // Example: with freeField at (0,0), the tile at (0,1) gets target (0,0) and freeField
        // becomes (0,1).
        movingTile = findTileAt(new Vector2(freeField.x, freeField.y + 1));
        // The tile keeps its own z, so only x and y change.
        targetPosition = new Vector3(freeField.x, freeField.y, movingTile.transform.localPosition.z);
        moveAvailable = false;
        tileIsMoving = true;
        freeField = new Vector2(freeField.x, freeField.y + 1);
        return true;
    }

    public bool moveFreeFieldDown()
    {
        if (freeField.y == -1)
        {
            return false;
        }
        if (tileIsMoving)
        {
            return false;
        }

        movingTile = findTileAt(new Vector2(freeField.x, freeField.y - 1));
        targetPosition = new Vector3(freeField.x, freeField.y, movingTile.transform.localPosition.z);
        moveAvailable = false;
        tileIsMoving = true;
        freeField = new Vector2(freeField.x, freeField.y - 1);
        return true;
    }

    public bool moveFreeFieldLeft()
    {
        if (freeField.x == 1)
        {
            return false;
        }
        if (tileIsMoving)
        {
            return false;
        }

        movingTile = findTileAt(new Vector2(freeField.x + 1, freeField.y));
        targetPosition = new Vector3(freeField.x, freeField.y, movingTile.transform.localPosition.z);
        moveAvailable = false;
        tileIsMoving = true;
        freeField = new Vector2(freeField.x + 1, freeField.y);
        return true;
    }

    public bool moveFreeFieldRight()
    {
        if (freeField.x == -1)
        {
            return false;
        }
        if (tileIsMoving)
        {
            return false;
        }

        movingTile = findTileAt(new Vector2(freeField.x - 1, freeField.y));
        targetPosition = new Vector3(freeField.x, freeField.y, movingTile.transform.localPosition.z);
        moveAvailable = false;
        tileIsMoving = true;
        freeField = new Vector2(freeField.x - 1, freeField.y);
        return true;
    }

    GameObject findTileAt(Vector2 boardCoordinates)
    {
        for(int i = 0; i < board.Length; i++)
        {
            // Exact float comparison works here because stopAnimation snaps each tile onto its
            // integer target.
            if (board[i].transform.localPosition.x == boardCoordinates.x && board[i].transform.localPosition.y == boardCoordinates.y)
            {
                return board[i];
            }

        }

        Debug.Log("Sliding Tile not found");

        return null;
    }

    void stopAnimation()
    {
        movingTile.transform.localPosition = targetPosition;
        movingTile = null;
        // (-2,-2,-2) lies outside the -1 to 1 grid, so a stale target matches no cell.
        targetPosition = new Vector3(-2f, -2f, -2f);
        moveAvailable = true;
        tileIsMoving = false;

        checkSolved();
    }

    public bool checkSolved()
    {
        if (solved)
        {
            return true;
        }

        for (int i = 0; i < board.Length; i++)
        {
            // Only x and y are compared, and exactly; the first misplaced tile is logged and ends
            // the check.
            if ((board[i].transform.localPosition.x != board[i].GetComponent<SlidingPuzzleTile>().winingPosition.x) || (board[i].transform.localPosition.y != board[i].GetComponent<SlidingPuzzleTile>().winingPosition.y))
            {
                Debug.Log("Failed Tile: " + board[i].transform.localPosition);
                Debug.Log("Expected: " + board[i].GetComponent<SlidingPuzzleTile>().winingPosition);
                return false;
            }
        }

        // solved latches: later calls return true at once, and Update stops animating tiles.
        solved = true;
        return true;
    }
}
