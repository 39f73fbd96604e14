/*
 * Runs a prize-wheel mini-game: a horizontal drag on this object's collider costs one amulet and
 * turns into a velocity given to both the wheel and the multiplier wheel. Results arrive as
 * Messenger events: "PrizeWon" reaches SetPrize, then "SetMultiplier" reaches SetMultiplier. That
 * order matters, because SetMultiplier reads the prize and jackpot flag that SetPrize stored, then
 * totals the win in HandlePrizes. When amulets run out, StartOutro either broadcasts the outro or
 * ends at once. "SetSpinnerCountdown" starts an Update-driven count that moves the accumulated
 * winnings into the player's coins. Update also holds modal touch control while the wheel spins.
 */
using UnityEngine;
using System.Collections.Generic;

public class WheelSpinner : TouchHandler
{	 
	public Wheel	m_Wheel;
	public WheelMultiplier m_WheelMultiplier;
	public SpriteText m_FinalPrizeEquation;
	public SpriteText m_FinalPrizeAmount;
	public SpriteText m_InstructionLabel;
	public SpriteText m_SpinLabel;
	public SpriteText m_CoinsWonLabel;
	public SpriteText m_OverallCoinsLabel;
	public GameObject m_Particle;

	/// <summary>
	/// Set to true on every Began touch in HandleTouch, whether or not a spin starts.
	/// </summary>
	public bool m_bOnSpinner;

	public UIPanel m_InstructionPanel;

	static public WheelSpinner m_Singleton = null;

	private MeshRenderer	m_MeshRenderer;
	
	private Vector2			m_vStartSpin = new Vector2(0f,0f);
	private float			m_fXOffset = 0f;
	
	private bool			m_bSpinning = false;
	private float			m_fVelocity = 0f;

	private int             m_iCoinPrize;
	private float			m_fMultiplierPrize;
	private int				m_iTotalCoinsWon = 0;

	/// <summary>
	/// -1 means no finger is tracking a drag; a finger id is stored only when a drag is accepted,
	/// and cleared on Ended or Canceled.
	/// </summary>
	private int  			m_iFingerId = -1;
	
	/// <summary>
	/// Set by SetPrize for prizes of 100 or more, read by SetMultiplier to pick the sound, reset by
	/// HandlePrizes.
	/// </summary>
	private bool			m_bJackpot = false;
	private bool			m_bCountDown = false;
	/// <summary>
	/// Progress of the coin countdown, from 0 to 1.
	/// </summary>
	private float			m_fCountDownLerp = 0f;
	 
	private float 			m_fSpinLerpValue = 0f;
	private float			m_fCoinLerpValue = 0f;
	
	private void Awake()
	{
		// Touches are blocked until the instruction decision is made; only DismissInstructions
		// turns the collider back on.
		collider.enabled = false;
		Invoke("BringInInstructions", 1.4f);
	}
	
	private void BringInInstructions()
	{
		// The key defaults to "True", so the panel shows only on the first run. On that path the
		// collider stays disabled here.
		if (PlayerPrefs.GetString("FirstTimePlayingSpinWheel", "True") == "True")
		{
			// The flag is written before the panel appears, so it is already cleared even if the
			// panel is never dismissed.
			PlayerPrefs.SetString("FirstTimePlayingSpinWheel", "False");
			m_InstructionPanel.BringIn();
		}
		else
		{
			DismissInstructions();
		}
	}
	
	private void DismissInstructions()
	{
		m_InstructionPanel.Dismiss();
		collider.enabled = true;
	}

