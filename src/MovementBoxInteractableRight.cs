/*
 * Completes a pairing begun by MovementBoxInteractableLeft. When a left box is pending, Use draws
 * a line between the first children of the two boxes. It then binds this box's keycode to the left
 * box's direction, enables character movement and clears the pending box. The left box's Use
 * removes that line again when the box is picked for a new binding.
 */
using UnityEngine;

class MovementBoxInteractableRight : MonoBehaviour, Interactable
{
    public CharacterController characterController;
    public KeyCode keycode;

    private bool highlighted;

    public void DeHighlight()
    {
        if(highlighted == true)
        {
            highlighted = false;
            var Color = GetComponent<Renderer>().material.color;
            Color.r *= 0.8f;
            Color.g *= 0.8f;
            Color.b *= 0.8f;
            GetComponent<Renderer>().material.color = Color;
            print("De");
        }
    }

    public void Highlight()
    {
        if(highlighted == false)
        {
            var Color = GetComponent<Renderer>().material.color;
            Color.r *= 1.25f;
            Color.g *= 1.25f;
            Color.b *= 1.25f;
            GetComponent<Renderer>().material.color = Color;
            highlighted = true;
            print("High");
        }
    }

    public void Use()
    {
        // Null means no left box was chosen since the last pairing, and in that case Use does
        // nothing.
        MovementBoxInteractableLeft Left = characterController.GetLastUsedMovementBoxInteractableLeft();

        if (Left != null)
        {
            Vector3 leftPosition = Left.transform.GetChild(0).transform.position;
            Vector3 rightPosition = transform.GetChild(0).transform.position;

            // The line gets an object of its own: the box already has a renderer, and a
            // GameObject holds only one.
            LineRenderer lr = new GameObject(name + "Line").AddComponent<LineRenderer>();
            // World space makes the two positions below world coordinates, matching the child
            // positions read above.
            lr.useWorldSpace = true;
            lr.SetPosition(0, leftPosition);
            lr.SetPosition(1, rightPosition);
            lr.startColor = new Color(0.32f,0.84f,0.96f);
            lr.endColor = new Color(0.32f, 0.84f, 0.96f);
            lr.widthMultiplier = 0.03f;
            lr.material = new Material(Shader.Find("Sprites/Default"));
            characterController.AddLineToMovementBox(lr);


            // The line is still drawn and movement still enabled when direction matches none of
            // these cases.
            switch (Left.direction)
            {
                case "up":
                    characterController.forwardMovementKey = keycode;
                    break;
                case "down":
                    characterController.backwardMovementKey = keycode;
                    break;
                case "left":
                    characterController.leftMovementKey = keycode;
                    break;
                case "right":
                    characterController.rightMovementKey = keycode;
                    break;
            }

            characterController.characterMovementEnabled = true;
            // Clearing the pending box means the next pairing must start with a fresh Use on a
            // left box.
            characterController.SetLastUsedMovementBoxInteractableLeft(null);
        }
    }

    public bool IsReadyToInteract()
    {
        bool readyToUse = false;

        // Ready only while a left box is pending, matching the guard in Use.
        if (characterController.GetLastUsedMovementBoxInteractableLeft() != null)
        {
            readyToUse = true;
        }

        return readyToUse;
    }
}
