using UnityEngine;

/// <summary>
/// One kind of item an ItemGroup spawns: its prefab, its odds and how many may spawn (a negative count never ends).
/// </summary>
[System.Serializable]
public class ItemDescription
{
    public GameObject m_ItemPrefab;
    public int m_OddsOfSpawning;
    /// <summary>
    /// Defaults to -1, so a new description has no spawn limit.
    /// </summary>
    public int m_NumberOfItems = -1;
    public int m_NumberOfItemsSpawned;
}