    /// <summary>
    /// Returns true when the touch is consumed.
    /// </summary>
    public override bool HandleTouch(int iFingerId, TouchPhase phase, Vector2 position, int iTapCount)
    {
		if (phase == TouchPhase.Began)
		{
			m_bOnSpinner = true;
			
			if (m_iFingerId == -1)
			{
				if(m_Wheel.GetSpinState)
				{
					// A tap while the wheel spins stops it and falls through to return false,
					// without starting a drag.
					m_Wheel.StopSpinning();
				}
				else
				{
					if (CheckOverHandler(position))
					{
						if (LevelManager.Instance.CurrentAmulets > 0)
						{
                    	    m_iFingerId = iFingerId;
                    		m_vStartSpin = position;

							m_fVelocity = 0f;
							Analytics.logEvent("SpinningTheWheel");
						
                   			return true;
						}
					}
				}
			}
		}
		else
		{
			// Only the finger that began the drag is handled; its Moved or Stationary phases are
			// consumed without effect.
			if (iFingerId == m_iFingerId)
			{
	            if(phase == TouchPhase.Ended)
	            {
					m_InstructionLabel.renderer.enabled = false;
					m_FinalPrizeAmount.renderer.enabled = true;
					m_FinalPrizeEquation.renderer.enabled = true;
					m_iFingerId = -1;

					// If the multiplier wheel is still turning, the release only frees the finger,
					// and no spin or amulet is spent.
					if (!m_WheelMultiplier.GetSpinState)
					{
						Messenger.Broadcast("ThrowAmulet");

					if (m_vStartSpin == position)
						{
							// A tap in place gives 90 to 360. Any result under 250 is re-rolled
							// below, so a tap spins positively at 250 to 500.
							m_fVelocity = Random.Range(90f, 360f);
						}
						else
						{
							// Velocity scales with the share of screen width dragged; a half-width
							// drag right gives 0.5 × 1800 = 900, and a drag left gives a negative
							// value.
							m_fVelocity = ((position.x - m_vStartSpin.x) / Screen.width) * 1800f;
						}   
						
						// Weak spins are re-rolled to a magnitude of 250 to 500, keeping their
						// direction. For example, a 10% drag gives 180, which is re-rolled. A
						// velocity of exactly 0, such as a purely vertical drag, is left
						// unchanged.
						if (m_fVelocity < 250f && m_fVelocity > 0f)
							m_fVelocity = Random.Range(250f, 500f);  
						if (m_fVelocity < 0f && m_fVelocity > -250f)
							m_fVelocity = Random.Range(-500f, -250f);  
                    
						m_Wheel.SetSpinning(m_fVelocity);
						m_WheelMultiplier.SetSpinning(m_fVelocity); 

						LevelManager.Instance.SubFromAmulets(1);
					}
				}
				else if (phase == TouchPhase.Canceled)
				{
					m_iFingerId = -1;
				}
				return true;
			}
		}
           
        return false;
    }
    
    /// <summary>
    /// The total is the rounded product, for example 300 × 3 = 900, which reaches the achievement
    /// threshold. The total is added to the running sum that the countdown later pays out.
    /// </summary>
    private void HandlePrizes()
    {
		int total = Mathf.RoundToInt(m_iCoinPrize * m_fMultiplierPrize);
		
		if (total >= 900)
		{
		    LeaderboardManager.Instance.PostAchievement("Jackpot", 100f);
		}
		
		m_iTotalCoinsWon += total;
		
		string s = m_iCoinPrize.ToString()+" x "+m_fMultiplierPrize.ToString()+" = ";
		m_FinalPrizeEquation.Text = s;
		m_FinalPrizeAmount.Text = total.ToString();
		m_CoinsWonLabel.Text = m_iTotalCoinsWon.ToString();

		if (total > 0)
			m_Particle.GetComponent<ParticleSystem>().Play();

		// After the last amulet's result, the outro follows 1 s later.
		if (LevelManager.Instance.CurrentAmulets <= 0)
		{
			Invoke("StartOutro", 1f);
		}
			
		m_bJackpot = false;
    }
    
	private void GetMoreAmulets()
	{
		Messenger.Broadcast("ShowGetMoreAmuletsPanel");
	}
	
	/// <summary>
	/// Reached through the "DismissGetMoreAmulets" event; the outro is scheduled only if the player
	/// still has no amulets.
	/// </summary>
	private void DismissGetMoreAmulets()
	{
		if (LevelManager.Instance.CurrentAmulets <= 0)
		{
			Invoke("StartOutro", 1f);
		}

		Analytics.logEvent("DidNotBuyMoreAmulets");
	}
	
