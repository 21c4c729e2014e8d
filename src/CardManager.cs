/*
 * Spawns the life prefab at this object's position and plays the voice-over, at most once per
 * instance, and only when the AidFromAlliance flag saved in SaveData is set.
 */
using UnityEngine;

public class CardManager : UnitySingleton<CardManager>
{
    public bool hasAidFromAllianceCard { get; private set; }

    public GameObject life;
    public AudioClip aidFromAllienceVoiceOver;

    private bool _hasInstantiated = false;

    private void Awake()
    {
        hasAidFromAllianceCard = SaveData.GetBool("AidFromAlliance", false);
    }

    public void AidFromAlliance()
    {
        if (hasAidFromAllianceCard && !_hasInstantiated)
        {
            // Set before spawning so repeated calls on this instance do nothing.
            _hasInstantiated = true;
            Instantiate(life, transform.position, Quaternion.identity);
            AudioManager.Instance.PlayOneShot(aidFromAllienceVoiceOver, 1f);
        }
    }
}
