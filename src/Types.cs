/*
 * Game-wide enums, a data-loading interface and callback delegates. The enums cover bag, fever and
 * game states, list layouts, scene kinds, and the DataError reasons that an operation could not
 * proceed.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// NONE is the first member, so it is the default value of an unassigned Bgm.
/// </summary>
public enum Bgm
{
    NONE,
    SAME,
    PLAY,
    CUSTOM,
}

public enum AnimeType
{
    MOVING,
    FEVER,
    BACK,
}

public enum ArrowDirection
{
    UP,
    DOWN,
}

public enum ItemType
{
    MAT,
    FOOD,
}

public enum BagStatus
{
    READY_TO_COLLECT,
    COLLECTING,
    WAIT_TAKE_MATERIAL,
}

public enum NekoType
{
    KURO,
    MIRO,
    MIKE,
}

public enum GameState
{
    AFTER_LAUNCH,
    STARTED,
}

public enum FeverStatus
{
    FEVER_DURING,
    WAIT_FEVER_TAP,
    NORMAL,
}

public enum ListDirection
{
    Vertical,
    Horizontal,
}

public enum ListType
{
    Normal,
    DisableUpAndDown,
    OnlyCreateItemWhenScroll,
    Paging,
}

public enum SIDE
{
    LEFT,
    RIGHT,
}

public enum SceneType
{
    SCREEN,
    SUB_SCREEN,
    POPUP,
    MENU,
    CLOSE,
    RESET,
    RES,
}

/// <summary>
/// Implementers fill their own state from a string-keyed dictionary of parsed values.
/// </summary>
public interface ISData
{
    void LoadFromDict(Dictionary<string, object> dict);
}

public delegate void NoParamCallback();

/// <summary>
/// The delegate receives an SSController instance as its only argument.
/// </summary>
public delegate void SSCallBackDelegate(SSController ctrl);

public enum DataError
{
    /// <summary>
    /// NO_ERROR is the first member, so it is the default value (0) of a DataError.
    /// </summary>
    NO_ERROR,
    BAG_FULL,
    QUANTITY_MINUS,
    PROC_NOT_DONE,
    NOT_ENOUGH_MATERIAL,
    FULL_PROCESS,
    HAS_FOOD_IN_SLOT,
    HAS_NOT_FOOD,
    GET_BACK_FOOD_ALREADY,
    NO_FOOD_TO_TAKE,
    FULL_FOOD,
    SAME_FOOD_ID,
    NOT_ENOUGH_GOLD,
    NOT_ENOUGH_GEM,
    NO_FOOD_NOW,
    FOOD_BE_CHANGED,
    NO_WAIT_FOOD,
    NO_GOLD,
    BAG_MAX_ALREADY,
    PROC_MAX_ALREADY,
    TELESCOPE_MAX_ALREADY,
    BOUGHT_ALL_PROCS,
    CAR_MAX_ALREADY,
    CAR_REQUIRE_NOT_MATCH,
    ORDER_NOT_EXIST,
    ORDER_NOT_ENOUGH_FOOD,
    ORDER_SPECIAL_EXIST,
    SAME_CITY,
    NOT_ENOUGH_ACHIEVEMENT,
    INSTANT_BUT_FULL_FOOD,
    INSTANT_BUT_NOT_COLLECTING,
    INSTANT_BUT_NOTHING_MAKE,
    INSTANT_BUT_IT_DONE,
    GIFT_STILL_NOT_COME,
    GOT_RECOMMEND_BONUS_ALREADY,
    FULL_FOOD_TOTAL,
    FEVER_NOT_READY,
    NOT_FOUND,
}
