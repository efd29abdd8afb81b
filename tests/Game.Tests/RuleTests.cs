/*
 * Tests the game's rules by driving the real LevelManager, User, EventDispatcher and
 * InterceptableEnumerator inside a GameRun, which each test opens in a using block so it is
 * disposed when the test ends. Board tests enter a fixed layout from Boards, tap a cell by row and
 * column, wait for the effects, and then read the board as strings or inspect the manager's lists.
 * Other tests set user fields and call InitLevelData directly, reach a private field by
 * reflection, or register listeners and catch blocks and check what they record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on, through the game's own objects in a running player.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Turns blockers into (row, col) pairs taken from the tile each one sits on, so results
    /// compare directly with the cell lists in Boards.
    /// </summary>
    private static List<(int, int)> Cells(IEnumerable<Blocker> blockers)
    {
        return blockers.Select(blocker => (blocker.SelfTiled.Row, blocker.SelfTiled.Col)).ToList();
    }

    [Fact]
    public void FloodFillFollowsTurnsSkipsDiagonalsAndListsEachColumnOnce()
    {
        using (GameRun run = new GameRun())
        {
            run.EnterBoard(Boards.C);
            List<Blocker> blockers = new List<Blocker>();
            List<int> cols = new List<int>();
            // Starting from the tile at row 6, column 6, CheckSameTiled fills blockers with the
            // connected group and cols with the columns it touches; both are sorted before
            // comparing, so only their contents matter, not the visit order.
            LevelManager.Instance.CheckSameTiled(LevelManager.Instance.Map.GetTiled(6, 6), blockers, cols);
            Assert.Equal(Boards.CGroup, Cells(blockers).OrderBy(cell => cell));
            // Listing each column once means six entries here even though the group has several
            // cells in some of these columns.
            Assert.Equal(new[] { 4, 5, 6, 7, 8, 9 }, cols.OrderBy(col => col));
        }
    }

    [Fact]
    public void ClearedBlocksAreDestroyedColumnByColumnEachFromTheBottomUp()
    {
        using (GameRun run = new GameRun())
        {
            run.EnterBoard(Boards.C);
            // Each blocker's cell is recorded before the tap so that DestroyList, which holds
            // blockers, can be turned back into cells afterwards.
            Dictionary<Blocker, (int, int)> cells = LevelManager.Instance.Map.TiledArray.ToDictionary(tiled => tiled.Blocker, tiled => (tiled.Row, tiled.Col));
            run.Tap(6, 6);
            List<(int, int)> order = LevelManager.Instance.DestroyList.Select(blocker => cells[blocker]).ToList();
            // The expected order sorts by column ascending, then by row descending; cells (5,4),
            // (6,4) and (6,5) would be expected as (6,4), (5,4), (6,5).
            Assert.Equal(Boards.CGroup.OrderBy(cell => cell.Item2).ThenByDescending(cell => cell.Item1), order);
        }
    }

    [Fact]
    public void TwoSeparateRunsOfEmptyColumnsBothClose()
    {
        using (GameRun run = new GameRun())
        {
            run.EnterBoard(Boards.D);
            run.Tap(9, 2);
            run.Wait(5);
            string[] board = run.Board();
            // Tapping (9,2) is expected to empty columns 2 and 5, so only these eight columns
            // remain, shifted left to close both gaps.
            int[] kept = { 0, 1, 3, 4, 6, 7, 8, 9 };
            for (int row = 0; row < 10; row++)
            {
                string expected = "";
                foreach (int col in kept)
                {
                    // Columns 3 and 4 are expected to drop by one row: row 0 becomes '.', and row
                    // 5 shows what Boards.D held at row 4; the other kept columns stay as they
                    // were.
                    bool fell = col == 3 || col == 4;
                    expected += fell ? (row == 0 ? '.' : Boards.D[row - 1][col]) : Boards.D[row][col];
                }
                // The two trailing dots are the rightmost columns left empty after the closing,
                // keeping each row ten characters long.
                Assert.Equal(expected + "..", board[row]);
            }
        }
    }

    [Fact]
    public void TargetGrowsByItsFormulaOnBothSidesOfLevel25()
    {
        using (GameRun run = new GameRun())
        {
            run.EnterGame();
            // Pairs of MaxLevel and expected CurLevelTargetCore; 35000 and 37000 sit on either
            // side of level 25.
            int[][] cases = { new[] { 1, 800 }, new[] { 10, 10250 }, new[] { 25, 35000 }, new[] { 26, 37000 }, new[] { 30, 45200 } };
            foreach (int[] item in cases)
            {
                User.Instance.MaxLevel = item[0];
                // InitLevelData runs again after each change so the target is recomputed from the
                // new MaxLevel.
                LevelManager.Instance.InitLevelData();
                Assert.Equal(item[1], LevelManager.Instance.CurLevelTargetCore);
            }
        }
    }

    [Fact]
    public void TheGuideTakesMapZeroThenEachLevelTheNextMapWrappingRound()
    {
        using (GameRun run = new GameRun())
        {
            run.EnterGame(true);
            // m_LevelDataIdx is private, so it is read and written through reflection.
            FieldInfo index = typeof(LevelManager).GetField("m_LevelDataIdx", BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.Equal(0, index.GetValue(LevelManager.Instance));
            User.Instance.GuideType = ENGuideType.enNone;
            LevelManager.Instance.InitLevelData();
            Assert.Equal(1, index.GetValue(LevelManager.Instance));
            // From 19 the next level is expected to take map 0, so the index wraps after the
            // twentieth map.
            index.SetValue(LevelManager.Instance, 19);
            LevelManager.Instance.InitLevelData();
            Assert.Equal(0, index.GetValue(LevelManager.Instance));
        }
    }

    [Fact]
    public void CheckEndFindsTheFirstPairAndNoneAmongEmptyTiles()
    {
        using (GameRun run = new GameRun())
        {
            run.EnterBoard(Boards.F);
            // CheckEnd is expected to answer 57 while a pair exists and -1 when none is left.
            Assert.Equal(57, LevelManager.Instance.Map.CheckEnd());
            run.Tap(5, 7);
            run.Wait(0.5f);
            // Once the tapped group is gone, row 0 column 7 is empty, and CheckEnd must not count
            // empty tiles as a pair.
            Assert.Equal('.', run.Board()[0][7]);
            Assert.Equal(-1, LevelManager.Instance.Map.CheckEnd());
        }
    }

    [Fact]
    public void ANewerHintIsNotCutShortByTheWaitOfAnOlderOne()
    {
        using (GameRun run = new GameRun())
        {
            run.EnterGame();
            // Fabulous arrives one second after Great; 0.5 seconds later Great must be gone and
            // Fabulous still shown, so the older hint's pending wait may not remove the newer one,
            // yet Fabulous is gone 1.5 seconds after it appears.
            EventDispatcher.Notify(GlobalEventsName.Events_ShowHint, ENDestroyHints.enGreat);
            run.Wait(1);
            EventDispatcher.Notify(GlobalEventsName.Events_ShowHint, ENDestroyHints.enFabulous);
            run.Wait(0.5f);
            Assert.Null(run.Ui("Great"));
            Assert.NotNull(run.Ui("Fabulous"));
            run.Wait(1);
            Assert.Null(run.Ui("Fabulous"));
        }
    }

    public class Listener
    {
        public int Calls;

        public void Count()
        {
            Calls++;
        }

        public void Throw()
        {
            throw new InvalidOperationException("listener failed");
        }

        public void Leave()
        {
            Calls++;
            // Removing itself while Notify is running means leaving is counted on the first Notify
            // only.
            EventDispatcher.RemoveListener("Test_Event", this, "Leave");
        }
    }

    [Fact]
    public void EventDispatcherRefusesARepeatedAddAndGoesOnPastAListenerThatThrowsIsMissingOrLeaves()
    {
        using (GameRun run = new GameRun())
        {
            Listener first = new Listener();
            Listener failing = new Listener();
            Listener leaving = new Listener();
            Listener last = new Listener();
            EventDispatcher.AddListener("Test_Event", first, "Count");
            // The repeated add is refused and logged, so first counts once per Notify, reaching 2
            // after two notifies.
            EventDispatcher.AddListener("Test_Event", first, "Count");
            EventDispatcher.AddListener("Test_Event", failing, "Throw");
            // Listener has no method named Missing; dispatch must still reach leaving and last
            // after this entry and the throwing one.
            EventDispatcher.AddListener("Test_Event", failing, "Missing");
            EventDispatcher.AddListener("Test_Event", leaving, "Leave");
            EventDispatcher.AddListener("Test_Event", last, "Count");
            EventDispatcher.Notify("Test_Event");
            EventDispatcher.Notify("Test_Event");
            Assert.Equal(2, first.Calls);
            Assert.Equal(1, leaving.Calls);
            Assert.Equal(2, last.Calls);
            Assert.Contains("repeat add same function:Count", run.Log);
            Assert.Contains("listener failed", run.Log);
        }
    }

    [Fact]
    public void UserSavesItsDefaultsAtOnceAndItsValuesOnlyWhenAsked()
    {
        using (GameRun run = new GameRun())
        {
            // The defaults are on disk as soon as the run starts; setting properties leaves the
            // file unchanged until SavePlayerPrefs writes both values.
            Assert.Equal("MaxLevel=1\nAllCore=0\n", File.ReadAllText(run.Prefs));
            User.Instance.MaxLevel = 5;
            User.Instance.AllCore = 70;
            Assert.Equal("MaxLevel=1\nAllCore=0\n", File.ReadAllText(run.Prefs));
            User.Instance.SavePlayerPrefs();
            Assert.Equal("MaxLevel=5\nAllCore=70\n", File.ReadAllText(run.Prefs));
        }
    }

    [Fact]
    public void InterceptableEnumeratorHandsAnExceptionToEachCatchBlockInOrderAndEnds()
    {
        // No GameRun is needed, as the enumerator is stepped by hand; Failing yields 1, then
        // throws on the next step.
        InterceptableEnumerator routine = new InterceptableEnumerator(Failing());
        List<string> caught = new List<string>();
        routine.RegisterCatchBlock(e => caught.Add("first " + e.Message));
        routine.RegisterCatchBlock(e => caught.Add("second " + e.Message));
        Assert.True(routine.MoveNext());
        Assert.Equal(1, routine.Current);
        // The second step throws; both catch blocks get the exception in the order they were
        // registered, and MoveNext reports false instead of rethrowing.
        Assert.False(routine.MoveNext());
        Assert.Equal(new[] { "first broken", "second broken" }, caught);
    }

    private static IEnumerator Failing()
    {
        yield return 1;
        throw new IOException("broken");
    }
}
