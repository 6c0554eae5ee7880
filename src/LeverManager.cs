using UnityEngine;

/// <summary>
/// Sits on the levers' group. GameManager's third stage waits until every lever stands in its
/// wanted position.
/// </summary>
public class LeverManager : MonoBehaviour
{
    public Lever[] levers;

    public bool IsSolved()
    {
        foreach (Lever lever in levers)
        {
            if (!lever.InWantedPosition())
            {
                return false;
            }
        }
        return true;
    }
}
