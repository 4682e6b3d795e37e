/// <summary>
/// Declares the game's shared enumerations for scenes, battles, cards, currencies, missions,
/// network and UI states, plus negative result codes. Explicit values keep each number fixed even
/// if members are reordered, so integers stored elsewhere map back by value. Several types carry
/// meaning in the number itself: SORT_MODE splits into bit fields, GROWTH_TYPE into tens and units,
/// and MAX or NUM members give counts. Types without a zero member have an unnamed default value.
/// </summary>
public enum BANNER_POS {
    FullScreen = 20000000,
    Home = 21000000,
    Shop = 22000000,
    Battle = 23000000,
}

public enum BATTLE_REWARD {
    PRELIMINARY = 0,
    FINAL = 1,
    RANK = 2,
}

/// <summary>
/// default(BATTLE_TYPE) and unset fields are 0, which is STORY and not UNKNOWN, so an unset battle
/// type reads as a story battle unless UNKNOWN is assigned.
/// </summary>
public enum BATTLE_TYPE {
    UNKNOWN = -1,
    STORY = 0,
    DAILY = 1,
    EVENT = 2,
    PRELIMINARY = 3,
    FINAL = 4,
    TIMEATTACK = 5,
    TUTORIAL_A = 6,
    TUTORIAL_B = 7,
}

public enum BG_FX_TYPE {
    COLOR_CHANGE = 0,
    SATURATION = 1,
    PLAY_ANI = 2,
}

/// <summary>
/// Members run from 0 to 5 with no gaps, so MAX (6) equals the member count and can size an array
/// indexed by the others. LOADERSTATE repeats the same names and values, so
/// (LOADERSTATE)BundlesType.EFFECT is LOADERSTATE.EFFECT.
/// </summary>
public enum BundlesType {
    UNIT = 0,
    CARD = 1,
    CHARICON = 2,
    LURIGICON = 3,
    BACKGROUND = 4,
    EFFECT = 5,
    MAX = 6,
}

public enum CARD_IMAGE_TYPE {
    FULL = 0,
    THUMNAIL = 1,
    ILLUST = 2,
}

public enum CARD_LABEL_TYPE {
    LEVEL = 0,
    ATK = 1,
    DEF = 2,
    HP = 3,
    COST = 4,
}

/// <summary>
/// Each ELELMENTAL_ member is the matching ELEMENTAL value plus one: ELEMENTAL.BLUE is 2 and
/// ELELMENTAL_BLUE is 3. RULIGU through SPELL are the matching CARD_TYPE value plus 14, so
/// CARD_TYPE.ARTS (2) gives 16.
/// </summary>
public enum CARD_SORT {
    NONE = 0,
    ELELMENTAL_WHITE = 1,
    ELELMENTAL_RED = 2,
    ELELMENTAL_BLUE = 3,
    ELELMENTAL_GREEN = 4,
    ELELMENTAL_BLACK = 5,
    GET_ORDER = 6,
    RARITY = 7,
    LEVEL = 8,
    COST = 9,
    ARTS_COST = 10,
    ATK = 11,
    DEF = 12,
    HP = 13,
    RULIGU = 14,
    SHIGUNI = 15,
    ARTS = 16,
    SPELL = 17,
    SKILL_LEVEL = 18,
    ATK_TYPE = 19,
}

/// <summary>
/// ALL (4) follows the four concrete types 0 to 3, so it also counts them. UNKNOWN (-1) lies
/// outside that range, while an unset value is 0, which is RULIGU.
/// </summary>
public enum CARD_TYPE {
    UNKNOWN = -1,
    RULIGU = 0,
    SHIGUNI = 1,
    ARTS = 2,
    SPELL = 3,
    ALL = 4,
}

public enum CHAR_FX_TYPE {
    SLIDE_IN = 0,
    CHANGE_IMG = 1,
    SLIDE_OUT = 2,
    FADE_IN = 3,
    FADE_OUT = 4,
    HIGHLIGHT = 5,
    HIGHLIGHT_O = 6,
}

public enum CHAR_POS {
    _L = 0,
    _C = 1,
    _R = 2,
}

public enum CURRENCY {
    UNKNOWN = -1,
    SP = 0,
    WM = 1,
    TICKET = 2,
    ENA = 3,
    STAMINA = 4,
}

/// <summary>
/// NUM (3) equals the number of difficulty members before it, so it can size an array indexed by
/// difficulty.
/// </summary>
public enum DIFFICULT {
    EASY = 0,
    NORMAL = 1,
    HARD = 2,
    NUM = 3,
}

