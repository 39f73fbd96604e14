// Stand-in for the game's offer wall service (free gems for trying other apps): no network, no offers, never pays.
using UnityEngine;

public class OfferWall
{
	static OfferWall s_Instance;
	public static OfferWall Instance { get { return s_Instance ?? (s_Instance = new OfferWall()); } }

	public bool HasOfferWall { get { return false; } }

	public void LoginToOfferWall(bool useGooglePlay) { }

	public void showOfferWall() { Host.Print("log", "OfferWall: no offers"); }

	public void showFeaturedOffer() { Host.Print("log", "OfferWall: no featured offer"); }
}
