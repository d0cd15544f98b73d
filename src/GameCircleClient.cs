using UnityEngine;

#if UNITY_ANDROID

public enum GameCirclePopupLocation { BOTTOM_CENTER, BOTTOM_LEFT, BOTTOM_RIGHT, TOP_CENTER, TOP_LEFT, TOP_RIGHT };

public enum GameCircleConflictStrategy
{
     AUTO_RESOLVE_TO_CLOUD,

     AUTO_RESOLVE_TO_IGNORE,

    PLAYER_SELECT,
};

public enum GameCircleLeaderboardScope
{
    FriendsAllTime,      /**< Rankings among friends, recorded over a lifetime. */
    GlobalAllTime,       /**< Rankings among all players, recorded over a lifetime. */
    GlobalDay,           /**< Rankings among all players, recorded over the last 24 hours. */
    GlobalWeek,          /**< Rankings among all players, recorded over the last week. */
};

#endif
