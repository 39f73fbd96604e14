/// <summary>
/// One store pack: the product id charged, the units it adds, and its cost.
/// </summary>
[System.Serializable]
public class ConsumablePackInfo {
	public string m_ProductId = string.Empty;
	public int m_Amount;
	public float m_Cost;
}
