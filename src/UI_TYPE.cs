using UnityEngine;

/// <summary>
/// Values are implicit from 0, so SCENE is the default.
/// </summary>
public enum UI_TYPE
{
	SCENE,
	POPUP,
	COMMON,
}
/// <summary>
/// Explicit numbers that keep each scene's value fixed even if members are reordered.
/// </summary>
public enum UNITY_SCENE
{
    Unknown = -1,
    Title = 0,
    Loading = 1,
    LobbyScene = 2,
    InGameScene = 3,
}
/// <summary>
/// After UNKNOWN (-1), members count from 0. Inserting one shifts every later value, including any
/// stored as integers by Unity serialization.
/// </summary>
public enum UIPOUP_TYPE
{
	UNKNOWN = -1,
	UIPopUpMenu,			//メニュー
	UIPopUpDeckSelect,		//デッキセレクト
	UIPopUpNickChange,		//ニックネーム編集
	UIPopUpID,				//ID
	UIPopUpAlram,			//アラーム
	UIPopUpItemList,		//アイテム一覧
	UIPopUpAccount,				//引き継
	UIPopUpOption,			//オプション
	UIPopUpQA,				//Q&A
	UIPopupCardDetail,		//カード詳細
	UIPopupHelp,			//ヘルプ
	UIPopupAnnouncement,   //告知
	UIPopupMailBox,			//メールボックス
	UICMPUpgradeResult,		//レベルアップ演出
	UIPopUpJoin,  //新規登録
	UIPopUpLogin,					//ログイン
	UIPopupTutorialSelect, //チュートリアル選択画面
	UIPopUpMBReward,				//MBリワード
	UIPopUpMBRank,				//MBリザルト
	UIPopupMission,				//ミッション	

	UIPopupMSReward,		//ミッション成功通知
	UIPopupNews,	//ニュース
	UIPopupLineUp,	//ガシャラインナップ

	UIPopUpFirstInScript, // ストーリー見返す画面
	UIPopUpSpc1,								// スペシャルオファー1
	UIPopUpSpc2,								// スペシャルオファー2
	UIPopUpSpc3,								// スペシャルオファー3

	UIPopupLineUpStarter,							//スターターガシャラインナップ
	UIPopupGetMailCard,
	UIPopUpMBPReward,
	UIPopUpMBFReward,
	UIPopUpGamePause,
	UIPopUpBattleResult,
}
