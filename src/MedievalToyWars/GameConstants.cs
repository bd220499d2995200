/*
 * Collects the game's tuning values in one static class: screen targets, sound levels, timings,
 * animation keyframes, colors, pool sizes, cooldowns and per-ammunition trajectory settings. Most
 * are compile-time constants that the compiler copies into every place that reads them. Colors,
 * vectors, arrays and the dictionary are static readonly fields, built once when the class is
 * initialized. The static constructor is the only code that runs here: it fills the trajectory
 * dictionary for three ammunition types after the field initializers have created it. Every
 * keyframe array pairs a time with a scale, vector, color or float, and lists its entries in
 * ascending time order.
 */
namespace peldador.MedievalToyWars {
    using Levels;
    using Levels.Elements.Ammunitions;
    using UnityEngine;
    using Utils;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Static and internal, so there is a single copy of each value, visible only inside this
    /// assembly. Reading a const does not trigger the static constructor; reading a static readonly
    /// field or TRAJECTORY_CONFIGURATIONS does.
    /// </summary>
    internal static class GameConstants {
        internal const string APP_NAME = "Tiny Empire";
        /// <summary>
        /// The format has one {0} slot, so string.Format with TINY_EMPIRE_REVIEW_ALIAS as the
        /// argument produces the complete address.
        /// </summary>
        internal const string REVIEW_URL_FORMAT = "http://services.example/redirectme.php?appAlias={0}",
            TINY_EMPIRE_REVIEW_ALIAS = "TINY_EMPIRE";
        internal const string AD_RETRIEVAL_WEBSERVICE_ADDRESS = "http://services.example/tinyempire_ads.txt",
            ANALYTICS_WEB_SERVICE_URL = "http://analytics.example/analytics/";
        internal const string
            SAVE_KEY = "YOUR_SAVE_KEY",
            SAVE_VECTOR = "YOUR_SAVE_VECTOR",
            SAVE_SALT = "YOUR_SAVE_SALT";
        internal const string FLURRY_KEY = "YOUR_FLURRY_KEY";
        internal const string ADCOLONY_APP_ID = "YOUR_ADCOLONY_APP_ID", ADCOLONY_VIDEO_ZONE_ID = "YOUR_ADCOLONY_VIDEO_ZONE_ID";
        internal const string ADMOB_AD_UNIT_ID = "YOUR_ADMOB_AD_UNIT_ID";
        internal const string UNITY_ADS_APP_ID = "YOUR_UNITY_ADS_APP_ID", APP_LOVIN_SDK_KEY = "YOUR_APP_LOVIN_SDK_KEY", UNITY_ADS_ZONE_ID = "rewardedVideoZone";
        internal const float INTERSTITIAL_COOLDOWN = 60F;

#region STARTER VARIABLES
        /// <summary>
        /// Together with TARGET_HEIGHT this gives a width-to-height ratio of 1136 / 640 = 1.775.
        /// </summary>
        internal const int TARGET_WIDTH = 1136;
        internal const int TARGET_HEIGHT = 640;
        internal const float TARGET_ORTOGRAPHIC_SIZE = 1F;
        internal const int DEFAULT_FRAME_RATE = 60;
        internal const string DEFAULT_HAT_NAME = "NORMAL";
        internal const string DEFAULT_CANNON_NAME = "NORMAL";
#endregion
#region SOUND
        internal const float DEFAULT_CROSSFADE_DURATION = 1.5F;
        internal const float LOWERED_MUSIC_VOLUME = 0.1F;
        internal const float VOLUME_FADE_VELOCITY = 0.5F;
        internal const float DEFAULT_MUSIC_VOLUME = 0.9F;
        internal const float DEFAULT_TYPING_DELAY = 0.0125F;
#endregion
#region TIMEOUTS
        internal const float DEFAULT_TIMEOUT = 10F;
#endregion
#region SHINE
        internal const float GUI_SHINE_STAR_INTERVAL = 5F;
        internal const float GUI_SHINE_DIAMOND_INTERVAL = 5F;
        internal const float SHINE_TIME_OFFSET_MINIMUM = 0F;
        internal const float SHINE_TIME_OFFSET_MAXIMUM = 1F;
#endregion
#region CANNON
        /// <summary>
        /// The names describe squared magnitudes. If the values are compared against a vector's
        /// sqrMagnitude, they match speeds of about sqrt(2.5) ≈ 1.58 and sqrt(14) ≈ 3.74, and no
        /// square root is needed per comparison.
        /// </summary>
        internal const float MINIMUM_SQUARED_MAGNITUDE_LAUNCH_VELOCITY = 2.5F;
        internal const float MAXIMUM_SQUARED_MAGNITUDE_LAUNCH_VELOCITY = 14F;
#endregion
#region TRAJECTORY
        /// <summary>
        /// Unity Color components run from 0 to 1. This start color and the end color on the next
        /// line differ only in green, 0.7529 against 0.5098, so the line shades from one orange to
        /// another.
        /// </summary>
        internal static readonly Color STARTING_COLOR_AVAILABLE_LINE_RENDERER_TRAJECTORY_MIN = new Color(1F, 0.7529F, 0.0157F, 1F);
        internal static readonly Color ENDING_COLOR_AVAILABLE_LINE_RENDERER_TRAJECTORY_MIN = new Color(1F, 0.5098F, 0.0157F, 1F);
        /// <summary>
        /// The start and end colors are both Color.red, so at the maximum end the line is one solid
        /// color with no gradient.
        /// </summary>
        internal static readonly Color STARTING_COLOR_AVAILABLE_LINE_RENDERER_TRAJECTORY_MAX = Color.red;
        internal static readonly Color ENDING_COLOR_AVAILABLE_LINE_RENDERER_TRAJECTORY_MAX = Color.red;
        /// <summary>
        /// Copies the RGB of Color.black and sets alpha to 0.5, giving (0, 0, 0, 0.5). The gray end
        /// color on the next line becomes (0.5, 0.5, 0.5, 0.5) the same way.
        /// </summary>
        internal static readonly Color STARTING_COLOR_UNAVAILABLE_LINE_RENDERER_TRAJECTORY = new Color(Color.black.r, Color.black.g, Color.black.b, 0.5F);
        internal static readonly Color ENDING_COLOR_UNAVAILABLE_LINE_RENDERER_TRAJECTORY = new Color(Color.gray.r, Color.gray.g, Color.gray.b, 0.5F);
        internal const float ENDING_SIZE_LINE_RENDERER_TRAJECTORY = 0.01F;
        internal const string MATERIAL_LINE_RENDERER_TRAJECTORY = "TrajectoryLineMaterial";
        internal const float INTERVAL_TO_DRAW_TRAJECTORY = 0.1F;
        /// <summary>
        /// At 10 frames per second each frame lasts 1 / 10 = 0.1, the same value as
        /// INTERVAL_TO_DRAW_TRAJECTORY.
        /// </summary>
        internal const float TRAJECTORY_ANIMATION_FRAMES_PER_SECOND = 10F;
#endregion
#region TOUCH_POINT
        internal const float X_TOUCH_POINT_MULTIPLIER = 2.025F;
        internal const float Y_TOUCH_POINT_MULTIPLIER = 2.25F;
        /// <summary>
        /// Together with Y_TOUCH_POINT_MAXIMUM this bounds a range from 0.5 to 0.7.
        /// </summary>
        internal const float Y_TOUCH_POINT_MINIMUM = 0.5F;
        internal const float Y_TOUCH_POINT_MAXIMUM = 0.7F;
#endregion
#region EXPLOSION
        internal const int NUMBER_OF_EXPLOSIONS_IN_POOL = 5;
        
