/*
 * Contract for objects that can be highlighted, dehighlighted, checked for readiness and used.
 */
using UnityEngine;

public interface Interactable
{
    void Highlight();
    void DeHighlight();
    bool IsReadyToInteract();
    void Use();    
}
