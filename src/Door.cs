/*
 * Opens a door when a Player-tagged collider enters its trigger after the key was collected. The
 * static CollectKey event only sets a flag. Entry then plays a sound, waits a quarter second,
 * raises OnPlayerHasUsedTheKey, plays the opening sound, and finally disables the parent's
 * collider and swaps its sprite.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class Door : MonoBehaviour
{
    public static event Action OnPlayerHasUsedTheKey;

    public Sprite doorOpened;

    public AudioClip sfxClip;
    public AudioClip sfxDoorOpen;
    public float sfxVolume = 1;

    private bool _isOpen;
    private bool _hasPlayerGotKey;
    private float _waitTime = .25f;

    private SpriteRenderer _spriteRenderer;
    private BoxCollider2D _collider;

    void Awake()
    {
        // Both components are looked up on the parent, so this script sits on a child trigger
        // while the parent holds the solid collider and the sprite.
        _spriteRenderer = transform.parent.gameObject.GetComponentInChildren<SpriteRenderer>();
        _collider = transform.parent.GetComponent<BoxCollider2D>();
    }

    void OnEnable()
    {
        // Every enabled Door listens, so collecting one key unlocks all of them.
        CollectKey.OnPlayerHasTakeTheKey += PlayerHasGotTheKey;
    }

    void OnDisable()
    {
        CollectKey.OnPlayerHasTakeTheKey -= PlayerHasGotTheKey;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // The key must already be held on entry; a player standing in the trigger when the key
        // arrives has to leave and re-enter.
        if (!_isOpen && col.CompareTag("Player") && _hasPlayerGotKey)
        {
            _isOpen = true;
            StartCoroutine("AnimateDoor");
        }
    }

    IEnumerator AnimateDoor()
    {
        UnitySingleton<AudioManager>.Instance.PlayOneShot(sfxClip, sfxVolume);
        yield return new WaitForSeconds(_waitTime);
        if (OnPlayerHasUsedTheKey != null) OnPlayerHasUsedTheKey();
        UnitySingleton<AudioManager>.Instance.PlayOneShot(sfxDoorOpen, sfxVolume);
        _collider.enabled = false;
        _spriteRenderer.sprite = doorOpened;
    }

    void PlayerHasGotTheKey()
    {
        _hasPlayerGotKey = true;
    }
}
