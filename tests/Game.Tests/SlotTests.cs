/*
 * Drives the game client end to end against an in-process server. Each test logs a fresh account
 * in through the home scene, opens a game by its lobby icon, clicks UI paths, and waits until
 * texts, sprites or server-side cash match. The server's draw delegates are replaced with scripted
 * grids built by Grids and Same, and Dispose puts them back after every test. Server accounts are
 * read and written only under World.Server.Sync. The Tai Xiu tests also open a raw TCP connection
 * to seat a second player.
 */
extern alias server;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using AppConfig;
using AssetBundles;
using GameProtocol.SLF;
using GameProtocol.SLT;
using UnityEngine;
using UnityEngine.UI;
using View.GamePlay.Slot;
using Xunit;
using AngryBird = server::GameServer.AngryBird;
using Pokemon = server::GameServer.Pokemon;
using TaiXiu = server::GameServer.TaiXiu;

using static Game.Tests.World;

namespace Game.Tests
{
    /// <summary>
    /// The Pokemon and AngryBird slots and Tai Xiu: each job from the lobby after a login, through the
    /// scenes as the Player's scene table builds them; then the rules they rest on.
    /// </summary>
    public class SlotTests : IDisposable
    {
        /// <summary>
        /// Path of the message text of the client dialog; the refusal tests compare it with
        /// NoMoney.
        /// </summary>
        const string Dialog = "DialogExViewScript/dialog/txtMessage";
        const string NoMoney = "Số dư không đủ, vui lòng nạp thêm.";

        /// <summary>A grid on which no line pays.</summary>
        static readonly byte[][] Losing = { new byte[] { 4, 4, 4 }, new byte[] { 5, 5, 5 }, new byte[] { 6, 6, 6 }, new byte[] { 7, 7, 7 }, new byte[] { 4, 4, 4 } };

        /// <summary>
        /// The real draw functions, captured once so Dispose can restore them; the tests overwrite
        /// these static delegates, and otherwise a scripted grid would carry into later tests.
        /// </summary>
        static readonly Func<byte[][]> PokemonDraw = Pokemon.Draw;
        static readonly Func<byte[][]> AngryBirdDraw = AngryBird.Draw;
        static readonly Func<byte[][]> AngryBirdDrawSub = AngryBird.DrawSub;

        /// <summary>
        /// Runs once before any test in this class and changes the server's static round lengths
        /// for every Tai Xiu test that follows.
        /// </summary>
        static SlotTests()
        {
            // Short rounds; the client takes its own time to show each phase.
            new[] { 0, 1, 4, 1, 1, 1 }.CopyTo(TaiXiu.Seconds, 0);
        }

        /// <summary>
        /// xUnit makes one instance per test and disposes it afterwards, so this resets the shared
        /// statics and the scene after each test. The last step fails the test if the client logged
        /// any error along the way.
        /// </summary>
        public void Dispose()
        {
            Pokemon.Draw = PokemonDraw;
            AngryBird.Draw = AngryBirdDraw;
            AngryBird.DrawSub = AngryBirdDrawSub;
            SlotData.isSpeedUp = false;
            while (Exists(Dialog)) Click("DialogExViewScript/dialog/btnOk");
            Host.LoadScene(string.Empty);
            Assert.Empty(Host.Errors);
        }

        /// <summary>
        /// Expected on-screen amounts are formatted with the client's own formatter so they compare
        /// exactly with the displayed text.
        /// </summary>
        static string Money(long cash)
        {
            return Base.Utils.Utils.formatNumber(cash);
        }

        static long Cash(server::GameServer.Account account)
        {
            // Taken under the server lock because the server changes account cash while the client
            // runs.
            lock (World.Server.Sync) return account.Cash;
        }

