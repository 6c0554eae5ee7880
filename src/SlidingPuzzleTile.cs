/*
 * Holds the board x and y this tile needs for checkSolved.
 */
using UnityEngine;

public class SlidingPuzzleTile : MonoBehaviour
{
    public Vector2 winingPosition;
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
