using UnityEngine;

#region public enums

/// <summary>
/// What phase of the tutorial level are we in?
/// </summary>
public enum TutorialPhase
{
    Phase0_5ptItem,
    Phase1_10ptItem,
    Phase2_25ptItem,
    Phase3_50ptItem,
    Phase4_100ptItem,

    Phase5a_BeforeMatchThree,
    Phase5b_MatchThree,
    Phase5c_MatchThree,
    Phase5d_MatchThree,

    Phase6a_BeforeAmulet,
    Phase6b_Amulet,

    Phase7a_Fuel,
    Phase7b_Fuel,
    Phase7c_Fuel,

    Phase8a_Xray,
    Phase8b_Xray,

    Phase9a_Teleport,
    Phase9b_Teleport,

    Phase10_MiniGame,
    Phase11_GiveGems,
    PhaseFinal,
    PhaseEnd,
}
#endregion