        /// <summary>Logs a new account in through the lobby and opens the game at that icon.</summary>
        static server::GameServer.Account Play(string icon, string root)
        {
            server::GameServer.Account account;
            // The nickname is set to the username so the seat names in Tai Xiu can be compared
            // with either.
            lock (World.Server.Sync)
            {
                account = World.Server.Accounts.Create(World.NewName(), "secret1");
                account.Nickname = account.Username;
            }
            // Clears the previous login on the client and any errors logged during setup before
            // the home scene loads.
            ClientConfig.UserInfo.ClearUserInfo();
            Host.Errors.Clear();
            Host.LoadScene(TagAssetBundle.SceneName.HOME_SCENE);
            World.Run(0.2f);
            Player.Commands.Type(Find("HomeScript/panelLogin/inputUsername"), account.Username);
            Player.Commands.Type(Find("HomeScript/panelLogin/inputPassword"), "secret1");
            Click("HomeScript/panelLogin/btnLogin");
            // The icon is awaited together with the login flag because the lobby fills its game
            // list only after the login completes.
            Wait(() => ClientConfig.UserInfo.IS_LOGGED_IN && Exists("HomeScript/gameContentParent/" + icon));
            Click("HomeScript/gameContentParent/" + icon);
            Wait(() => Exists(root));
            // Lets the opened scene run for a further 1.5 seconds before the test starts to act on
            // it.
            World.Run(1.5f);
            return account;
        }

        /// <summary>
        /// Hands out the given grids in order and then returns only Losing. For example, Grids(g)
        /// yields g on the first spin and a non-paying grid on every later auto, boost or free
        /// spin, which keeps the cash arithmetic exact.
        /// </summary>
        static Func<byte[][]> Grids(params byte[][][] grids)
        {
            var queue = new Queue<byte[][]>(grids);
            return () => queue.Count > 0 ? queue.Dequeue() : Losing;
        }

        static byte[][] Same(byte symbol)
        {
            // Five columns of three identical symbols; the AngryBird test keeps only the first
            // three columns for its 3x3 board.
            return Enumerable.Range(0, 5).Select(c => new[] { symbol, symbol, symbol }).ToArray();
        }

        const string Pk = "PokemonScript/";

        [Fact]
        public void PokemonStakeAndLines()
        {
            // A new Pokemon session opens at Stakes[3] with all 20 lines selected, so the total
            // bet is 20 times the stake.
            Play("slot5", Pk + "btnSpin");
            long stake = server::GameServer.Games.Stakes[3];
            Assert.Equal(Money(stake), Text(Pk + "btnBet/Text"));
            Assert.Equal(Money(stake * 20), Text(Pk + "textTotalBet"));
            // Clicking the bet button from Stakes[3] moves to Stakes[0], and the jackpot label
            // then follows the jackpot kept for that stake.
            Click(Pk + "btnBet");
            Assert.Equal(Money(server::GameServer.Games.Stakes[0]), Text(Pk + "btnBet/Text"));
            Wait(() => Text(Pk + "textJackpot") == Money(World.Server.Jackpots.Get(Pokemon.GameId, server::GameServer.Games.Stakes[0])));

            Click(Pk + "btnLines");
            Click(Pk + "popupSelectLines/btnBoChon");
            // With no line selected, the popup cannot be closed.
            Assert.False(Find(Pk + "popupSelectLines/btnClose").GetComponent<Button>().interactable);
            Assert.Equal("0", Text(Pk + "btnLines/Text"));
            Click(Pk + "popupSelectLines/btnDongChan");
            Assert.Equal(new byte[] { 2, 4, 6, 8, 10, 12, 14, 16, 18, 20 }, Find(Pk + "popupSelectLines").GetComponent<BrareVo.Pokemon.PopupSelectLinesViewScript>().GetLinesSelected());
            // The odd-line button selects the ten odd lines; clicking the first grid button then
            // toggles one of them off, leaving 9.
            Click(Pk + "popupSelectLines/btnDongLe");
            Click(Pk + "popupSelectLines/tfGridBtns/0(Clone)");
            Assert.Equal("9", Text(Pk + "btnLines/Text"));
            Click(Pk + "popupSelectLines/btnTatCa");
            Click(Pk + "popupSelectLines/btnClose");
            Assert.Equal("20", Text(Pk + "btnLines/Text"));
            Assert.Equal(Money(server::GameServer.Games.Stakes[0] * 20), Text(Pk + "textTotalBet"));
        }

