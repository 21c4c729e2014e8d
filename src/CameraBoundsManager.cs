/*
 * Keeps two pairs of min/max camera bound points, located by child names under the object tagged
 * CameraBoundsRoot, and exposes the active pair through minBounds and maxBounds. Each
 * LevelDoorTrigger.ActivateInputs call with true swaps between the two pairs and raises
 * OnChangeCameraBoundsState so listeners can read the new bounds. The first pair is active after
 * Awake.
 */
using UnityEngine;

public class CameraBoundsManager : UnitySingleton<CameraBoundsManager>
{
    public enum BoundsState
    {
        FirstState, SecondState
    }

    public static event System.Action OnChangeCameraBoundsState;

    private Transform _minBoundsFirstState;
    private Transform _maxBoundsFirstState;
    private Transform _minBoundsSecondState;
    private Transform _maxBoundsSecondState;

    public Transform minBounds { get; private set; }
    public Transform maxBounds { get; private set; }
    public BoundsState boundsState { get; private set; }

    private void Awake()
    {
        ParentToSelectedObject.ParentToObjectWithTag(transform, "Managers");

        // Requires an object tagged CameraBoundsRoot with children _BoundsFirstState and
        // _BoundsSecondState, each holding _MinBoundsPoint and _MaxBoundsPoint; if any is missing,
        // Awake throws or leaves the bounds null.
        GameObject boundsRoot = GameObject.FindGameObjectWithTag("CameraBoundsRoot");
        Transform boundsFirstState = boundsRoot.transform.Find("_BoundsFirstState");
        Transform boundsSecondState = boundsRoot.transform.Find("_BoundsSecondState");

        _minBoundsFirstState = boundsFirstState.Find("_MinBoundsPoint");
        _maxBoundsFirstState = boundsFirstState.Find("_MaxBoundsPoint");

        _minBoundsSecondState = boundsSecondState.transform.Find("_MinBoundsPoint");
        _maxBoundsSecondState = boundsSecondState.transform.Find("_MaxBoundsPoint");

        boundsState = BoundsState.FirstState;
        minBounds = _minBoundsFirstState;
        maxBounds = _maxBoundsFirstState;
    }

    private void OnEnable()
    {
        LevelDoorTrigger.ActivateInputs += ChangeBoundsState;
    }

    private void OnDisable()
    {
        LevelDoorTrigger.ActivateInputs -= ChangeBoundsState;
    }

    /// <summary>
    /// A false argument is ignored. Each true toggles the state, so two door activations bring the
    /// camera back to the first pair.
    /// </summary>
    private void ChangeBoundsState(bool isActive)
    {
        if (isActive)
        {
            switch (boundsState)
            {
                case BoundsState.FirstState:
                    boundsState = BoundsState.SecondState;
                    minBounds = _minBoundsSecondState;
                    maxBounds = _maxBoundsSecondState;
                    break;

                case BoundsState.SecondState:
                    boundsState = BoundsState.FirstState;
                    minBounds = _minBoundsFirstState;
                    maxBounds = _maxBoundsFirstState;
                    break;
            }

            // Raised only after minBounds and maxBounds already point at the new pair.
            if (OnChangeCameraBoundsState != null)
                OnChangeCameraBoundsState();
        }
    }
}