        internal const float DEFAULT_MASS = 0.5F;
        internal const float DEFAULT_EXPLOSION_FORCE = 1.2F;
        
        /// <summary>
        /// Keys are exact runtime types, so a subclass of one of the listed ammunition classes
        /// finds no entry. Looking up any unlisted type with the indexer throws
        /// KeyNotFoundException, while TryGetValue returns false instead. The field is readonly,
        /// but the dictionary's contents can still be changed by any code in the assembly.
        /// </summary>
        internal static readonly Dictionary<System.Type, TrajectoryConfiguration> TRAJECTORY_CONFIGURATIONS = new Dictionary<Type, TrajectoryConfiguration>();
        /// <summary>
        /// Static field initializers run before this body, so TRAJECTORY_CONFIGURATIONS already
        /// exists when the entries are stored.
        /// </summary>
        static GameConstants() {
            // Assigning through the indexer replaces an existing entry instead of throwing, so a
            // repeated key would silently keep only the last value. Each animation configuration
            // receives the same type as its key. The three entries differ only in the first number
            // (0.07, 0.05, 0.07) and in the last two arguments.
            TRAJECTORY_CONFIGURATIONS[typeof(RockAmmunition)] = new TrajectoryConfiguration(0.07F, new TrajectoryAnimationConfiguration(typeof(RockAmmunition), 5, 60, 3, 1.85F));
            TRAJECTORY_CONFIGURATIONS[typeof(BombAmmunition)] = new TrajectoryConfiguration(0.05F, new TrajectoryAnimationConfiguration(typeof(BombAmmunition), 5, 60, 3, 1.7F));
            TRAJECTORY_CONFIGURATIONS[typeof(FireBombAmmunition)] = new TrajectoryConfiguration(0.07F, new TrajectoryAnimationConfiguration(typeof(FireBombAmmunition), 5, 60, 4, 1.3F));
        }
        