        [Fact]
        public void PokemonSpinsPaysAndRefusesWithTooLittleMoney()
        {
            var account = Play("slot5", Pk + "btnSpin");
            // Scripted first spin. Its payout is 10 stakes, so cash ends at the starting cash
            // minus 20 stakes plus 10 stakes. The symbol 6 in column 0 shows as sprResults[5], so
            // the client's sprite index is the symbol minus one.
            byte[][] grid = { new byte[] { 6, 5, 5 }, new byte[] { 6, 7, 4 }, new byte[] { 6, 7, 4 }, new byte[] { 4, 5, 7 }, new byte[] { 5, 4, 7 } };
            Pokemon.Draw = Grids(grid);
            Click(Pk + "btnSpin");
            Wait(() => Find(Pk + "btnSpin").GetComponent<Button>().interactable);
            long stake = server::GameServer.Games.Stakes[3];
            Assert.Equal("sprResults[5]", Find(Pk + "columns/columns[0]/imgResult1").GetComponent<Image>().sprite.name);
            Assert.Equal(Money(10 * stake), Text(Pk + "textWinNow"));
            Assert.Equal(Money(Cash(account)), Text(Pk + "textSoDu"));
            Assert.Equal(Accounts0 - 20 * stake + 10 * stake, Cash(account));

            // The connection drops while the server runs on: the game logs in again by itself.
            var session = World.Server.Sessions.Single(s => s.Account == account);
            // Closing the server-side session makes the client show its reconnecting overlay and
            // then log in again on a new session.
            session.Close();
            Wait(() => Exists("ConnectingViewScript/reconnecting"));
            Wait(() => account.Session != null && account.Session != session && !Exists("ConnectingViewScript/reconnecting"));
            Click(Pk + "btnAutoSpin");
            // Only Losing grids remain, so each further spin costs 20 stakes. Falling to 30 stakes
            // below the start means at least one auto spin was charged after the first spin's net
            // loss of 10.
            Wait(() => Cash(account) <= Accounts0 - 30 * stake);
            Click(Pk + "btnAutoSpin");
            Click(Pk + "btnBoost");
            long before = Cash(account);
            // Two more boosted spins at 20 stakes each bring cash 40 stakes below the value read
            // just before.
            Wait(() => Cash(account) <= before - 40 * stake);
            Click(Pk + "btnBoost");
            Wait(() => Find(Pk + "btnSpin").GetComponent<Button>().interactable);

            lock (World.Server.Sync) account.Cash = stake;
            // The server and the client cash are both set to one stake, below the 20-stake total
            // bet. The dialog is checked without waiting, so it must be up as soon as the click
            // returns, and the spin button stays usable.
            ClientConfig.UserInfo.CASH = stake;
            Click(Pk + "btnSpin");
            Assert.Equal(NoMoney, Text(Dialog));
            Assert.True(Find(Pk + "btnSpin").GetComponent<Button>().interactable);
        }

        /// <summary>
        /// Cash of every newly created account; all the exact cash expectations start from it.
        /// </summary>
        static readonly long Accounts0 = server::GameServer.Accounts.StartingCash;

