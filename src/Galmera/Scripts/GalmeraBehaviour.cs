using UnityEngine;

/// <summary>
/// Base of the game's scripts: GalmeraStart runs when the object starts (unless the script has a Start of its own).
/// </summary>
public class GalmeraBehaviour : MonoBehaviour
{
    public virtual void GalmeraStart()
    {
    }

    void Start()
    {
        GalmeraStart();
    }
}
