/*
 * Returns the Animator on the same GameObject, looking it up on every read.
 */
using UnityEngine;

namespace Code.Game.Cleaning.Player
{
    public class PlayerAnimator : MonoBehaviour
    {
        public Animator Animator => GetComponent<Animator>();
    }
}