/// <summary>
/// NONE is -1, so the five colors 0 to 4 can index a five-element array directly. An unset value is
/// 0, which is WHITE and not NONE.
/// </summary>
public enum ELEMENTAL {
    NONE = -1,
    WHITE = 0,
    RED = 1,
    BLUE = 2,
    GREEN = 3,
    BLACK = 4,
}

/// <summary>
/// Every code except zero is negative, and the numbering has gaps. Casting an int that is not
/// listed gives a value with no name, and Enum.IsDefined tells such values apart.
/// </summary>
public enum ERROR_CODE {
    None = 0,
    /// <summary>
    /// Shares 0 with None, so the two compare equal and Enum.ToString on 0 may return either name.
    /// </summary>
    _SUCCESSFUL_REGISTRATION = 0,
    _SIGN_IN_KEY_ERROR = -1,
    _ID_LENGTH_ERROR = -2,
    _PW_LENGTH_ERROR = -3,
    _EMAIL_LENGTH_ERROR = -4,
    _DUPLICATE_ID_YES = -5,
    _NO_USER = -6,
    _ALREADY_SIGN_UP_DO = -7,
    _YOU_CAN_CHECK_THE_USER_INFORMATION_ = -11,
    _CURRENT_PASSWORD_INCORRECT_NEEDLE = -12,
    _ERROR_CHANGING_PASSWORD_LENGTH = -13,
    _WELL_ALREADY_SENT_A_FRIENDSHIP_POINT = -16,
    _DID_NOT_FIND_THE_MEMBER_YOU_WANT_TO_REGISTER = -17,
    _FRIENDS_OF_FRIENDS_LIST_IS_FULL = -18,
    _MY_FRIENDS_LIST_IS_FULL = -19,
    _WELL_FRIEND_SIGNED_DELETED_IF_NOT_IMPOSSIBLE_12_HOURS = -20,
    _NO_ID = -21,
    _PW_MISMATCH = -22,
    _AN_UPDATED_VERSION_DOES_NOT_MATCH_DEMAND = -23,
    _BLACKLIST_USERS = -24,
    _START_LOGIN_NOT_CARRIED_OHM = -25,
    _NICKNAME_LENGTH_MISMATCH = -36,
    _NICKNAME_GEUMJIEO = -37,
    _NICKNAME_CHANGES_AFTER_A_WEEK_IS_NOT_JUST = -38,
    _LAPIS_LAZULI_IS_NOT_THAT = -46,
    _ALREADY_PAID_START_PACK = -47,
    _SELECTED_CARD_IS_NOT_HE_LURI = -48,
    _YOU_ALREADY_HAVE_CARD_SLOTS_BECOME_FULL = -56,
    _HAS_JOINED_WITH_US_ALREADY_QUALIFYING = -63,
    _PARTICIPATION_IS_NOT_A_PAST_TIME = -64,
    _TICKETS_ARE_LOW = -65,
    _THE_WM_OR_SC_IS_LOW = -66,
    _ALREADY_STAMINA_IS_FULL = -67,
    _ALREADY_DECK_CARD_SLOT_IS_MAX_NUMBER_OF_PURCHASES = -68,
    _CASH_OR_GAME_MONEY_SHORTAGE = -76,
    _CARD_CARRYING_SPACE_SHORTAGE = -77,
    _TODAY_ALREADY_FREE_CHATHAM_ALSO_PURCHASED = -78,
    _INTRODUCTION_TO_SAY_MORE_THAN_60_CHARACTERS = -91,
    _CASH_SHORTAGE = -96,
    _INCORRECT_STEPS_SENT_BY_THE_CLIENT_DUNGEON_IDX = -106,
    _LACK_OF_STAMINA_ENTER_THE_DUNGEON = -107,
    _IS_ALREADY_THE_MAX_LEVEL = -116,
    _LACK_OF_EXPERIENCE = -117,
    _NO_HOLDS_CARDS = -118,
    _CHOOSE_THE_CARD_THAT_HE_NOT_LURI = -119,
    _DO_NOT_OWN_A_SELECTED_CARD = -126,
    _SIGNATURE_SPELL_UNDER_CHAPTER_24 = -127,
    _DECK_EXPANSION_NEEDS = -128,
    _SIGNATURE_SPELL_EXCEED_24_PAGES = -129,
    _IN_REINFORCING_THE_SIGNATURE = -130,
    _SP_IS_LOW = -141,
    _REINFORCED_MATERIALS_IS_LOW = -142,
    _IS_ALREADY_MAX_LV = -143,
    _YOU_DO_NOT_HAVE_THE_CARDS_TO_STRENGTHEN = -144,
    _THE_CARD_IS_NOT_A_SPELL_TO_STRENGTHEN_AND_ARTS = -145,
    _YOU_DO_NOT_HAVE_THE_CARDS_TO_STRENGTHEN1 = -151,
    _I_DO_NOT_HAVE_A_REINFORCING_MATERIAL_CARD = -152,
    _THE_CARDS_ARE_MOUNTED_ON_THE_DECK_ALREADY_EXISTS = -153,
    _ENOUGH_TO_STRENGTHEN_THE_SC_ = -154,
    _CARDS_AND_SKILL_LV_LV_BOTH_THE_MAXIMUM = -155,
    _THE_CARD_IS_MAX_LV = -156,
    _MATERIALS_AND_ENHANCE_CARD_IS_THE_SAME_CARD = -157,
    _ROCK_REINFORCEMENT_MATERIAL_IS_JAMMED_CARD = -158,
    _NOT_THE_LEVEL_TO_EVOLVE_ = -161,
    _THERE_IS_NO_EVOLUTION_ITEMS = -162,
    _THE_SC_IS_INSUFFICIENT_FOR_EVOLUTION_ = -163,
    _LAPIS_LAZULI_IS_NOT_STRENGTHENING_THE_DESIRED_CARD_THE_CARD = -164,
    _SKILL_TREE_ERROR = -165,
    _CAN_NOT_FIND_THE_CARD_YOU_WANT_TO_LIMIT_EXCEEDED = -171,
    _DOES_NOT_HAVE_A_BREAKTHROUGH_ITEM = -172,
    _ALREADY_THREE_STEPS_TO_BREAK_THROUGH_THE_LIMIT = -173,
    _GAME_MONEY_IS_NOT_ENOUGH_YOU_NEED_TO_BREAKTHROUGH = -174,
    _LV_CURRENT_IS_LESS_THAN_THE_MAXIMUM_EXPERIENCE = -175,
    _DO_NOT_HAVE_A_CARD_YOU_AWAKE = -181,
    _YOU_DO_NOT_HAVE_TO_WAKE_ITEM = -182,
    _HAVE_NOT_YET_MANIFESTED_BREAKTHROUGH = -183,
    _GAME_MONEY_IS_NOT_ENOUGH = -184,
    _HAS_NOT_YET_REACHED_THE_STAGE_OF_AWAKENING_LV = -185,
    _ALREADY_HAVE_AN_AWAKENING = -186,
    _THE_CARDS_ARE_IN_THE_DECK = -191,
    _CAN_NOT_FIND_THE_SELECTED_CARD = -192,
    _THE_CARD_IS_JAMMED_LOCK = -193,
    _NO_QUALIFYING_STARTED_ENEMY = -196,
    _APPLICATIONS_HAVE_ALREADY_PARTICIPATED_FINALS = -201,
    _PARTICIPATION_IS_NOT_A_QUALIFICATION_PERIOD_ = -202,
    _TICKETS_ARE_LOW1 = -203,
    _NO_ONE_EVER_PROGRESS_TO_FINALS = -211,
    _CASH_SHORTAGE1 = -216,
    _FOLLOWING_THE_TOP_BOX_ONCE_ALREADY_TODAY = -217,
    _YOU_CAN_NOT_COME_TO_RECEIVE_INFORMATION_OF_THE_OPPONENT_ = -221,
    _LINE_DOES_NOT_APPLY = -222,
    _NOT_GOING_TO_SHIP_ME = -223,
    _TAC_PHASE_ERROR_ = -222,
    _CAN_NOT_ENTER = -224,
    _TAC_LACK_STAMINA = -225,
    _ANDROID_HACKING_ATTEMPTS = -231,
    _IOS_HACKING_ATTEMPTS = -232,
    _COULD_NOT_FIND_THE_CARD = -236,
    _NO_CS_CODE = -250,
    _HAVE_ALREADY_RECOMMENDED_CS_CODE = -251,
    _IM_GLAD_I_RECOMMEND = -252,
    _POSTED_ONCE_ALREADY_TODAY = -253,
    _UUID_ALREADY_EXISTS = -271,
    _NICKNAME_LENGTH_ANMATEUM = -272,
    _NICKNAME_GEUMGIEO = -273,
    _START_PACK_ALREADY_BE_PAID = -274,
    _EVENT_ALREADY_RECEIVED = -281,
}

