/*
 * Declares a static catalog of game resources, grouped by kind into nested classes under R:
 * prefab-style panels and effects, scenes, particles, an image map, audio clips and localized
 * strings. Each entry is a metadata object built once during static initialization from a path, a
 * name plus a path, or a string key, so calling code refers to a field instead of retyping the
 * string. Three metadata types are defined here, and each overrides ResMeta.Path: SceneResMeta
 * returns its scene name, SpineResMeta returns its data path and keeps a second info path, and
 * StringResMeta returns its key. StringResMeta also adds itself to R.StringRes.StringMap while it
 * is being constructed, and it converts implicitly to a string through Localization.Get. Because
 * of that registration, the string dictionary has to exist before any string entry is created.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenmeRa.Resource;

namespace ZenmeRa.Resource
{
    /// <summary>
    /// Container only; R itself holds no state. Each nested class has its own static field
    /// initializers, which the runtime runs separately, so using one group, such as Audio, does not
    /// require building the entries of another group, such as StringRes.
    /// </summary>
    public class R
    {
        /// <summary>
        /// Entries are grouped by the first folder of their path: character, communal_prefab, panel
        /// (with a user_info subfolder), stars_relative and story. Each field is named after the
        /// last segment of its path, so the path can be read off the field name, except for the
        /// folder part.
        /// </summary>
        public class Panel
        {
            /// <summary>
            /// Static fields initialize in textual order, so this dictionary already exists when
            /// the entries below are constructed. Nothing in this file adds to it directly; any
            /// filling happens in PanelResMeta's constructor or in code that uses R.Panel.
            /// </summary>
            public static Dictionary<string, PanelResMeta> PanelMap = new Dictionary<string, PanelResMeta>();
            
            /// <summary>
            /// The relative path is the only data given to each panel entry. For example, chaoren
            /// carries "character/chaoren". Renaming a prefab or moving it to another folder means
            /// editing this string, because nothing here checks that the path exists.
            /// </summary>
            public static PanelResMeta chaoren = new PanelResMeta ("character/chaoren");
            public static PanelResMeta monster = new PanelResMeta ("character/monster");
            public static PanelResMeta shengdanlaoren = new PanelResMeta ("character/shengdanlaoren");
            /// <summary>
            /// The communal_prefab entries run from choose_toy to toy_toast_right in alphabetical
            /// order. Their field names match the prefab names exactly, including the
            /// capitalization of EventMask.
            /// </summary>
            public static PanelResMeta choose_toy = new PanelResMeta ("communal_prefab/choose_toy");
            public static PanelResMeta diamond = new PanelResMeta ("communal_prefab/diamond");
            public static PanelResMeta EventMask = new PanelResMeta ("communal_prefab/EventMask");
            public static PanelResMeta need_star = new PanelResMeta ("communal_prefab/need_star");
            public static PanelResMeta score_get = new PanelResMeta ("communal_prefab/score_get");
            public static PanelResMeta setting_widget = new PanelResMeta ("communal_prefab/setting_widget");
            public static PanelResMeta share_button = new PanelResMeta ("communal_prefab/share_button");
            public static PanelResMeta task_base = new PanelResMeta ("communal_prefab/task_base");
            public static PanelResMeta task_button = new PanelResMeta ("communal_prefab/task_button");
            public static PanelResMeta task_title = new PanelResMeta ("communal_prefab/task_title");
            public static PanelResMeta toast_ui = new PanelResMeta ("communal_prefab/toast_ui");
            public static PanelResMeta toy_bar = new PanelResMeta ("communal_prefab/toy_bar");
            public static PanelResMeta toy_toast_left = new PanelResMeta ("communal_prefab/toy_toast_left");
            public static PanelResMeta toy_toast_right = new PanelResMeta ("communal_prefab/toy_toast_right");
            /// <summary>
            /// This is the start of the "panel/" folder group. Most full screens and dialogs are
            /// listed here, in alphabetical order of their paths.
            /// </summary>
            public static PanelResMeta add_steptime_panel = new PanelResMeta ("panel/add_steptime_panel");
            public static PanelResMeta change_color_panel = new PanelResMeta ("panel/change_color_panel");
            public static PanelResMeta classic_calculate_panel = new PanelResMeta ("panel/classic_calculate_panel");
            public static PanelResMeta classic_confirm_cancel_panel = new PanelResMeta ("panel/classic_confirm_cancel_panel");
            public static PanelResMeta classic_pause_panel = new PanelResMeta ("panel/classic_pause_panel");
            public static PanelResMeta confirm_cancel_panel = new PanelResMeta ("panel/confirm_cancel_panel");
            public static PanelResMeta daily_reward_panel = new PanelResMeta ("panel/daily_reward_panel");
            public static PanelResMeta final_score_panel = new PanelResMeta ("panel/final_score_panel");
            public static PanelResMeta game_buy_gems_panel = new PanelResMeta ("panel/game_buy_gems_panel");
            public static PanelResMeta game_panel = new PanelResMeta ("panel/game_panel");
            public static PanelResMeta get_stars_way_panel = new PanelResMeta ("panel/get_stars_way_panel");
            public static PanelResMeta guanka_guanghuan = new PanelResMeta ("panel/guanka_guanghuan");
            public static PanelResMeta guankakaiqi = new PanelResMeta ("panel/guankakaiqi");
            public static PanelResMeta guide_panel = new PanelResMeta ("panel/guide_panel");
            public static PanelResMeta item_confirm_cancel_panel = new PanelResMeta ("panel/item_confirm_cancel_panel");
            public static PanelResMeta looktv_panel = new PanelResMeta ("panel/looktv_panel");
            public static PanelResMeta normal_prepare_panel = new PanelResMeta ("panel/normal_prepare_panel");
            public static PanelResMeta normal_result_fail_panel = new PanelResMeta ("panel/normal_result_fail_panel");
            public static PanelResMeta notice_panel = new PanelResMeta ("panel/notice_panel");
            public static PanelResMeta pause_panel = new PanelResMeta ("panel/pause_panel");
            public static PanelResMeta step_mode_prepare_panel = new PanelResMeta ("panel/step_mode_prepare_panel");
            public static PanelResMeta step_mode_result_panel = new PanelResMeta ("panel/step_mode_result_panel");
            public static PanelResMeta store_panel = new PanelResMeta ("panel/store_panel");
            public static PanelResMeta story_panel = new PanelResMeta ("panel/story_panel");
            public static PanelResMeta story_prepare_panel = new PanelResMeta ("panel/story_prepare_panel");
            public static PanelResMeta story_result_panel = new PanelResMeta ("panel/story_result_panel");
            public static PanelResMeta story_tasks_panel = new PanelResMeta ("panel/story_tasks_panel");
            public static PanelResMeta toybox_check_panel = new PanelResMeta ("panel/toybox_check_panel");
            public static PanelResMeta toybox_panel = new PanelResMeta ("panel/toybox_panel");
            /// <summary>
            /// These paths have two folder levels, "panel/user_info/...", while the field names
            /// keep only the last segment. As a result, user_panel (a direct child of "panel/") and
            /// user_panel_2 (inside user_info) look alike as fields but point into different
            /// folders.
            /// </summary>
            public static PanelResMeta user_panel_2 = new PanelResMeta ("panel/user_info/user_panel_2");
            public static PanelResMeta user_panel_2_3 = new PanelResMeta ("panel/user_info/user_panel_2_3");
            public static PanelResMeta user_panel_3 = new PanelResMeta ("panel/user_info/user_panel_3");
            public static PanelResMeta user_panel_3_2 = new PanelResMeta ("panel/user_info/user_panel_3_2");
            public static PanelResMeta user_panel_4_2 = new PanelResMeta ("panel/user_info/user_panel_4_2");
            public static PanelResMeta user_panel_l1 = new PanelResMeta ("panel/user_info/user_panel_l1");
            public static PanelResMeta user_panel_l1_1 = new PanelResMeta ("panel/user_info/user_panel_l1_1");
            public static PanelResMeta user_panel_l2 = new PanelResMeta ("panel/user_info/user_panel_l2");
            public static PanelResMeta user_panel_l4 = new PanelResMeta ("panel/user_info/user_panel_l4");
            public static PanelResMeta user_panel = new PanelResMeta ("panel/user_panel");
            /// <summary>
            /// WaitingPanel keeps the capitalized spelling of its path, because the field name is
            /// copied from the path segment and not normalized.
            /// </summary>
            public static PanelResMeta WaitingPanel = new PanelResMeta ("panel/WaitingPanel");
            /// <summary>
            /// This is the start of the "stars_relative/" group of effect and board-piece prefabs.
            /// The names are used exactly as they appear in the asset paths, including poision and
            /// poision_effect.
            /// </summary>
            public static PanelResMeta color_kisser = new PanelResMeta ("stars_relative/color_kisser");
            public static PanelResMeta cool_effect = new PanelResMeta ("stars_relative/cool_effect");
            public static PanelResMeta fx_juqi = new PanelResMeta ("stars_relative/fx_juqi");
            public static PanelResMeta good_effect = new PanelResMeta ("stars_relative/good_effect");
            public static PanelResMeta highscore_effect = new PanelResMeta ("stars_relative/highscore_effect");
            public static PanelResMeta ice = new PanelResMeta ("stars_relative/ice");
            public static PanelResMeta jellyfish_daiji = new PanelResMeta ("stars_relative/jellyfish_daiji");
            public static PanelResMeta mission_effect = new PanelResMeta ("stars_relative/mission_effect");
            public static PanelResMeta overturn_effect = new PanelResMeta ("stars_relative/overturn_effect");
            public static PanelResMeta perfect_effect = new PanelResMeta ("stars_relative/perfect_effect");
            public static PanelResMeta poision = new PanelResMeta ("stars_relative/poision");
            public static PanelResMeta poision_effect = new PanelResMeta ("stars_relative/poision_effect");
            public static PanelResMeta pongpong = new PanelResMeta ("stars_relative/pongpong");
            public static PanelResMeta rock = new PanelResMeta ("stars_relative/rock");
            public static PanelResMeta rock_chip = new PanelResMeta ("stars_relative/rock_chip");
            public static PanelResMeta spider_effect = new PanelResMeta ("stars_relative/spider_effect");
            public static PanelResMeta spider_star = new PanelResMeta ("stars_relative/spider_star");
            public static PanelResMeta star = new PanelResMeta ("stars_relative/star");
            /// <summary>
            /// The story boards are spelled-out words, so alphabetical order places board_eight
            /// first and board_two last. board_nine_star is a separate prefab from board_nine, not
            /// a variant chosen at runtime.
            /// </summary>
            public static PanelResMeta board_eight = new PanelResMeta ("story/board_eight");
            public static PanelResMeta board_five = new PanelResMeta ("story/board_five");
            public static PanelResMeta board_four = new PanelResMeta ("story/board_four");
            public static PanelResMeta board_nine = new PanelResMeta ("story/board_nine");
            public static PanelResMeta board_nine_star = new PanelResMeta ("story/board_nine_star");
            public static PanelResMeta board_one = new PanelResMeta ("story/board_one");
            public static PanelResMeta board_seven = new PanelResMeta ("story/board_seven");
            public static PanelResMeta board_six = new PanelResMeta ("story/board_six");
            public static PanelResMeta board_three = new PanelResMeta ("story/board_three");
            public static PanelResMeta board_two = new PanelResMeta ("story/board_two");
        }

        /// <summary>
        /// Scene entries carry only a scene name with no folder. SceneResMeta.Path returns that
        /// name unchanged, so R.Scene.Main.Path yields "Main". Unlike the other groups, Scene has
        /// no dictionary, and its entries register nowhere.
        /// </summary>
        public class Scene
        {
            public static SceneResMeta HttpTest = new SceneResMeta ("HttpTest");
            public static SceneResMeta KeyboardTest = new SceneResMeta ("KeyboardTest");
            /// <summary>
            /// Of these entries, only Main is not named as a test scene. Renaming a scene in the
            /// project requires changing the string here to match.
            /// </summary>
            public static SceneResMeta Main = new SceneResMeta ("Main");
            public static SceneResMeta RandomMoveTest = new SceneResMeta ("RandomMoveTest");
            public static SceneResMeta SplineTest = new SceneResMeta ("SplineTest");
            public static SceneResMeta StarEaseTest = new SceneResMeta ("StarEaseTest");
        }

        /// <summary>
        /// Each particle entry takes two strings: a short name and a path, and the path is always
        /// "Particle/" followed by the same name. For example, pop_heidong is built from
        /// ("pop_heidong", "Particle/pop_heidong"). Keep the two strings consistent when adding an
        /// entry.
        /// </summary>
        public class Particle
        {
            /// <summary>
            /// Like PanelMap, this dictionary is declared above its entries, so it is initialized
            /// before any ParticleResMeta below is constructed. Nothing in this file writes to it.
            /// </summary>
            public static Dictionary<string, ParticleResMeta> DataMap = new Dictionary<string, ParticleResMeta>();
            
            public static ParticleResMeta pop_heidong = new ParticleResMeta ("pop_heidong", "Particle/pop_heidong");
            public static ParticleResMeta pop_heidong_xunhuan = new ParticleResMeta ("pop_heidong_xunhuan", "Particle/pop_heidong_xunhuan");
            public static ParticleResMeta pop_liuxing = new ParticleResMeta ("pop_liuxing", "Particle/pop_liuxing");
            public static ParticleResMeta pop_long_huoqiu = new ParticleResMeta ("pop_long_huoqiu", "Particle/pop_long_huoqiu");
            public static ParticleResMeta pop_tishixian = new ParticleResMeta ("pop_tishixian", "Particle/pop_tishixian");
            /// <summary>
            /// The five pop_xiaochu entries differ only in their color suffix. Their paths follow
            /// the same "Particle/&lt;name&gt;" rule as every other entry in this group.
            /// </summary>
            public static ParticleResMeta pop_xiaochu_blue = new ParticleResMeta ("pop_xiaochu_blue", "Particle/pop_xiaochu_blue");
            public static ParticleResMeta pop_xiaochu_green = new ParticleResMeta ("pop_xiaochu_green", "Particle/pop_xiaochu_green");
            public static ParticleResMeta pop_xiaochu_red = new ParticleResMeta ("pop_xiaochu_red", "Particle/pop_xiaochu_red");
            public static ParticleResMeta pop_xiaochu_violet = new ParticleResMeta ("pop_xiaochu_violet", "Particle/pop_xiaochu_violet");
            public static ParticleResMeta pop_xiaochu_yellow = new ParticleResMeta ("pop_xiaochu_yellow", "Particle/pop_xiaochu_yellow");
            public static ParticleResMeta pop_xingkong = new ParticleResMeta ("pop_xingkong", "Particle/pop_xingkong");
            /// <summary>
            /// Numbered names such as suduxian_001 and xingxing_diaoluo_001 keep the number in both
            /// the name and the path.
            /// </summary>
            public static ParticleResMeta suduxian_001 = new ParticleResMeta ("suduxian_001", "Particle/suduxian_001");
            public static ParticleResMeta ui_daodan = new ParticleResMeta ("ui_daodan", "Particle/ui_daodan");
            public static ParticleResMeta ui_daodan_hit = new ParticleResMeta ("ui_daodan_hit", "Particle/ui_daodan_hit");
            public static ParticleResMeta ui_fenshu = new ParticleResMeta ("ui_fenshu", "Particle/ui_fenshu");
            public static ParticleResMeta ui_guiji = new ParticleResMeta ("ui_guiji", "Particle/ui_guiji");
            public static ParticleResMeta ui_yanhua = new ParticleResMeta ("ui_yanhua", "Particle/ui_yanhua");
            public static ParticleResMeta xingxing_diaoluo_001 = new ParticleResMeta ("xingxing_diaoluo_001", "Particle/xingxing_diaoluo_001");
        }

        /// <summary>
        /// Holds only a dictionary; no image entries are declared in this class. The map therefore
        /// stays empty unless other code or NGUIImageResMeta instances fill it.
        /// </summary>
        public class NGUIImage
        {
            public static Dictionary<string, NGUIImageResMeta> ImageMap = new Dictionary<string, NGUIImageResMeta>();
        }

        /// <summary>
        /// Audio entries pair a clip name with a path under "sound/". For example, music07 is built
        /// from ("music07", "sound/music07"). The name and the last path segment are identical for
        /// every entry listed.
        /// </summary>
        public class Audio
        {
            /// <summary>
            /// Declared first, so it exists before any AudioResMeta below is constructed. This file
            /// itself never adds to it.
            /// </summary>
            public static Dictionary<string, AudioResMeta> AudioMap = new Dictionary<string, AudioResMeta>();
            
            /// <summary>
            /// The music tracks use two-digit numbers, music01 through music18. A nineteenth track
            /// would follow the same pattern: the field music19 with the strings ("music19",
            /// "sound/music19").
            /// </summary>
            public static AudioResMeta music01 = new AudioResMeta ("music01", "sound/music01");
            public static AudioResMeta music02 = new AudioResMeta ("music02", "sound/music02");
            public static AudioResMeta music03 = new AudioResMeta ("music03", "sound/music03");
            public static AudioResMeta music04 = new AudioResMeta ("music04", "sound/music04");
            public static AudioResMeta music05 = new AudioResMeta ("music05", "sound/music05");
            public static AudioResMeta music06 = new AudioResMeta ("music06", "sound/music06");
            public static AudioResMeta music07 = new AudioResMeta ("music07", "sound/music07");
            public static AudioResMeta music08 = new AudioResMeta ("music08", "sound/music08");
            public static AudioResMeta music09 = new AudioResMeta ("music09", "sound/music09");
            public static AudioResMeta music10 = new AudioResMeta ("music10", "sound/music10");
            public static AudioResMeta music11 = new AudioResMeta ("music11", "sound/music11");
            public static AudioResMeta music12 = new AudioResMeta ("music12", "sound/music12");
            public static AudioResMeta music13 = new AudioResMeta ("music13", "sound/music13");
            public static AudioResMeta music14 = new AudioResMeta ("music14", "sound/music14");
            public static AudioResMeta music15 = new AudioResMeta ("music15", "sound/music15");
            public static AudioResMeta music16 = new AudioResMeta ("music16", "sound/music16");
            public static AudioResMeta music17 = new AudioResMeta ("music17", "sound/music17");
            public static AudioResMeta music18 = new AudioResMeta ("music18", "sound/music18");
            /// <summary>
            /// star_click is the only non-music clip in the group. It sits in the same "sound/"
            /// folder as the tracks.
            /// </summary>
            public static AudioResMeta star_click = new AudioResMeta ("star_click", "sound/star_click");
        }

        /// <summary>
        /// Every field below is a StringResMeta, and its constructor adds it to StringMap under its
        /// key. Creating these fields therefore fills the map as a side effect, in declaration
        /// order, the first time the runtime initializes this class.
        /// </summary>
        public class StringRes {

            /// <summary>
            /// This dictionary must remain the first static field of the class. If it were moved
            /// below an entry, that entry's constructor would call Add on a null map and throw
            /// NullReferenceException. The runtime would report that as
            /// TypeInitializationException, and every later access to R.StringRes would fail.
            /// </summary>
            public static Dictionary<string, StringResMeta> StringMap = new Dictionary<string, StringResMeta>();
            
            /// <summary>
            /// Each key is the field name repeated as a string. Passing text_win where a string is
            /// expected calls Localization.Get("text_win"), and the key is also stored in StringMap
            /// under "text_win".
            /// </summary>
            public static StringResMeta text_win = new StringResMeta("text_win");
            public static StringResMeta text_lose = new StringResMeta("text_lose");
            public static StringResMeta text_level = new StringResMeta("text_level");
            public static StringResMeta text_storyMode = new StringResMeta ("text_storyMode");
            public static StringResMeta text_classicMode = new StringResMeta ("text_classicMode");
            public static StringResMeta text_stepMode = new StringResMeta ("text_stepMode");
            public static StringResMeta text_target = new StringResMeta ("text_target");
            public static StringResMeta text_timeLimit = new StringResMeta ("text_timeLimit");
            public static StringResMeta text_stepLimit = new StringResMeta ("text_stepLimit");
            public static StringResMeta text_targetScore = new StringResMeta ("text_targetScore");
            public static StringResMeta text_onceClearTarget = new StringResMeta ("text_onceClearTarget");
            public static StringResMeta text_chooseToy = new StringResMeta ("text_chooseToy");
            /// <summary>
            /// The key is the field name exactly as spelled, text_socre, so any lookup, whether
            /// through Localization or StringMap, must use that spelling.
            /// </summary>
            public static StringResMeta text_socre = new StringResMeta ("text_socre");
            public static StringResMeta text_toyBox = new StringResMeta ("text_toyBox");
            public static StringResMeta text_squareRest = new StringResMeta ("text_squareRest");
            public static StringResMeta text_extraRewardScore = new StringResMeta ("text_extraRewardScore");
            public static StringResMeta text_confirmButton = new StringResMeta ("text_confirmButton");
            public static StringResMeta text_pause = new StringResMeta ("text_pause");
            public static StringResMeta text_shareForReward = new StringResMeta ("text_shareForReward");
            /// <summary>
            /// Item keys are grouped by number range: 21001–21008, 20001–20008, 10001–10003 and
            /// 11001–11003. Adding a key that already exists, for example a second item_21001,
            /// makes Dictionary.Add throw ArgumentException during type initialization.
            /// </summary>
            public static StringResMeta item_21001 = new StringResMeta ("item_21001");
            public static StringResMeta item_21002 = new StringResMeta ("item_21002");
            public static StringResMeta item_21003 = new StringResMeta ("item_21003");
            public static StringResMeta item_21004 = new StringResMeta ("item_21004");
            public static StringResMeta item_21005 = new StringResMeta ("item_21005");
            public static StringResMeta item_21006 = new StringResMeta ("item_21006");
            public static StringResMeta item_21007 = new StringResMeta ("item_21007");
            public static StringResMeta item_21008 = new StringResMeta ("item_21008");
            public static StringResMeta item_20001 = new StringResMeta ("item_20001");
            public static StringResMeta item_20002 = new StringResMeta ("item_20002");
            public static StringResMeta item_20003 = new StringResMeta ("item_20003");
            public static StringResMeta item_20004 = new StringResMeta ("item_20004");
            public static StringResMeta item_20005 = new StringResMeta ("item_20005");
            public static StringResMeta item_20006 = new StringResMeta ("item_20006");
            public static StringResMeta item_20007 = new StringResMeta ("item_20007");
            public static StringResMeta item_20008 = new StringResMeta ("item_20008");
            public static StringResMeta text_getWay1 = new StringResMeta ("text_getWay1");
            public static StringResMeta text_level_from = new StringResMeta ("text_level_from");
            public static StringResMeta text_target_for_score = new StringResMeta ("text_target_for_score");
            public static StringResMeta text_score_get = new StringResMeta ("text_score_get");
            public static StringResMeta text_extraReward = new StringResMeta ("text_extraReward");
            public static StringResMeta text_continue = new StringResMeta ("text_continue");
            public static StringResMeta text_diamond_continue = new StringResMeta ("text_diamond_continue");
            public static StringResMeta text_continue_level = new StringResMeta ("text_continue_level");
            public static StringResMeta text_target_step = new StringResMeta ("text_target_step");
            public static StringResMeta text_target_step_cost = new StringResMeta ("text_target_step_cost");
            public static StringResMeta text_target_step_reward = new StringResMeta ("text_target_step_reward");
            public static StringResMeta text_NoDiamondTitle = new StringResMeta ("text_NoDiamondTitle");
            public static StringResMeta text_NoDiamondToRecharge = new StringResMeta ("text_NoDiamondToRecharge");
            public static StringResMeta text_clearNum = new StringResMeta ("text_clearNum");
            public static StringResMeta text_costStarsTitle = new StringResMeta ("text_costStarsTitle");
            public static StringResMeta text_costStarsNum = new StringResMeta ("text_costStarsNum");
            public static StringResMeta text_starsNotEnough = new StringResMeta ("text_starsNotEnough");
            public static StringResMeta text_starsNotEnoughTitle = new StringResMeta ("text_starsNotEnoughTitle");
            public static StringResMeta item_10001 = new StringResMeta ("item_10001");
            public static StringResMeta item_10002 = new StringResMeta ("item_10002");
            public static StringResMeta item_10003 = new StringResMeta ("item_10003");
            public static StringResMeta text_buyItemTitle = new StringResMeta ("text_buyItemTitle");
            public static StringResMeta text_buyItemMsg = new StringResMeta ("text_buyItemMsg");
            public static StringResMeta item_11001 = new StringResMeta ("item_11001");
            public static StringResMeta item_11002 = new StringResMeta ("item_11002");
            public static StringResMeta item_11003 = new StringResMeta ("item_11003");
            public static StringResMeta text_remainStarsCount = new StringResMeta ("text_remainStarsCount");
            public static StringResMeta text_remainStarsPoint = new StringResMeta ("text_remainStarsPoint");
            public static StringResMeta text_restartGame = new StringResMeta ("text_restartGame");
            /// <summary>
            /// Error keys exist only for the numbers listed. There is no error_2 or error_12, so
            /// code that builds a key like "error_" + code and looks it up in StringMap has to
            /// handle a missing key.
            /// </summary>
            public static StringResMeta error_1 = new StringResMeta ("error_1");
            public static StringResMeta error_3 = new StringResMeta ("error_3");
            public static StringResMeta error_4 = new StringResMeta ("error_4");
            public static StringResMeta error_5 = new StringResMeta ("error_5");
            public static StringResMeta error_6 = new StringResMeta ("error_6");
            public static StringResMeta error_7 = new StringResMeta ("error_7");
            public static StringResMeta error_8 = new StringResMeta ("error_8");
            public static StringResMeta error_9 = new StringResMeta ("error_9");
            public static StringResMeta error_10 = new StringResMeta ("error_10");
            public static StringResMeta error_11 = new StringResMeta ("error_11");
            public static StringResMeta error_13 = new StringResMeta ("error_13");
            public static StringResMeta error_14 = new StringResMeta ("error_14");
            public static StringResMeta error_15 = new StringResMeta ("error_15");
            public static StringResMeta text_invalid_username = new StringResMeta ("text_invalid_username");
            public static StringResMeta text_invalid_email = new StringResMeta ("text_invalid_email");
            public static StringResMeta text_invalid_password = new StringResMeta ("text_invalid_password");
            public static StringResMeta text_password_not_match = new StringResMeta ("text_password_not_match");
            /// <summary>
            /// Keys such as text_update_username_sucess keep their spelling exactly, because they
            /// must match the localization table entry and the StringMap key character for
            /// character.
            /// </summary>
            public static StringResMeta text_update_username_sucess = new StringResMeta ("text_update_username_sucess");
            public static StringResMeta text_update_password_sucess = new StringResMeta ("text_update_password_sucess");
            public static StringResMeta text_bind_facebook_sucess = new StringResMeta ("text_bind_facebook_sucess");
            public static StringResMeta text_levelGuide = new StringResMeta ("text_levelGuide");
            public static StringResMeta text_guide1 = new StringResMeta ("text_guide1");
            public static StringResMeta text_guide2 = new StringResMeta ("text_guide2");
            public static StringResMeta text_guide3 = new StringResMeta ("text_guide3");
            public static StringResMeta text_guide4 = new StringResMeta ("text_guide4");
            /// <summary>
            /// The keys are distinguished only by their final word (ExtraStep and ExtraTime), so
            /// each must be referenced through its own field.
            /// </summary>
            public static StringResMeta text_advDisplayExtraStep = new StringResMeta ("text_advDisplayExtraStep");
            public static StringResMeta text_advDisplayExtraTime = new StringResMeta ("text_advDisplayExtraTime");
            public static StringResMeta text_androidQuitTitle = new StringResMeta ("text_androidQuitTitle");
            public static StringResMeta text_androidQuitInfo = new StringResMeta ("text_androidQuitInfo");
            public static StringResMeta text_starConditionTitle = new StringResMeta ("text_starConditionTitle");
            public static StringResMeta text_starCondition = new StringResMeta ("text_starCondition");
            public static StringResMeta text_stepModeStarCondition = new StringResMeta ("text_stepModeStarCondition");
            public static StringResMeta text_timeModeStarCondition = new StringResMeta ("text_timeModeStarCondition");
            public static StringResMeta text_setName = new StringResMeta ("text_setName");
            public static StringResMeta text_setNameInfo = new StringResMeta ("text_setNameInfo");
            public static StringResMeta text_inputName = new StringResMeta ("text_inputName");
            public static StringResMeta text_save = new StringResMeta ("text_save");
            public static StringResMeta text_logIn = new StringResMeta ("text_logIn");
            public static StringResMeta text_welcomeInfo1 = new StringResMeta ("text_welcomeInfo1");
            public static StringResMeta text_welcomeInfo2 = new StringResMeta ("text_welcomeInfo2");
            public static StringResMeta text_welcomeInfo3 = new StringResMeta ("text_welcomeInfo3");
            public static StringResMeta text_InputPasswordInfo = new StringResMeta ("text_InputPasswordInfo");
            public static StringResMeta text_RepeatPasswordInfo = new StringResMeta ("text_RepeatPasswordInfo");
            public static StringResMeta text_skipRegister = new StringResMeta ("text_skipRegister");
            public static StringResMeta text_completeRegister = new StringResMeta ("text_completeRegister");
            public static StringResMeta text_completeRegisterInfo = new StringResMeta ("text_completeRegisterInfo");
            public static StringResMeta text_resume = new StringResMeta ("text_resume");
            public static StringResMeta text_editPersonalData = new StringResMeta ("text_editPersonalData");
            public static StringResMeta text_editAccount = new StringResMeta ("text_editAccount");
            public static StringResMeta text_inputOldPassword = new StringResMeta ("text_inputOldPassword");
            public static StringResMeta text_inputNewPassword = new StringResMeta ("text_inputNewPassword");
            public static StringResMeta text_repeatNewPassword = new StringResMeta ("text_repeatNewPassword");
            public static StringResMeta text_logOut = new StringResMeta ("text_logOut");
            public static StringResMeta text_logOutCancel = new StringResMeta ("text_logOutCancel");
            public static StringResMeta text_logOutWarning = new StringResMeta ("text_logOutWarning");
            public static StringResMeta text_logInWelcome = new StringResMeta ("text_logInWelcome");
            public static StringResMeta text_logInWelcomeInfo = new StringResMeta ("text_logInWelcomeInfo");
            public static StringResMeta text_logInCamel = new StringResMeta ("text_logInCamel");
            public static StringResMeta text_inputEmailInfo = new StringResMeta ("text_inputEmailInfo");
            public static StringResMeta text_inputEmail = new StringResMeta ("text_inputEmail");
            public static StringResMeta text_inputPassword = new StringResMeta ("text_inputPassword");
            public static StringResMeta text_close = new StringResMeta ("text_close");
            public static StringResMeta text_back = new StringResMeta ("text_back");
            public static StringResMeta text_account_setting = new StringResMeta ("text_account_setting");
            public static StringResMeta text_account_already_connected = new StringResMeta ("text_account_already_connected");
            public static StringResMeta text_account_saving = new StringResMeta ("text_account_saving");
            public static StringResMeta text_purchase_fail = new StringResMeta ("text_purchase_fail");
            public static StringResMeta text_bind_facebook_already = new StringResMeta ("text_bind_facebook_already");
            public static StringResMeta text_newplayer = new StringResMeta ("text_newplayer");
            /// <summary>
            /// This is the last registered key. Any entry added after it is also added to
            /// StringMap, as long as its key is unique.
            /// </summary>
            public static StringResMeta text_classicModeRecord = new StringResMeta ("text_classicModeRecord");
        }
    }

    /// <summary>
    /// The scene metadata stores the name it was constructed with and exposes it through Path. It
    /// does no validation and no registration, so an empty or null name is stored as is.
    /// </summary>
    public class SceneResMeta : ResMeta
    {
        /// <summary>
        /// Set only in the constructor and never changed afterwards.
        /// </summary>
        private string path;
        public SceneResMeta(string _path)
        {
            this.path = _path;
        }
        /// <summary>
        /// Returns the stored name unchanged; for R.Scene.SplineTest this is "SplineTest".
        /// </summary>
        public override string Path
        { 
            get{ return this.path; }
        }
    }
    
    /// <summary>
    /// Spine metadata with two separate paths: an info path and a data path. Only the data path is
    /// returned through the overridden Path, so code that handles every ResMeta by Path sees the
    /// data path alone.
    /// </summary>
    public class SpineResMeta:ResMeta
    {
        private string infoPath;
        private string dataPath;
        
        /// <summary>
        /// The two arguments are stored in order, info first and data second. Swapping them at a
        /// call site would silently exchange what InfoPath and Path return.
        /// </summary>
        public SpineResMeta(string _infoPath, string _dataPath)
        {
            this.infoPath = _infoPath;
            this.dataPath = _dataPath;
        }
        
        /// <summary>
        /// The only way to read the info path, because the base Path property returns the data path
        /// instead.
        /// </summary>
        public string InfoPath
        {
            get{ return this.infoPath; }
        }
        
        /// <summary>
        /// Overrides ResMeta.Path with the data path. For example, an instance built as ("a_info",
        /// "a_data") returns "a_data" here and "a_info" from InfoPath.
        /// </summary>
        public override string Path
        {
            get { return this.dataPath; }
        }
    }
    
    /// <summary>
    /// A localized-string handle. Path holds a lookup key instead of a file path, and the implicit
    /// conversion turns the handle into display text.
    /// </summary>
    public class StringResMeta:ResMeta
    {
        /// <summary>
        /// This is the lookup key, and StringMap uses the same string as its key.
        /// </summary>
        private string key;
        /// <summary>
        /// Each new instance registers itself, so creating one from outside R also fills StringMap.
        /// Accessing StringMap first makes the runtime initialize R.StringRes, which creates and
        /// registers all the declared entries. Only then is the new key added.
        /// </summary>
        public StringResMeta(string _key)
        {
            this.key = _key;
            // Add is used instead of the indexer, so a repeated key throws ArgumentException
            // rather than replacing the earlier entry. A null key throws ArgumentNullException.
            R.StringRes.StringMap.Add(_key, this);
        }
        /// <summary>
        /// Returns the key, such as "text_pause", not a file path. ResMeta code that expects a path
        /// will receive this key instead.
        /// </summary>
        public override string Path
        {
            get{ return key; }
        }
        
        /// <summary>
        /// Lets a handle be used where a string is needed. For example, label text assigned from
        /// R.StringRes.text_close becomes Localization.Get("text_close"). This class caches
        /// nothing, so Localization.Get runs on every conversion. A null handle throws
        /// NullReferenceException when resMeta.Path is read.
        /// </summary>
        public static implicit operator string(StringResMeta resMeta)
        {
            return Localization.Get(resMeta.Path);
        }
    }
}