        [Fact]
        public void PokemonBonusGameFreeSpinsAndBigWins()
        {
            var account = Play("slot5", Pk + "btnSpin");
            long stake = server::GameServer.Games.Stakes[3];
            // Scripted grid that, as the waits show, opens the bonus game with one ball to pick
            // and then awards 3 free spins.
            byte[][] bonusAndFree = { new byte[] { 3, 2, 7 }, new byte[] { 3, 2, 7 }, new byte[] { 3, 2, 6 }, new byte[] { 4, 5, 6 }, new byte[] { 5, 4, 7 } };
            Pokemon.Draw = Grids(bonusAndFree);
            Click(Pk + "btnSpin");
            Wait(() => Text(Pk + "bonus/textBallNumberLeft") == "SỐ BÓNG CÒN LẠI: 1");
            Click(Pk + "bonus/btnBalls/3");
            Assert.Equal("SỐ BÓNG CÒN LẠI: 0", Text(Pk + "bonus/textBallNumberLeft"));
            Wait(() => Text(Pk + "textFreeSpin") == "Lượt quay miễn phí: 3");
            long afterBonus = Cash(account);
            Wait(() => !Exists(Pk + "tfFreeSpin") && Find(Pk + "btnSpin").GetComponent<Button>().interactable, 40f);
            // The free spins draw Losing grids and do not charge the bet, so cash stays at its
            // value after the bonus.
            Assert.Equal(afterBonus, Cash(account));

            // Expected jackpot payout: the pot for this stake plus this spin's contribution of 20
            // stakes divided by JackpotShare, which is added before the pot is paid.
            long pot = World.Server.Jackpots.Get(Pokemon.GameId, stake) + 20 * stake / server::GameServer.Slots.JackpotShare;
            Pokemon.Draw = Grids(Same(Pokemon.JackpotSymbol));
            Click(Pk + "btnSpin");
            Wait(() => Exists(Pk + "jackpotEffect"));
            Wait(() => Text(Pk + "textWinNow") == Money(pot));

            // Every line shows symbol 4, which pays 500 times the stake on each of the 20 lines;
            // that amount triggers the mega-win effect.
            Pokemon.Draw = Grids(Same(4));
            Click(Pk + "btnSpin");
            Wait(() => Exists(Pk + "megaWinEffect"));
            Wait(() => Text(Pk + "megaWinEffect/textCash") == Money(20 * 500 * stake));
            Wait(() => Text(Pk + "textWinNow") == Money(20 * 500 * stake) && Text(Pk + "textSoDu") == Money(Cash(account)), 30f);
        }

        [Fact]
        public void PokemonTestSpinAsksNoServer()
        {
            var account = Play("slot5", Pk + "btnSpin");
            long cash = Cash(account);
            Click(Pk + "btnTestSpin");
            Click(Pk + "btnSpin");
            Wait(() => Find(Pk + "btnSpin").GetComponent<Button>().interactable, 60f);
            // A test spin leaves cash unchanged and records no history entry, so the server played
            // no spin.
            Assert.Equal(cash, Cash(account));
            Assert.Empty(new SLF3_Response(World.Send(new SLF3_Request())).Histories);
        }

        [Fact]
        public void PokemonHistoryHallOfFameGuideOptionsSoundAndBack()
        {
            var account = Play("slot5", Pk + "btnSpin");
            Pokemon.Draw = Grids(Same(7));
            Click(Pk + "btnSpin");
            Wait(() => Find(Pk + "btnSpin").GetComponent<Button>().interactable, 30f);
            Click(Pk + "btnHistory");
            Wait(() => Exists(Pk + "popupHistory/listContent/0(Clone)/textSession"));
            // Symbol 7 on every line: 20 lines, each paying 50 times a bet of 10000.
            Assert.Equal(Money(20 * 50 * 10000), Text(Pk + "popupHistory/listContent/0(Clone)/textWin"));
            Click(Pk + "popupHistory/listContent/0(Clone)/btnDetail");
            Assert.StartsWith("Dòng thắng: 1,2,3,4,", Text(Pk + "popupHistory/listContent/0(Clone)/popupHistoryDetail/textWinLines"));
            // The history detail also shows symbol 7 as sprites[6], with the same offset of one.
            Assert.Equal("sprites[6]", Find(Pk + "popupHistory/listContent/0(Clone)/popupHistoryDetail/tfMaps/4/2/0").GetComponent<Image>().sprite.name);
            Click(Pk + "popupHistory/btnClose");
            Click(Pk + "btnVinhDanh");
            Wait(() => Text(Pk + "popupVinhDanh/listContent/0(Clone)/textAccount") != null);
            Click(Pk + "btnGuide");
            Assert.True(Exists(Pk + "popupGuide/container"));
            Click(Pk + "btnOptions");
            // The options button sets the Animator's Show flag on the object named "true".
            Assert.True(Find(Pk + "true").GetComponent<Animator>().GetBool("Show"));
            Click(Pk + "btnSound");
            Assert.Equal("sprBtnSoundOff", Find(Pk + "btnSound").GetComponent<Image>().sprite.name);
            // The second click turns sound back on.
            Click(Pk + "btnSound");
            Click(Pk + "btnBack");
            Wait(() => Host.ActiveScene == TagAssetBundle.SceneName.HOME_SCENE);
        }

