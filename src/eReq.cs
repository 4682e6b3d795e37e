using UnityEngine;

/// <summary>
/// Request codes are explicit and consecutive from 0 to 52, with None as -1. Keep existing numbers
/// unchanged, since they identify each request, and give a new request 53.
/// </summary>
public enum eReq
{
	None = -1,
	/// <summary>
	/// Join and Login are separate codes, 0 and 1, for separate requests.
	/// </summary>
	Join = 0,           // /userUpdate
	/// <summary>
	/// Uses the account handover data to sign in, unlike StartLogin at 3.
	/// </summary>
	Login = 1,          // ゲーム引き継ぎ情報使ったログイン。
	StartGacha = 2,       // ガシャ引く
	StartLogin = 3,     // /start
	Attendance = 4,     // ログインボーナス取得
	Setnick = 5,        // ニックネーム変更
	GetUserInfo = 6,    // ユーザー情報更新
	SetLrig = 7,        // ラグニカ変更
	MessageBox = 8,     // メール取得
	Stamina = 9,        // スタミナ回復
	ItemStore = 10,     // 課金アイテム購入
	CardStore = 11,     // カードストア
	Friend = 12,        // フレンド申請承認要求
	CardInven = 13,     // 選手名鑑
	SendFriendPoint = 14,        // フレンドポイント送る
	ItemInven = 15,      // アイテム表示
	EditIntroduce = 16,         // ひとこと編集
	CashToRevival = 17, //コンティニュー
	/// <summary>
	/// StartDunjeon, Dunjeon and EndDunjeon (18–20) cover the start, progress and end of the same
	/// quest flow.
	/// </summary>
	StartDunjeon = 18,     // ストーリー&デイリークエスト開始関連
	Dunjeon = 19,     // ストーリー&デイリークエスト
	EndDunjeon = 20,      // ストーリー&デイリークエスト終了
	BuildUpLrig = 21,   // 構築(ラグニカ強化)
	FormDeck = 22,      // デッキ生成
	DeckInfo = 23,  // Deck情報を取得する
	BuildUpArtsSpell = 24,      // 構築(アーツ&スペル強化)
	BuildUpSign = 25,   // 構築(シグニ強化)
	EvolveLrig = 26,    // 構築(ラグニカ進化)
	BreakLimitSign = 27, // 構築(シグニ限界突破)
	WakeUpSign = 28, // 構築(シグニ覚醒)
	SaleCard = 29,      // カードを売る
	/// <summary>
	/// Entry, drop-out and result for the preliminaries (30–32) mirror the same steps for the
	/// finals (33–35).
	/// </summary>
	PreliminaryEnter = 30,      // 予選バトルエントリー
	PreliminaryDropOut = 31,    // 予選バトル辞退
	PreliminaryResult = 32,      // 予選バトル成績表示用
	FinalEnter = 33,    // 決勝トーナメントエントリー
	FinalDropOut = 34,  // 決勝トーナメント辞退
	FinalResult = 35,    // 決勝トーナメント成績表示用
	KeepTournament = 36,    // 進行中のメインバトルに復帰した場合
	StartInfiniteBattle = 37,   //無限闘技
	CardBook = 38,		// カードブック
	Store = 39,			// ストア画面
	ChangePwd = 40,		// パスワード変更
	CardLock = 41,	// カードロック
	SnsFriend = 42,	// SNSフレンド取得
	SnsPromote = 43,	// SNS広告
	/// <summary>
	/// Asks whether a battle is still in progress.
	/// </summary>
	KeepDunjeon = 44,	// バトル中かどうか
	BattleDrop = 45,	// バトル辞退
	TacResult = 46,	// TAC結果
	Ranking = 47,		//ランキング
	Mission = 48,		//ミッション
	StoreChk = 49,		//商品チェック
	EventSerial = 50,		//シリアルコード
	InfiniteBattleInfo = 51,	//無限闘技関連情報
	GachaFreeInfo = 52,	//無料ガチャ情報
}
