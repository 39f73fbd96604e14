using UnityEngine;

/// <summary>
/// Nog's bag ("NogBag"): items dropped over its collider go in.
/// </summary>
public class ItemBag : MonoBehaviour
{
    public bool IsOverObject(Ray ray)
    {
        RaycastHit hit;
        return collider.Raycast(ray, out hit, 1000.0f);
    }
}
