/*
 * Constant names used as lookup keys: asset bundle tags for scenes, prefabs and UI, scene names
 * and sprite atlas names; the tag and scene-name groups are separate sets and do not pair up one
 * to one.
 */
namespace AssetBundles
{
    /// <summary>
    /// The names of the asset bundles (tags), the scenes, and the sprite atlases.
    /// </summary>
    public class TagAssetBundle
    {
        public static class Tag_Scene
        {
            public const string TAG_SCENE_HOME = "scene_home";
            public const string TAG_SCENE_ANGRYBIRD = "scene_angrybird";
            public const string TAG_SCENE_POKEMON = "scene_pokemon";
            public const string TAG_SCENE_DUACHO = "scene_duacho";
            public const string TAG_SCENE_TAIXIU = "scene_taixiu";
        }

        /// <summary>
        /// These values are the keys of the Player's scene table, where Home is also the first
        /// scene; DogRacing has no entry there, so loading it logs an error and builds nothing.
        /// </summary>
        public static class SceneName
        {
            public const string HOME_SCENE = "Home";
            public const string ANGRYBIRD_SCENE = "AngryBird";
            public const string POKEMON_SCENE = "Pokemon";
            public const string DOG_RACING_SCENE = "DogRacing";
            public const string TAI_XIU_SCENE = "TaiXiu";
        }

        public static class Tag_Prefab
        {
            public const string TAG_PREFAB_HOME = "prefab_home";
        }

        public static class Tag_UI
        {
            public const string TAG_UI_HOME = "ui_home";
        }

        public static class AtlasName
        {
            public const string HOME_ATLAS = "home_atlas";
            public const string EXCHANGE_ATLAS = "exchange_atlas";
        }
    }
}