        internal const float FORCE_RADIUS_MULTIPLIER = 4F;
        internal const float EXPLOSION_RADIUS_MODIFIER = 10F;
        internal const float UPWARDS_MODIFIER = 0.1F;
        /// <summary>
        /// Together with MAXIMUM_TORQUE_ROTATION this gives a range symmetric around zero, from -50
        /// to 50.
        /// </summary>
        internal const float MINIMUM_TORQUE_ROTATION = -50F;
        internal const float MAXIMUM_TORQUE_ROTATION = 50F;
#endregion
        
#region BOMBS
        internal const int DESELECTED_BOMB_POOL_SIZE = 5;
        internal const float Z_POSITION_OF_DESELECTED_BOMB = -0.01F;
        /// <summary>
        /// This value is 0.02 more negative than Z_POSITION_OF_DESELECTED_BOMB, which places
        /// selected and deselected bombs at different depths.
        /// </summary>
        internal const float Z_POSITION_OF_SELECTED_BOMB = -0.03F;
        /// <summary>
        /// Two keyframes: scale 2.4 at 0.1, then 2.0 at 0.2. Z stays at 1 so depth is never scaled.
        /// Every reader shares this array, so writing to an element changes it for all of them.
        /// </summary>
        internal static readonly TimeAndScale[] TIME_AND_SCALE_FOR_SELECTED_BOMB_ANIMATION = new TimeAndScale[] {
            new TimeAndScale(0.1F, new Vector3(2.4F, 2.4F, 1F)),
            new TimeAndScale(0.2F, new Vector3(2.0F, 2.0F, 1F))
        };
        
