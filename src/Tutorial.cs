/*
 * Shows a hint animation after the player has been idle for over 3 seconds during play. Idle means
 * the controller is not in `wait` and the boat is within 0.2 of x = 0.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    Animator _animator;
    float _timeAfk = 0;

    void Awake ()
    {
        _animator = GetComponent<Animator> ();
    }

    void Update ()
    {
        if (isAfk ())
	    {
	        _timeAfk += Time.deltaTime;
	        if (_timeAfk > 3f)
	        {
                _animator.SetBool("show", true);
	        }
        }
        else
        {
            _animator.SetBool ("show", false);
            // Any activity hides the hint and resets the timer, so a full 3 idle seconds are
            // needed again.
            _timeAfk = 0;
        }
	}

    bool isAfk ()
    {
        if (Game1Controller.instance.state == Game1Controller.EState.wait)
        {
            return false;
        }

        return Mathf.Abs (Game1Controller.instance.boat.position.x) < 0.2f;
    }
}
