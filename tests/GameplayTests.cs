/*
 * Plays rounds through the real game objects, starting from the menu as a player would and moving
 * time forward with Engine.Step or Engine.Run. The tests then check movement, breaking objects,
 * growth, clashes, props, the crown, the timer and the end screen, plus the rules behind score,
 * level, coin pick-up and prop draws. StartMenu boots the game with a seed and marks tutorial
 * series 1 to 3 done. PlayRound adds the start click, steps until GameState.Playing and then stops
 * the terrain checks. The placement helpers move objects or NPCs next to the player so each effect
 * happens within a few seconds. NPCs are read from dinosourList by index through Npc.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VacuumShaders.CurvedWorld;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Issue 8: a round played through GameMgr and the real gameplay classes, and the rules of play.</summary>
[Collection("Engine")]
public class GameplayTests
{
    static GameMgr Game => GameMgr.Instance;
    static CharacterMgr Player => CharacterMgr.Instance;
    /// <summary>
    /// The cast is unchecked, so this is only called with NPC indices; Skip(1) elsewhere treats
    /// index 0 as the player.
    /// </summary>
    static NpcController Npc(int i) => (NpcController)Game.dinosourList[i];

    /// <summary>A first start as the start program does it, the tutorial's in-round pauses already seen.</summary>
    static void StartMenu(int seed = 1)
    {
        TestEnv.StartGame(seed: seed);
        PlayerData.Instance.FinishSeriesGuide(1);
        PlayerData.Instance.FinishSeriesGuide(2);
        PlayerData.Instance.FinishSeriesGuide(3);
        UIMgr.HidePanel(PanelType.GuidePanel);
    }

    /// <summary>The start button, then frames until the countdown is over and the round plays.</summary>
    static void PlayRound(int seed = 1)
    {
        StartMenu(seed);
        MainMenuPanel.Instance.OnStartBtnClick();
        // A 20-second budget covers matching and the countdown; if Playing is never reached,
        // RunUntil fails the test.
        RunUntil(() => Game.gameState == GameState.Playing, 20);
        TerrainMgr.Instance.EndCheck(); // the land holds still, so what a test puts down stays there
    }

    static void RunUntil(Func<bool> done, float seconds)
    {
        // Each step counts as 1/30 s against the budget, so 20 seconds allows about 600 steps. The
        // loop ends early once done is true, and the final assert turns a timeout into a test
        // failure.
        for (float t = 0; t < seconds && !done(); t += 1 / 30f)
        {
            Engine.Step();
        }
        Assert.True(done());
    }

    /// <summary>Puts a breakable object of that name just ahead of the dinosaur.</summary>
    static PlanetObjBase PlaceAhead(string name, DinosaurControllerBase dino, float distance = 2)
    {
        // First throws if no object under PlanetObjMgr has exactly that name. The object is moved,
        // not spawned, so the same instance can be checked later.
        PlanetObjBase obj = PlanetObjMgr.Instance.GetComponentsInChildren<PlanetObjBase>().First(o => o.name == name);
        // A negative distance puts the object behind the dinosaur, as the missile case does.
        obj.transform.position = dino.transform.position + dino.dinosaurMove.curMoveDirection * distance;
        return obj;
    }

    /// <summary>Puts the NPC beside the player, standing still.</summary>
    static NpcController Beside(int index, float distance)
    {
        NpcController npc = Npc(index);
        npc.transform.position = Player.transform.position + Vector3.right * distance;
        // With isMove false the NPC stays where it was put, so effects that depend on distance can
        // be checked.
        npc.dinosaurMove.isMove = false;
        return npc;
    }

    // ---- jobs

    [Fact]
    public void Round_StartsFromTheMenu_MatchesEightNamedPlayers_CountsDownAndPlays()
    {
        StartMenu();
        MainMenuPanel.Instance.OnStartBtnClick();
        // Three seconds give the match panel time to come up before the countdown starts.
        Engine.Run(3);
        Assert.True(Object.FindObjectOfType<MatchPanel>().gameObject.activeSelf);
        List<DinosaurInfoParam> infos = Game.dinosourInfoList;
        Assert.Equal(8, infos.Count);
        // There must be eight players, each with a distinct non-empty nickname and a distinct
        // colour, and each name must appear in the screen dump after textName.
        Assert.Equal(8, infos.Select(i => i.nickName).Where(n => n != "").Distinct().Count());
        Assert.Equal(8, infos.Select(i => i.colorId).Distinct().Count());
        Assert.Equal(8, Game.dinosourList.Count);
        string screen = TestEnv.Type("screen");
        Assert.All(infos, i => Assert.Contains("textName: " + i.nickName, screen));

        // The countdown's three images, one a second, then play.
        RunUntil(() => GameUIPanel.Instance.gameObject.activeSelf && !GameUIPanel.Instance.imgTimes[1].activeSelf, 10);
        Assert.True(GameUIPanel.Instance.imgTimes[0].activeSelf);
        RunUntil(() => GameUIPanel.Instance.imgTimes[2].activeSelf, 3);
        Assert.False(GameUIPanel.Instance.imgTimes[0].activeSelf);
        Assert.NotEqual(GameState.Playing, Game.gameState);
        RunUntil(() => Game.gameState == GameState.Playing, 4);
        Engine.Run(2);
        // Two seconds into play the clock reads 117 to 119, so a round starts with about 120
        // seconds.
        Assert.InRange(Game.leftGamePlayTime, 117, 119);
        Assert.All(Game.dinosourList, d => Assert.True(d.dinosaurMove.isMove));
        // Far dinosaurs get an edge label in their colour.
        Game.dinosourList.Skip(1).ToList().ForEach(d => d.transform.position += Vector3.forward * 100);
        Engine.Step();
        List<string> colours = Game.dinosourList.Select(d => UIMgr.MatchItemBgs[d.infoData.colorId]).ToList();
        Assert.All(GameUIPanel.Instance.dinosaurPosItems.Where(p => p.gameObject.activeSelf), p => Assert.Contains(p.imgLabel.sprite.name, colours));

        // The helicopter stops over a dinosaur to shoot it, and flies on after ten shots.
        Transform helicopter = Object.FindObjectOfType<Helicopter>().transform;
        // Everyone is moved 200 units along x, then NPC 1 is placed 8 units under the helicopter.
        // The position after 1 second is taken as the hover point, and a change 4 seconds later
        // shows the helicopter flew on.
        Game.dinosourList.ForEach(d => d.transform.position += Vector3.right * 200); // all others out of its reach
        Beside(1, 0).transform.position = helicopter.position + Vector3.down * 8;
        Engine.Run(1);
        Vector3 hovering = helicopter.position;
        Engine.Run(4);
        Assert.NotEqual(hovering, helicopter.position);
    }

    [Fact]
    public void Match_Cancelled_GoesBackToTheMenu()
    {
        StartMenu();
        MainMenuPanel.Instance.OnStartBtnClick();
        Engine.Run(3);
        Object.FindObjectOfType<MatchPanel>().OnCloseClick();
        Engine.Run(10);

        Assert.True(MainMenuPanel.Instance.gameObject.activeSelf);
        Assert.Equal(GameState.Stop, Game.gameState);
        Assert.Empty(Game.dinosourList);
        Assert.False(DirectionInput.Instance.enableTouch);
        Assert.Equal(CameraType.MainPanel, CameraFollow.Instance.curCameraType);
    }

    [Fact]
    public void Drag_SteersThePlayer_ItTurnsAndMovesThatWay()
    {
        PlayRound();
        Vector3 start = Player.transform.position;
        // A drag of 100 in x only. After 2 seconds the player must have gone more than 8 units in
        // x, face within about 11 degrees of +x (a dot product above 0.98) and move at a speed of
        // 5 to 7.
        TestEnv.Type("drag 100 0");
        Engine.Run(2);

        Vector3 moved = Player.transform.position - start;
        Assert.True(moved.x > 8, "moved " + moved);
        Assert.True(Vector3.Dot(Player.transform.forward, Vector3.right) > 0.98f);
        Assert.InRange(Player.dinosaurMove.curSpeed, 5, 7);
    }

    [Fact]
    public void Objects_SmallBreakOnContact_BigByAttackHits_GiveScoreAndCoins_AndComeBack()
    {
        PlayRound();
        // A tree 2 units ahead breaks on contact within half a second, for one destroy and 5
        // points. Its coin is collected within 2 seconds, leaving no coin on the ground.
        PlanetObjBase tree = PlaceAhead("Tree", Player);
        Engine.Run(0.5f);
        Assert.False(tree.gameObject.activeSelf);
        Assert.Equal(1, Player.DestroyCount);
        Assert.Equal(5, Player.ScoreCount);
        Engine.Run(2);
        Assert.Equal(1, Player.CoinCount);
        Assert.Empty(DropManager.Instance.coinList);

        // The tower is solid (the physics pushes the dinosaur out of it); standing by it, the dinosaur bites it down.
        PlanetObjBase tower = PlaceAhead("Tower", Player, 1);
        // The player stands still 1 unit from the tower, so hits lower its hp below 15 without
        // breaking it at once. When it breaks, the score rises from 5 to 55 and the coins from 1
        // to 6.
        Player.dinosaurMove.isMove = false;
        Engine.Run(1.5f);
        Assert.True(tower.hitTimes > 0 && tower.curHp < 15);
        Assert.True(tower.gameObject.activeSelf);
        RunUntil(() => !tower.gameObject.activeSelf, 10);
        Assert.Equal(55, Player.ScoreCount);
        Engine.Run(2);
        Assert.Equal(6, Player.CoinCount);
        Player.SubAttackByProp(60); // a hit above the score leaves 0 on the top bar
        Engine.Run(1);
        Assert.Equal("0", TopInfoPanel.Instance.textScore.text);

        // The tree must come back within 20 seconds while the tower is still down at that moment.
        RunUntil(() => tree.gameObject.activeSelf, 20);
        Assert.False(tower.gameObject.activeSelf);
    }

    [Fact]
    public void Score_GrowsTheLevel_SizeSpeedAttackCameraAndWorldFollow()
    {
        PlayRound();
        CurvedWorld_Controller world = Object.FindObjectOfType<CurvedWorld_Controller>();
        DinosaurMove move = Player.dinosaurMove;
        float speed = move.moveSpeed, angle = move.bodyAngleSpeed;
        int attack = move.attack;
        // These values are copied before the growth: speed, turn speed and attack, plus the
        // gameplay camera distance, are compared afterwards.
        Vector3 camera = CameraFollow.Instance.cameraParams[(int)CameraType.GamePlay].distance;

        // 160 points raise the level to 3 within 3.5 seconds. The body scale becomes 1.5 and is
        // applied to the transform, speed and attack go up, turning slows, the camera sits higher,
        // and the curved world bends on X to -0.0018.
        Player.AddScore(160);
        Engine.Run(3.5f);

        Assert.Equal(3, Player.DinasourLevel);
        Assert.Equal(1.5f, move.bodyScale);
        Assert.Equal(1.5f, move.transform.localScale.x, 2);
        Assert.True(move.moveSpeed > speed && move.attack > attack && move.bodyAngleSpeed < angle);
        Assert.True(CameraFollow.Instance.cameraParams[(int)CameraType.GamePlay].distance.y > camera.y);
        Assert.Equal(-0.0018f, world._V_CW_Bend_X, 5);
    }

    [Fact]
    public void Clash_TheBiggerTakesScore_TheLoserIsKnockedBack()
    {
        PlayRound();
        // 60 points against 40 make the player the bigger of the two; the step lets both additions
        // take effect before the scores are read.
        Player.AddScore(60);
        Npc(1).AddScore(40);
        Engine.Step();
        int playerScore = Player.ScoreCount, npcScore = Npc(1).ScoreCount;
        // At 1 unit apart the clash happens within a second: the player gains, and the NPC loses
        // score and is pushed more than 1 unit along +x but less than 15 units overall.
        NpcController npc = Beside(1, 1);
        Vector3 npcPos = npc.transform.position;
        Engine.Run(1);

        Assert.True(Player.ScoreCount > playerScore);
        Assert.True(npc.ScoreCount < npcScore);
        Vector3 away = npc.transform.position - npcPos;
        Assert.True(away.x > 1 && away.magnitude < 15, "knocked " + away);
    }

    [Fact]
    public void PropBox_GivesAProp_TheNpcUsesItsOwn()
    {
        PlayRound();
        Engine.Run(2.5f);
        PropItemBox box = PlanetObjMgr.Instance.propItemList[0];
        // A refresh does not always show the box, so Refresh is called again until it does.
        while (!box.gameObject.activeSelf)
        {
            box.Refresh();
        }
        Player.transform.position = InitialPointMgr.Instance.GetInitialPos(0); // a spawn point: no object near
        // The box is placed 2 units ahead so the player runs into it; picking it up hides the box
        // and sets a prop.
        box.transform.position = Player.transform.position + Player.dinosaurMove.curMoveDirection * 2;
        RunUntil(() => Player.dinosaurProp.curPropType != PropType.None, 3);
        Assert.False(box.gameObject.activeSelf);
        Engine.Run(0.5f); // the roulette rolls, its items 320 apart as they loop
        // The positions are sorted before each neighbouring pair is compared, so the check holds
        // whatever order the looping items are in.
        float[] xs = GameUIPanel.Instance.itemItems.Select(item => item.transform.localPosition.x).OrderBy(x => x).ToArray();
        Assert.All(xs.Skip(1).Zip(xs, (next, x) => next - x), gap => Assert.InRange(gap, 315, 325));
        RunUntil(() => GameUIPanel.Instance.usePropGO.activeSelf, 5);

        NpcController npc = Npc(1);
        // An NPC given a prop uses it on its own, leaving None within 5 seconds.
        npc.dinosaurProp.AddProp();
        Assert.NotEqual(PropType.None, npc.dinosaurProp.curPropType);
        RunUntil(() => npc.dinosaurProp.curPropType == PropType.None, 5);
        // The boxes shown now are counted so that the 30-second wait has to show more of them.
        int shown = PlanetObjMgr.Instance.propItemList.Count(b => b.gameObject.activeSelf);
        Engine.Run(30); // the boxes whose roll failed roll again 30 s on
        Assert.True(PlanetObjMgr.Instance.propItemList.Count(b => b.gameObject.activeSelf) > shown);
    }

    [Theory]
    [InlineData(PropType.Shield)]
    [InlineData(PropType.FlyShoe)]
    [InlineData(PropType.ElectricityNet)]
    [InlineData(PropType.Bomb)]
    [InlineData(PropType.Missile)]
    public void UsingAProp_DoesItsEffect(PropType prop)
    {
        PlayRound();
        // Each case starts with NPC 1 standing still 4 units along +x and holding 200 added
        // points; the click must use up the prop at once.
        NpcController npc = Beside(1, 4);
        npc.AddScore(200);
        Player.dinosaurProp.curPropType = prop;
        GameUIPanel.Instance.UsePropClick();
        Assert.Equal(PropType.None, Player.dinosaurProp.curPropType);
        int npcScore = npc.ScoreCount;

        switch (prop)
        {
            case PropType.Shield:
                // Under the shield the player keeps its 50 points while NPC 1 stands 1 unit away,
                // and the shield is gone after 4 seconds in all.
                Assert.True(Player.dinosaurProp.isShield);
                Player.ScoreCount = 50;
                Beside(1, 1);
                Engine.Run(1);
                Assert.Equal(50, Player.ScoreCount);
                Engine.Run(3);
                Assert.False(Player.dinosaurProp.isShield);
                break;
            case PropType.FlyShoe:
                // FlyShoe gives 1.7 times moveSpeed on open land, and the speed is back to
                // moveSpeed within another 3 seconds.
                Player.transform.position = new Vector3(300, 0, 300); // open land: no object slows it
                Engine.Run(0.5f);
                Assert.Equal(Player.dinosaurMove.moveSpeed * 1.7f, Player.dinosaurMove.curSpeed, 2);
                Engine.Run(3);
                Assert.Equal(Player.dinosaurMove.moveSpeed, Player.dinosaurMove.curSpeed, 2);
                break;
            case PropType.ElectricityNet:
                // ElectricityNet costs the NPC score within 0.5 seconds, and the NPC stays in the
                // same place for the next second.
                Engine.Run(0.5f);
                Vector3 pos = npc.transform.position;
                Assert.True(npc.ScoreCount < npcScore);
                Engine.Run(1);
                Assert.Equal(pos, npc.transform.position);
                break;
            case PropType.Bomb:
                // With the player stopped, the bomb takes score from the NPC and leaves the player
                // with some. A second bomb used after StopGame must not add to the destroy count.
                Player.dinosaurMove.StopMove();
                Engine.Run(2);
                Assert.True(npc.ScoreCount < npcScore);
                Assert.True(Player.ScoreCount > 0);
                int destroyed = Player.DestroyCount;
                Player.dinosaurProp.curPropType = prop;
                GameUIPanel.Instance.UsePropClick();
                Game.StopGame();
                Engine.Run(2);
                Assert.Equal(destroyed, Player.DestroyCount);
                break;
            case PropType.Missile:
                // The check is made on the two nearest NPCs, and either one losing score passes; a
                // tower 10 units behind the player must also take a hit.
                List<DinosaurControllerBase> near = Game.dinosourList.Skip(1)
                    .OrderBy(d => (d.transform.position - Player.transform.position).sqrMagnitude).Take(2).ToList();
                int[] before = near.Select(d => d.ScoreCount).ToArray();
                PlanetObjBase tower = PlaceAhead("Tower", Player, -10);
                Engine.Run(4);
                Assert.True(near[0].ScoreCount < before[0] || near[1].ScoreCount < before[1]);
                Assert.True(tower.hitTimes > 0);
                break;
        }
    }

    [Fact]
    public void Crown_GoesToTheLeader_DoubleCoinAdDoublesCoinsForItsTime()
    {
        PlayRound();
        // 300 points make NPC 3 the leader, and within 2.5 seconds it alone of the two checked
        // wears the crown.
        Npc(3).AddScore(300);
        Engine.Run(2.5f);
        Assert.True(Npc(3).dinosaurMove.crownGO.activeSelf);
        Assert.False(Player.dinosaurMove.crownGO.activeSelf);

        // The double button turns isAdDoubleCoin on, so 3 coins count as 6; after doubleCoinTime
        // seconds, 3 count as 3 again.
        GameUIPanel.Instance.DoubleScoreClick();
        Engine.Run(0.5f);
        Assert.True(Game.isAdDoubleCoin);
        int coins = Player.CoinCount;
        Player.AddCoin(3);
        Assert.Equal(coins + 6, Player.CoinCount);
        Engine.Run(BuildSetting.Instance.doubleCoinTime);
        coins = Player.CoinCount;
        Player.AddCoin(3);
        Assert.Equal(coins + 3, Player.CoinCount);
    }

    [Fact]
    public void Timer_EndsTheRound_GameOverWithResults_BackToAResetMenu()
    {
        PlayRound();
        PlayerData data = PlayerData.Instance;
        int coins = data.Coin;
        PlanetObjBase tree = PlaceAhead("Tree", Player);
        Engine.Run(3);
        Player.AddScore(100);
        // The player adds 100 but NPC 2 is set to 1000, so the round ends as a loss: continueFail
        // becomes 1 and continueWin 0.
        Npc(2).ScoreCount = 1000;
        RunUntil(() => GameUIPanel.Instance.tips[2].activeSelf, 120); // the 45 s warning, the clock's fill at 45/120
        Assert.Equal((45, 0.375f), ((int)Game.leftGamePlayTime, TopInfoPanel.Instance.imgTimeFill.fillAmount));
        RunUntil(() => Game.gameState == GameState.Stop, 120);
        // These are read once the state is Stop, before the end panel opens, so the panel's score
        // text can be matched against them.
        int score = Player.ScoreCount, roundCoins = Player.CoinCount;
        Assert.False(DirectionInput.Instance.enableTouch);

        RunUntil(() => GameOverPanel.Instance.gameObject.activeSelf, 5);
        Assert.Equal(score.ToString(), GameOverPanel.Instance.scoreTxt.text);
        Assert.Equal(1, data.playerData.playerInfo.play);
        Assert.Equal((0, 1), (data.playerData.playerInfo.continueWin, data.playerData.playerInfo.continueFail));
        // The round's coins are added to the saved total; >= allows for other coins paid at the
        // end.
        Assert.True(roundCoins > 0 && data.Coin >= coins + roundCoins);
        // At least one of the shown missions gained progress from the round.
        Assert.Contains(data.GetMissionData().curMissionIdList, id => data.GetMissionItemInfo(id).count > 0);

        // Closing the end panel returns to the menu. dinosourList then holds at most the player,
        // whose score is reset to 0, and the broken tree stands again.
        GameOverPanel.Instance.OnHideBtnClick();
        Engine.Run(2);
        Assert.True(MainMenuPanel.Instance.gameObject.activeSelf);
        Assert.Single(Game.dinosourList.Concat(new[] { Player }).Distinct());
        Assert.Equal(0, Player.ScoreCount);
        Assert.True(tree.gameObject.activeSelf);
    }

    // ---- rules

    [Fact]
    public void AttackHit_TheBiggerWins_OnEqualSizeTheHigherScore_TheWinnerTakesAShare()
    {
        PlayRound();
        NpcController npc = Npc(1);
        // (player's base score for its size, npc's score): player bigger, then equal size with the npc ahead
        foreach (var (playerBase, npcScore) in new[] { (160, 500), (0, 500) })
        {
            // Both are reset before each case so score changes from the previous hit do not carry
            // over.
            Player.Reset();
            npc.Reset();
            // Case one: a base of 160 makes the player bigger, so the NPC loses (int)(500 * 0.15)
            // = 75 and drops to 425. The player gains 75 divided by the NPC's ScoreScale,
            // truncated, then times its own ScoreScale. Case two: a base of 0 means equal size, so
            // the NPC's 500 beats the player's 200 and the player loses 200 * 0.15 = 30.
            Player.AddScore(playerBase);
            npc.ScoreCount = npcScore;
            Player.ScoreCount = 200;
            // Both hit each other, yet the asserts expect only the winner's share to apply.
            Player.AttackHit(npc);
            npc.AttackHit(Player);
            Engine.Step();
            Engine.Step();
            if (playerBase > 0)
            {
                Assert.Equal(200 + (int)((int)(npcScore * 0.15f / npc.ScoreScale) * Player.ScoreScale), Player.ScoreCount);
                Assert.Equal(npcScore - (int)(npcScore * 0.15f), npc.ScoreCount);
            }
            else
            {
                Assert.Equal(200 - 30, Player.ScoreCount);
                Assert.True(npc.ScoreCount > npcScore);
            }
            Engine.Run(2.1f);
        }
    }

    [Fact]
    public void Level_FollowsTheBaseScore_CappedByTheSpeciesMaxLevel()
    {
        PlayRound();
        // Level thresholds: a base of 299 gives level 3 and 300 gives 4. A huge base stops at the
        // max level of species 11, which is below the top of the level table.
        Player.BaseScoreCount = 299;
        Assert.Equal(3, Player.DinasourLevel);
        Player.BaseScoreCount = 300;
        Assert.Equal(4, Player.DinasourLevel);
        Player.BaseScoreCount = 100000;
        Assert.Equal(SelfAnimalData.Instance.GetMaxLevel(11), Player.DinasourLevel);
        Assert.True(Player.DinasourLevel < DinosaurLevelData.Instance.GetMaxLevel());
    }

    [Fact]
    public void CoinMagnet_RadiusIsTheRangeTimesTheUpgrade()
    {
        StartMenu();
        // The coin-range upgrade is set to level 5 before the start, indexed by its id minus 1.
        // The player's radius then becomes coinRange times 1.2, while NPCs keep the plain range.
        PlayerData.Instance.playerData.intensifyData.levelList[CharacterMgr.CoinRangeIntensifyId - 1] = 5;
        MainMenuPanel.Instance.OnStartBtnClick();
        RunUntil(() => Game.gameState == GameState.Playing, 20);
        Assert.Equal(BuildSetting.Instance.coinRange * 1.2f, Player.checkCoinRadius, 3);
        Assert.Equal(BuildSetting.Instance.coinRange, Npc(1).checkCoinRadius);
    }

    [Fact]
    public void MissedCoins_AreThoseLeftOnTheGroundPlusThoseThatExpired()
    {
        PlayRound();
        DropManager drop = DropManager.Instance;
        Assert.Equal(0, drop.GetMissCoinCount());
        // The coins are dropped 200 units behind, out of pick-up reach; after 16 seconds these 3
        // coins have expired and count as missed.
        Vector3 far = Player.transform.position + new Vector3(0, 0, -200);
        drop.DropCoin(far, 3);
        Engine.Run(16);
        Assert.Empty(drop.coinList);
        Assert.Equal(3, drop.GetMissCoinCount());
        // A drop worth 12 that is still on the ground adds 5 to the missed count, not 12, while
        // the coinVal values in the list sum to 12.
        drop.DropCoin(far, 12);
        Assert.Equal(5 + 3, drop.GetMissCoinCount());
        Assert.Equal(12, drop.coinList.Sum(c => c.coinVal));
    }

    [Fact]
    public void PropDraw_OnlyPropsForTheRank_ByWeight()
    {
        PropData props = PropData.Instance;
        // Rank 1 offers ids 1, 2 and 5, and rank 5 offers 1 to 4; the second argument differs
        // between the two calls.
        Assert.Equal(new List<int> { 1, 2, 5 }, props.GetEligiblePropIdList(1, 1));
        Assert.Equal(new List<int> { 1, 2, 3, 4 }, props.GetEligiblePropIdList(5, 2));
        // Seeded so the 2000 draws repeat exactly. Bomb must take 30% to 39% of them and
        // ElectricityNet 22% to 31%, and FlyShoe must never appear among these three ids.
        UnityEngine.Random.InitState(3);
        var draws = Enumerable.Range(0, 2000).Select(_ => props.GetPropByWeight(new List<int> { 1, 2, 5 })).ToList();
        Assert.InRange(draws.Count(p => p == PropType.Bomb), 600, 780);
        Assert.InRange(draws.Count(p => p == PropType.ElectricityNet), 440, 620);
        Assert.DoesNotContain(PropType.FlyShoe, draws);
    }
}
