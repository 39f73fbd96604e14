/*
 * Moves a cloud carrying an item along its own right axis while the level runs, at a speed picked
 * once in GalmeraStart. Past local x = -57 it broadcasts CloudItemDestroyed, so ItemGroup
 * respawns, and destroys itself. Setting m_bSelfDestruct destroys it after its animation clip.
 */
using UnityEngine;

public class ItemInCloud : GalmeraBehaviour {
    public bool m_bSelfDestruct = false;
    public MeshRenderer[] m_mrAllClouds;

    private float m_fCloudSpeed;

    #region Private Functions
    private void DestroySelf()
    {
        Destroy(gameObject);
    }
    #endregion

    #region Unity Callbacks
    private void Update()
    {
        if(LevelManager.Instance.IsLevelRunning) {
            // Speed is a divisor: 10 gives 0.1 units per second, so larger values move slower.
            transform.Translate(Vector3.right * (Time.deltaTime / m_fCloudSpeed));
            if(transform.localPosition.x < -57) {
                Messenger.Broadcast("CloudItemDestroyed");
                Destroy(gameObject);
            }
        }

        if(m_bSelfDestruct) {
            Invoke("DestroySelf", animation.clip.length);
            // Cleared so destruction is scheduled only once.
            m_bSelfDestruct = false;
        }
    }
    #endregion

    #region GalmeraBehaviour
    public override void GalmeraStart()
    {
        base.GalmeraStart();

        m_fCloudSpeed = Random.Range(8f, 12f);
        string resourcePath = LevelManager.Instance.ResourcePath;
        foreach(MeshRenderer mr in m_mrAllClouds) {
            mr.material.mainTexture = Resources.Load(resourcePath + "cloud", typeof(Texture2D)) as Texture2D;
        }
    }
    #endregion


}