        internal const float TIME_TO_MOVE_BOMBS = 0.3F;
        internal const float TIME_TO_FADEOUT_BOMBS = 0.1F;
        /// <summary>
        /// Three ascending times; the container exit array below has two.
        /// </summary>
        internal static readonly float[] ANIMATIONS_TIMES_FOR_BOMB_SELECTOR_ENTER = { 0.3F, 0.4F, 0.6F };
        internal const float Y_DISLOCATION_FOR_BOMB_SELECTOR_ENTER = 0.03F;
        internal static readonly float[] ANIMATIONS_TIMES_FOR_BOMB_CONTAINER_EXIT = { 0.2F, 0.8F };
        internal const float Y_DISLOCATION_FOR_BOMB_CONTAINER_EXIT = 0.05F;
        internal const float DISABLED_CONSUMABLE_ALPHA = 0.2745F;
        internal const float SPACING_BETWEEN_CONSUMABLES = 0.03F;
#endregion

#region GAME_OVER
        /// <summary>
        /// The middle keyframe uses MINIMUM_SQUARED_MAGNITUDE_LAUNCH_VELOCITY (2.5) as its X and Y
        /// scale, so changing that cannon value also changes this keyframe. The scale runs 0, then
        /// 2.5 at 0.3, then 2 at 0.4.
        /// </summary>
        internal static readonly TimeAndScale[] TIME_AND_SCALE_FOR_STARS_IN_GAME_OVER = new TimeAndScale[] {
            new TimeAndScale(0.0F, Vector3.zero),
            new TimeAndScale(0.3F, new Vector3(MINIMUM_SQUARED_MAGNITUDE_LAUNCH_VELOCITY, MINIMUM_SQUARED_MAGNITUDE_LAUNCH_VELOCITY, 1F)),
            new TimeAndScale(0.4F, new Vector3(2F, 2F, 1F))
        };
        internal static readonly float[] SKULL_MOVE_TIMES = { 0.3F, 0.4F };
        internal const float SKULL_MOVE_Y_SHAKE = 0.03F;
        /// <summary>
        /// The scale grows from 0 to 1.25 at 0.3, then settles back to 1 at 0.4, overshooting its
        /// final size.
        /// </summary>
        internal static readonly TimeAndScale[] TIME_AND_SCALE_FOR_BUTTONS_IN_GAME_OVER = new TimeAndScale[] {
            new TimeAndScale(0.0F, Vector3.zero),
            new TimeAndScale(0.3F, new Vector3(1.25F, 1.25F, 1F)),
            new TimeAndScale(0.4F, Vector3.one)
        };
#endregion
    
#region FOG_MAP_INDICATOR
        internal const int BT_FORCE_TO_MAP_SPRITE_INDEX = 114;
        internal const int BT_MAP_INDEX = 20;
#endregion
    
#region DEBUG_EXPLOSION
        internal const string MATERIAL_DEBUG_EXPLOSION_RADIUS = "DebugSphereRadius";
        internal const float LIFE_TIME_DEBUG_SPHERE_RADIUS = 2F;
#endregion
    
#region RESULT_PANEL
        /// <summary>
        /// Two slots; for example, arguments 2 and 3 produce "2/3".
        /// </summary>
        internal const string COLLECTED_STARS_FORMAT = "{0}/{1}";
        /// <summary>
        /// The product is evaluated at compile time and equals 1.0.
        /// </summary>
        internal const float MAGE_SHIELD_IDLE_ANIMATION_INTERVAL = 0.2F * 5.0F;
        internal const float DIAMOND_QUANTITY_EFFECT_Z_POSITION_OFFSET = -0.01F;
        internal const float DIAMOND_QUANTITY_MOVE_Y_OFFSET = 0.13F;
        internal const float DIAMOND_QUANTITY_MOVE_Y_TIME = 0.6F;
        internal const float DIAMOND_QUANTITY_FADE_OUT_TIME = 0.3F;
        internal const float MINE_DIAMOND_HUD_PARTICLE_SPAWN_INTERVAL = 0.08F;
        internal const float DIAMOND_HUD_PARTICLE_Z_POSITION = 3F;
        internal const float DIAMOND_HUD_PARTICLE_MOVE_TIME = 0.6F;
        internal const string MINE_LOCAL_NOTIFICATION_ICON = "ic_stat_icon_notification";
        internal const string MINE_LOCAL_NOTIFICATION_LARGE_ICON = "ic_notification_large";
        internal const string MINE_LOCAL_NOTIFICATION_SOUND = "sfx_local_notification.wav";
        internal const string LOST_AURA_SPRITE_NAME = "gradiente_gameover";
        internal const string WIN_AURA_SPRITE_NAME = "gradiente_gamwin";
        internal const string LOST_MARK_SPRITE_NAME = "lost_mark";
        internal const string WIN_MARK_SPRITE_NAME = "won_mark";
        /// <summary>
        /// The scale pulses from 3 up to 3.75, a 25% increase, and back to 3 within 0.4.
        /// </summary>
        internal static readonly TimeAndScale[] TIME_AND_SCALE_FOR_MINE_SCALE_ANIMATION = new TimeAndScale[] {
            new TimeAndScale(0.0F, new Vector3(3F, 3F, 1F)),
            new TimeAndScale(0.2F, new Vector3(3.75F, 3.75F, 1F)),
            new TimeAndScale(0.4F, new Vector3(3F, 3F, 1F))
        };
        /// <summary>
        /// The balloon returns to scale 1 at 0.45 after peaking at 1.2 halfway, at 0.225.
        /// </summary>
        internal static readonly TimeAndScale[] MINE_BALLOON_TIME_AND_SCALE = new TimeAndScale[] {
                new TimeAndScale(0.0F, new Vector3(1F, 1F, 1F)),
                new TimeAndScale(0.225F, new Vector3(1.2F, 1.2F, 1F)),
                new TimeAndScale(0.45F, new Vector3(1F, 1F, 1F))
            };
        internal static readonly Vector3 MINE_HAND_OFFSET = new Vector3(0.037F, -0.1754F, -0.001F);
        /// <summary>
        /// The two-argument Vector3 constructor sets z to 0, so only Y changes: 0.45 at 0.3, then
        /// 0.4 at 0.4.
        /// </summary>
        internal static readonly TimeAndVector3[] COIN_BREAKING_Y_DISLOCATION_VALUES = new TimeAndVector3[] {
            new TimeAndVector3(0.3F, new Vector3(0F, 0.45F)),
            new TimeAndVector3(0.4F, new Vector3(0F, 0.4F))
        };
        /// <summary>
        /// The times work out to 0.1, 0.2 and 0.3. The three-argument Color constructor sets alpha
        /// to 1.
        /// </summary>
        internal static readonly TimeAndColor[] LOADING_TEXT_ANIMATION_COLORS = new TimeAndColor[] {
            new TimeAndColor(0.05F * 2F, new Color(0.1647F, 0.2392F, 0.298F)),
            new TimeAndColor(0.1F * 2F, new Color(0.1294F, 0.1451F, 0.1608F)),
            new TimeAndColor(0.3F, new Color(0.1215F, 0.1176F, 0.1176F))
        };
        
