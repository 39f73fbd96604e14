// The mini-games: Yolk's intro and outro, the four games he brings (UFO, Eggipede, EggBreak, PokeBunny)
// held by Nog's bag, and Nog's collider, on only while the UFO game has him follow the finger.
using UnityEngine;

public static partial class GameScene
{
    static partial void BuildMiniGames(GUIHandling gui)
    {
        ItemBag bag = s_Manager.transform.Find("HUDPanel/ItemGroup").GetComponent<ItemGroup>().m_ItemBag;
        GameObject nog = bag.transform.parent.gameObject;
        Touchable(nog.renderer, 0.3f, 0.3f);
        nog.collider.enabled = false;

        // Game i: Yolk's clip i, ending in IntroOver. The outro a game asks for (StartOutro n; UFO 6 and PokeBunny 9
        // in their code, so n = i + 6): clip n, ending in DestroyThis. Clips 4 and 5 are unused.
        string[] games = { "UFO", "Eggipede", "EggBreak", "PokeBunny" };
        GameObject intro = bag.m_MiniGameIntro = Prefab("MiniGameIntro");
        GameObject yolk = Obj("YolkIntro", intro);
        Art(yolk);
        MiniGameAnims anims = Add<MiniGameAnims>(yolk);
        anims.m_MiniGameAnims = new AnimationClip[10];
        for (int i = 0; i < games.Length; i++)
        {
            AnimationClip introClip = anims.m_MiniGameAnims[i] = Anim("yolk_intro_" + games[i], 3f);
            introClip.AddEvent(new AnimationEvent { time = 3f, functionName = "IntroOver" });
            AnimationClip outroClip = anims.m_MiniGameAnims[i + 6] = Anim("yolk_outro_" + games[i], 2f);
            outroClip.AddEvent(new AnimationEvent { time = 2f, functionName = "DestroyThis" });
        }
        Animate(yolk, false, System.Array.FindAll(anims.m_MiniGameAnims, clip => clip != null));

        bag.m_MiniGames = new[] { UFOGamePrefab(), EggipedeGamePrefab(), EggBreakGamePrefab(), PokeBunnyGamePrefab() };
    }

    // Yolk's ship flies a loop through the nodes (their order drawn anew each game), dropping gems over the right half
    // of the screen, where UFOGame keeps Nog.
    static GameObject UFOGamePrefab()
    {
        GameObject game = Prefab("UFOGame");
        UFOGame ufo = Add<UFOGame>(game);
        Source(game, Clip("Music/UFO", 60f));
        GameObject ship = Obj("YolkShip", game, 0.7f, 0.75f, 0.5f);
        Art(ship);
        ufo.m_YolkShip = Add<PackedSprite>(ship);
        ufo.m_MainSpline = Add<SplineController>(ship);
        ufo.m_PathRoot = Obj("UFOPath", game);
        ufo.m_Nodes = new GameObject[4];
        for (int i = 0; i < 4; i++)
            ufo.m_Nodes[i] = Obj("Node" + i, ufo.m_PathRoot, 0.3f + 0.3f * i, 0.75f - 0.05f * i, 0.5f);
        GameObject gem = ufo.m_Item = Prefab("UFOGem");
        Art(gem, "Level/AcrossLevel/ItemIcons/allitems");
        UFOItem item = Add<UFOItem>(gem);
        item.m_ItemName = "UFOGem";
        item.m_Break = Break(gem);
        GameObject help = Panel<UIPanel>("UFOHelp", game);
        ufo.m_InstructionPanel = help.GetComponent<UIPanel>();
        Label("UFOHelpText", help, "Drag Nog under the gems Yolk drops! Miss too many and the game ends.");
        Buttons(help, ufo, "UFOOkButton:DismissInstructions:OK");
        return game;
    }

