/*
 * Arrow button that forwards its arrowDirection to the matching move on the SlidingPuzzle attached
 * to puzzleboard.
 */
using UnityEngine;

public class SlidingPuzzleButtonScript : MonoBehaviour, Interactable
{
    /// <summary>
    /// The direction names where the empty cell goes, so Up slides the tile above it down.
    /// </summary>
    public Direction arrowDirection;
    public GameObject puzzleboard;
    private bool inputSuccsessfull;

    public enum Direction
    {
        Up,
        Down,
        Left,
        Right
    }

    void Start()
    {
        
    }

    void Update()
    {

    }

    /// <summary>
    /// Highlight and DeHighlight are empty, so these buttons show no hover feedback.
    /// </summary>
    public void Highlight()
    {
        
    }

    public void DeHighlight()
    {
        
    }

    public bool IsReadyToInteract()
    {
        return true;
    }

    public void Use()
    {
        // The SlidingPuzzle refuses the move at the board edge or mid-slide; each branch fetches
        // the puzzle with GetComponent.
        if(arrowDirection == Direction.Up)
        {
            inputSuccsessfull = puzzleboard.GetComponent<SlidingPuzzle>().moveFreeFieldTop();
        }
        if (arrowDirection == Direction.Down)
        {
            inputSuccsessfull = puzzleboard.GetComponent<SlidingPuzzle>().moveFreeFieldDown();
        }
        if (arrowDirection == Direction.Left)
        {
            inputSuccsessfull = puzzleboard.GetComponent<SlidingPuzzle>().moveFreeFieldLeft();
        }
        if (arrowDirection == Direction.Right)
        {
            inputSuccsessfull = puzzleboard.GetComponent<SlidingPuzzle>().moveFreeFieldRight();
        }

        inputSuccsessfull = false;
    }
}
