using UnityEngine;

/// <summary>
/// A zombie on the road (tag "Zombie"). isHit is set once it has been run over or shot, so it is
/// counted only once and does no more harm.
/// </summary>
public class ZombieController : MonoBehaviour {
    public bool isHit;
}