	/// <summary>
	/// Ignores the product name and just refreshes the amulet count label.
	/// </summary>
	private void UpdateConsumable(string product)
	{
		m_SpinLabel.Text = LevelManager.Instance.CurrentAmulets.ToString();
	}
	
	private void StartOutro()
	{
		// With nothing won, the outro is skipped and the countdown-over event is sent directly.
		if (m_iTotalCoinsWon > 0)
		{
			Messenger.Broadcast("StartMoNogOutro");
		}
		else
		{
			CountDownOver();
		}
	}
	
	private void SetPrize(int prize)
	{
		m_iCoinPrize = prize;
		// The equation shows "?" for the multiplier and the result until SetMultiplier arrives.
		m_FinalPrizeEquation.Text = m_iCoinPrize.ToString()+" x ? =";
		m_FinalPrizeAmount.Text = "?";
		
		if (m_iCoinPrize >= 100)
			m_bJackpot = true;
			
		string eventName = "SpinWheelPrize:";
		
		Dictionary<string,string> map = new Dictionary<string,string>();
		map.Add("Amount", m_iCoinPrize.ToString());
		
		Analytics.logEvent(eventName, map);
	}
	
	private void SetMultiplier(PrizeMultiplier multiplier)
	{
		switch(multiplier)
		{
			case PrizeMultiplier.ZeroX:
			{
		           m_fMultiplierPrize = 0;
		           break;
			}
			case PrizeMultiplier.OneX:
			{
		           m_fMultiplierPrize = 1;
		           break;
			}
			case PrizeMultiplier.TwoX:
			{
		           m_fMultiplierPrize = 2;
		           break;
			}
			case PrizeMultiplier.ThreeX:
			{
		           m_fMultiplierPrize = 3;
		           break;
			}  
		}
		
		// A zero multiplier plays no win sound.
		if (multiplier != PrizeMultiplier.ZeroX)
		{
			if (m_bJackpot)
			{
				AudioManager.Instance.PlayOneShot("jackpot", 0f);
			}
			else
			{
				AudioManager.Instance.PlayOneShot("wheelWin", 0f);
			}
		}
		
		
		string s = m_iCoinPrize.ToString()+" x "+m_fMultiplierPrize.ToString()+" = ";
		m_FinalPrizeEquation.Text = s;
		
		string eventName = "SpinWheelMultiplier:";
		
		Dictionary<string,string> map = new Dictionary<string,string>();
		map.Add("Multiplier", m_fMultiplierPrize.ToString());
		
		Analytics.logEvent(eventName, map);
		
		// Runs last, so the totals and labels use the multiplier just set.
		HandlePrizes();
	}
	
	private void SetCountDown()
	{
		m_bCountDown = true;
	}
	
	/// <summary>
	/// Converts every remaining amulet to 30 coins, for example 4 amulets give 120. Nothing happens
	/// while either wheel spins or when no amulets remain.
	/// </summary>
	private void CashInSpins()
	{
		if (m_Wheel.GetSpinState || m_WheelMultiplier.GetSpinState || LevelManager.Instance.CurrentAmulets <= 0)
			return;
		
        string eventName = "CashOutAmulets";
        
        Dictionary<string, string> map = new Dictionary<string, string>();
        map.Add("Amulets", LevelManager.Instance.CurrentAmulets.ToString());

        Analytics.logEvent(eventName, map);
  
        m_iTotalCoinsWon += LevelManager.Instance.CurrentAmulets * 30;
        LevelManager.Instance.SubFromAmulets(LevelManager.Instance.CurrentAmulets);
        
		// The label shows the new total only 1.8 s after the cash-in animation is broadcast.
		Invoke("UpdateCoinsLabel", 1.8f);
		Messenger.Broadcast("PlayCashInAnimation");
	}
    
    private void UpdateCoinsLabel()
    {
        m_CoinsWonLabel.Text = m_iTotalCoinsWon.ToString();
    }
	
