/*
 * Holds per-part flags and amounts for health and energy changes; this class has no logic of its
 * own.
 */
using UnityEngine;

public class EffectorPart : MonoBehaviour
{
    public bool affectsHealth;
    public int healthChange;
    public bool affectsEnergy;
    public int energyChange;
}