        internal const float COIN_BREAKING_DISAPPEAR_TIME = 0.2F;
        internal const float COIN_BREAKING_Z_POSITION = 6F;
        internal const float COIN_BREAKING_MULTIPLE_SPACING = 0.05F;
        internal const float SHINE_PADLOCK_INTERVAL = 5F;
#endregion
    
#region RESULT_POPUP
        internal const float SPACE_BETWEEN_BUTTONS_IN_POPUP = 0.01F;
#endregion
    
#region STORE
        internal const float KING_X_DISLOCATION = 0.12F;
        internal const float SPACE_BETWEEN_STORE_ITEMS = 0.08F;
#endregion
    
#region TUTORIAL
        /// <summary>
        /// An argument of 3 yields "TUTORIAL_3_TITLE" here and "TUTORIAL_3" on the next line.
        /// </summary>
        internal const string TUTORIAL_TITLE_LOCALIZED_STRING_FORMAT = "TUTORIAL_{0}_TITLE";
        internal const string TUTORIAL_LOCALIZED_STRING_FORMAT = "TUTORIAL_{0}";
        internal const float TUTORIAL_ANIMATION_Y_POSITION = -0.0765208F;
        internal const float TUTORIAL_ANIMATION_Z_POSITION = -0.02F;
    
        internal const float LOADING_FORCED_TIME = 1.0F;
        internal const int BERRANTE_OFF_INDEX = 34;
        internal const int BERRANTE_ON_INDEX = 32;
        internal const float TUTORIAL_HAND_FADE_IN_TIME = 0.2F;
        internal const float TUTORIAL_HAND_FADE_OUT_TIME = 0.3F;
        internal const float TUTORIAL_HAND_STAYED_ALPHA_TIME = 0.3F;
        internal const float TUTORIAL_HAND_TRANSITION_ALPHA_TIME = 0.5F;
        internal const float TUTORIAL_PANELS_REMOVE_TIME = 0.75F;
        internal const float TUTORIAL_PAPER_OPEN_TIME = 0.333F;
        internal const float TUTORIAL_TITLE_Y_DISLOCATION = 0.1F;
        internal const float TUTORIAL_TITLE_Y_DISLOCATION_MOMENT_PERCENT = 0.65F;
        internal const float TUTORIAL_DIAMOND_GIFT_MULTIPLIER = 1F;
#endregion

#region SPLASH
        internal const float SPLASH_DELAY = 2F;
#endregion

#region FLAG
        internal const float Z_POSITION_ON_DIE = 8.3F;
        /// <summary>
        /// Together with FLAG_IDLE_MAXIMUM_RANDOM_TIME this bounds a range from 8 to 20.
        /// </summary>
        internal const float FLAG_IDLE_MINIMUM_RANDOM_TIME = 8F;
        internal const float FLAG_IDLE_MAXIMUM_RANDOM_TIME = 20F;
        internal static readonly float[] OUTER_AURA_SCALE_ANIMATION_TIMES = { 0.3F, 0.4F };
        internal static readonly Vector3 FLAG_HAND_OFFSET = new Vector3(0.037F, -0.061F, -0.001F);
#endregion

#region NEXT_LEVEL_INDICATOR
        internal const float NEXT_LEVEL_INDICATOR_Y_OFFSET = 0.03F;
        internal const float NEXT_LEVEL_INDICATOR_Z_POSITION = -1F;
#endregion

#region RESULT_PANEL_IN_NEXT_LEVEL_VIEW
        internal const float BIRD_FADE_TIME = 0.3F;
#endregion

#region DIAMOND_SPLASH_VIEW
        internal const int NUMBER_OF_DIAMONDS_TO_SPAWN = 25;
        internal const float TIME_TO_UPDATE_DIAMOND_COUNTER = 0.2F;
#endregion
        internal const float DELAY_TO_CLOSE_DIAMOND_REWARD_VIEW = 1F;

#region WEATHER_CONTROLLER
        internal const float OUTER_AURA_ROTATION_PER_SECOND = 10.0F;
        internal const float OUTER_AURA_MAXIMUM_SCALE_MULTIPLIER = 1.2F;
        internal const float CLOUDS_FADE_OUT_TIME = 1F;
#endregion

#region VIDEO_REWARD
        /// <summary>
        /// These are 120 and 300 seconds. 120 plus three increments of 60 reaches the 300 maximum
        /// exactly.
        /// </summary>
        internal const float VIDEO_REWARD_INITIAL_COOLDOWN = 2.0F * 60.0F;
        internal const float VIDEO_REWARD_MAXIMUM_COOLDOWN = 5.0F * 60.0F;
        internal const float VIDEO_REWARD_COOLDOWN_INCREMENT_PER_CANCEL = 60.0F;
        internal const float VIDEO_REWARD_OFFERING_TIME_FIRST_TIME = 4.0F;
        internal const float VIDEO_REWARD_OFFERING_TIME = 2.0F;
        /// <summary>
        /// An enum value held in a static readonly field, so it is read at run time instead of
        /// being copied into callers the way a const is.
        /// </summary>
        internal static readonly ShopPackages SHOP_PACKAGE_TO_USE_IN_VIDEO_REWARD = ShopPackages.FreeGems;
#endregion

#region GNOME
        internal const int GNOME_NUMBER_OF_DIAMONDS_PER_KILL = 30;
        internal const float GNOME_TIME_TO_SHOW_SPRITE = 0.7F;
        internal const float GNOME_TIME_TO_ADVISE_ESCAPE = 3F;
        internal const float GNOME_TIME_TO_ESCAPE_AFTER_ADVISE = 3F;
        /// <summary>
        /// 0.1 is a 10% chance.
        /// </summary>
        internal const float GNOME_MAXIMUM_CHANCE_TO_APPEAR = 0.1F;
        /// <summary>
        /// These are 60 seconds and 10 × 60 × 60 = 36000 seconds, which is ten hours.
        /// </summary>
        internal const int GNOME_COOLDOWN_IN_SECONDS_ON_APPEARANCE = 1 * 60;
        internal const int GNOME_COOLDOWN_IN_SECONDS_ON_KILL = 10 * 60 * 60;
        internal const float GNOME_COME_IN_EFFECT_Z_OFFSET = 0.0001F;
        internal const float GNOME_DIAMOND_BOX_Z_OFFSET = 0.0002F;
#endregion

#region DIAMOND_BOX
        /// <summary>
        /// The box grows from 0 to 1.2 at 0.2 and settles to 1 at 0.3. Z is kept at 1 throughout.
        /// </summary>
        internal static readonly TimeAndScale[] DIAMOND_BOX_APPEAR_ANIMATION_TIMES = new TimeAndScale[] {
            new TimeAndScale(0F, new Vector3(0F, 0F, 1F)),
            new TimeAndScale(0.2F, new Vector3(1.2F, 1.2F, 1F)),
            new TimeAndScale(0.3F, Vector3.one)
        };
        internal const float DIAMOND_BOX_DIAMOND_OFFSET = 0.02F;
        internal const float DIAMOND_BOX_DIAMOND_ANIMATION_TIME = 0.5F;
        internal static readonly float[] DIAMOND_BOX_DROP_TIMES = { 0.2F, 0.3F, 0.4F };
        internal const float DIAMOND_BOX_Y_DROP_OFFSET = 0.134F;
        /// <summary>
        /// Shrinks from full size to 0 in X and Y over 0.2, mirroring the start of the appear
        /// animation.
        /// </summary>
        internal static readonly TimeAndScale[] DIAMOND_BOX_DISAPPEAR_ANIMATION_TIMES = new TimeAndScale[] {
            new TimeAndScale(0F, Vector3.one),
            new TimeAndScale(0.2F, new Vector3(0F, 0F, 1F))
        };
#endregion

#region CURRENCY_ICON
        /// <summary>
        /// Times are 0.1 and 0.2; the icon scales to 3.5, then settles to 2.
        /// </summary>
        internal static readonly TimeAndScale[] TIME_AND_SCALE_CURRENCY_ICON_SCALE_ANIMATION = new TimeAndScale[] {
            new TimeAndScale(0.05F * 2F, new Vector3(3.5F, 3.5F, 1F)),
            new TimeAndScale(0.2F, new Vector3(2F, 2F, 1F))
        };
        /// <summary>
        /// The argument is placed before the fixed suffix, so an argument X yields "XCoin_Frame00".
        /// </summary>
        internal const string CURRENCY_SPRITE_NAME_FORMAT = "{0}Coin_Frame00";
        /// <summary>
        /// The array has exactly two colors, so only indices 0 and 1 are valid; any other index
        /// throws IndexOutOfRangeException.
        /// </summary>
        internal static readonly Color[] CURRENCY_TEXT_COLORS = new Color[] { new Color(0.98039F, 0.68627F, 0.22745F), new Color(0.95294F, 0.54117F, 0.98823F) };
#endregion
#region FLAG_NUMBER_INDICATOR
        internal const float FLAG_NUMBER_INDICATOR_COLOR_CHANGE_TIME = 0.8F;
        /// <summary>
        /// The value goes from 0 to 1 over 0.2.
        /// </summary>
        internal static readonly TimeAndFloat[] FLAG_NUMBER_INDICATOR_FADE_TIMES = new TimeAndFloat[] {
            new TimeAndFloat(0F, 0F),
            new TimeAndFloat(0.2F, 1F)
        };
        internal static readonly Color FLAG_NUMBER_INDICATOR_WIN_BACKGROUND_COLOR = new Color(0F, 0.43921F, 0.733333F);
#endregion

#region SHOP_PADLOCK
        internal const float SPACING_FROM_SEA_TO_SHOP_PADLOCK_Z = 0.21F;
#endregion

#region TREMBLE_EFFECT
        internal const float TREMBLE_EFFECT_SHAKE_X = 0.15F;
        internal const float TREMBLE_EFFECT_SHAKE_Y = 0.1F;
        /// <summary>
        /// Twelve shakes, with X and Y each having their own amplitude and duration.
        /// </summary>
        internal const int TREMBLE_EFFECT_NUMBER_OF_SHAKES = 12;
        internal const float TREMBLE_EFFECT_SHAKE_TIME_X = 0.05F;
        internal const float TREMBLE_EFFECT_SHAKE_TIME_Y = 0.03F;
#endregion

#region MAP_INDICATOR
        internal const float MAP_INDICATOR_Z_POSITION = 4F;
        /// <summary>
        /// Pulses from 1 to 1.2 at 0.2 and returns to 1 at 0.4.
        /// </summary>
        internal static readonly TimeAndScale[] MAP_INDICATOR_ANIMATION_TIMES = new TimeAndScale[] {
            new TimeAndScale(0F, Vector3.one),
            new TimeAndScale(0.2F, new Vector3(1.2F, 1.2F, 1F)),
            new TimeAndScale(0.4F, Vector3.one)
        };
        /// <summary>
        /// Only the top offset is nonzero; the other three edges use 0.
        /// </summary>
        internal const float MAP_INDICATOR_TOP_OFFSET = 0.32F;
        internal const float MAP_INDICATOR_BOTTOM_OFFSET = 0F;
        internal const float MAP_INDICATOR_LEFT_OFFSET = 0F;
        internal const float MAP_INDICATOR_RIGHT_OFFSET = 0F;
        internal const float MAP_INDICATOR_SPRITE_BLINK_TIME = 0.5F;
        internal const float MAP_INDICATOR_COLLIDER_INCREMENT_X = 0.05F;
        internal const float MAP_INDICATOR_COLLIDER_INCREMENT_Y = 0.05F;
#endregion

#region CONFIG_MENU_CONTROLLER
        internal static readonly Color WON_LEVEL_MARK_COLOR = new Color(0.4156F, 0.796F, 0.9921F, 1F);
#endregion
        /// <summary>
        /// This array sits outside the region above it and holds two colors, so only indices 0 and
        /// 1 are valid.
        /// </summary>
        internal static readonly Color[] LOST_LEVEL_MARK_COLORS = new Color[] { new Color(0.3607F, 0.1254F, 0.0823F, 1F), new Color(0.6196F, 0.5137F, 0.2431F, 1F) };

#region EXPLOSION_RADIUS
        internal const float EXPLOSION_RADIUS_SCALE_TIME = 0.2F;
        /// <summary>
        /// The fade lasts 0.2, the same duration as EXPLOSION_RADIUS_SCALE_TIME, going from 1 to 0.
        /// </summary>
        internal static readonly TimeAndFloat[] EXPLOSION_RADIUS_FADE_OUT_ANIMATION_TIMES = new TimeAndFloat[] {
            new TimeAndFloat(0F, 1F),
            new TimeAndFloat(0.2F, 0F)
        };
        /// <summary>
        /// Both values are fractions of 1 (0.5 and 0.2), not numbers on a 0 to 100 scale.
        /// </summary>
        internal const float EXPLOSION_RADIUS_STARTING_SIZE_PERCENTAGE = 0.5F;
        internal const float EXPLOSION_RADIUS_SIZE_INCREMENT_PERCENTAGE = 0.2F;
#endregion

        internal const ShopPackages REFERENCE_COIN_PACK_TO_CALCULATE_FREE_GEMS = ShopPackages.PileOfGems;
    }
}
