/*
 * Plays the three mini games of the home scene, Mini Poker, Cao Thap and Tren Duoi, by tapping
 * their panels. What the panels show is checked against the server's state, read under
 * World.Server.Sync. Each test logs in a fresh account with a chosen balance through the login
 * panel. Dispose puts back the round lengths some tests shorten, unloads the scene and fails on
 * any error the host caught. Tren Duoi rounds are shared and timed by the server, so AtBetting
 * shortens them and polls MBS1 until a round has just opened for bets.
 */
extern alias server;
using System;
using System.Linq;
using AppConfig;
using BrareVo.CaoThap;
using BrareVo.MiniPoker;
using BrareVo.TrenDuoi;
using GameProtocol.HOL;
using GameProtocol.MBS;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Account = server::GameServer.Account;
using CaoThap = server::GameServer.CaoThap;
using TrenDuoi = server::GameServer.TrenDuoi;
using Utils = Base.Utils.Utils;

namespace Game.Tests
{
    /// <summary>The mini games' panels in the home scene, as the Player's scene table builds it.</summary>
    public class MiniGameTests : IDisposable
    {
        /// <summary>
        /// Scene path prefixes of each game panel; the dialog prefix is shared by all three games.
        /// </summary>
        const string Poker = "ButtonMiniGameScript/miniPoker/";
        const string Cao = "ButtonMiniGameScript/caoThap/";
        const string Tren = "TrenDuoiScript/";
        const string Dialog = "DialogExViewScript/dialog/";

        /// <summary>Puts back the rounds' lengths that a test shortened; the engine caught no error.</summary>
        public void Dispose()
        {
            // Restored whether or not the test changed them, so a shortened round never leaks into
            // the next test.
            TrenDuoi.BettingSeconds = 30;
            TrenDuoi.ResultSeconds = 12;
            CaoThap.RoundSeconds = 120;
            Host.LoadScene(string.Empty);
            Assert.Empty(Host.Errors);
        }

        /// <summary>Loads the home scene and logs in through its login panel, as a new player with that cash.</summary>
        static Account LogIn(long cash)
        {
            string name = World.NewName();
            Account account;
            lock (World.Server.Sync)
            {
                account = World.Server.Accounts.Create(name, "secret1");
                account.Cash = cash;
                account.Nickname = name;
            }
            // The scene gets a second to start before the login fields are typed into.
            Host.LoadScene(Scenes.First);
            World.Run(1);
            Commands.Type(Commands.Find("HomeScript/panelLogin/inputUsername"), name);
            Commands.Type(Commands.Find("HomeScript/panelLogin/inputPassword"), "secret1");
            Tap("HomeScript/panelLogin/btnLogin");
            Assert.True(World.RunUntil(() => ClientConfig.UserInfo.USERNAME == name));
            // A never-true condition simply runs the world for one second, letting dialogs shown
            // after login appear before they are dismissed; the result is ignored.
            World.RunUntil(() => false, 1);
            while (Shown(Dialog + "btnOk"))
            {
                Tap(Dialog + "btnOk");
            }
            return account;
        }

        /// <summary>
        /// Click returns text starting with "clicked" on success; anything else fails the test with
        /// that text and the path.
        /// </summary>
        static void Tap(string path)
        {
            string result = Commands.Click(Commands.Find(path));
            Assert.True(result.StartsWith("clicked"), result + " at " + path);
        }