    // A chain of eggs following the CubeMover round its loop.
    static GameObject EggipedeGamePrefab()
    {
        GameObject game = Prefab("EggipedeGame");
        EggipedeGame eggipede = Add<EggipedeGame>(game);
        GameObject mover = eggipede.m_CubeMover = Obj("CubeMover", game);
        SplineController spline = Add<SplineController>(mover);
        spline.SplineRoot = Obj("EggipedePath", game);
        spline.WrapMode = eWrapMode.LOOP;
        float[] x = { 0.2f, 1.2f, 1.2f, 0.2f }, y = { 0.5f, 0.5f, -0.3f, -0.3f };
        for (int i = 0; i < 4; i++)
            Obj("abcd".Substring(i, 1), spline.SplineRoot, x[i], y[i], 0.5f);
        GameObject egg = eggipede.m_Item = Prefab("EggipedeEgg");
        Touchable(Art(egg), 0.15f, 0.15f);
        Follow follow = Add<Follow>(egg);
        follow.m_SmoothTime = 3f;
        follow.m_VolumeLight = new[] { egg };
        EggipedeItem item = Add<EggipedeItem>(egg);
        item.m_ItemName = "EggipedeEgg";
        item.m_SelectSound = Clip("Audio/PresentWrapB", 0.3f);
        item.m_Break = Break(egg);
        return game;
    }

    // Eggs lying in two rows.
    static GameObject EggBreakGamePrefab()
    {
        GameObject game = Prefab("EggBreakGame");
        EggBreakGame eggBreak = Add<EggBreakGame>(game);
        eggBreak.m_vItemPositions = new Vector3[6];
        for (int i = 0; i < 6; i++)
            eggBreak.m_vItemPositions[i] = new Vector3(0.2f + 0.4f * (i % 3), i < 3 ? 0.4f : 0f, 0.5f);
        GameObject egg = eggBreak.m_Item = Prefab("BreakEgg");
        Touchable(Art(egg), 0.15f, 0.15f);
        EggBreakEgg item = Add<EggBreakEgg>(egg);
        item.m_ItemName = "BreakEgg";
        item.m_Break = Break(egg);
        return game;
    }

    // The bunny hops from side to side (SendMessage at the end of its hop); tapped, it throws a gift along a path.
    static GameObject PokeBunnyGamePrefab()
    {
        GameObject game = Prefab("PokeBunnyGame");
        GameObject bunny = Obj("Bunny", game, 0.8f, 0f, 0.5f);
        Touchable(Art(bunny), 0.25f, 0.25f);
        PokeBunnyGame poke = Add<PokeBunnyGame>(bunny);
        AnimationClip hop = Anim("bunny_hop", 4f);
        hop.AddEvent(new AnimationEvent { time = 4f, functionName = "SendMessage" });
        Animate(bunny, false, hop);
        Add<PokeBunnyAnim>(bunny).m_PokeBunnyGame = poke;

        GameObject thrown = poke.m_Item = Prefab("PokeBunnyItem");
        Add<SplineController>(thrown);
        GameObject gift = Obj("Gift", thrown);
        Touchable(Art(gift), 0.15f, 0.15f);
        PokeBunnyItem item = Add<PokeBunnyItem>(gift);
        item.m_ItemName = "Gift";
        item.m_Break = Break(gift);
        // Paths 0..2 on the right side, 3..5 on the left (the same three here: the bunny does not move).
        GameObject[] paths = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            paths[i] = Prefab("BunnyPath" + i);
            Obj("a", paths[i]);
            Obj("b", paths[i], -0.25f, 0.3f, -0.1f);
            Obj("c", paths[i], -0.5f, 0.2f - 0.15f * i, -0.1f);
        }
        poke.m_MainSpline = new[] { paths[0], paths[1], paths[2], paths[0], paths[1], paths[2] };
        return game;
    }

    // The shards an item shows when it breaks.
    static GameObject Break(GameObject item)
    {
        GameObject shards = Obj("Break", item);
        Art(shards).enabled = false;
        ParticleEmitter emitter = Add<ParticleEmitter>(shards);
        emitter.emit = false;
        emitter.maxEnergy = 0.5f;
        return shards;
    }
}