public enum EVENT_CODE {
    GACHA_FREE_SP = 1003,
    GACHA_FREE_WM = 2004,
}

public enum EVENT_TYPE {
    CHAR_FX = 0,
    SCREEN_FX = 1,
    BG_FX = 2,
    LOADBG = 3,
    LOADMUSIC = 4,
    STOPMUSIC = 5,
    TEXT_OUT = 6,
    NARRATION = 7,
    TUTORIAL_TITLE = 8,
    TUTORIAL = 9,
    LOADSTORY = 10,
    SCENECHANGE = 11,
    DELAY = 12,
    END = 13,
}

/// <summary>
/// The five speed members are multiples of 10, and the SUB_ members lie from 1 to 7, below
/// MASK_DIV_VALUE. A sum of one of each therefore splits apart by dividing by 10: 23 / 10 = 2 with
/// remainder 3, which gives FAST (20) and SUB_3.
/// </summary>
public enum GROWTH_TYPE {
    MASK_DIV_VALUE = 10,
    /// <summary>
    /// Shares 10 with MASK_DIV_VALUE, so the two compare equal and a formatted 10 may show either
    /// name.
    /// </summary>
    VERRY_FAST = 10,
    FAST = 20,
    NORMAL = 30,
    SLOW = 40,
    VERRY_SLOW = 50,
    SUB_1 = 1,
    SUB_2 = 2,
    SUB_3 = 3,
    SUB_4 = 4,
    SUB_5 = 5,
    SUB_6 = 6,
    SUB_7 = 7,
}

