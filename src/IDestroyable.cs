using UnityEngine;

/// <summary>
/// What can die: Stats calls it once when health reaches zero.
/// </summary>
public interface IDestroyable
{
    void Destroy(Vector3 direction);
}