	private void CountDownOver()
	{
		Messenger.Broadcast("CountDownOver");
	}
	
	private void Update()
	{
		// Acts only when the wheel's spin state differs from the cached flag, so modal touch
		// handling is set or released once per transition.
		if (m_Wheel.GetSpinState != m_bSpinning)
		{
			if (m_Wheel.GetSpinState)
			{
				m_bSpinning = true;
				InputManager.m_Singleton.SetModalTouchHandler(this);
				m_fXOffset += Time.deltaTime * m_Wheel.GetSpin;
			}
			else
			{
				m_bSpinning = false;
				InputManager.m_Singleton.ReleaseModalTouchHandler(this);
			}
		}
		
		if (m_bCountDown)
		{
			// The divisor makes the lerp reach 1 after about 4.666 s of accumulated frame time.
			m_fCountDownLerp += Time.deltaTime/4.666f;
			
			// The won count falls from the total to 0 while the coin display rises from the
			// current coins to the current coins plus the total. For example, with a total of 300
			// and 1000 coins, t = 0.5 shows 150 and 1150. The coins are only added at the end, so
			// the base stays fixed.
			m_fSpinLerpValue = Mathf.Lerp(m_iTotalCoinsWon, 0f, m_fCountDownLerp);
			m_fCoinLerpValue = Mathf.Lerp(LevelManager.Instance.CurrentCoins, LevelManager.Instance.CurrentCoins+m_iTotalCoinsWon, m_fCountDownLerp);
			
			m_fSpinLerpValue = Mathf.RoundToInt(m_fSpinLerpValue);
			m_fCoinLerpValue = Mathf.RoundToInt(m_fCoinLerpValue);
			
			m_CoinsWonLabel.Text = m_fSpinLerpValue.ToString();
			m_OverallCoinsLabel.Text = m_fCoinLerpValue.ToString();
			
			if(m_fCountDownLerp >= 1f)
			{
				// Coins are committed once, when the lerp completes. CountDownOver follows 2 s
				// later, and the countdown state is reset.
				LevelManager.Instance.AddToCoins(m_iTotalCoinsWon);
				m_CoinsWonLabel.Text = "0";
				m_OverallCoinsLabel.Text = LevelManager.Instance.CurrentCoins.ToString();
				Invoke("CountDownOver", 2f);
				
				m_fCountDownLerp = 0f;
				m_bCountDown = false;
			}
		}
	}
	
 	public override void GalmeraStart()
	{
		// The base setup runs first, then the tint and labels are initialised from LevelManager.
		base.GalmeraStart();
		
		m_MeshRenderer = gameObject.GetComponent<MeshRenderer>();
		m_MeshRenderer.material.color = new Color(1f, 1f, 1f, 1f);
		
		m_SpinLabel.Text = LevelManager.Instance.CurrentAmulets.ToString();
        m_CoinsWonLabel.Text = "0";
        m_OverallCoinsLabel.Text = LevelManager.Instance.CurrentCoins.ToString();
	}


	void OnEnable()
	{
		// Every listener added here is removed in OnDisable with the same name and delegate.
		Messenger<PrizeMultiplier>.AddListener("SetMultiplier", SetMultiplier);
		Messenger<int>.AddListener("PrizeWon", SetPrize);
		
		Messenger.AddListener("SetSpinnerCountdown", SetCountDown);
		
		Messenger<string>.AddListener("UpdateConsumable", UpdateConsumable);
		
		Messenger.AddListener("DismissGetMoreAmulets", DismissGetMoreAmulets);
	}
	
	void OnDisable()
	{
		Messenger<PrizeMultiplier>.RemoveListener("SetMultiplier", SetMultiplier);
		Messenger<int>.RemoveListener("PrizeWon", SetPrize);
		
		Messenger.RemoveListener("SetSpinnerCountdown", SetCountDown);
		
		Messenger<string>.RemoveListener("UpdateConsumable", UpdateConsumable);
		
		Messenger.RemoveListener("DismissGetMoreAmulets", DismissGetMoreAmulets);
	}
}