public enum ICON_SIZE {
    S = 0,
    M = 1,
    B = 2,
}

public enum LIMIT_TYPE {
    SLOT = 0,
    DECK = 1,
}

public enum LOADERSTATE {
    UNIT = 0,
    CARD = 1,
    CHARICON = 2,
    LURIGICON = 3,
    BACKGROUND = 4,
    EFFECT = 5,
    MAX = 6,
}

public enum LOGIN_STATE {
    UNKNOWN = -1,
    LOGIN = 0,
    SUCCESS = 1,
}

public enum MISSION_PROGRESS_TYPE {
    UNKNOWN = -1,
    ADD = 0,
    CHANGE = 1,
}

public enum MISSION_STATE {
    UNKNOWN = -1,
    STARTED = 0,
    COMPLETE = 1,
    CLEARED = 2,
}

/// <summary>
/// Integer division by 1000 groups the members: EXTEND_SLOT (6000), EXTEND_DECK_SLOT (6001) and
/// EXTEND_CARD_SLOT (6002) all give 6. No member is 0, so an unset value has no name.
/// </summary>
public enum MISSION_TYPE {
    UNKNOWN = -1,
    BATTLE_WIN = 1000,
    CLEAR_STORY = 1001,
    CLEAR_STORY_CLEARED = 1002,
    CLEAR_DAILY_DUNGEON = 1003,
    MUGEN_BATTLE_WIN = 1004,
    GET_CARD = 2000,
    BUY_CARD = 2001,
    LEVEL_UP = 3000,
    COLLECT_CURRENCY = 4000,
    COLLECT_SELECTOR_POINT = 4001,
    COLLECT_WIXOS_MEDAL = 4002,
    CARD_ENCHANT = 5000,
    LRIG_UPGRADE = 5101,
    LRIG_EVOLUTION = 5102,
    SIGN_UPGRADE = 5201,
    SIGN_UPGRADE_SP = 5202,
    SIGN_REBIRTH = 5203,
    ARTS_UPGRADE = 5301,
    SPELL_UPGRADE = 5401,
    EXTEND_SLOT = 6000,
    EXTEND_DECK_SLOT = 6001,
    EXTEND_CARD_SLOT = 6002,
    NEW_DECK = 7001,
    GET_LOGIN_BONUS = 7002,
}

public enum MSG_BOX_RETURN {
    OK = 0,
    CANCEL = 1,
}

public enum MSG_BOX_TYPE {
    NONE = -1,
    OK = 0,
    OKCANCEL = 1,
    NOTICE = 2,
}

public enum NARRATION_TYPE {
    NORMAL = 0,
    OUTLINE = 1,
    BIG = 2,
}

public enum NETEVENT {
    CONNECT = 0,
    SEND = 1,
    RECEIVE = 2,
    DISCONNECT = 3,
}

public enum NET_STATE {
    DISCONNECTED = 0,
    CONNECTING = 1,
    CONNECTED = 2,
    SEND = 3,
    RECV = 4,
    CONNECT_FAIL = 5,
    FORCE_DISCONNECTED = 6,
    PAUSE = 7,
}

public enum PATCH_STATE {
    BUNDLE_INFOS = 0,
    FIRST_INFOS = 1,
    FIRST_PATCH = 2,
}

public enum POPUP_MENU {
    PLAYER_SETTING = 0,
    STORY_RECALLS = 1,
    HELP = 2,
    TERMS = 3,
    OPTION = 4,
    CARDALBUM = 5,
    SERIAL = 6,
    TUTORIAL = 7,
    CONTACTUS = 8,
    SNS = 9,
}