        const string Ab = "SlotAngryBirdViewScript/";

        [Fact]
        public void AngryBirdStakeSpinJackpotAndError()
        {
            var account = Play("slot3", Ab + "btnSpin");
            Wait(() => Text(Ab + "txtJackpot") == Money(World.Server.Jackpots.Get(AngryBird.GameId, 100)));
            Click(Ab + "btnBet");
            Assert.Equal("1,000", Text(Ab + "txtBet"));
            // A 3x3 board of symbol 6 plus a scripted 2x3 sub-board. Expected win: 27 * 2 = 54, *
            // 1000 = 54000, / 10 = 5400, * 2 = 10800. All 27 win lines are highlighted, and the
            // amount plays the mega-win animation.
            AngryBird.Draw = () => Same(6).Take(3).ToArray();
            AngryBird.DrawSub = () => new[] { new byte[] { 1, 2, 3 }, new byte[] { 1, 0, 0 } };
            Click(Ab + "btnSpin");
            Wait(() => Find(Ab + "btnSpin").GetComponent<Button>().interactable);
            long win = 27 * 2 * 1000 / 10 * 2;
            Assert.Equal(Money(win), Text(Ab + "txtWin"));
            Assert.Equal(27, Enumerable.Range(0, 27).Count(i => Exists(Ab + "highLight/WinLines/WinLines[" + i + "]")));
            Assert.Equal("EffectMeGaWin", Find(Ab + "highLight").GetComponent<Animator>().state);
            Wait(() => Text(Ab + "highLight/EffectWin/EffectMeGaWin/Text") == Money(win));
            Assert.Equal("sprites[6]", Find(Ab + "columns3x3/columns3x3[2]/Item_3/imgResult").GetComponent<Image>().sprite.name);
            // Value 3 of the sub-board's first column appears in row 3 as sprites2X3[3].
            Assert.Equal("sprites2X3[3]", Find(Ab + "columns2x3/columns2x3[0]/Item_3/imgResult").GetComponent<Image>().sprite.name);
            Assert.Equal(Money(Cash(account)), Text(Ab + "txtCash"));

            // Ten is below the 1,000 bet. This refusal is awaited rather than checked at once, and
            // cash remains untouched for the next assertions.
            lock (World.Server.Sync) account.Cash = 10;
            Click(Ab + "btnSpin");
            Wait(() => Exists(Dialog));
            Assert.Equal(NoMoney, Text(Dialog));
            Assert.True(Find(Ab + "btnSpin").GetComponent<Button>().interactable);
        }

