// The Player's scene table: for each scene the code loads, the project scripts at the scene's root and
// the lengths of the lists that the scene's art and parts would give.
using System;
using System.Collections.Generic;
using AssetBundles;
using BrareVo.Home;
using BrareVo.Home.AccountBox;
using BrareVo.Home.ChargingBox;
using BrareVo.Home.ChatBox;
using BrareVo.Home.EventBox;
using BrareVo.Home.IAP;
using BrareVo.Home.Inbox;
using BrareVo.Home.Register;
using BrareVo.Home.View;
using BrareVo.Home.Wheel;
using BrareVo.Pokemon;
using BrareVo.TrenDuoi;
using Co;
using UnityEngine;
using View.ConnectingView;
using View.DialogEx;
using View.GamePlay.Slot;
using View.GamePlay.TaiXiu;

namespace Player
{
    /// <summary>
    /// Install connects this table to Host; after that, every Host.LoadScene call runs Build with
    /// the scene name.
    /// </summary>
    public static class Scenes
    {
        public const string First = TagAssetBundle.SceneName.HOME_SCENE;

        /// <summary>
        /// Each listed type becomes one root object, in list order; three of the four scenes begin
        /// with DialogExViewScript and ConnectingViewScript.
        /// </summary>
        static readonly Dictionary<string, Type[]> roots = new Dictionary<string, Type[]>
        {
            [TagAssetBundle.SceneName.HOME_SCENE] = new[]
            {
                typeof(DialogExViewScript), typeof(ConnectingViewScript), typeof(ObjectPool), typeof(HomeScript), typeof(EventViewScript),
                typeof(Msg0PushScript), typeof(SettingController), typeof(RegisterInitializer), typeof(AccountBoxInitializer),
                typeof(ChargingBoxInitializer), typeof(InboxInitializer), typeof(IAPManager), typeof(SpinWheelInitializer),
                typeof(ChatInitializer), typeof(ButtonMiniGameScript), typeof(TrenDuoiScript), typeof(VipPelrinixInitializer), typeof(UnityWebGLCall),
            },
            [TagAssetBundle.SceneName.ANGRYBIRD_SCENE] = new[] { typeof(DialogExViewScript), typeof(ConnectingViewScript), typeof(ObjectPool), typeof(SlotAngryBirdViewScript) },
            [TagAssetBundle.SceneName.POKEMON_SCENE] = new[] { typeof(DialogExViewScript), typeof(ConnectingViewScript), typeof(PokemonScript) },
            [TagAssetBundle.SceneName.TAI_XIU_SCENE] = new[] { typeof(DialogExViewScript), typeof(ConnectingViewScript), typeof(ObjectPool), typeof(TaiXiuViewScript) },
        };

        /// <summary>
        /// Each key is "Type.field" and gives the number of entries that list holds; the ObjectPool
        /// entry counts the HomeScript.PrefabMapping members, so adding a member grows the pool
        /// list with it.
        /// </summary>
        static readonly Dictionary<string, int> lengths = new Dictionary<string, int>
        {
            ["ObjectPool.startupPools"] = Enum.GetValues(typeof(HomeScript.PrefabMapping)).Length,
            ["PaymentViewScript.btnCates"] = 6,
            ["PaymentViewScript.goCates"] = 6,
            ["ChangeAvatarScript.listAvatars"] = 8,
            ["VipViewScript.listVip"] = 6,
            ["VipViewScript.IconVipSprites"] = 6,
            ["HistoryViewScript.BtnCategories"] = 3,
            ["HistoryViewScript.goCategories"] = 3,
            ["MiniPokerScript.columns"] = 5,
            ["MiniPokerScript.sprCards"] = 52,
            ["MiniPokerWinEffect.sprEffects"] = 10,
            ["CaoThapScript.sprCards"] = 52,
            ["CaoThapScript.tfButtonPayBets"] = 4,
            ["CaoThapScript.tfCardAces"] = 3,
            ["TrenDuoiPopupSoiCauViewScript.tfHistories"] = 20,
            ["TrenDuoiPopupSoiCauViewScript.tfCau"] = 138,
            ["TrenDuoiPlace.imgDices"] = 3,
            ["TrenDuoiPlace.sprDices"] = 6,
            ["PokemonScript.columns"] = 5,
            ["PokemonScript.sprResults"] = 7,
            ["PopupSelectLinesViewScript.sprBtnLines"] = 20,
            ["PopupHistoryDetailScript.sprites"] = 7,
            ["PokemonBonusScript.btnBalls"] = 5,
            ["SlotAngryBirdViewScript.columns3x3"] = 3,
            ["SlotAngryBirdViewScript.columns2x3"] = 2,
            ["AtlasSlotAngryBird.sprites"] = 7,
            ["AtlasSlotAngryBird.sprites2X3"] = 4,
            ["HighLightResultView.WinLines"] = 27,
            ["HistorySlotAngrybirdView.imgColumn3x3_1"] = 3,
            ["HistorySlotAngrybirdView.imgColumn3x3_2"] = 3,
            ["HistorySlotAngrybirdView.imgColumn3x3_3"] = 3,
            ["HistorySlotAngrybirdView.imgColum2x3_1"] = 3,
            ["HistorySlotAngrybirdView.imgColum2x3_2"] = 3,
            ["TaiXiuViewScript.seats"] = 9,
            ["TaiXiuViewScript.btnDoors"] = 2,
            ["TaiXiuViewScript.txtTotalBets"] = 2,
            ["TaiXiuViewScript.txtMyBets"] = 2,
            ["TaiXiuViewScript.imgDices"] = 3,
            ["TaiXiuViewScript.sprDices"] = 6,
        };

        /// <summary>References to parts the art has inactive at first ("Type.field"): panels and popups that open when shown.</summary>
        static readonly string[] inactive =
        {
            "MiniPokerScript.inGame", "CaoThapScript.inGame", "TrenDuoiScript.inGame", "LoginViewScript.bgHide", "HomeScript._changeNickname", "HomeScript.goHeaderLoggedIn",
            "SpinWheelInitializer.popup", "SpinWheelInitializer.imgAlert", "ChatInitializer.popup", "TrenDuoiScript.popupChat",
            "PokemonScript.freeSpinEffect", "PokemonScript.bigWinEffect", "PokemonScript.megaWinEffect", "PokemonScript.jackpotEffect",
            "TaiXiuViewScript.chip", "TaiXiuHistoryView.row", "TaiXiuHistoryView.myBetView",
        };

        /// <summary>Makes the engine stand-in build scenes from this table.</summary>
        public static void Install()
        {
            // Program calls Install before the first LoadScene; a scene loaded earlier would not
            // use this table.
            Host.SceneBuilder = Build;
            foreach (var pair in lengths) Host.ListLengths[pair.Key] = pair.Value;
            // Names already present in the set are not added twice.
            Host.Inactive.UnionWith(inactive);
        }

        static void Build(string name)
        {
            Type[] scripts;
            // An unknown scene logs an error and creates no objects, so Find afterwards finds no
            // root.
            if (!roots.TryGetValue(name, out scripts))
            {
                Debug.LogError("Scene '" + name + "' is not in the Player's scene table");
                return;
            }
            // Each root is named by the type's short name without its namespace, which is the
            // first word of a path given to Find, such as "HomeScript/...".
            foreach (Type script in scripts) Host.CreateSceneObject(script.Name, script);
        }
    }
}
