[System.Serializable]
public class NonConsumableInfo {
	public string m_ProductId = string.Empty;
	public string m_NonConsumableName = string.Empty;
	public float m_Cost;
	public bool HasNonConsumable { get; set; }	// bought by this profile (from the prefs, not inspector data)
}