        [Fact]
        public void AngryBirdHistoryDetailHelpAndBack()
        {
            Play("slot3", Ab + "btnSpin");
            // Uses the real draw. A new account has exactly one spin, so Single matches the
            // history row shown by the client.
            Click(Ab + "btnSpin");
            Wait(() => Find(Ab + "btnSpin").GetComponent<Button>().interactable);
            Click(Ab + "btnHistory");
            string row = Ab + "history/Popup/Background/Content/ScrollView/Content/prefab(Clone)/";
            Wait(() => Exists(row + "BtnDetail"));
            Slot3History played = new SLT3_Response(World.Send(new SLT3_Request())).Histories.Single();
            Assert.Equal("#" + played.GameSession, Text(row + "txtSession"));
            Click(row + "BtnDetail");
            Assert.Equal("Phiên: #" + played.GameSession, Text(Ab + "history/Popup/Background/PopupDetail/Popup/Background/Info/txtSession"));
            // The detail board shows each stored symbol at its own sprite index; row 2 of the
            // second column is checked here.
            Assert.Equal("sprites[" + played.Slot[1][2] + "]", Find(Ab + "history/imgColumn3x3_2/imgColumn3x3_2[2]").GetComponent<Image>().sprite.name);
            Click(Ab + "history/Popup/Background/PopupDetail/Popup/btnClose");
            Click(Ab + "history/Popup/Background/btnClose");
            World.Run(0.5f);
            // After closing, the popup's dim background is gone once its half-second close has
            // run.
            Assert.False(Exists(Ab + "history/bgHide"));

            Click(Ab + "btnHelp");
            Click(Ab + "help/Popup/Background/btnClose");
            World.Run(0.5f);
            Assert.False(Exists(Ab + "help"));
            Click(Ab + "btnHelp");
            World.Run(0.5f);
            // A reopened help popup has grown back to full scale after half a second.
            Assert.Equal(1f, Find(Ab + "help/Popup").transform.localScale.x);
            Click(Ab + "btnSpeedUp");
            Click(Ab + "btnBack");
            Wait(() => Host.ActiveScene == TagAssetBundle.SceneName.HOME_SCENE);
            Wait(() => Exists("HomeScript/gameContentParent/slot3"));
            Click("HomeScript/gameContentParent/slot3");
            // Speed-up stays on across leaving and reopening the game. Dispose clears
            // SlotData.isSpeedUp because the flag outlives the scene.
            Wait(() => Exists(Ab + "btnSpeedUp") && Find(Ab + "btnSpeedUp").GetComponent<Image>().sprite?.name == "sprStopSpeed");
        }

        const string Tx = "TaiXiuViewScript/";

        /// <summary>Another player at the table, on a connection of its own.</summary>
        static StreamWriter Other(server::GameServer.Account account)
        {
            // Connects to the same server port as the client and writes single-line JSON messages
            // keyed by numeric field ids.
            var tcp = new TcpClient("127.0.0.1", ServerConfig.PORT);
            var writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
            // A login message with this account's username and the shared password, then a BSF0
            // message, after which the account is seated at the table as seats[1].
            writer.WriteLine("{\"5\":\"ATH0\",\"10\":\"" + account.Username + "\",\"11\":\"secret1\"}");
            writer.WriteLine("{\"5\":\"BSF0\"}");
            return writer;
        }

