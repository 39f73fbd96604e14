// The menus and the level flow: the starting cinematics (intro, main menu, its outro, the map behind the
// level select), the elder reveal prefab and the stats labels.
using UnityEngine;

public static partial class GameScene
{
    static partial void BuildFlow(GUIHandling gui)
    {
        StartingCinematics starting = Add<StartingCinematics>(Obj("StartingCinematics", null));
        string[] names = { "Intro", "MainMenuCinematic", "MainMenuOutro", "MapCinematic" };
        float[] lengths = { 12f, 8f, 1.5f, 8f };
        starting.m_StartingCinematics = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            GameObject cinematic = starting.m_StartingCinematics[i] = Prefab(names[i]);
            Animate(Art(cinematic).gameObject, true, Anim(names[i], lengths[i]));
            Source(cinematic, Clip("Audio/" + names[i], lengths[i]));
        }

        gui.m_ElderReveal = Prefabs["ElderReveal"];

        GameObject stats = s_Manager.transform.Find("Stats").gameObject;
        StatsHandler handler = Add<StatsHandler>(stats);
        handler.m_TotalItemsLabel = Label("TotalGems", stats);
        handler.m_TotalMatchesLabel = Label("TotalMatches", stats);
        handler.m_TotalAmuletsLabel = Label("TotalAmulets", stats);
        handler.m_MiniGameBestScoreLabel = Label("MiniGameBestScore", stats);
        handler.m_OverallBestScoreLabel = Label("OverallBestScore", stats);
        handler.m_UniversalScoreLabel = Label("UniversalScore", stats);
        // LevelManager counts these by the gem's kind (Item_lvl1..5), as GUIHandling.UpdateResults adds them.
        handler.m_LevelItemsLabels = new SpriteText[5];
        handler.m_LevelMatchesLabels = new SpriteText[5];
        for (int i = 0; i < 5; i++)
        {
            handler.m_LevelItemsLabels[i] = Label("Gems_lvl" + (i + 1), stats);
            handler.m_LevelMatchesLabels[i] = Label("Matches_lvl" + (i + 1), stats);
        }
    }
}
