using System;
using UnityEngine;

public class LevelDoorTrigger : MonoBehaviour
{
    public static event Action<bool> ActivateInputs;

    public Transform exitPoint;

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Player"))
        {
            // Inputs are off while the player is moved through the door.
            if (ActivateInputs != null) ActivateInputs(false);
            col.transform.position = exitPoint.position;
            if (ActivateInputs != null) ActivateInputs(true);
        }
    }
}
