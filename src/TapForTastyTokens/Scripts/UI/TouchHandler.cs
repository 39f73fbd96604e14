using UnityEngine;

public class TouchHandler : GalmeraBehaviour
{
    public float m_fSortDepth = 0.0f;
    public bool m_bHandlesAcceleration = false;
    public bool m_bAutoAddToInputManager = true;

    protected Collider m_MeshCollider = null;
    protected bool m_MiniGameItem = false;
    protected bool CheckOverHandler(Vector2 position)
    {
        if ((LevelManager.Instance.MiniGameStarted) && (!m_MiniGameItem))
        {
            m_MiniGameItem = false;
            return false;
        }

        Ray ray = CameraHUD.m_Singleton.HUDScreenPointToRay(position);

        if (m_MeshCollider == null)
        {
            m_MeshCollider = gameObject.GetComponent(typeof(Collider)) as Collider;

            if (m_MeshCollider == null)
                return false;
        }

        RaycastHit hit;
        return m_MeshCollider.Raycast(ray, out hit, 1000.0f);
    }

    public virtual void CancelTouch() { }

    public virtual bool HandleAcceleration(Vector3 vAcceleration)
    {
        return false;
    }

    public virtual bool HandleTouch(int iFingerId, TouchPhase phase, Vector2 position, int iTapCount)
    {
        return false;
    }

    public void MoveToTouchPosition(Vector2 position)
    {

        // set pos to the world space coords of the screen coords of the touch position
		transform.position = CameraHUD.m_Singleton.HUDScreenToWorldPoint(position, 0.35f);
    }

    public void MoveToHorizontalTouchPosition(Vector2 position)
    {

        // set pos to the world space coords of the screen coords of the touch position
        transform.position = new Vector3(CameraHUD.m_Singleton.HUDScreenToHorizontalWorldPoint(position, 0.35f).x, -.6414328f, 1.15f); //world space offset position
    }

    public override void GalmeraStart()
    {
        base.GalmeraStart();
        if (m_fSortDepth == 0.0f)
            m_fSortDepth = transform.position.z; // assume the collider z depth is what it wants always sorted on;
        m_MeshCollider = gameObject.GetComponent(typeof(MeshCollider)) as MeshCollider;
        if (m_bAutoAddToInputManager && InputManager.m_Singleton)
            InputManager.m_Singleton.AddTouchHandler(this);
    }
    void OnDestroy()
    {
        if (InputManager.m_Singleton)
            InputManager.m_Singleton.RemoveTouchHandler(this);
    }
}