public enum QUESTEVENT {
    _BATTLE1 = 0,
    _BATTLE2 = 1,
    _BATTLE3 = 2,
    _CARD1 = 3,
    _CARD2 = 4,
    _RESULT = 5,
    _ENEMYSUMMON1 = 6,
    _ACTION1 = 7,
    _ARTS1 = 8,
    _ARTS2 = 9,
    _UNITCHANGE = 10,
    _WPCHARGE = 11,
}

public enum RARITY {
    NORMAL = 0,
    MAGIC = 1,
    RARE = 2,
    UNIQUE = 3,
    LEGEND = 4,
}

public enum SCENECHANGE_TYPE {
    LRIGSELECT = 0,
    BOOSTERSHOP = 1,
}

/// <summary>
/// The scenes from UILobby run from 0 to 25 with no gaps, 26 in all, and UNKNOWN (-1) lies outside
/// them. An unset value is 0, which is UILobby.
/// </summary>
public enum SCENE_TYPE {
    UNKNOWN = -1,
    UILobby = 0,
    UIQuest = 1,
    UIBattle = 2,
    UIDeck = 3,
    UIShop = 4,
    UIFriend = 5,
    UILoginBonus = 6,
    UIStoryMenu = 7,
    UIStory = 8,
    UIMyInfo = 9,
    UIContactUs = 10,
    UISNS = 11,
    UITerms = 12,
    UICardAlbum = 13,
    UICardManage = 14,
    UISerial = 15,
    UITitle = 16,
    UIBattleStart = 17,
    UILrigSelect = 18,
    UITutorialEnd = 19,
    UILoading = 20,
    UIBannerScene = 21,
    UIGatCha = 22,
    UIEFEvolution = 23,
    UIEFSigniUpgrade = 24,
    UIEFSpellArts = 25,
}

public enum SCREEN_FX_TYPE {
    SHAKE = 0,
    WHITE_IN = 1,
    WHITE_OUT = 2,
    WHITE_FLASH = 3,
    RED_FLASH = 4,
    BLACK_IN = 5,
    BLACK_OUT = 6,
    ITEM_GET = 7,
    BATTLE_IN = 8,
    SATURATION = 9,
    UI_SHOW = 10,
    UI_HIDE = 11,
    SET_TITLE = 12,
    FADE_IN_LRIG = 13,
    FADE_OUT_LRIG = 14,
    RIPPLE_START = 15,
    RIPPLE_STOP = 16,
    NOISE_START = 17,
    NOISE_STOP = 18,
    FLYER_IN = 19,
    FLYER_OUT = 20,
    EFFECT = 21,
}

/// <summary>
/// No member is 0, so default(SHOP_TYPE) has no name. The values are not contiguous, so they cannot
/// index an array directly.
/// </summary>
public enum SHOP_TYPE {
    BOOSTER_PACK = 1,
    STARTER_PACK = 2,
    SLOT = 3,
    ETC = 4,
    FREE_BOOSTER = 6,
}

/// <summary>
/// ID_MASK (0x0F) keeps the low four bits, and SM_MASK (0xF00) keeps bits 8 to 11. Each member from
/// LRIG to MANAGE has 256 (MULTI) in the SM_MASK bits and an index from 0 to 5 in the ID_MASK bits.
/// For SPELL, 260 &amp; 3840 = 256 and 260 &amp; 15 = 4.
/// </summary>
public enum SORT_MODE {
    ID_MASK = 15,
    SM_MASK = 3840,
    SINGLE = 0,
    MULTI = 256,
    /// <summary>
    /// Equals MULTI (256) with an ID_MASK part of 0, so LRIG and MULTI compare equal.
    /// </summary>
    LRIG = 256,
    ARTS = 257,
    SIGN_N_SPELL = 258,
    SIGN = 259,
    SPELL = 260,
    MANAGE = 261,
}

public enum SPC_ITEM_ID {
    FINAL_TICKET = 1500019,
    CARD_SLOT5 = 1500021,
    CARD_SLOT1 = 1500022,
    DECK_SLOT = 1500023,
    SP = 1500029,
    FP = 1500030,
    ENA = 1500031,
    EXP = 1500032,
    WM = 1500033,
    CARD = 1500034,
}

/// <summary>
/// This type is separate from SPC_ITEM_ID: its FINAL_TICKET is 13, not 1500019, and comparing the
/// two types needs casts.
/// </summary>
public enum STORE_ID {
    FINAL_TICKET = 13,
}