        /// <summary>
        /// Find throws ArgumentException when nothing matches, which counts as not shown; a found
        /// object counts only if it is active in the hierarchy.
        /// </summary>
        static bool Shown(string path)
        {
            try
            {
                return Commands.Find(path).activeInHierarchy;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        static string Text(string path)
        {
            return Commands.Find(path).GetComponent<Text>().text;
        }

        /// <summary>
        /// Card and dice sprites carry an index in brackets, e.g. sprCards[40], which Guess and the
        /// dice checks read back.
        /// </summary>
        static string Sprite(string path)
        {
            return Commands.Find(path).GetComponent<Image>().sprite.name;
        }

        /// <summary>
        /// A button is ready only when it is shown and interactable.
        /// </summary>
        static bool Ready(string path)
        {
            return Shown(path) && Commands.Find(path).GetComponent<Button>().interactable;
        }

        /// <summary>
        /// Counts direct children whose own active flag is set; deeper descendants are not counted.
        /// </summary>
        static int Rows(string path)
        {
            return Commands.Find(path).transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);
        }

        static T ServerRead<T>(Func<T> read)
        {
            lock (World.Server.Sync)
            {
                return read();
            }
        }

        /// <summary>Opens the panel's hall of fame, which lists the server's tops of that game, then its guide, closing each.</summary>
        static void HallOfFameAndGuide(string panel, string gameId)
        {
            Tap(panel + "btnVinhDanh");
            int tops = ServerRead(() => World.Server.Tops.Of(gameId).Length);
            // Waits until the list has as many active rows as the server has tops for the game.
            Assert.True(World.RunUntil(() => Rows(panel + "popupVinhDanh/listContent") == tops));
            Tap(panel + "popupVinhDanh/btnClose");
            Tap(panel + "btnGuide");
            World.Run(1);
            // After a second the guide's container must be at full scale.
            Assert.Equal(Vector3.one, Commands.Find(panel + "popupGuide/container").transform.localScale);
            Tap(panel + "popupGuide/btnClose");
        }

        /// <summary>Shortens the Tren Duoi rounds and waits for betting with time to bet.</summary>
        static void AtBetting(int seconds)
        {
            TrenDuoi.BettingSeconds = seconds;
            TrenDuoi.ResultSeconds = 2;
            Assert.True(World.RunUntil(() =>
            {
                var state = new MBS1_Response(World.Send(new MBS1_Request()));
                // Accepts only state 0 with at least seconds-1 left, e.g. 3 or more of 4 seconds,
                // so the round has just opened. It polls for up to 30 seconds.
                return state.GameState == 0 && state.RemainTime >= seconds - 1;
            }, 30));
        }

        [Fact]
        public void MiniPokerSpinsAtTheChosenStake()
        {
            Account account = LogIn(50000000);
            Tap("HomeScript/gameContentParent/mini_poker");
            World.Run(1);
            // With 50,000,000 the fourth stake (#3) is preselected; the suffix after # picks among
            // same-named siblings, counting from 0.
            Assert.Equal("sprBtnPaySelected", Sprite(Poker + "btnPays/0(Clone)#3"));
            Tap(Poker + "btnPays/0(Clone)#0");
            // Stake #0 is 100, so the jackpot label must match the server's jackpot at 100.
            string jackpot = Utils.formatNumber(ServerRead(() => World.Server.Jackpots.Get("MINI_POKER", 100)));
            Assert.True(World.RunUntil(() => Text(Poker + "textJackpot") == jackpot));
            Tap(Poker + "btnSpin");
            Assert.True(World.RunUntil(() => Shown(Poker + "spinTextEffect")));
            Assert.Equal("-100", Text(Poker + "spinTextEffect"));
            Assert.True(World.RunUntil(() => Ready(Poker + "btnSpin")));
            // Each of the five columns must end on a card sprite, and the client's cash must match
            // the server's after the spin.
            Assert.All(Enumerable.Range(0, 5), i => Assert.StartsWith("sprCards[", Sprite(Poker + "columns/columns[" + i + "]/imgResult")));
            Assert.Equal(account.Cash, ClientConfig.UserInfo.CASH);
        }

        [Fact]
        public void MiniPokerAutoSpinsUntilOutOfMoney()
        {
            // With 100, auto-spin at the lowest stake runs until the server refuses for lack of
            // cash. That stops auto-spin, leaves Spin usable, and a balance below 100 proves at
            // least one spin was charged.
            Account account = LogIn(100);
            Tap("HomeScript/gameContentParent/mini_poker");
            World.Run(1);
            Tap(Poker + "btnAutoSpin");
            Assert.True(Shown(Poker + "btnAutoSpin/Image"));
            Assert.True(World.RunUntil(() => Shown(Dialog + "txtMessage"), 60));
            Assert.Equal("Số dư không đủ, vui lòng nạp thêm.", Text(Dialog + "txtMessage"));
            Assert.False(Shown(Poker + "btnAutoSpin/Image"));
            Assert.True(Ready(Poker + "btnSpin"));
            Assert.True(account.Cash < 100);
        }

        [Fact]
        public void MiniPokerHistoryHallOfFameAndGuide()
        {
            LogIn(50000000);
            Tap("HomeScript/gameContentParent/mini_poker");
            World.Run(1);
            Tap(Poker + "btnSpin");
            Assert.True(World.RunUntil(() => Ready(Poker + "btnSpin")));
            Tap(Poker + "btnHistory");
            Assert.True(World.RunUntil(() => Rows(Poker + "popupHistory/listContent") == 1));
            // The default stake at this balance appears in the history as 10,000, and the row's
            // cards match those left on the columns.
            Assert.Equal("10,000", Text(Poker + "popupHistory/listContent/0(Clone)/textBet"));
            Assert.All(Enumerable.Range(0, 5), i => Assert.Equal(Sprite(Poker + "columns/columns[" + i + "]/imgResult"), Sprite(Poker + "popupHistory/listContent/0(Clone)/tfCards/" + i)));
            Tap(Poker + "popupHistory/btnClose");
            HallOfFameAndGuide(Poker, "MINI_POKER");
            Tap(Poker + "btnClose");
            World.Run(1);
            Assert.False(Shown(Poker + "inGame"));
        }

        /// <summary>Opens Cao Thap from its lobby icon and waits for the round left open, if any.</summary>
        static void OpenCaoThap()
        {
            Tap("HomeScript/gameContentParent/cao_thap");
            // Any of three buttons being ready means the panel is up: Play when no round is open,
            // High or Low when a round was left open.
            Assert.True(World.RunUntil(() => Ready(Cao + "btnPlay") || Ready(Cao + "btnLow") || Ready(Cao + "btnHight")));
        }

        /// <summary>Guesses the likelier way from the card on show.</summary>
        static void Guess()
        {
            // The sprite index n gives n % 13 + 1, e.g. sprCards[40] gives 2, which guesses high.
            // A value of 1 or from 8 up guesses low.
            int rank = int.Parse(Sprite(Cao + "card/imgResult").Split('[', ']')[1]) % 13 + 1;
            Tap(Cao + (rank != 1 && rank < 8 ? "btnHight" : "btnLow"));
        }

        [Fact]
        public void CaoThapRoundGuessTakeResumeAndTimeOut()
        {
            Account account = LogIn(50000000);
            OpenCaoThap();
            Assert.Equal("sprBtnBetSelected", Sprite(Cao + "tfButtonPayBets/3"));
            Tap(Cao + "tfButtonPayBets/0");
            Assert.Equal("100", Text(Cao + "textCurCash"));
            // Plays rounds until Take is ready, which needs a correct guess; after a wrong one
            // Play comes back and another round starts. More than 30 rounds fails the test.
            for (int round = 0; !Ready(Cao + "btnAnNon"); round++)
            {
                Assert.True(round < 30 && World.RunUntil(() => Ready(Cao + "btnPlay")));
                Tap(Cao + "btnPlay");
                Assert.True(World.RunUntil(() => Ready(Cao + "btnHight") || Ready(Cao + "btnLow")));
                Assert.Equal(account.Cash, ClientConfig.UserInfo.CASH);
                Guess();
                World.RunUntil(() => Ready(Cao + "btnAnNon") || Ready(Cao + "btnPlay"));
            }
            string pot = Text(Cao + "textCurCash");
            Tap(Cao + "btnAnNon");
            // Taking shows a win effect of exactly the pot that was on display, and cash must
            // match the server's.
            Assert.True(World.RunUntil(() => Text(Cao + "textWinEffect") == "+" + pot));
            Assert.Equal(account.Cash, ClientConfig.UserInfo.CASH);

            Tap(Cao + "btnPlay");
            Assert.True(World.RunUntil(() => Ready(Cao + "btnHight") || Ready(Cao + "btnLow")));
            string card = Sprite(Cao + "card/imgResult");
            // Closes the panel with a round open; reopening must show that round's card as
            // current, with Play hidden.
            Tap(Cao + "btnClose");
            World.Run(1);
            OpenCaoThap();
            Assert.Equal(card, Sprite(Cao + "imgCurCard"));
            Assert.False(Shown(Cao + "btnPlay"));
            // A 1-second round lets the open round time out; the panel then shows +100 at stake
            // 100 and makes Play ready.
            CaoThap.RoundSeconds = 1;
            Assert.True(World.RunUntil(() => Ready(Cao + "btnPlay")));
            Assert.Equal("+100", Text(Cao + "textWinEffect"));
            Assert.Equal(account.Cash, ClientConfig.UserInfo.CASH);
        }

        [Fact]
        public void CaoThapHistoryHallOfFameAndGuide()
        {
            LogIn(50000000);
            OpenCaoThap();
            Tap(Cao + "btnPlay");
            Assert.True(World.RunUntil(() => Ready(Cao + "btnHight") || Ready(Cao + "btnLow")));
            Guess();
            Assert.True(World.RunUntil(() => Ready(Cao + "btnAnNon") || Ready(Cao + "btnPlay")));
            // Take is pressed only if the guess was right; either way one round reaches the
            // history.
            if (Ready(Cao + "btnAnNon"))
            {
                Tap(Cao + "btnAnNon");
            }
            Tap(Cao + "btnHistory");
            Assert.True(World.RunUntil(() => Rows(Cao + "popupHistory/listContent") == 1));
            Assert.Equal("10,000", Text(Cao + "popupHistory/listContent/0(Clone)/textBet"));
            Tap(Cao + "popupHistory/btnClose");
            HallOfFameAndGuide(Cao, "CAO_THAP");
            Tap(Cao + "btnClose");
            World.Run(1);
            Assert.False(Shown(Cao + "inGame"));
        }

        [Fact]
        public void TrenDuoiFollowsTheSharedRound()
        {
            LogIn(50000000);
            AtBetting(3);
            Assert.True(World.RunUntil(() => Shown(Tren + "place/goWinUp") || Shown(Tren + "place/goWinDown"), 30));
            byte[] dice = new MBS4_Response(World.Send(new MBS4_Request())).Histories[0];
            // A die of value d is drawn with sprDices[d-1], e.g. a 6 with sprDices[5]; the marker
            // shown must be the side TrenDuoi.Side gives for these dice.
            Assert.All(Enumerable.Range(0, 3), i => Assert.Equal("sprDices[" + (dice[i] - 1) + "]", Sprite(Tren + "place/imgDices/imgDices[" + i + "]")));
            Assert.True(Shown(Tren + (TrenDuoi.Side(dice) == TrenDuoi.Up ? "place/goWinUp" : "place/goWinDown")));
            string session = Text(Tren + "textSession");
            // A new session label means a new round: the dice must be hidden and the time left
            // shown.
            Assert.True(World.RunUntil(() => Text(Tren + "textSession") != session, 30));
            Assert.False(Shown(Tren + "place/imgDices/imgDices[0]"));
            Assert.NotEqual(string.Empty, Text(Tren + "place/textTimeLeft"));
            // The history strip keeps at most 15 rounds, e.g. 9 rounds so far show 9 rows.
            int kept = Math.Min(15, new MBS1_Response(World.Send(new MBS1_Request())).Histories.Length);
            Assert.True(World.RunUntil(() => Rows(Tren + "tfLayoutHistories") == kept, 30));
        }

        /// <summary>Bets 1,500 on up when the round is betting and sees the result, opening the bowl in reveal mode.</summary>
        static void BetUpAndSeeTheResult(Account account, bool reveal)
        {
            AtBetting(4);
            Tap(Tren + "btnBetUp");
            // Stake buttons #2 and #1 together make 1,500 on up.
            Tap(Tren + "tfLayoutButtonBet/0(Clone)#2");
            Tap(Tren + "tfLayoutButtonBet/0(Clone)#1");
            Assert.Equal("1,500", Text(Tren + "textUserCoinUp"));
            if (reveal)
            {
                Tap(Tren + "btnNan");
            }
            Tap(Tren + "btnAgree");
            // Counters come from the server: one bettor, 1,500 bet and 1,500 in total on up, so
            // this is the only bet on up in the round.
            Assert.True(World.RunUntil(() => Text(Tren + "textUserNumberUp") == "1" && Text(Tren + "textUserCoinBetedUp") == "1,500"
                && Text(Tren + "textTotalCoinUp") == "1,500"));
            if (reveal)
            {
                Assert.True(World.RunUntil(() => Shown(Tren + "bowl"), 30));
                Tap(Tren + "bowl/btnOpen");
            }
            else
            {
                Assert.True(World.RunUntil(() => Shown(Tren + "place/goWinUp") || Shown(Tren + "place/goWinDown"), 30));
            }
            byte[] dice = new MBS4_Response(World.Send(new MBS4_Request())).Histories[0];
            bool won = TrenDuoi.Side(dice) == TrenDuoi.Up;
            // A win shows +2,970, the 1,500 stake plus 1,470 won; a loss shows nothing.
            Assert.Equal(won ? "+2,970" : "", Text(Tren + "textWinCashEffect"));
            Assert.Equal(won, Shown(Tren + "imgWinCashEffect"));
            Assert.Equal(account.Cash, ClientConfig.UserInfo.CASH);
        }

        [Fact]
        public void TrenDuoiBetsAndPaysTheWinnersInRevealMode()
        {
            Account account = LogIn(50000000);
            BetUpAndSeeTheResult(account, true);
            // A loss costs 1,500, and a win adds 1,470 net.
            Assert.True(account.Cash == 50000000 - 1500 || account.Cash == 50000000 + 1470);
        }

        [Fact]
        public void TrenDuoiHistoryStatisticsHallOfFameGuideChatAndMiniButton()
        {
            Account account = LogIn(50000000);
            BetUpAndSeeTheResult(account, false);
            Tap(Tren + "btnHistory");
            Assert.True(World.RunUntil(() => Rows(Tren + "popupHistory/listContent") == 1));
            Assert.Equal("Trên", Text(Tren + "popupHistory/listContent/0(Clone)/textSide"));
            Assert.Equal("1,500", Text(Tren + "popupHistory/listContent/0(Clone)/textBet"));
            Tap(Tren + "popupHistory/btnClose");
            var rounds = new MBS4_Response(World.Send(new MBS4_Request())).Histories;
            Tap(Tren + "btnSoiCau");
            Assert.True(World.RunUntil(() => Text(Tren + "popupSoiCau/scTextTai2") != "0" || Text(Tren + "popupSoiCau/scTextXiu2") != "0"));
            // The statistics count up and down over at most the last 20 rounds, so the two totals
            // add up to the smaller of 20 and the rounds so far.
            Assert.Equal(Math.Min(20, rounds.Count), int.Parse(Text(Tren + "popupSoiCau/scTextTai2")) + int.Parse(Text(Tren + "popupSoiCau/scTextXiu2")));
            Tap(Tren + "popupSoiCau/btnClose");
            HallOfFameAndGuide(Tren, "MINI_TAIXIU");
            Tap(Tren + "btnChat");
            Assert.True(Shown(Tren + "popupChat"));
            Tap(Tren + "btnChat");
            Assert.False(Shown(Tren + "popupChat"));
            Tap(Tren + "btnClose");
            World.Run(1);
            Assert.False(Shown(Tren + "inGame"));
            // After closing, the mini button reopens the panel and hides itself.
            Tap(Tren + "inMiniButton/btnOpen");
            Assert.True(Shown(Tren + "inGame"));
            Assert.False(Shown(Tren + "inMiniButton"));
        }

        [Fact]
        public void CardsMapToTheirSprites()
        {
            Host.LoadScene(Scenes.First);
            World.Run(0.1f);
            // Card bytes map to sprite positions, e.g. 143 to 0 and 130 to 51. Cao Thap maps 0 to
            // -1, and names 143 as A♠ and 102 as 10♣.
            Assert.Equal(new[] { 0, 40, 51, 35, 13 }, new[] { 143, 20, 130, 102, 141 }.Select(MiniPokerScript.Instance.CardToPos));
            Assert.Equal(new[] { 0, 40, 51, -1 }, new[] { 143, 20, 130, 0 }.Select(CaoThapScript.Instance.CardToPos));
            Assert.Equal("A♠ 10♣", CaoThapScript.Instance.CardToString(143) + " " + CaoThapScript.Instance.CardToString(102));
        }

        [Fact]
        public void CaoThapAllowsGuessesByRank()
        {
            LogIn(50000000);
            OpenCaoThap();
            Tap(Cao + "btnPlay");
            Assert.True(World.RunUntil(() => Ready(Cao + "btnHight") || Ready(Cao + "btnLow")));
            // Responses are fed straight into the view. Card 142 allows only Low, card 22 only
            // High and card 72 both, while Take is always ready and the aces strip shows one row.
            foreach (var round in new[] { (card: 142, high: false, low: true), (card: 22, high: true, low: false), (card: 72, high: true, low: true) })
            {
                CaoThapScript.Instance.OnUpdateView("Response_HOL0", new HOL0_Response
                {
                    Blind = 100, CurrentCard = (byte)round.card, CardHistories = new byte[] { 20, (byte)round.card }, JackpotCards = 2, RemainTime = 30,
                });
                Assert.Equal((round.high, round.low, true), (Ready(Cao + "btnHight"), Ready(Cao + "btnLow"), Ready(Cao + "btnAnNon")));
                Assert.Equal(1, Rows(Cao + "tfCardAces"));
            }
        }

        [Fact]
        public void TheDefaultStakeFollowsTheBalance()
        {
            LogIn(50000000);
            // The balance picks the default stake: 50,000 gives #0, 200,000 #1, 600,000 #2 and
            // 3,000,000 #3, the same in both games. Only the client's cash is set, and the panels
            // are reopened for each case.
            foreach (var (cash, stake) in new[] { (50000L, 0), (200000L, 1), (600000L, 2), (3000000L, 3) })
            {
                ClientConfig.UserInfo.CASH = cash;
                Tap("HomeScript/gameContentParent/mini_poker");
                Tap("HomeScript/gameContentParent/cao_thap");
                World.Run(0.1f);
                Assert.Equal("sprBtnPaySelected", Sprite(Poker + "btnPays/0(Clone)#" + stake));
                Assert.Equal("sprBtnBetSelected", Sprite(Cao + "tfButtonPayBets/" + stake));
                Tap(Poker + "btnClose");
                Tap(Cao + "btnClose");
                World.Run(1);
            }
        }

        [Fact]
        public void TrenDuoiChecksTheBetBeforeSendingIt()
        {
            LogIn(50000000);
            // Agree without a side, then with a side but no stake, each give a toast. All-in puts
            // 50,000,000 on down, and chip #0 makes it 50,000,100, more than the balance. That is
            // refused with the balance dialog, and the amount stays chosen.
            Tap(Tren + "btnAgree");
            Assert.Equal("Vui lòng chọn một cửa.", Text(Tren + "toast/textMsg"));
            Tap(Tren + "btnBetDown");
            Tap(Tren + "btnAgree");
            Assert.Equal("Bạn cần chọn mức cược.", Text(Tren + "toast/textMsg"));
            Tap(Tren + "btnAllIn");
            Assert.Equal("50,000,000", Text(Tren + "textUserCoinDown"));
            Tap(Tren + "tfLayoutButtonBet/0(Clone)#0");
            Tap(Tren + "btnAgree");
            Assert.Equal("Số dư không đủ, vui lòng nạp thêm.", Text(Dialog + "txtMessage"));
            Assert.Equal("50,000,100", Text(Tren + "textUserCoinDown"));
        }

        [Fact]
        public void TooLittleMoneyIsRefused()
        {
            // 50 is below the lowest stake of 100, so Spin and Play are refused with the balance
            // dialog; the buttons stay ready and the cash is unchanged.
            LogIn(50);
            Tap("HomeScript/gameContentParent/mini_poker");
            Tap(Poker + "btnSpin");
            Assert.Equal("Số dư không đủ, vui lòng nạp thêm.", Text(Dialog + "txtMessage"));
            Tap(Dialog + "btnOk");
            Assert.True(Ready(Poker + "btnSpin"));
            OpenCaoThap();
            Tap(Cao + "btnPlay");
            Assert.Equal("Số dư không đủ, vui lòng nạp thêm.", Text(Dialog + "txtMessage"));
            Assert.True(Ready(Cao + "btnPlay"));
            Assert.Equal(50, ClientConfig.UserInfo.CASH);
            // Only the client's balance is raised, so its own check passes, and the panel must
            // come back to a ready state.
            ClientConfig.UserInfo.CASH = 50000;
            Tap(Cao + "btnPlay");
            Assert.True(World.RunUntil(() => Ready(Cao + "btnPlay")));
            Assert.True(Ready(Cao + "btnClose"));
        }

        [Fact]
        public void TrenDuoiShowsAPoolOfAMillionOrMoreInThousands()
        {
            LogIn(50000000);
            AtBetting(15);
            // Slot 1 is the up side, as the label checked is textTotalCoinUp. Totals below a
            // million show in full.
            World.Send(new MBS2_Request { Slot = 1, CashBet = 999000 });
            Assert.True(World.RunUntil(() => Text(Tren + "textTotalCoinUp") == "999,000"));
            World.Send(new MBS2_Request { Slot = 1, CashBet = 1000 });
            long highest = 0;
            Assert.True(World.RunUntil(() =>
            {
                string shown = Text(Tren + "textTotalCoinUp");
                // Reaching 1,000,000 must show as 1,000K. Tracking the largest K value seen checks
                // that no K value above 1000 was ever shown.
                highest = shown.EndsWith("K") ? Math.Max(highest, Utils.StringToLong(shown)) : highest;
                return shown == "1,000K";
            }));
            Assert.Equal(1000, highest);
        }
    }
}
