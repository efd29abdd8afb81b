/*
 * Drives the whole player through GameRun. Each test starts a fresh run, feeds it host messages
 * with Send, taps cells or clicks buttons, and advances time with Wait. It then reads the text
 * screen through Board, Marks and Ui, or the captured Output, Log or prefs file. Boards puts a
 * known layout into the guide's level so that a tap hits a known group. A mark taken from
 * Output.Length lets a test look only at what was printed after a given step.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

/// <summary>
/// One test for each job of JOBS.md, run through the player as a user would.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Reads the number after fill= in a UI line; InvariantCulture keeps '.' as the decimal point
    /// on any locale, and a line without fill= makes Parse throw on the empty match.
    /// </summary>
    private static float Fill(string line)
    {
        return float.Parse(Regex.Match(line, "fill=([0-9.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Counts literal occurrences; Regex.Escape keeps parentheses, as in onClickDisappear(3), from
    /// being read as a regex group.
    /// </summary>
    private static int Count(string text, string part)
    {
        return Regex.Matches(text, Regex.Escape(part)).Count;
    }

    /// <summary>
    /// A cell of the board with no neighbour of its colour.
    /// </summary>
    private static (int, int) Lone(string[] board)
    {
        // Scans rows top down and columns left to right and returns the first match; a board edge
        // counts as an unlike neighbour, so 0,0 qualifies as soon as its right and lower cells
        // differ from it.
        for (int row = 0; row < 10; row++)
        {
            for (int col = 0; col < 10; col++)
            {
                char cell = board[row][col];
                if ((row == 0 || board[row - 1][col] != cell) && (row == 9 || board[row + 1][col] != cell)
                    && (col == 0 || board[row][col - 1] != cell) && (col == 9 || board[row][col + 1] != cell))
                {
                    return (row, col);
                }
            }
        }
        // Reached only when every cell has a like neighbour, so the caller's board must hold at
        // least one lone block.
        throw new InvalidOperationException("no lone block");
    }

    [Fact]
    public void Job01_StartUpCallsTheHostAndLoadsUnlessTheTokenFails()
    {
        using (GameRun run = new GameRun())
        {
            // One second in, loading has started but not finished: the progress fill lies between
            // half and just under full.
            run.Wait(1);
            Assert.Contains("android: onUnityInitFinished()\nandroid: getAdData() -> ad-data\nandroid: onStartLoading()\n", run.Output);
            Assert.InRange(Fill(run.Ui("Progress")), 0.5f, 0.979f);
        }
        // Second run: the token step fails here, so onStartLoading is never called and the failure
        // shows in the log.
        using (GameRun run = new GameRun(null, "--ad-data", ""))
        {
            run.Wait(2);
            Assert.DoesNotContain("onStartLoading", run.Output);
            Assert.Contains("GetToken Fail", run.Log);
        }
    }

    [Fact]
    public void Job02_StatusEntersTheGameWithTheBoardAndTheHud()
    {
        // The prefs and Status both give level 3; the HUD shows it beside target 2550, score 0,
        // and the coins and user name from Status.
        using (GameRun run = new GameRun("MaxLevel=3\n"))
        {
            run.EnterGame();
            // The three host calls come in this order with nothing between them; onStartGame gets
            // False here, and True after a restart in Job20.
            Assert.Contains("android: onLoadingFinished()\nandroid: setCoinIconPosition(790, 63)\nandroid: onStartGame(False)\n", run.Output);
            // Every cell holds a colour digit from 1 to 5: no empty tile and no prop.
            Assert.All(run.Board(), row => Assert.Matches("^[1-5]{10}$", row));
            Assert.Contains("\"3\"", run.Ui("CurLevel_Text"));
            Assert.Contains("\"2550\"", run.Ui("CurLevelTargetScore_txt"));
            Assert.Contains("\"0\"", run.Ui("TotalScore_txt"));
            Assert.Contains("\"120\"", run.Ui("Coin_Text"));
            Assert.Contains("\"Ann\"", run.Ui("UserNameTxt"));
            Assert.Contains("\"3\"", run.Ui("AllLevel_txt"));
        }
    }

    [Fact]
    public void Job03_StatusFailureStopsLoadingUntilItIsShownAgain()
    {
        using (GameRun run = new GameRun())
        {
            run.Wait(0.5f);
            // A status failure during loading hides the loading screen and its progress bar.
            run.Send("OnGetGameStatusFailureEvent");
            Assert.Null(run.Ui("Loading"));
            Assert.Null(run.Ui("ProgressRoot"));
            // A success that arrives while loading is hidden does not finish loading, even after
            // three seconds.
            run.Send("OnGetGameStatusSuccessEvent", GameRun.Status);
            run.Wait(3);
            Assert.DoesNotContain("onLoadingFinished", run.Output);

            // From here on, only output after the mark is checked, because the first loading
            // already printed its own onStartLoading.
            int mark = run.Output.Length;
            run.Send("OnShowLoadingEvent");
            Assert.Contains("android: onStartLoading()", run.Since(mark));
            // The game starts without a second success message, on the status that was given
            // earlier.
            run.Wait(3);
            Assert.Contains("android: onStartGame(False)", run.Since(mark));

            // Once the game is playing, a failure leaves the board and the HUD as they were.
            string[] board = run.Board();
            run.Send("OnGetGameStatusFailureEvent");
            run.Wait(1);
            Assert.Equal(board, run.Board());
            Assert.NotNull(run.Ui("TopGroup_rect"));
        }
    }

    [Fact]
    public void Job04_HeadImageShowsTheServedImageAndStaysEmptyWithoutAServer()
    {
        // Binding to port 0 lets the OS pick a free port; the probe is stopped at once so that the
        // HttpListener can take it.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        // 29 bytes, which passes DownloadHandlerTexture's 24-byte minimum and signature check;
        // HeadImg is checked for the size it reads from them.
        byte[] png = { 0x89, 0x50, 0x4E, 0x47, 13, 10, 26, 10, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 64, 0, 0, 0, 48, 8, 2, 0, 0, 0 };
        using (HttpListener server = new HttpListener())
        {
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            // Serves exactly one request: a single GetContext, answered with the bytes, after
            // which the task ends.
            Task.Run(() =>
            {
                HttpListenerContext context = server.GetContext();
                context.Response.OutputStream.Write(png, 0, png.Length);
                context.Response.Close();
            });
            using (GameRun run = new GameRun())
            {
                // The only empty string value in Status is head_image_url, so this Replace points
                // it at the listener.
                run.Send("OnGetGameStatusSuccessEvent", GameRun.Status.Replace("\"\"", "\"http://127.0.0.1:" + port + "/head.png\""));
                run.Wait(3);
                Assert.Contains("texture=64x48", run.Ui("HeadImg"));
            }
        }
        // The listener is disposed by now, so nothing answers at the same URL: the GET throws with
        // no status code, UnityWebRequest sets isNetworkError without passing any bytes on, and no
        // texture is set.
        using (GameRun run = new GameRun())
        {
            run.Send("OnGetGameStatusSuccessEvent", GameRun.Status.Replace("\"\"", "\"http://127.0.0.1:" + port + "/head.png\""));
            run.Wait(3);
            Assert.DoesNotContain("texture", run.Ui("HeadImg"));
        }
    }

    [Fact]
    public void Job05_TapClearsAGroupAndScoresButNotALoneBlockOrAnEmptyTile()
    {
        using (GameRun run = new GameRun())
        {
            run.EnterBoard(Boards.A);
            int mark = run.Output.Length;
            // Tapping 9,4 hits the three-block group, and each block cleared plays one destroy
            // sound.
            run.Tap(9, 4);
            run.Wait(1);
            Assert.Equal(3, Count(run.Since(mark), "sound: destroy 1"));
            Assert.Contains("android: onClickDisappear(3)", run.Since(mark));
            Assert.Contains("\"45\"", run.Ui("TotalScore_txt"));
            // Progress is the score over 800, compared to two decimal places: 45/800 is about
            // 0.056.
            Assert.Equal(45f / 800, Fill(run.Ui("Progress")), 2);

            mark = run.Output.Length;
            // 0,0 is a lone block, and 0,4 is now empty because the group has fallen out of column
            // 4; neither tap clears or scores.
            run.Tap(0, 0);
            run.Tap(0, 4);
            run.Wait(1);
            Assert.DoesNotContain("onClickDisappear", run.Since(mark));
            Assert.Contains("\"45\"", run.Ui("TotalScore_txt"));
        }
    }

    [Fact]
    public void Job06_BlocksFallIntoTheGapAndEmptyColumnsClose()
    {
        using (GameRun run = new GameRun())
        {
            run.EnterBoard(Boards.A);
            run.Tap(9, 4);
            run.Wait(1);
            string[] board = run.Board();
            // Column 4 lost three blocks: rows 0 to 2 are empty, and rows 3 to 9 hold what were
            // rows 0 to 6.
            for (int row = 0; row < 10; row++)
            {
                Assert.Equal(row < 3 ? '.' : Boards.A[row - 3][4], board[row][4]);
            }

            // Clearing the full column 7 empties it, and columns 8 and 9 move one place left,
            // leaving the last column empty. Each row's tail from column 7 therefore equals its
            // old tail from column 8 plus '.'.
            run.Tap(9, 7);
            run.Wait(2);
            string[] shifted = run.Board();
            for (int row = 0; row < 10; row++)
            {
                Assert.Equal(board[row].Substring(8) + ".", shifted[row].Substring(7));
            }
        }
    }

    [Fact]
    public void Job07_FiveToEightClearedShowAHintWithItsSoundThatHidesAfterItsTime()
    {
        using (GameRun run = new GameRun())
        {
            run.EnterBoard(Boards.B);
            // For each column, the hint's UI name and its sound; columns 0 to 3 clear 5, 6, 7 and
            // 8 blocks.
            string[][] cases = { new[] { "Great", "cool" }, new[] { "Fabulous", "awesome" }, new[] { "Awesome", "amazing" }, new[] { "Incredible", "amazing" } };
            for (int col = 0; col < cases.Length; col++)
            {
                int mark = run.Output.Length;
                // Each tap hits the foot of the next column. The columns to its left keep their
                // upper 5s, so no column closes and the column indexes stay put.
                run.Tap(9, col);
                // The hint is checked shown 0.7 s after the tap and gone 1.95 s after it.
                run.Wait(0.7f);
                Assert.NotNull(run.Ui(cases[col][0]));
                Assert.Contains("sound: " + cases[col][1] + " 1", run.Since(mark));
                run.Wait(1.25f);
                Assert.Null(run.Ui(cases[col][0]));
            }
        }
    }

    [Fact]
    public void Job08_ReachingTheTargetShowsTargetSuccess()
    {
        using (GameRun run = new GameRun())
        {
            // On the guide's level, tapping 2,0 closes the guide and clears a group large enough
            // to reach the target, so the progress bar fills.
            run.EnterGame(true);
            run.Tap(2, 0);
            run.Wait(2);
            Assert.NotNull(run.Ui("TargetSuccess"));
            Assert.Contains("fill=1.00", run.Ui("Progress"));
        }
    }

    [Fact]
    public void Job09_NoPairLeftEndsTheLevelClearsTheRestAndSavesTheNextLevel()
    {
        using (GameRun run = new GameRun())
        {
            run.EnterBoard(Boards.F);
            // Clearing the only pair leaves no move, and that ends the level at once.
            run.Tap(5, 7);
            run.Wait(1);
            Assert.NotNull(run.Ui("GameSuccess"));
            Assert.Contains("android: onGameClickDisappearFinished()", run.Output);
            run.Wait(1);
            string[] board = run.Board();
            string[] marks = run.Marks();
            // One second later, all 98 remaining blocks are marked as animating but are still on
            // the board.
            Assert.Equal(98, string.Concat(marks).Count(mark => mark == '*'));
            Assert.Equal(98, string.Concat(board).Count(char.IsDigit));

            // By 9.5 s after the tap the blocks are gone, the host has been sent upgradeLevel(1,
            // 20), and the prefs file holds the next level.
            run.Wait(7.5f);
            Assert.All(run.Board(), row => Assert.Equal("..........", row));
            Assert.Contains("android: upgradeLevel(1, 20)", run.Output);
            Assert.Contains("MaxLevel=2", File.ReadAllText(run.Prefs));
        }
    }

    [Fact]
    public void Job10_NextLevelFliesCoinsThenBuildsTheNextTable()
    {
        using (GameRun run = new GameRun())
        {
            run.EnterGame(true);
            run.Tap(0, 0);
            // The new highest level shows at once, before the coin flight.
            run.Send("OnLoadNextLevelEvent", "{\"highest_level\":4}");
            Assert.Contains("\"4\"", run.Ui("AllLevel_txt"));
            run.Wait(0.6f);
            Assert.Contains("C", string.Concat(run.Board(0)) + string.Concat(run.Board(8)));
            run.Wait(3);
            // A second onStartGame shows that the next table has been built.
            Assert.Equal(2, Count(run.Output, "android: onStartGame(False)"));
            LevelDataTable table = new LevelDataTable();
            table.Load(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources/table/LevelData_2.bytes")));
            string[] board = run.Board();
            // A cell whose table id is nonzero must show that id as its digit, and id 0 cells are
            // not checked. The table is asked with row i/10 + 1 and column i%10.
            for (int i = 0; i < 100; i++)
            {
                int id = table.LookUpBlockerID(i / 10 + 1, i % 10);
                Assert.True(id == 0 || board[i / 10][i % 10] == (char)('0' + id), "cell " + i);
            }
        }
    }

    [Fact]
    public void Job11_AfterThreeIdleSecondsAGroupIsMarkedUnlessATapCame()
    {
        using (GameRun run = new GameRun())
        {
            run.EnterGame();
            // After 3.5 idle seconds, the marked cells number at least two and all share one
            // colour: a single hinted group.
            run.Wait(3.5f);
            string[] board = run.Board();
            string[] marks = run.Marks();
            string marked = string.Concat(Enumerable.Range(0, 100).Where(i => marks[i / 10][i % 10] == '*').Select(i => board[i / 10][i % 10]));
            Assert.True(marked.Length >= 2 && marked.Distinct().Count() == 1, marked);
        }
        using (GameRun run = new GameRun())
        {
            run.EnterGame();
            run.Wait(1);
            (int row, int col) = Lone(run.Board());
            run.Tap(row, col);
            run.Wait(4);
            Assert.DoesNotContain("*", string.Concat(run.Marks()));
        }
    }

    [Fact]
    public void Job12_LevelGuidePointsAtAGroupOfTheFirstTableUntilTheFirstTap()
    {
        using (GameRun run = new GameRun())
        {
            run.EnterGame(true);
            // The guide's level shows the first table's fixed layout rather than a random board.
            Assert.Equal("1234512345", run.Board()[0]);
            Assert.Equal("3355221133", run.Board()[1]);
            // The Guide line ends with the position it points at, here 0,7.
            Assert.EndsWith("@0,7", run.Ui("Guide"));
            Assert.NotNull(run.Ui("GuideText"));
            Assert.Contains("android: onNewUserGuideShow()", run.Output);

            run.Tap(2, 0);
            run.Wait(2);
            // The guide hides before the clear of 18, with any number of lines in between.
            Assert.Matches("onNewUserGuideHide\\(\\)\n(.*\n)*android: onClickDisappear\\(18\\)", run.Output);
            Assert.Null(run.Ui("Guide"));
        }
    }

    [Fact]
    public void Job13_RedPacketGuideTakesOnlyATapOnThePacket()
    {
        using (GameRun run = new GameRun())
        {
            run.EnterBoard(Boards.A);
            // A tap on a lone block closes the level guide, so that the packet guide later starts
            // on its own.
            run.Tap(0, 0);
            run.Send("OnShowCashRedPacketPropEvent", "{\"is_need_guide\":true}");
            string board = string.Concat(run.Board());
            // There is exactly one 'R' cell: its first and last index agree.
            int packet = board.IndexOf('R');
            Assert.True(packet >= 0 && board.LastIndexOf('R') == packet);
            Assert.NotNull(run.Ui("Guide"));
            Assert.Null(run.Ui("GuideText"));
            Assert.NotNull(run.Ui("BlackImg"));

            int mark = run.Output.Length;
            // This tap would clear a group somewhere else: the full column 7, or the group in
            // column 4 if the packet sits in column 7. Under the packet guide it clears nothing.
            run.Tap(9, packet % 10 == 7 ? 4 : 7);
            run.Wait(2);
            Assert.DoesNotContain("onClickDisappear", run.Since(mark));
            // Only a tap on the packet itself is taken: the packet disappears, the host is told,
            // and the guide and its overlay close.
            run.Tap(packet / 10, packet % 10);
            run.Wait(1);
            Assert.DoesNotContain("R", string.Concat(run.Board()));
            Assert.Contains("android: onClickCashRedPacket()", run.Since(mark));
            Assert.Null(run.Ui("Guide"));
            Assert.Null(run.Ui("BlackImg"));

            // A guide shown while the last one's overlay still fades out keeps its overlay.
            run.Send("OnShowCashRedPacketPropEvent", "{\"is_need_guide\":true}");
            packet = string.Concat(run.Board()).IndexOf('R');
            run.Tap(packet / 10, packet % 10);
            run.Wait(0.2f);
            run.Send("OnShowCashRedPacketPropEvent", "{\"is_need_guide\":true}");
            run.Wait(1);
            Assert.NotNull(run.Ui("BlackImg"));
        }
        using (GameRun run = new GameRun())
        {
            run.EnterGame();
            // Without the guide, a second packet event still leaves exactly one packet on the
            // board and shows no guide.
            run.Send("OnShowCashRedPacketPropEvent", "{\"is_need_guide\":false}");
            run.Send("OnShowCashRedPacketPropEvent", "{\"is_need_guide\":false}");
            Assert.Equal(1, string.Concat(run.Board()).Count(cell => cell == 'R'));
            Assert.Null(run.Ui("Guide"));
        }
    }

    [Fact]
    public void Job14_CashRedPacketShowsItsTotalAndHidesWhenDisabled()
    {
        using (GameRun run = new GameRun())
        {
            run.EnterGame();
            run.Send("OnShowCashRedPacketEnterEvent", "{\"enabled\":true,\"total\":3.5}");
            Assert.NotNull(run.Ui("RedPacketRoot"));
            // The total is shown with two decimals.
            Assert.Contains("\"3.50\"", run.Ui("RedPacket_Text"));
            run.Send("OnShowCashRedPacketEnterEvent", "{\"enabled\":false,\"total\":3.5}");
            Assert.Null(run.Ui("RedPacketRoot"));
        }
    }

    [Fact]
    public void Job15_CoinValueRefreshes()
    {
        using (GameRun run = new GameRun())
        {
            run.EnterGame();
            run.Send("OnRefreshCoinValueEvent", "{\"coin_value\":999}");
            Assert.Contains("\"999\"", run.Ui("Coin_Text"));
        }
    }

    [Fact]
    public void Job16_NewUserWelfareShowsItsTipsAndItsGuideTakesTheNextTap()
    {
        // This welfare message is reused below, with is_need_guide switched on for the guide
        // cases.
        string welfare = "{\"new_user_welfare_target\":12.9,\"could_take_tasks_count\":2,\"is_need_guide\":false,\"tip_msg\":\"Clear 5\",\"is_start_take_task\":true}";
        using (GameRun run = new GameRun())
        {
            run.EnterBoard(Boards.A);
            run.Tap(0, 0);
            run.Send("OnShowOrRefreshNewUserWelfareEvent", welfare);
            // 12.9 shows as 12, with the fraction dropped.
            Assert.Contains("\"12\"", run.Ui("NewuserWelfareNum_txt"));
            Assert.Contains("\"Clear 5\"", run.Ui("NewuserWelfareTargetTips_txt"));
            Assert.NotNull(run.Ui("NewuerWelfareCanReceiveRoot_obj"));
            // The message is resent 0.1 s into a clear, and the task root is shown a second later.
            run.Tap(9, 4);
            run.Wait(0.1f);
            run.Send("OnShowOrRefreshNewUserWelfareEvent", welfare);
            run.Wait(1);
            Assert.NotNull(run.Ui("NewuerWelfareTaskRoot_obj"));

            // With the guide on, its root and a background show, and the next tap goes to the
            // guide: nothing clears and both close.
            run.Send("OnShowOrRefreshNewUserWelfareEvent", welfare.Replace("\"is_need_guide\":false", "\"is_need_guide\":true"));
            Assert.NotNull(run.Ui("NewuserWelfareGuideRoot_obj"));
            Assert.NotNull(run.Ui("NewuserWelfareBG_obj"));
            int mark = run.Output.Length;
            run.Tap(9, 4);
            run.Wait(1);
            Assert.DoesNotContain("onClickDisappear", run.Since(mark));
            Assert.Null(run.Ui("NewuserWelfareGuideRoot_obj"));
            Assert.Null(run.Ui("NewuserWelfareBG_obj"));

            // The guide is shown, taken by a tap, then shown again 0.1 s later; a second after
            // that, root and background are still up, as with the packet guide's overlay.
            run.Send("OnShowOrRefreshNewUserWelfareEvent", welfare.Replace("\"is_need_guide\":false", "\"is_need_guide\":true"));
            run.Tap(9, 4);
            run.Wait(0.1f);
            run.Send("OnShowOrRefreshNewUserWelfareEvent", welfare.Replace("\"is_need_guide\":false", "\"is_need_guide\":true"));
            run.Wait(1);
            Assert.NotNull(run.Ui("NewuserWelfareGuideRoot_obj"));
            Assert.NotNull(run.Ui("NewuserWelfareBG_obj"));

            // Remove hides the whole welfare root and its background, even while a guide is
            // showing.
            run.Send("OnShowOrRefreshNewUserWelfareEvent", welfare.Replace("\"is_need_guide\":false", "\"is_need_guide\":true"));
            run.Send("OnRemoveNewUserWelfareEvent");
            Assert.Null(run.Ui("NewuserWelfareRoot"));
            Assert.Null(run.Ui("NewuserWelfareBG_obj"));
        }
    }

    [Fact]
    public void Job17_TreasureBoxFliesInAndAClickTellsTheHost()
    {
        using (GameRun run = new GameRun())
        {
            run.EnterGame();
            run.Send("OnShowFloatTreasureBoxEvent");
            Assert.NotNull(run.Ui("TreasureBox"));
            Assert.Contains("clip=Anim_boxfly", run.Ui("TreasureBoxAni"));
            // A click by name through EventSystem, not a board tap; the box hides and the host is
            // told.
            run.Run("click TreasureBox");
            Assert.Null(run.Ui("TreasureBox"));
            Assert.Contains("android: onClickFloatTreasureBox()", run.Output);
        }
    }

    [Fact]
    public void Job18_CollectAnimationFliesCoinsOrRedPacketsToTheirIcon()
    {
        using (GameRun run = new GameRun())
        {
            run.EnterGame();
            // Type 1 flies coins. After 1.1 s the coin icon's line ends with @7,0, and
            // Assert.Contains with a char and a string passes when the screen character there is
            // 'C' or '+'.
            run.Send("OnShowCollectAnimEvent", "{\"type\":1}");
            run.Wait(1.1f);
            Assert.EndsWith("@7,0", run.Ui("CoinIconRect"));
            Assert.Contains(run.Board(0)[0][7], "C+");
            // Two seconds let the coins finish before type 2 sends red packets toward column 9.
            run.Wait(2);
            run.Send("OnShowCollectAnimEvent", "{\"type\":2}");
            run.Wait(1.1f);
            Assert.Contains(run.Board(0)[0][9], "R+");
        }
    }

    [Fact]
    public void Job19_HudButtonsCallTheHost()
    {
        using (GameRun run = new GameRun())
        {
            run.EnterGame();
            // The packet entry and welfare messages make those HUD parts active, which
            // EventSystem.Click needs before it can press their buttons.
            run.Send("OnShowCashRedPacketEnterEvent", "{\"enabled\":true,\"total\":3.5}");
            run.Send("OnShowOrRefreshNewUserWelfareEvent", "{\"new_user_welfare_target\":1,\"could_take_tasks_count\":0,\"is_need_guide\":false,\"tip_msg\":\"\",\"is_start_take_task\":false}");
            foreach (string button in new[] { "Head", "RedPacket", "NewuserWelfare", "Task", "Coin" })
            {
                run.Run("click " + button);
            }
            // One host call per button, in click order, each on its own line.
            Assert.Contains("android: goToProfilePage()\nandroid: goToCashRedPacketPage()\nandroid: goToNewUserWelfarePage()\nandroid: goToTaskPage()\nandroid: onClickCoinValue()\n", run.Output);
        }
    }

    [Fact]
    public void Job20_ASavedScoreOffersToContinueOrRestart()
    {
        // A saved score of 500 makes the game open with a continue-or-restart alert, whose text
        // carries that 500.
        using (GameRun run = new GameRun("MaxLevel=3\nAllCore=500\n"))
        {
            run.EnterBoard(Boards.A);
            Assert.Contains("\"上次游戏获得500分，是否继续？\"", run.Ui("DescribeTxt"));
            Assert.Contains("android: onRestartAlertShow()", run.Output);
            // While the alert is up, a tap on the group clears nothing.
            run.Tap(9, 4);
            run.Wait(1);
            Assert.DoesNotContain("onClickDisappear", run.Output);
            run.Run("click ContinueBtn");
            Assert.Null(run.Ui("DescribeTxt"));
            Assert.Contains("android: onClickContinueGame()", run.Output);
        }
        using (GameRun run = new GameRun("MaxLevel=3\nAllCore=500\n"))
        {
            run.EnterGame();
            // Restart resets both saved values and tells the host, and the new game starts with
            // True.
            run.Run("click RestartBtn");
            Assert.Equal("MaxLevel=1\nAllCore=0\n", File.ReadAllText(run.Prefs));
            Assert.Contains("android: onClickRestartGame()", run.Output);
            run.Wait(3);
            Assert.Contains("android: onStartGame(True)", run.Output);
            Assert.All(run.Board(), row => Assert.Matches("^[1-5]{10}$", row));
        }
    }

    [Fact]
    public void Job21_LevelAndScoreStayFromOneRunToTheNext()
    {
        string prefs;
        using (GameRun run = new GameRun())
        {
            // Clearing the pair ends level 1 with 20 points, and ten seconds covers the end of the
            // level; the prefs written here are read back into a new run.
            run.EnterBoard(Boards.F);
            run.Tap(5, 7);
            run.Wait(10);
            prefs = File.ReadAllText(run.Prefs);
        }
        using (GameRun run = new GameRun(prefs))
        {
            run.EnterGame();
            // The second run starts on level 2 and offers to continue from 20 points.
            Assert.Contains("\"2\"", run.Ui("CurLevel_Text"));
            Assert.Contains("上次游戏获得20分", run.Ui("DescribeTxt"));
        }
    }

    [Fact]
    public void Job22_AnErrorIsReportedToTheHostWithoutCommas()
    {
        using (GameRun run = new GameRun())
        {
            // A malformed status makes JSON parsing throw, and the exception reaches the host as
            // onUnityCrash.
            run.Send("OnGetGameStatusSuccessEvent", "not json, at all");
            // The captured group stops at the first ')', so only the condition and stack trace
            // text is checked for commas.
            Match crash = Regex.Match(run.Output, "android: onUnityCrash\\((condition:JsonReaderException[^)]*stacktrace:[^)]*)");
            Assert.True(crash.Success, run.Output);
            Assert.DoesNotContain(",", crash.Groups[1].Value);
        }
    }

    [Fact]
    public void Job23_TaskStatusIsLogged()
    {
        using (GameRun run = new GameRun())
        {
            // The task message goes only to the log, as the method name followed by its JSON.
            run.Send("OnRefreshTaskStatusEvent", "{\"task\":1}");
            Assert.Contains("OnRefreshTaskStatusEvent: {\"task\":1}", run.Log);
        }
    }

    [Fact]
    public void Job24_ATallScreenWidensTheCameraAndKeepsTenColumns()
    {
        using (GameRun run = new GameRun(null, "--screen", "1080x2400"))
        {
            run.EnterGame();
            Assert.Equal(12f, CameraManager.Instance.Camera2D.orthographicSize, 3);
            Assert.All(run.Board(8), row => Assert.Matches("^[1-5]{10}$", row));
        }
    }

    [Fact]
    public void Job25_TopOffsetLowersTheBoardAndTheHud()
    {
        // A top offset of 100 moves the board down one screen line, from top 6 to top 7, and moves
        // the HUD groups to the positions their lines end with.
        using (GameRun run = new GameRun(null, "--top-offset", "100"))
        {
            run.EnterGame();
            Assert.All(run.Board(7), row => Assert.Matches("^[1-5]{10}$", row));
            Assert.EndsWith("@5,1", run.Ui("TopGroup_rect"));
            Assert.EndsWith("@5,4", run.Ui("MiddleGroup_rect"));
        }
    }
}

/// <summary>
/// Boards for the guide's level, ten rows of colour digits.
/// </summary>
public static class Boards
{
    /// <summary>
    /// A group of 3 at rows 7–9 of column 4, a full column 7, no other pair.
    /// </summary>
    public static readonly string[] A = { "1352413124", "2413524135", "3524135141", "4135243152", "5241352143", "1352413124", "2413524135", "3524235141", "4135243152", "5241252123" };

    /// <summary>
    /// Groups of 5, 6, 7 and 8 at the foot of columns 0–3.
    /// </summary>
    public static readonly string[] B = { "5555555555", "5555555555", "5554555555", "5534555555", "5234555555", "1234555555", "1234555555", "1234555555", "1234555555", "1234555555" };

    /// <summary>
    /// A branching group of 18 around 6,6 that turns every way, with a lone block of its colour
    /// diagonal to it at 2,6.
    /// </summary>
    public static readonly string[] C = { "1352413524", "2413524135", "3524131241", "4135212152", "5241311143", "1352421524", "2413111111", "3524531213", "4135211152", "5241312413" };

    public static readonly (int, int)[] CGroup = { (3, 5), (3, 7), (4, 5), (4, 6), (4, 7), (5, 6), (6, 4), (6, 5), (6, 6), (6, 7), (6, 8), (6, 9), (7, 6), (7, 8), (8, 5), (8, 6), (8, 7), (9, 5) };

    /// <summary>
    /// One group: columns 2 and 5, joined by 9,3 and 9,4.
    /// </summary>
    public static readonly string[] D = { "1312413524", "2413514135", "3514315241", "4315214352", "5214312413", "1312413524", "2413514135", "3514315241", "4315214352", "5211112413" };

    /// <summary>
    /// One pair, at 5,7 and 5,8.
    /// </summary>
    public static readonly string[] F = { "1352413524", "2413524135", "3524135241", "4135241352", "5241352413", "1352413224", "2413524135", "3524135241", "4135241352", "5241352413" };
}
