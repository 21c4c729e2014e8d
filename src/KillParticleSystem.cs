/*
 * Destroys a particle effect's GameObject once it has no live particles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KillParticleSystem : MonoBehaviour
{
    private ParticleSystem _particle;
    private float _searchInterval = 1;

    void Awake()
    {
        _particle = GetComponent<ParticleSystem>();
    }

    void Start()
    {
        StartCoroutine("CheckParticle");
    }

    IEnumerator CheckParticle()
    {
        while (true)
        {
            // The first check comes one second after Start, so a system with no particles by then
            // is destroyed.
            yield return new WaitForSeconds(_searchInterval);
            if (_particle.particleCount == 0) Destroy(this.gameObject);
        }
    }
}
