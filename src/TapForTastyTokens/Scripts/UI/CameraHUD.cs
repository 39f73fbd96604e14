using UnityEngine;

/// <summary>
/// On the HUD camera: turns touch positions into rays and world points, and world points into rays.
/// </summary>
public class CameraHUD : MonoBehaviour
{
    public static CameraHUD m_Singleton = null;

    private Camera m_Camera = null;

    void Awake()
    {
        m_Singleton = this;
        m_Camera = GetComponent<Camera>();
    }

    public Ray HUDScreenPointToRay(Vector2 position)
    {
        return m_Camera.ScreenPointToRay(new Vector3(position.x, position.y, 0.0f));
    }

    public Vector3 HUDScreenToWorldPoint(Vector2 position, float depth)
    {
        return m_Camera.ScreenToWorldPoint(new Vector3(position.x, position.y, depth));
    }

    // the point under the touch (its callers keep the horizontal position)
    public Vector3 HUDScreenToHorizontalWorldPoint(Vector2 position, float depth)
    {
        return HUDScreenToWorldPoint(position, depth);
    }

    public Ray HUDWorldPointToRay(Vector3 position)
    {
        return m_Camera.ScreenPointToRay(m_Camera.WorldToScreenPoint(position));
    }
}
