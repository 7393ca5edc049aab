/*
 * Holds two UnityEvents for listeners: player hitting ground, and phase changes.
 */
using UnityEngine;
using UnityEngine.Events;

public class eventManager : MonoBehaviour
{
    public UnityEvent onPlayerHitGround;
    public UnityEvent onPhaseChange;
}