        [Fact]
        public void TaiXiuTableRoundChatAndLeave()
        {
            var account = Play("tai_xiu", Tx + "seats/seats[0]");
            World.Run(10f);
            Assert.Equal(account.Nickname, Text(Tx + "seats/seats[0]/txtName"));
            server::GameServer.Account other;
            lock (World.Server.Sync) other = World.Server.Accounts.Create(World.NewName(), "secret1");
            using (var writer = Other(other))
            {
                Wait(() => Text(Tx + "seats/seats[1]/txtName") == other.Username);
                Wait(() => Text(Tx + "txtState") == "Đặt cược" && Find(Tx + "btnDoors/btnDoors[1]").GetComponent<Button>().interactable);
                // The other player bets 300 on door 0 and sends a chat line, while the client bets
                // 100 on door 1.
                writer.WriteLine("{\"5\":\"BSF2\",\"15\":0,\"16\":300}");
                writer.WriteLine("{\"5\":\"BSF9\",\"28\":\"chao ban\"}");
                Click(Tx + "btnDoors/btnDoors[1]");
                Wait(() => Text(Tx + "txtMyBets/txtMyBets[1]") == "100" && Text(Tx + "txtTotalBets/txtTotalBets[0]") == "300" && Text(Tx + "seats/seats[1]/txtChat") == "chao ban");
                Wait(() => !string.IsNullOrEmpty(Text(Tx + "seats/seats[0]/txtWinLose")), 30f);
                // Each die is read from its sprite name: the character at index 9 is taken as a
                // digit and 1 is added. A '2' there gives a face of 3.
                byte[] dice = Enumerable.Range(0, 3).Select(i => (byte)(Find(Tx + "imgDices/imgDices[" + i + "]").GetComponent<Image>().sprite.name[9] - '0' + 1)).ToArray();
                // Door 1 is the Tai side, so the client gains or loses 100 while the other player,
                // on the opposite door, loses or gains 300.
                bool won = TaiXiu.Door(dice) == TaiXiu.Tai;
                Assert.Equal(won ? "+100" : "-100", Text(Tx + "seats/seats[0]/txtWinLose"));
                Assert.Equal(won ? "-300" : "+300", Text(Tx + "seats/seats[1]/txtWinLose"));
                Assert.Equal(Money(Cash(account)), Text(Tx + "seats/seats[0]/txtCash"));
                Assert.Equal(Accounts0 + (won ? 100 : -100), Cash(account));

                // The player's own chat line appears in its own seat.
                Player.Commands.Type(Find(Tx + "inputChat"), "xin chao");
                Click(Tx + "btnSendChat");
                Wait(() => Text(Tx + "seats/seats[0]/txtChat") == "xin chao");
                Click(Tx + "btnBack");
                Wait(() => Host.ActiveScene == TagAssetBundle.SceneName.HOME_SCENE);
            }
        }

        [Fact]
        public void TaiXiuHistoryOfSessionsAndMyBets()
        {
            Play("tai_xiu", Tx + "seats/seats[0]");
            // Door 0 is Xỉu, as the bet row in the history later shows.
            Wait(() => Text(Tx + "txtState") == "Đặt cược" && Find(Tx + "btnDoors/btnDoors[0]").GetComponent<Button>().interactable);
            Click(Tx + "btnDoors/btnDoors[0]");
            Wait(() => !string.IsNullOrEmpty(Text(Tx + "seats/seats[0]/txtWinLose")), 30f);
            Click(Tx + "btnHistory");
            Wait(() => Exists(Tx + "history/content/row(Clone)"));
            // A session row shows the three dice and their total; the bet row shows the dice
            // alone.
            Assert.Matches(@"^\d-\d-\d = \d+$", Text(Tx + "history/content/row(Clone)"));
            Click(Tx + "history/btnMyBets");
            string row = Tx + "history/myBetView/Popup/background/ScrollView/Viewport/Content/prefab(Clone)/";
            Wait(() => Exists(row + "txtBet"));
            Assert.Equal("Xỉu: 100", Text(row + "txtBet"));
            Assert.Matches(@"^\d-\d-\d$", Text(row + "txtDices"));
        }

        [Fact]
        public void TaiXiuRefusesBetsOutOfBettingAndWithTooLittleMoney()
        {
            var account = Play("tai_xiu", Tx + "seats/seats[0]");
            // While the bowl is being opened, the door buttons are disabled.
            Wait(() => Text(Tx + "txtState") == "Mở bát");
            Assert.False(Find(Tx + "btnDoors/btnDoors[0]").GetComponent<Button>().interactable);
            // Fifty is below the 100 bet, so once betting opens the click is refused with the
            // dialog and cash stays at 50.
            lock (World.Server.Sync) account.Cash = 50;
            Wait(() => Text(Tx + "txtState") == "Đặt cược" && Find(Tx + "btnDoors/btnDoors[0]").GetComponent<Button>().interactable);
            Click(Tx + "btnDoors/btnDoors[0]");
            Wait(() => Exists(Dialog));
            Assert.Equal(NoMoney, Text(Dialog));
            Assert.Equal(50, Cash(account));
        }
    }
}
