using UnityEngine;

/// <summary>
/// The multiplier wheel: spins like the Wheel but runs on longer, so its SetMultiplier follows the Wheel's PrizeWon.
/// </summary>
public class WheelMultiplier : Wheel
{
	public PrizeMultiplier[] m_Multipliers = new PrizeMultiplier[] { PrizeMultiplier.ZeroX, PrizeMultiplier.OneX, PrizeMultiplier.TwoX, PrizeMultiplier.OneX, PrizeMultiplier.ThreeX, PrizeMultiplier.OneX };
	
	public WheelMultiplier() {
		m_fDeceleration = 200.0f;
	}
	
	protected override int SegmentCount
	{
		get { return m_Multipliers.Length; }
	}
	
	protected override void SegmentWon(int segment)
	{
		Messenger<PrizeMultiplier>.Broadcast("SetMultiplier", m_Multipliers[segment]);
	}
}
