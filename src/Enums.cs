/*
 * Declares shared enumerations for achievements, ad, analytics and social providers, server error
 * and command codes, game events, purchases, leaderboards, missions and stores. Most members take
 * implicit values counted from zero in declaration order. The error and command enums set their
 * numbers explicitly.
 */
using UnityEngine;

/// <summary>
/// Its 21 members run from 0 to 20, the same count as PlatformData.Achievements, so any member cast
/// to int is a valid index there.
/// </summary>
public enum eAchievement
{
    Perfect,
    PerfectCombo,
    PerfectMaster,
    NotSoFar,
    QuiteFar,
    FarFarAway,
    CasualPlayer,
    SeriousPlayer,
    HardcorePlayer,
    Bullseye,
    DoubleBullseye,
    Ricochet,
    RicochetPro,
    Cheater,
    PerfectCollector,
    PerfectManiac,
    Impossible,
    Skipper,
    LittleHelp,
    NeverTooHigh,
    Maximalist
}

public enum eAdNetwork
{
	Editor,
	UnityAds,
	Chartboost,
	AdColony,
	AppLovin,
	AmazonAds
}

public enum eAnalytics
{
	Editor,
	Flurry,
	Fiksu
}

/// <summary>
/// The numbers are explicit and leave gaps, so casting a received code such as 15 gives an unnamed
/// value rather than throwing.
/// </summary>
public enum eErrorCodes
{
    unknown = 0,
    invalidDbUser = 9,
    connectionError = 10,
    collectionNotFound = 11,
    userNotFound = 12,
    duplicateUser = 13,
    userDataCannotUpdate = 14,
    commandNotFound = 17,
    invalidGamecenterID = 18,
    gameDataCannotUpdate = 19,
    cannotInsertUser = 20,
    groupNotFound = 21,
    invalidCheckSum = 22
}

public enum eEvent
{
    StartGame,
    LoseGame,
    AppFromBackground,
    AppToBackground,
    ContinueGame,
    EnterShop,
    EnterLeaderboard,
    ShareSuccess,
    ShareFailed,
    BuyPack,
    WatchRewardedVideo,
    SelectUltimateEdition,
    BuyUltimateEdition,
    CompleteAPerfect,
    Highscore,
    ConsecutiveLogins,
    MissionCompleted
}

/// <summary>
/// Four members, the same count as the product identifiers in PlatformData.IAPs.
/// </summary>
public enum eIAP
{
    star_1,
    star_2,
    star_3,
    ultimate
}

public enum eLeaderboard
{
    HiScore,
}

/// <summary>
/// no_mission comes last and takes the value 10, one above every other member.
/// </summary>
public enum eMissionType
{
    play_x_times,
    hit_x_zones,
    hit_x_walls,
    make_x_perfects,
    have_x_score,
    use_x_continue,
    play_x_seconds,
    make_x_consecutive_perfects,
    skip_x_zone,
    make_x_firstzone_perfects,
    no_mission
}

/// <summary>
/// Numbering starts at 1001, so no command collides with an eErrorCodes value, all of which are 22
/// or less.
/// </summary>
public enum eServerCommands {
	USER_ListTop500 = 1001,
	USER_SendHighScore = 1002,
	USER_GetLastWeekResult = 1003,
	USER_UpdateReward = 1004
}

public enum eSocialAdapter
{
	Editor,
	Facebook,
	GooglePlayServices,
	GameCenter,
	GameCircle
}

public enum eStore
{
    AppStore,
    GooglePlay,
    Amazon,
    WindowsPhone,
    Mac,
    Steam,
    Samsung,
    SlideMe,
    Yandex,
    GetJar,
    PlayStation,
    XBox
}
