using UnityEngine;

public class MiniQuestTracking : GalmeraBehaviour
{

	private bool[] m_bCheckQuest = new bool[3] { true, true, true };


	private void CheckQuests(int level, int quest, int check)
	{
		switch(level)
		{
		case 0:
			switch(quest)
			{
				//Global Pod Command: Collect 1 Pod upgrade                                 (False)
			case 0: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentAmulets > 0) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//I'd like to hire you...: Complete a Level without failing
			case 1: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentMatches > 0) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//Help Landra out with Sabotage: Collect 10 Items overall
			case 2: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentLevelItems >= 10) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//Use your Device: Get 1000 points in the CO-OP Minigame
			case 3: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentLevelMiniGamePoints >= 1000) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//Coin Tossing: Pick up 5 regular Items
			case 4: if(m_bCheckQuest[check] && LevelManager.Instance.GetLevelItems(0) >= 5) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//Twin Telepaths: Complete 2 Levels without failing
			case 5: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentMatches >= 2) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//Item Frenzy: Collect 15 Items overall
			case 6: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentLevelItems >= 15) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//Record Breaker: Get 2500 points in the CO-OP Minigame
			case 7: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentLevelMiniGamePoints >= 2500) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//This is Bloody Useless: Pick up 10 regular Items
			case 8: if(m_bCheckQuest[check] && LevelManager.Instance.GetLevelItems(0) >= 10) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//I spy something: Discover 3 Secret Items
			case 9: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentHiddenItems >= 3) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;
			}
			break;

		case 1:
			switch(quest)
			{
				//More Pod Upgrades: Find 2 Upgrades for your Pod                   
			case 0: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentAmulets >= 2) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//Hired Twice: Complete 3 Levels without failing
			case 1: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentMatches >= 3) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//Help Landra out once more: Collect 20 Items overall
			case 2: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentLevelItems >= 20) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//Finishing: Get 7500 points in the CO-OP Minigame
			case 3: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentLevelMiniGamePoints >= 7500) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//Double, double, toil and trouble: Pick up 5 increased Items
			case 4: if(m_bCheckQuest[check] && LevelManager.Instance.GetLevelItems(1) >= 5) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//Master Telepaths: Complete 4 Levels without failing
			case 5: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentMatches >= 4) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//No Lack of Pickups: Collect 25 Items overall
			case 6: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentLevelItems >= 25) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//Record Breaker 2: Get 10000 points in the CO-OP Minigame
			case 7: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentLevelMiniGamePoints >= 10000) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//This is MORE Bloody Useless: Pick up 10 increased Items
			case 8: if(m_bCheckQuest[check] && LevelManager.Instance.GetLevelItems(1) >= 10) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//Hunting Secrets: Discover 6 Secret Items
			case 9: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentHiddenItems >= 6) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;
			}
			break;

		case 2:
			switch(quest)
			{
				//Pod-Up Starts Diverse: Find 3 Pod Upgrades
			case 0: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentAmulets >= 3) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//Every Little Counts: Complete 5 Levels without failing
			case 1: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentMatches >= 5) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//Landra's Steady Helper: Collect 30 Items overall
			case 2: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentLevelItems >= 30) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//More Co-Op Please: Get 20000 points in the CO-OP Minigame
			case 3: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentLevelMiniGamePoints >= 20000) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//Final Countdown: Pick up 5 final Items
			case 4: if(m_bCheckQuest[check] && LevelManager.Instance.GetLevelItems(2) >= 5) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//Still Impressed?: Complete 6 Levels without failing
			case 5: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentMatches >= 6) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//Fourth time's the charm: Collect 35 Items overall
			case 6: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentLevelItems >= 35) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//The Blinking Number: Get 25000 points in the CO-OP Minigame
			case 7: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentLevelMiniGamePoints >= 25000) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//How often does this drop?: Pick up 10 final Items
			case 8: if(m_bCheckQuest[check] && LevelManager.Instance.GetLevelItems(2) >= 10) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//Secrets Secrets Everywhere: Discover 9 Secret Items
			case 9: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentHiddenItems >= 9) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;
			}
			break;

		case 3:
			switch(quest)
			{
				//Pod U-Might Need This: Find 4 Pod Upgrades
			case 0: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentAmulets >= 4) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//Nearly Hit the Wall: Complete 7 Levels without failing
			case 1: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentMatches >= 7) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//Bare with me, I'm Collecting: Collect 40 Items overall
			case 2: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentLevelItems >= 40) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//Achieving here...: Get 30000 points in the CO-OP Minigame
			case 3: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentLevelMiniGamePoints >= 30000) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//High Records Reached: Pick up 5 record Items
			case 4: if(m_bCheckQuest[check] && LevelManager.Instance.GetLevelItems(3) >= 5) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//Don't Lose This Place!: Complete 8 Levels without failing
			case 5: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentMatches >= 8) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//To Collect or not to Collect: Collect 45 Items overall
			case 6: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentLevelItems >= 45) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//This is it?: Get 40000 points in the CO-OP Minigame
			case 7: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentLevelMiniGamePoints >= 40000) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//Bloody Hell, again!: Pick up 10 record Items
			case 8: if(m_bCheckQuest[check] && LevelManager.Instance.GetLevelItems(3) >= 10) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//Do Secrets Fit in my Inventory?: Discover 12 Secret Items
			case 9: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentHiddenItems >= 12) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;
			}
			break;

		case 4:
			switch(quest)
			{
				//Achieving here...: Find 5 Pod Upgrades
			case 0: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentAmulets >= 5) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//Leveling out: Complete 9 Levels without failing
			case 1: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentMatches >= 9) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//(Pickup Items Say 'Please Pick me Up'): Collect 50 Items overall
			case 2: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentLevelItems >= 50) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//Gotta Level 'em all: Get 50000 points in the CO-OP Minigame
			case 3: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentLevelMiniGamePoints >= 50000) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//Pickups are a Collector's Dream: Pick up 5 golden Items
			case 4: if(m_bCheckQuest[check] && LevelManager.Instance.GetLevelItems(4) >= 5) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//Talk about a treasure hunt: Complete 10 Levels without failing
			case 5: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentMatches >= 10) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//I'm really only here for the secrets: Collect 75 Items overall
			case 6: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentLevelItems >= 75) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//Higher Levels: Get 75000 points in the CO-OP Minigame
			case 7: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentLevelMiniGamePoints >= 75000) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//Enjoying this, enjoying that: Pick up 10 golden Items
			case 8: if(m_bCheckQuest[check] && LevelManager.Instance.GetLevelItems(4) >= 10) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;

					//Enjoying collecting it all: Discover 15 Secret Items
			case 9: if(m_bCheckQuest[check] && LevelManager.Instance.CurrentHiddenItems >= 15) { m_bCheckQuest[check] = false; Messenger<int,int>.Broadcast("PushQuestNotification",level,quest); Messenger<int>.Broadcast("QuestComplete",check); };
					break;
			}
			break;
		}
	}

	private void ResetChecks()
	{
		for(int i = 0; i < m_bCheckQuest.Length; i++)
		{
			m_bCheckQuest[i] = true;
		}
	}

	public bool GetCheck(int i)
	{
		return m_bCheckQuest[i];
	}

	public override void GalmeraStart()
	{
		base.GalmeraStart();
	}

	void OnEnable()
	{
		Messenger<int, int, int>.AddListener("CheckMiniQuests", CheckQuests);
		Messenger.AddListener ("ResetLevel", ResetChecks);
	}
	
	void OnDisable()
	{
		Messenger<int, int, int>.RemoveListener("CheckMiniQuests", CheckQuests);
		Messenger.RemoveListener ("ResetLevel", ResetChecks);
	}
}
