/*
 * Drives the Animator on this object or a child, firing one-shot happy or sad triggers.
 */
using UnityEngine;

public class Game2Animal : MonoBehaviour {

    private Animator _animator;
    public EAnimals animalName;
	
    // Use this for initialization
    void Awake ()
    {
        _animator = GetComponentInChildren<Animator>();
    }

    public void happy()
    {
        _animator.SetTrigger("happy");
    }

    public void finalHappy()
    {
        // Unlike the triggers, this bool stays set once called, so the Animator keeps the final
        // happy state.
        _animator.SetBool("finalHappy", true);
    }

    public void sad()
    {
        _animator.SetTrigger("sad");
    }
}
