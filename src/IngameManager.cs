/*
 * Runs one card battle scene in Unity: it builds the player's and the AI's leader units, deals the
 * player's two hands, moves units and cards every frame, lets a rule-driven AI take cards from its
 * deck, and shows the win or loss. Nearly all state lives in the shared SelectorData.InGameData
 * object, and _GameState moves from _INIT to _SETBATTLE, _BATTLE, _ENDBATTLE, _RESULT and
 * _WAITINGEND. Awake calls ReadyBattle, which starts InitBattle and then, outside tutorials,
 * builds the leaders and starts the chain SetBattle, setCardPosition, StartBattle and
 * ResultBattle; ResultBattle starts WaitingBattle as a separate routine. In tutorials a
 * QuestBattle object drives the battle and Update only refreshes the mana label. Retry stops every
 * coroutine and replays the setup, while leaving sends a drop request for ranked battle types
 * before going to the lobby.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AssemblyCSharp;
using P31RestKit;

public class IngameManager : Master {

	public UIBackground _Background;

    public UISprite _sprCharCircle;

    /// <summary>
    /// Seconds since the AI last took a card. Each AI picker resets it when it returns a card, and
    /// the spell and signi pickers wait until it exceeds _AIData.WaitTime.
    /// </summary>
    private float _fEnemySpawnTime;
    public UILabel _lbMana;
    public UILabel _lbCards;
    public UILabel _lbSpeed;
    public UIButton _btnUIBack;
    public UITexture _texLrigChar;

    public GameObject _BaseCardObj;
    public GameObject _ArtsCardObj;
    public UIPanel _CardPanel;
    public UIPanel _CardArtsPanel;
    Animator _BaseCardAni;
    Animator _ArtsCardAni;
    public StartEffect _StartEffObj;
    public WinEffect _WinEffObj;
    public LoseEffect _LoseEffObj;
    public GamePopup _GamePopupObj;
    public Result _ResultObj;
    public UIButton _btnPause;
    public UIButton _btnDash;

    /// <summary>
    /// Seconds since CheckCard last drew a base card; the next draw needs more than 0.3 s.
    /// </summary>
    private float _fCardShowTime = 0f;
    /// <summary>
    /// Advanced in CheckCard and CheckArtsCard, and reset only after CheckArtsCard draws an arts
    /// card.
    /// </summary>
    private float _fArtsCardShowTime = 0f;

    /// <summary>
    /// Seconds since the hand panels last switched; setChange refuses a manual switch under 1.5 s.
    /// </summary>
    private float _fCardTurnTime = 0f;
    // Skill Effect
    public CommonEffect _BattleIn;
    public CommonEffect _Flower;
    public GameTime _GameTime;
    public GameObject _GameCardObj;

    /// <summary>
    /// Held only while CreateTutorial instantiates the prefab, then cleared again.
    /// </summary>
    private Object _TutorialPrefab;
    public QuestBattle _Tutorial;

    /// <summary>
    /// Copied from the stage data's wixoss field in InitBattle. A value of 0 turns on _BattleIn and
    /// makes SetBattle call ShowOpen instead of ShowStart.
    /// </summary>
    private int _Wixos;

    public GameObject goLoading;

    // Main Obj 생성시 만들어 줌.
    public SummonZone _summonZone;
    public ChargeWP _chargeWP;
    public ZoneEffect _zoneeff;

    void Start () {}

    void Awake()
    {
        // The tutorial flag must be set here, before ReadyBattle runs, because every later setup
        // step branches on it.
        if( SelectorData.InGameData._BattleType == BATTLE_TYPE.TUTORIAL_A || SelectorData.InGameData._BattleType == BATTLE_TYPE.TUTORIAL_B )
        {
            SelectorData.InGameData._bGameTutorial = true;
            _btnPause.gameObject.SetActive( false );
            _btnDash.gameObject.SetActive( false );
        }
        else
        {
            _btnPause.gameObject.SetActive( true );
            _btnDash.gameObject.SetActive( true );
            SelectorData.InGameData._bGameTutorial = false;
        }

        // A fresh GameObject carries the Buff component that InGameData uses as the battle-wide
        // buff holder for this scene.
        GameObject BuffObj = new GameObject();
        SelectorData.InGameData._Buff = BuffObj.AddComponent<Buff>();
        SelectorData.InGameData._Buff.name = "GlobalBuff";

        // UI backgrounds and cached resources are cleared before any battle object is created.
        UIManager.Instance.ClearUIBG();
        ResourceMng.Clear( true );

        ReadyBattle();
    }

    void CreateTutorial()
    {
        // The instance is built only once; on a retry the existing one is just reactivated by the
        // check at the end.
        if( _Tutorial == null )
        {
            _TutorialPrefab = Resources.Load("Prefabs/QuestBattle", typeof(QuestBattle));

            if( _TutorialPrefab != null )
                _Tutorial = Instantiate( _TutorialPrefab ) as QuestBattle;

            if( _Tutorial != null )
            {
                // When no object has the tag, the tutorial keeps its default placement but still
                // gets all the references below.
                GameObject root = GameObject.FindGameObjectWithTag( "QuestBattleRoot" );
                if( root != null )
                {
                    _Tutorial.transform.parent = root.transform;
                    _Tutorial.transform.localPosition = Vector3.zero;
                    _Tutorial.transform.localRotation = Quaternion.identity;
                    _Tutorial.transform.localScale = Vector3.one;
                }

                // The tutorial runs the battle itself, so it is handed the same zone, charge,
                // result and card panel objects this manager uses.
                _Tutorial._SummonZoneObj = _summonZone;
                _Tutorial._ChargeObj = _chargeWP;
                _Tutorial._ZoneEff = _zoneeff;
                _Tutorial._ResultObj = _ResultObj;

                _Tutorial._BaseCardObj = _BaseCardObj;
                _Tutorial._ArtsCardObj = _ArtsCardObj;
                _Tutorial._CardPanel = _CardPanel;
                _Tutorial._CardArtsPanel = _CardArtsPanel;
            }

            _TutorialPrefab = null;
        }            

        if( _Tutorial != null )
            _Tutorial.gameObject.SetActive( true );
    }
    
    /// <summary>
    /// 유닛 초기화
    /// </summary>
    void InitUnit()
    {
        // Tears down everything from a previous battle so that InitBattle and WaitingBattle start
        // from empty unit and card lists.
        if( SelectorData.InGameData._MainSummon != null )
            SelectorData.InGameData._MainSummon.Destroy();
        if( SelectorData.InGameData._MainEnemy != null )
            SelectorData.InGameData._MainEnemy.Destroy();

        foreach( SummonObj objSummon in SelectorData.InGameData._Summon )
            objSummon.Destroy();
        SelectorData.InGameData._Summon.Clear();

        foreach( SummonObj objEnemy in SelectorData.InGameData._Enemy )
            objEnemy.Destroy();
        SelectorData.InGameData._Enemy.Clear();

        foreach( CardObj objCard in SelectorData.InGameData._Card )
        {
            // Cards of type "sign" also own a field unit, which is destroyed before the card
            // itself.
            if( objCard.getCardType() == "sign" )
                objCard.DestroyUnit();
            objCard.Destroy();
        }
        SelectorData.InGameData._Card.Clear();

        foreach( CardObj objCard in SelectorData.InGameData._ArtsCard )
            objCard.Destroy();
        SelectorData.InGameData._ArtsCard.Clear();

        // The draw piles are emptied too; LoadUnit fills them again from the current deck.
        SelectorData.InGameData._CardList.Clear();
        SelectorData.InGameData._ArtsCardList.Clear();
        SelectorData.InGameData._UnitKillList.Clear();
    }
    
    /// <summary>
    /// 전투준비
    /// </summary>
    void ReadyBattle()
    {
        SelectorLog.Instance.DebugLog("ReadyBattle");

        // The animators must be fetched before ActiveArts or ActiveCards set their "State"
        // parameter.
        _BaseCardAni = _BaseCardObj.GetComponent<Animator>();
        _ArtsCardAni = _ArtsCardObj.GetComponent<Animator>();

        // Unity runs a started coroutine up to its first yield at once. Outside tutorials
        // InitBattle does not yield on a valid stage, so _AIData and _Lrig are already set when
        // CreateMainUnit uses them.
        StartCoroutine( InitBattle() );

        if( !SelectorData.InGameData._bGameTutorial )
        {
            CreateMainUnit();
            StartCoroutine( SetBattle() );
        }
        else
        {
            // In a tutorial the leaders are not built here; the QuestBattle object takes over from
            // this point.
            CreateTutorial();
        }

        _Background.InitCamera();
        _Background.setBackground();
    }

    void InitGame()
    {
        // The flower effect stays hidden until SetBattle turns it on.
        _Flower.gameObject.SetActive( false );
        
        SelectorData.InGameData._bGamePause = false;

        // The AI leader is placed at this distance minus 300, so at 3100 with the value here.
        SelectorData.InGameData._fMaxDistance = 3400f;
        SelectorData.InGameData._fCurrentDistance = 0f;
        SelectorData.InGameData._fLocalTime = 0f;

        SelectorData.InGameData._bArtsPanel = false;

        // Tutorial A starts with 15 mana and sets no arts value here; tutorial B gets 1000 mana
        // and 30000 arts; every other type resets both sides to 50 mana and 0 arts.
        if( SelectorData.InGameData._BattleType == BATTLE_TYPE.TUTORIAL_A )
        {
            SelectorData.InGameData._fCurrentMana = 15;
        }
        else if( SelectorData.InGameData._BattleType == BATTLE_TYPE.TUTORIAL_B )
        {
            SelectorData.InGameData._fCurrentMana = 1000;
            SelectorData.InGameData._fCurrentArts = 30000;
        }
        else
        {
            SelectorData.InGameData._fCurrentArts = 0;
            SelectorData.InGameData._fCurrentMana = 50f;
            SelectorData.InGameData._fEnemyArts = 0;
            SelectorData.InGameData._fEnemyMana = 50;
        }

        // The back button stays visible only until setCardPosition has dealt the hand.
        if( !SelectorData.InGameData._bGameTutorial )
            _btnUIBack.gameObject.SetActive( true );

        // Time attack shows the timer and hides the speed button, so the game speed cannot be
        // raised there.
        if( SelectorData.InGameData._BattleType == BATTLE_TYPE.TIMEATTACK )
        {
            _GameTime.ShowTime( true );
            _btnDash.gameObject.SetActive( false );
        }
        else
        {
            _GameTime.ShowTime( false );
            if( !SelectorData.InGameData._bGameTutorial )
                _btnDash.gameObject.SetActive( true );
        }

        _fEnemySpawnTime = 0;

        // InitGame runs while the state is not _BATTLE, so this call only refreshes the mana
        // label.
        setMana();
    }

    void LoadUnit()
    {
        // The leader card is the deck's _ruliguIdx looked up in the player's collection; its
        // ResPath names the face icon used outside tutorials.
        DeckInfo curDeck = SelectorData.MyData.GetCurDeck();

        SelectorData.InGameData._Lrig = SelectorData.MyData.GetCard( curDeck._ruliguIdx );

        string strResPath = SelectorData.InGameData._Lrig.ResPath;

        if( SelectorData.InGameData._bGameTutorial )
            _texLrigChar.mainTexture = Resources.Load("Textures/02_etc/battle_blackcircle", typeof(Texture2D)) as Texture2D;
        else
            _texLrigChar.mainTexture = UnitLoader.Instance.LoadLrigIcon( "face_" + strResPath );

        // Signi and spell cards go into the same base draw pile _CardList, signi first; arts go
        // into the separate _ArtsCardList. Each entry is looked up by _dbIdx and logged by _idx.
        List<DeckInfo.DeckCard> cards = curDeck.GetCardList( CARD_TYPE.SHIGUNI );
        foreach (DeckInfo.DeckCard card in cards)
        {
            CardBase cardBase = SelectorData.MyData.GetCard( card._dbIdx );
            SelectorData.InGameData._CardList.Add( cardBase );
            SelectorLog.Instance.DebugLog( "signi load :" + card._idx.ToString() );
        }

        cards = curDeck.GetCardList( CARD_TYPE.SPELL );
        foreach (DeckInfo.DeckCard card in cards)
        {
            CardBase cardBase = SelectorData.MyData.GetCard( card._dbIdx );
            SelectorData.InGameData._CardList.Add( cardBase );
            SelectorLog.Instance.DebugLog( "spell load :" + card._idx.ToString() );
        }

        cards = curDeck.GetCardList( CARD_TYPE.ARTS );
        foreach (DeckInfo.DeckCard card in cards)
        {
            CardBase cardBase = SelectorData.MyData.GetCard( card._dbIdx );
            SelectorData.InGameData._ArtsCardList.Add( cardBase );
            SelectorLog.Instance.DebugLog( "arts load :" + card._idx.ToString() );
        }
    }
    
    void CreateMainUnit()
    {
        CreateMainSummon();
        CreateMainEnermy();
    }

    /// <summary>
    /// 전투초기화
    /// </summary>
    IEnumerator InitBattle()
    {
        SelectorLog.Instance.DebugLog("InitBattle");

        // The battle starts again from _INIT; on a retry goReTry has already stopped a waiting
        // WaitingBattle loop, with every other routine.
        SelectorData.InGameData._GameState = eGameState._INIT;

        // Battle music starts at once, even in tutorials, and is stopped in ResultBattle or
        // OnDestroy.
        UIUtil.PlayBattleSound( SelectorData.InGameData._BattleType );

        if( !SelectorData.InGameData._bGameTutorial ) 
        {
            // Time attack stages come from their own table; both tables supply the AI parameter
            // index and the wixoss value.
            if( SelectorData.InGameData._BattleType == BATTLE_TYPE.TIMEATTACK )
            {
                TAC_Stages_Data_Param _Stages = SelectorDB.Instance.GetParam<TAC_Stages_Data_Param>( SelectorData.InGameData._StageIdx );
                // An invalid index ends InitBattle here, so _Stages.AI is never read on a null
                // reference; ReadyBattle still goes on to the main units and SetBattle.
                if( _Stages == null )
                {
                    SelectorLog.Instance.DebugErrorLog( string.Format( "Invalid TAC Stage Index({0})!!!", SelectorData.InGameData._StageIdx ) );
                    yield break;
                }

                // _AIData drives every AI decision and the enemy mana rate, so it has to be set
                // before the battle state is reached.
                SelectorData.InGameData._AIData = SelectorDB.Instance.GetParam<AI_Data_Param>( _Stages.AI );

                _Wixos = _Stages.wixoss;
            }
            else
            {
                Stages_Data_Param _Stages = SelectorDB.Instance.GetParam<Stages_Data_Param>( SelectorData.InGameData._StageIdx );
                if( _Stages == null )
                {
                    SelectorLog.Instance.DebugErrorLog( string.Format( "Invalid Stage Index({0})!!!", SelectorData.InGameData._StageIdx ) );
                    yield break;
                }

                SelectorData.InGameData._AIData = SelectorDB.Instance.GetParam<AI_Data_Param>( _Stages.AI );

                _Wixos = _Stages.wixoss;
            }
                
            if( _Wixos == 0 )
                _BattleIn.gameObject.SetActive( true );
            else
                _BattleIn.gameObject.SetActive( false );
        }

        // 유닛 초기화
        InitUnit();

        // 게임관련 변수셋팅 
        InitGame();

        // Outside tutorials LoadUnit fills the draw piles synchronously. A tutorial waits 2 s
        // instead, which is the only point where this coroutine yields on a valid stage.
        if( !SelectorData.InGameData._bGameTutorial ) 
            LoadUnit();          // 필드유닛 생성
        else
            yield return new WaitForSeconds(2.0f);
    }
    
    /// 전투세팅
    IEnumerator SetBattle()
    {        
        // The pile count label is refreshed before the 2 s wait, so it shows the full pile.
        setGameCards();

        // 카드 유닛 로드대기
        yield return new WaitForSeconds(2.0f);

        SelectorLog.Instance.DebugLog("SetBattle");

        // _SETBATTLE does not enable Update's battle logic; only StartBattle's _BATTLE does.
        SelectorData.InGameData._GameState = eGameState._SETBATTLE;

        // 배틀시작 효과
        _Flower.gameObject.SetActive( true );
        if( !SelectorData.InGameData._bGameTutorial ) 
        {
            if( _Wixos == 0 )
                _StartEffObj.ShowOpen();
            else
                _StartEffObj.ShowStart();

            AudioController.Play("SE_086");
        }

        // Yielding on the nested routine keeps setup as one chain: SetBattle ends only once
        // setCardPosition, and through it StartBattle and the whole battle, have finished.
        yield return StartCoroutine(setCardPosition());
    }
    
    /// <summary>
    /// 세팅
    /// </summary>

    IEnumerator setCardPosition()
    {
        // Up to 5 arts cards are dealt into slots 0 to 4 of the arts hand, 0.1 s apart. When the
        // pile runs out, the remaining slots are skipped without a wait.
        for(int i = 0; i < 5; ++i)
        {
            CardBase pCardBase = RandArtsCard();
            if( pCardBase != null )
            {
                CardObj pCard = new CardObj();
                pCard.CreateCard(true, pCardBase);
                SelectorData.InGameData._ArtsCard.Add(pCard);
                pCard.setPosition(false, i);
                yield return new WaitForSeconds(0.1f);
            }
        }

        yield return new WaitForSeconds(1.0f);

        // After a 1 s pause the base hand is dealt the same way. setGameCards after each card
        // keeps the pile label in step, so 12 cards in the pile count down 11, 10, 9, 8, 7.
        for(int i = 0; i < 5; ++i)
        {
            CardBase pCardBase = RandCard();
            if( pCardBase != null )
            {
                CardObj pCard = new CardObj();
                pCard.CreateCard(false, pCardBase);
                SelectorData.InGameData._Card.Add(pCard); 
                pCard.setPosition(true, i);
                setGameCards();
                yield return new WaitForSeconds(0.1f);
            }
        }

        // Once the hand is dealt the player can no longer leave through the back button.
        _btnUIBack.gameObject.SetActive( false );

        yield return StartCoroutine(StartBattle());
    }
    
    /// <summary>
    /// 전투시작
    /// </summary>
    IEnumerator StartBattle()
    {
        SelectorLog.Instance.DebugLog("StartBattle");

        // Setting _BATTLE here is what lets Update run mana, units, drawing and panel switching.
        SelectorData.InGameData._GameState = eGameState._BATTLE;

        SelectorData.InGameData._MainSummon.setLrigWakeUp();

        // Each frame the AI may spawn, then both leaders are checked. The player's leader is
        // tested first, so if both die on the same frame the battle counts as lost.
        while(true)
        {
            EnemySpawn();

            if( SelectorData.InGameData._MainSummon.getState() == (int)eSummonState._DEAD )
            {
                SelectorData.InGameData._bIsGameWin = false;
                SelectorData.InGameData._GameState = eGameState._ENDBATTLE;
            }
            else if( SelectorData.InGameData._MainEnemy.getState() == (int)eSummonState._DEAD )
            {
                SelectorData.InGameData._bIsGameWin = true;
                SelectorData.InGameData._GameState = eGameState._ENDBATTLE;
            }

            if( SelectorData.InGameData._GameState == eGameState._ENDBATTLE )
            {
                // A 1 s pause comes before the result, and the loop ends once ResultBattle has
                // finished.
                yield return new WaitForSeconds(1f);
                yield return StartCoroutine(ResultBattle());                
                break;
            }

            yield return null;
        }
    }
    
    /// <summary>
    /// 게임 승패여부
    /// </summary>
    IEnumerator ResultBattle()
    {
        SelectorLog.Instance.DebugLog("ResultBattle");

        SelectorData.InGameData._GameState = eGameState._RESULT;

        // Every card returns to its start position at speed 1000 and gets touch state 1, for both
        // hands alike.
        foreach( CardObj pCard in SelectorData.InGameData._Card )
        {
            pCard.setSpeed( 1000f );
            pCard.Deselected();
            pCard.InitPositon();
            pCard.setTouchState(1);
        }

        foreach( CardObj pArtsCard in SelectorData.InGameData._ArtsCard )
        {
            pArtsCard.setSpeed( 1000f );
            pArtsCard.Deselected();
            pArtsCard.InitPositon();
            pArtsCard.setTouchState(1);
        }

        // Active spell effects are children of the object named EffectObj; each one is destroyed,
        // back to front.
        GameObject pObj = GameObject.Find("EffectObj");
        Spell_Common[] spells = pObj.GetComponentsInChildren<Spell_Common>();

        for( int i = spells.Length - 1; i >= 0; --i )
            DestroyObject( spells[i].gameObject );

        // Game speed returns to x1 so the result effects play at normal speed.
        setDashFlag( 1.0f );

        UIUtil.StopBattleSound();

        if( SelectorData.InGameData._bIsGameWin )
        {
            _WinEffObj.ShowStart();

            AudioController.PlayMusic( "bgm_017" );
        }
        else
        {
            _LoseEffObj.ShowStart();
            AudioController.PlayMusic( "bgm_018" );
        }
        

        // Polls each frame until the win or lose effect reports its start has ended, then shows
        // the result panel. WaitingBattle is started rather than yielded, so this routine ends 0.5
        // s later while WaitingBattle keeps running.
        while(true)
        {
            if( SelectorData.InGameData._bIsGameWin )
            {
                if( _WinEffObj.IsEndStart() )
                {
                    _ResultObj.gameObject.SetActive( true );
                    StartCoroutine( WaitingBattle() );
                    break;
                }
            }
            else
            {
                if( _LoseEffObj.IsEndStart() )
                {
                    _ResultObj.gameObject.SetActive( true );
                    StartCoroutine( WaitingBattle() );
                    break;
                }
            }

            yield return null;
        }

        yield return new WaitForSeconds( 0.5f );
    }
    
    /// <summary>
    /// 전투정리
    /// </summary>
    IEnumerator WaitingBattle()
    {
        SelectorLog.Instance.DebugLog("Waiting Result...");

        SelectorData.InGameData._GameState = eGameState._WAITINGEND;
        // The AI's field units are copied into _AIFieldList as card data before InitUnit clears
        // _Enemy; with the steps in the other order the copy would be empty.
        SelectorData.InGameData._AIFieldList.Clear();
        UnitLoader.Instance.DestroyUnitObject();

        foreach(SummonObj pEnemy in SelectorData.InGameData._Enemy)
            SelectorData.InGameData._AIFieldList.Add( pEnemy.getCardBase() );

        // Arts are saved before InitGame sets _fCurrentArts to 0; goReTry restores them from this
        // value.
        SelectorData.InGameData._fRemainArts = SelectorData.InGameData._fCurrentArts;

        InitGame();

        // 유닛 초기화
        InitUnit();

        // The loop waits for a state of _INIT, which nothing sets while it runs: a retry
        // (goReTry) stops it with every other routine and sets the battle up again, and the
        // lobby ends the scene.
        while (true)
        {
            if( SelectorData.InGameData._GameState == eGameState._INIT )
            {
                break;
            }

            yield return null;
        }

        yield return new WaitForSeconds(0.5f);
    }
    
    /// <summary>
    /// 카드, 마나 세팅
    /// </summary>
    void setGameCards()
    {
        // Shows how many cards are left in the base draw pile, not how many are in the hand.
        _lbCards.text = SelectorData.InGameData._CardList.Count.ToString();
    }

    void setMana()
    {
        // Mana grows only during _BATTLE, outside tutorials, and while below _nMaxMana. The check
        // comes before the add, so the value can end up to one frame's gain above the cap.
        // Example: regen 5 per second at deltaTime 0.02 adds 0.1 per frame.
        if( !SelectorData.InGameData._bGameTutorial && SelectorData.InGameData._fCurrentMana < SelectorData.InGameData._nMaxMana && SelectorData.InGameData._GameState == eGameState._BATTLE )
        {
            SelectorData.InGameData._fCurrentMana += Time.deltaTime * SelectorData.InGameData._MainSummon.getWPRegen();
        }

        // The AI's mana grows the same way, at _AIData.WP_Charge per second.
        if( !SelectorData.InGameData._bGameTutorial && SelectorData.InGameData._fEnemyMana < SelectorData.InGameData._nMaxMana && SelectorData.InGameData._GameState == eGameState._BATTLE )
        {
            SelectorData.InGameData._fEnemyMana += Time.deltaTime * SelectorData.InGameData._AIData.WP_Charge;
        }

        // The label shows only the whole part, so 49.9 mana reads 49.
        _lbMana.text = ( (int)SelectorData.InGameData._fCurrentMana ).ToString();
    }


    /// <summary>
    /// 업데이트
    /// </summary>
	void Update ()
    {
        // In a tutorial only the label changes, since setMana's tutorial checks keep mana itself
        // from growing.
        if( SelectorData.InGameData._bGameTutorial )
        {
            setMana();
            return;
        }

        // A pause skips everything below, including card motion and the timers, while
        // Time.timeScale is left unchanged.
        if( SelectorData.InGameData._bGamePause )
            return;

        // Leaders update before other units, and the AI's units before the player's.
        if( SelectorData.InGameData._GameState == eGameState._BATTLE )
        {
            setMana();
            MainSummonUpdate();
            MainEnemyUpdate();
            EnemyUpdate();
            SummonUpdate();
        }

        // 카드 업데이트
        CardUpdate();
        // Card motion runs outside _BATTLE too, which is how cards travel back to their start
        // positions during the result.
        ArtsCardUpdate();

        if( SelectorData.InGameData._GameState == eGameState._BATTLE )
        {
            // Base cards are drawn only while the base hand is the active panel.
            if( !SelectorData.InGameData._bArtsPanel )
            {
                CheckCard();
            }

            // 카드 팬넬 체크
            CheckCardPanel();
        }

        // The character circle turns 1.5 degrees per frame, not per second, while the arts value
        // exceeds one ARTS_UNIT.
        if( SelectorData.InGameData._fCurrentArts > CardObj.ARTS_UNIT )
            _sprCharCircle.transform.Rotate( 0f, 0f, -1.5f );

        // Both timers use scaled time, so at speed x2 they fill twice as fast in real time.
        _fCardTurnTime += Time.deltaTime;
        _fEnemySpawnTime += Time.deltaTime;
    }

    /// <summary>
    /// MainSummon Object 생성
    /// </summary>
    void CreateMainSummon()
    {
        SelectorData.InGameData._MainSummon = new SummonObj();
        SelectorData.InGameData._MainSummon.CreateUnit( SelectorData.InGameData._Lrig, eSummonType._MAIN_L, 0 );
        SelectorData.InGameData._MainSummon.CreateHpIcon( eSummonType._MAIN_L );
        SelectorData.InGameData._MainSummon.setLine( eSummonType._MAIN_L, 3, 0.0f, SelectorData.InGameData._MainSummon.getLocalPosition() );
        SelectorData.InGameData._MainSummon.CreateMapIcon();
        SelectorData.InGameData._MainSummon.CreateSubSkill( SelectorData.InGameData._Lrig.SkillIdx, SelectorData.InGameData._Lrig.SkillLevel );
        SelectorData.InGameData._MainSummon.ActiveAura();

        SelectorData.InGameData._LineArray[3] = true;
    }
    
    void CreateMainEnermy()
    {
        SelectorData.InGameData._MainEnemy = new SummonObj();
        SelectorData.InGameData._MainEnemy.CreateUnit(SelectorData.InGameData._AILrig, eSummonType._MAIN_R, 0);
        SelectorData.InGameData._MainEnemy.CreateHpIcon(eSummonType._MAIN_R);
        SelectorData.InGameData._MainEnemy.setLine(eSummonType._MAIN_R, 3, SelectorData.InGameData._fMaxDistance - 300f, SelectorData.InGameData._MainEnemy.getLocalPosition());
        SelectorData.InGameData._MainEnemy.CreateMapIcon();
        SelectorData.InGameData._MainEnemy.CreateSubSkill( SelectorData.InGameData._AILrig.SkillIdx, SelectorData.InGameData._AILrig.SkillLevel );

        SelectorData.InGameData._EnemyArray[3] = true;
    }

    /// <summary>
    /// Enemy Unit 생성
    /// </summary>
    /// <param name="nLine">배치될 위치</param>
    void CreateEnemy(int nLine)
    {
        // No spawn happens when none of the AI pickers returns a card this frame.
        CardBase _Card = getAICard();
        if(_Card == null)
            return;

        if(_Card._cardType == CARD_TYPE.SHIGUNI)
        {
            SummonObj objEnemy = new SummonObj();
            // The third argument is the AI deck size after the picker has already removed this
            // card from _AIDeckList.
            objEnemy.CreateUnit(_Card, eSummonType._SUMMON_R, SelectorData.InGameData._AIDeckList.Count);
            Vector3 v3Target = SelectorData.InGameData._MainEnemy.getLocalPosition();

            int iLine = 0;
            bool bLineCheck = false;

            if(!SelectorData.InGameData._EnemyArray[nLine])
            {
                iLine = nLine;
            }
            else
            {
                int iCheckLine = nLine;

                while( !bLineCheck )
                {
                    if(iCheckLine >= 0 && iCheckLine < InGameData.LINE_COUNT)
                    {
                        if(!SelectorData.InGameData._EnemyArray[iCheckLine])
                        {
                            iLine = iCheckLine;
                            bLineCheck = true;
                            break;
                        }
                    }

                    // The upward scan gives up once past the last line and leaves bLineCheck false
                    // for the downward scan.
                    if(iCheckLine >= InGameData.LINE_COUNT)
                    {
                        break;
                    }
                    ++iCheckLine;
                }

                iCheckLine = nLine;

                while( !bLineCheck )
                {
                    if(iCheckLine >= 0 && iCheckLine < InGameData.LINE_COUNT && !SelectorData.InGameData._EnemyArray[iCheckLine])
                    {
                        iLine = iCheckLine;
                        bLineCheck = true;
                        break;
                    }
                    --iCheckLine;
                }
            }

            SelectorLog.Instance.DebugLog("Create Enemy Line: " + nLine.ToString() + 
                                          " Enemy ID: " + _Card._idx.ToString() + 
                                          " Enemy Character: " + objEnemy.getUnitName() +
                                          " Enemy Line: " + iLine.ToString());

            objEnemy.setLine(eSummonType._SUMMON_R, iLine, 0.0f, v3Target);

            objEnemy.CreateHpIcon( eSummonType._SUMMON_R );
            objEnemy.CreateMapIcon();

            // Marking the line as taken makes later spawns spread across other lines.
            SelectorData.InGameData._EnemyArray[iLine] = true;
            SelectorData.InGameData._Enemy.Add(objEnemy);

            objEnemy.CreateSubSkill( _Card.SkillIdx, _Card.SkillLevel );

            SelectorData.InGameData._MainEnemy.ActiveAura();
        }
        else if(_Card._cardType == CARD_TYPE.SPELL || _Card._cardType == CARD_TYPE.ARTS)
        {
            // Seen from the AI, "ally" means its own units in _Enemy and "enemy" means the
            // player's units in _Summon.
            if( SelectorData.InGameData._AIData == null )
                return;

            // Copies are used so that SortSummonObj can reorder them without changing the live unit
            // lists.
            List<SummonObj> summonTarget = new List<SummonObj>();
            List<SummonObj> EnemyTarget = new List<SummonObj>();
            foreach( SummonObj objSummon in SelectorData.InGameData._Summon )
                summonTarget.Add( objSummon );

            foreach( SummonObj objEnemy in SelectorData.InGameData._Enemy )
                EnemyTarget.Add( objEnemy );

            CardObj _Spell = new CardObj();
            _Spell.CreateCard(false, _Card);

            // Targeted spells pick a unit through SortSummonObj with the AI's rule for that
            // action. Untargeted spells go to the first unit of the chosen side, at that unit's x
            // and y.
            if(_Spell.getTargetType() == "target") 
            {
                if(_Spell.getAllyType() == "ally")
                {
                    // For the AI's own units only BUFF is handled; any other action leaves the
                    // spell object to be destroyed without effect.
                    if(_Spell.getActionType() == "BUFF")
                    {
                        SummonObj Target = SortSummonObj( SelectorData.InGameData._AIData.Spell_BUFF_Type, EnemyTarget );
                        if( Target != null )
                        {
                            // The pick is matched back to the live list by the instance ID of its
                            // game object.
                            foreach(SummonObj obj in SelectorData.InGameData._Enemy)
                            {
                                if( Target.getObj().GetInstanceID() == obj.getObj().GetInstanceID() )
                                {
                                    obj.setSpellOver(_Spell.getCardElemental(), true);
                                    _Spell.ActiveSpell(_Spell.getIndex(), eSummonType._SUMMON_R, new Vector3(0,0,0));
                                }
                            }
                        }
                    }

                    _Spell.Destroy();
                }
                else if(_Spell.getAllyType() == "enemy")
                {
                    // When the player has units, the first one is hit with the spell's element
                    // before the action check; a DD spell then also hits the unit SortSummonObj
                    // picks.
                    if(SelectorData.InGameData._Summon.Count > 0)
                    {
                        SelectorData.InGameData._Summon[0].setSpellOver(_Spell.getCardElemental(), true);
                        _Spell.ActiveSpell(_Spell.getIndex(), eSummonType._SUMMON_L, new Vector3(0,0,0));
                    }
                    
                    if(_Spell.getActionType() == "DD")
                    {
                        SummonObj Target = SortSummonObj( SelectorData.InGameData._AIData.Spell_DD_Type, summonTarget );
                        if( Target != null )
                        {
                            foreach(SummonObj objSummon in SelectorData.InGameData._Summon)
                            {
                                if( Target.getObj().GetInstanceID() == objSummon.getObj().GetInstanceID() )
                                {
                                    objSummon.setSpellOver(_Spell.getCardElemental(), true);
                                    _Spell.ActiveSpell(_Spell.getIndex(), eSummonType._SUMMON_L, new Vector3(0,0,0));
                                }
                            }
                        }
                    }

                    _Spell.Destroy();
                }
            }
            else
            {
                if(_Spell.getAllyType() == "ally")
                {
                    if(SelectorData.InGameData._Enemy.Count > 0)
                    {
                        Vector3 _v3 = new Vector3(SelectorData.InGameData._Enemy[0].getPosition().x, SelectorData.InGameData._Enemy[0].getPosition().y, 0);
                        SelectorData.InGameData._Enemy[0].setSpellOver(_Spell.getCardElemental(), true);
                        _Spell.ActiveSpell(_Spell.getIndex(), eSummonType._SUMMON_R, _v3);
                    }
                }
                else if(_Spell.getAllyType() == "enemy")
                {
                    if(SelectorData.InGameData._Summon.Count > 0)
                    {
                        Vector3 _v3 = new Vector3(SelectorData.InGameData._Summon[0].getPosition().x, SelectorData.InGameData._Summon[0].getPosition().y, 0);
                        SelectorData.InGameData._Summon[0].setSpellOver(_Spell.getCardElemental(), true);
                        _Spell.ActiveSpell(_Spell.getIndex(), eSummonType._SUMMON_L, _v3);
                    }
                }

                _Spell.Destroy();
            }
        }
    }

    /// <summary>
    /// Picks one unit by rule nType: 0 random, 1 lowest HP, 2 highest HP, 3 largest x, 4 middle x,
    /// 5 highest attack, 6 highest defence. An empty list or any other value gives null. Sorting is
    /// ascending and reorders the list passed in. For rule 4, five units give index 5/2 = 2, the
    /// third; four units also give index 2, the upper of the two middle ones.
    /// </summary>
    SummonObj SortSummonObj( int nType, List<SummonObj> SummonArray )
    {
        if(SummonArray.Count > 0)
        {
            if( nType == 0 )
            {
                int iLineNo = UnityEngine.Random.Range(0, SummonArray.Count);
                return SummonArray[iLineNo];
            }
            else if( nType == 1 )
            {
                SummonArray.Sort( (l, r) => { return l.getHp().CompareTo(r.getHp()); } );
                return SummonArray[0];
            }
            else if( nType == 2)
            {
                SummonArray.Sort( (l, r) => { return l.getHp().CompareTo(r.getHp()); } );
                return SummonArray[SummonArray.Count - 1];
            }
            else if( nType == 3 )
            {
                SummonArray.Sort( (l, r) => { Vector3 Lpos = l.getPosition(); return Lpos.x.CompareTo(r.getPosition().x); } );
                return SummonArray[SummonArray.Count - 1];
            }
            else if( nType == 4 )
            {
                SummonArray.Sort( (l, r) => { Vector3 Lpos = l.getPosition(); return Lpos.x.CompareTo(r.getPosition().x); } );
                return SummonArray[SummonArray.Count / 2];
            }
            else if( nType == 5 )
            {
                SummonArray.Sort( (l, r) => { return l.getAtt().CompareTo(r.getAtt()); } );
                return SummonArray[SummonArray.Count - 1];
            }
            else if( nType == 6 )
            {
                SummonArray.Sort( (l, r) => { return l.getDef().CompareTo(r.getDef()); } );
                return SummonArray[SummonArray.Count - 1];
            }
        }

        return null;
    }
    
    /// <summary>
    /// ArtsCard Object 생성
    /// </summary>
    void CreateArtsCard()
    {
        // Fills the arts hand with up to 5 cards set as not ready, then lays out the panels for
        // whichever hand _bArtsPanel marks active.
        for(int i = 0; i < 5; ++i)
        {
            CardBase _Card = RandArtsCard();
            if(_Card != null)
            {
                CardObj _ArtsCard = new CardObj();
                _ArtsCard.CreateCard(true, _Card);
                _ArtsCard.setCardReady(false);
                SelectorData.InGameData._ArtsCard.Add(_ArtsCard);
                _ArtsCard.setPosition(false, i);
            }
        }
        SwitchCardPanel(0);
    }
    
    /// <summary>
    /// MainSummon 엔진
    /// </summary>
    void MainSummonUpdate()
    {
        if(SelectorData.InGameData._MainSummon.getObj() != null)
        {
            SelectorData.InGameData._MainSummon.Move();
            // Keeps the player's leader from going behind the start: when local x plus
            // _fCurrentDistance is negative, MoveTo gets −_fCurrentDistance − 50. Example:
            // distance 200 and local x −230 give a sum of −30, so MoveTo(−250) is called.
            if(SelectorData.InGameData._MainSummon.getLocalPosition().x + SelectorData.InGameData._fCurrentDistance < 0)
            {
                SelectorData.InGameData._MainSummon.MoveTo( -SelectorData.InGameData._fCurrentDistance - 50f );
            }
        }
    }
    
    /// <summary>
    /// MainEnemy 엔진
    /// </summary>
    void MainEnemyUpdate()
    {
        if( SelectorData.InGameData._MainEnemy.getObj() != null )
        {
            SelectorData.InGameData._MainEnemy.Move();
        }
    }
    
    /// <summary>
    /// SummonObj 엔진
    /// </summary>	
    void SummonUpdate()
    {
            foreach(SummonObj objSummon in SelectorData.InGameData._Summon)
                if(objSummon.getObj() != null)
                    objSummon.Move();
    }
    
    /// <summary>
    /// EnemyObj 엔진
    /// </summary>	
    void EnemyUpdate()
    {
        // AI units that are idle and not overlapping get target 0 before they move.
        for(int i = SelectorData.InGameData._Enemy.Count - 1;i >= 0; --i)
        {
            SummonObj objEnemy = SelectorData.InGameData._Enemy[i];
            if(objEnemy.getObj() != null)
            {
                if(objEnemy.getState() == (int)eSummonState._IDLE && SelectorData.InGameData._GameState == eGameState._BATTLE && objEnemy.getOverlaped() == false)
                {
                    objEnemy.MoveTo(0);
                }
                objEnemy.Move();
            }
        }
    }
    
    /// <summary>
	/// 카드 엔진
	/// </summary>
    void CardUpdate()
    {
        // The slot index counts every card in list order, even cards without a target object. Each
        // card's slot therefore equals its list index, and cards after a removed one shift down
        // one slot.
        int i = 0;
        // The whole base hand stays still while the arts panel is active.
        if( !SelectorData.InGameData._bArtsPanel )
        {
            foreach(CardObj objCard in SelectorData.InGameData._Card)
            {
                if(objCard.getTargetObj() != null)
                {
                    objCard.CardReady();
                    if(objCard.getPosition() != i)
                        objCard.setPosition(true, i);
                    objCard.Move();
                    objCard.CheckActive();
                }
                ++i;
            }
        }
    }
    
    /// <summary>
    /// ArtsCard 엔진
    /// </summary>
    void ArtsCardUpdate()
    {
        int i = 0;
        // The arts hand updates every frame whichever panel is active, with the same slot rule as
        // CardUpdate.
        foreach(CardObj objCard in SelectorData.InGameData._ArtsCard)
        {
            if(objCard.getTargetObj() != null)
            {
                objCard.CardReady();
                if(objCard.getPosition() != i)
                    objCard.setPosition(true, i);
                objCard.Move();
                objCard.CheckActive();
            }
            ++i;
        }

        // CheckFortune runs on every base card with a target object, even while the base hand
        // itself is frozen.
        foreach(CardObj objCard in SelectorData.InGameData._Card)
        {
            if(objCard.getTargetObj() != null)
            {
                objCard.CheckFortune();
            }
        }
    }
    
    /// <summary>
    /// 시구니 체크
    /// </summary>
	void CheckCard()
  	{
		// A card is drawn when the hand holds fewer than 5, the pile is not empty, no card is
		// moving and more than 0.3 s have passed. The new card takes slot nSize at the end of the
		// hand, so a hand of 3 puts it in slot 3.
		if(SelectorData.InGameData._Card.Count < 5 && SelectorData.InGameData._CardList.Count != 0)
		{
            bool bMove = false;
            bool bCheckMove = false;

            foreach(CardObj Card in SelectorData.InGameData._Card)
            {
                if(Card.getTargetObj() != null && Card.CheckMove())
                {
                    bMove = true;
                }
            }

            _fCardShowTime += Time.deltaTime;
            _fArtsCardShowTime += Time.deltaTime;

            if(!bMove && !bCheckMove && _fCardShowTime > 0.3f)
			{
                int nSize = SelectorData.InGameData._Card.Count;
                
                // RandCard can only return null on an empty pile, which the outer check already
                // rules out.
                CardBase _Card = RandCard();
                if(_Card == null)
                {
                    SelectorLog.Instance.DebugErrorLog("Invaild Card Index");
                    return;
                }
                
                CardObj Card = new CardObj();
                Card.CreateCard(false, _Card);
                SelectorData.InGameData._Card.Add(Card);
                Card.setPosition(true, nSize);
                setGameCards();

                _fCardShowTime = 0f;
            }
        }
    }
    
    /// <summary>
    /// ArtsCard 체크
    /// </summary>
    void CheckArtsCard()
    {
        // Same draw rule as CheckCard, but for the arts hand and its own timer.
        if(SelectorData.InGameData._ArtsCard.Count < 5 && SelectorData.InGameData._ArtsCardList.Count != 0)
        {
            bool bMove = false;
            bool bCheckMove = false;
            foreach(CardObj ArtsCard in SelectorData.InGameData._ArtsCard)
            {
                if(ArtsCard.getTargetObj() != null && ArtsCard.CheckMove())
                {
                    bMove = true;
                }
            }
            
            _fArtsCardShowTime += Time.deltaTime;

            if(!bMove && !bCheckMove && _fArtsCardShowTime > 0.3f)
            {
                int nSize = SelectorData.InGameData._ArtsCard.Count;

                CardBase _ArtsCard = RandArtsCard();
                if(_ArtsCard == null)
                {
                    SelectorLog.Instance.DebugErrorLog("Invaild ArtsCard Index");
                    return;
                }
                
                CardObj Card = new CardObj();
                Card.CreateCard(true, _ArtsCard);
                SelectorData.InGameData._ArtsCard.Add(Card);
                Card.setPosition(true, nSize);

                _fArtsCardShowTime = 0f;
            }
        }
    }
    
    /// <summary>
    /// 카드 이동 체크
    /// </summary>
    /// <returns>카드 이동 유무</returns>
    bool IsCardMove()
    {
        // True when any base card with a target object is moving; every card is checked, with no
        // early exit.
        bool bResult = false;

        foreach(CardObj objCard in SelectorData.InGameData._Card)
        {
            if(objCard.getTargetObj() != null && objCard.CheckMove())
            {
                bResult = true;
            }
        }

        return bResult;
    }
    
    /// <summary>
    /// 퍼즈셋팅
    /// </summary>
    public void setPause()
    {
        // Pause toggles only during _BATTLE. Pausing sets the flag Update checks and pauses every
        // CommonEffect under EffectObj; resuming plays them again.
        if( SelectorData.InGameData._GameState != eGameState._BATTLE )
        {
            return;
        }

        if( SelectorData.InGameData._bGamePause )
        {
            SelectorData.InGameData._bGamePause = false;

            _GamePopupObj.gameObject.SetActive(false);
            _GamePopupObj.HidePopup( (int)eGamePopup._PAUSE );

            GameObject obj = GameObject.Find("EffectObj");
            CommonEffect[] _Common = obj.GetComponentsInChildren<CommonEffect>();

            for( int i = _Common.Length - 1; i >= 0; --i )
            {
                _Common[i].Play(true);
            }
        }
        else
        {
            SelectorData.InGameData._bGamePause = true;
            _GamePopupObj.gameObject.SetActive(true);
            _GamePopupObj.ShowPopup( (int)eGamePopup._PAUSE );    
            
            GameObject obj = GameObject.Find("EffectObj");
            CommonEffect[] _Common = obj.GetComponentsInChildren<CommonEffect>();

            for( int i = _Common.Length - 1; i >= 0; --i )
            {
                _Common[i].Pause();
            }
        }
    }
    
    /// <summary>
    /// 배속셋팅
    /// </summary>
    public void setDashFlag(float fDash)
    {
        // The label shows x1 or x2 for exactly those scales and x1.5 for any other value.
        Time.timeScale = fDash;

        if( Time.timeScale == 1f )
            _lbSpeed.text = "x1";
        else if( Time.timeScale == 2f )
            _lbSpeed.text = "x2";
        else
            _lbSpeed.text = "x1.5";
    }

    public void setDash()
    {
        // Cycles x1, x1.5, x2 and back to x1; any other current scale, such as 0, jumps to x2.
        // Time.timeScale also scales deltaTime, so mana gain and every timer here speed up with
        // it.
        if( Time.timeScale == 2f ) 
        {
            Time.timeScale = 1f;    
            _lbSpeed.text = "x1";
        }
        else if( Time.timeScale == 1f ) 
        {
            Time.timeScale = 1.5f;
            _lbSpeed.text = "x1.5";
        }
        else
        {
            Time.timeScale = 2f;
            _lbSpeed.text = "x2";
        }
    }

    void CheckCardPanel()
    {
        // Nothing changes while both hands are empty. Otherwise an empty active hand makes the
        // other hand active and restarts the switch timer.
        if(SelectorData.InGameData._Card.Count < 1 && SelectorData.InGameData._ArtsCard.Count < 1)
            return;

        else if(SelectorData.InGameData._bArtsPanel && SelectorData.InGameData._ArtsCard.Count < 1)
        {
            ActiveCards();
            _fCardTurnTime = 0f;
        }
        else if(!SelectorData.InGameData._bArtsPanel && SelectorData.InGameData._Card.Count < 1)
        {
            ActiveArts();
            _fCardTurnTime = 0f;
        }
    }

    public void setChange()
    {
        // Manual panel switch for the player. It is refused in tutorials, within 1.5 s of the last
        // switch, and while any card of either hand is away from its start position.
        if( SelectorData.InGameData._bGameTutorial )
            return;

        if( _fCardTurnTime < 1.5f )
            return;

        bool bInitCheck = true;

        foreach(CardObj objCard in SelectorData.InGameData._Card) 
        {
            if( objCard.CheckInitPosition() == false )
			    bInitCheck = false;
        }

        foreach(CardObj objCard in SelectorData.InGameData._ArtsCard)
		{
            if( objCard.CheckInitPosition() == false )
			    bInitCheck = false;
		}

        if( bInitCheck == false )
        {
            SelectorLog.Instance.DebugErrorLog("Card is not Inited!!");
            return;
        }

        if( SelectorData.InGameData._bArtsPanel )
        {
            ActiveCards();
        }
        else
        {
            ActiveArts();
        }
        
        _fCardTurnTime = 0f;
    }

    public void QuestBattleActiveArts()
    {
        if( _Tutorial != null )
            _Tutorial.ActiveArts();
    }

    public void QuestBattleActiveCards()
    {
        if( _Tutorial != null )
            _Tutorial.ActiveCards();
    }
    
    public void ActiveArts()
    {
        // The switch only happens when the arts hand has cards. The two animators get opposite
        // State values: 2 for the hand going back and 1 for the hand coming forward.
        if( SelectorData.InGameData._ArtsCard.Count > 0 )
        {
            SelectorData.InGameData._bArtsPanel = true;
            _BaseCardAni.SetInteger( "State", 2 );
            _ArtsCardAni.SetInteger( "State", 1 );
        }
    }

    public void ActiveCards()
    {
        // Mirror of ActiveArts for the base hand, done only when that hand has cards.
        if( SelectorData.InGameData._Card.Count > 0 )
        {
            SelectorData.InGameData._bArtsPanel = false;
            _BaseCardAni.SetInteger( "State", 1 );
            _ArtsCardAni.SetInteger( "State", 2 );
        }
    }
    
    public void SwitchCardPanel(int nState)
    {
        // The inactive hand is tinted grey and gets setOverPosition(false). The active panel gets
        // depth 22 against 21 and is set to z −20.
        if( SelectorData.InGameData._bArtsPanel )
        {
            foreach(CardObj objCard in SelectorData.InGameData._Card)
            {
                objCard.setColor(new Color(0.4f, 0.4f, 0.41f, 1.0f));

                objCard.setOverPosition( false );
            }

            foreach(CardObj objArtsCard in SelectorData.InGameData._ArtsCard)
            {
                objArtsCard.setColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));

                objArtsCard.setOverPosition( true );
            }

            _CardArtsPanel.depth = 22;
            _CardPanel.depth = 21;

            _CardArtsPanel.transform.localPosition = new Vector3(-20,  20, -20);
            _CardPanel.transform.localPosition     = new Vector3(  0,   0,   0);
        }
        else
        {
            foreach(CardObj objCard in SelectorData.InGameData._Card)
            {
                objCard.setColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));

                objCard.setOverPosition( true );
            }

            foreach(CardObj objArtsCard in SelectorData.InGameData._ArtsCard)
            {
                objArtsCard.setColor(new Color(0.4f, 0.4f, 0.40f, 1.0f));

                objArtsCard.setOverPosition( false );
            }

            _CardPanel.depth = 22;
            _CardArtsPanel.depth = 21;

            _CardPanel.transform.localPosition = new Vector3(  0,   0, -20);
            _CardArtsPanel.transform.localPosition     = new Vector3(-20,  20,   0);
        }
    }
    
    IEnumerator ActiveArtsPanel()
    {
        // Slides the arts panel toward the origin at 1000 units per scaled second and marks it
        // active once y reaches 0.
        Vector3 v3Target = new Vector3(0, 0, 0);

        while(true)
        {
            float step = 1000.0f * Time.deltaTime;

            _CardArtsPanel.transform.localPosition = Vector3.MoveTowards(_CardArtsPanel.transform.localPosition, v3Target, step);  

            if(  _CardArtsPanel.transform.localPosition.y >= 0 )
            {
                SelectorData.InGameData._bArtsPanel = true;
                break;          
            }

        yield return null;
        }
    }

    IEnumerator DeActiveArtsPanel()
    {
        // Slides the arts panel down toward y −280 at 1500 units per scaled second and marks it
        // inactive on arrival.
        Vector3 v3Target = new Vector3(0, -280, 0);

        while(true)
        {
            float step = 1500.0f * Time.deltaTime;

            _CardArtsPanel.transform.localPosition = Vector3.MoveTowards(_CardArtsPanel.transform.localPosition, v3Target, step);  

            if( _CardArtsPanel.transform.localPosition.y <= -280 )
            {
                SelectorData.InGameData._bArtsPanel = false;
                break;          
            }

        yield return null;
        }
    }

    IEnumerator GameWait(float seconds)
    {
        // Yielding on this from another coroutine pauses that coroutine for the given scaled
        // seconds.
        yield return new WaitForSeconds(seconds);
    }

    void EnemySpawn()
    {
        // Tried once every battle frame; how often units really appear is set by the pickers' wait
        // time, chance and cost checks.
        if(SelectorData.InGameData._AIDeckList.Count > 0)
        {
            // Rand(InGameData.LINE_COUNT) picks the requested line for CreateEnemy, which expects 0–6.
            CreateEnemy(Rand(InGameData.LINE_COUNT));
        }
    }



    public void goLobbyScene()
    {
        // The drop is sent first. Unit teardown follows immediately, without waiting for any
        // server reply.
        SendDunjeonDrop();

        UnitLoader.Instance.ClearBattle();
        InitUnit();
    }

    public void goReTry()
    {
        // The running battle (StartBattle's loop) stops, and the AI gets the stage's full deck again.
        StopAllCoroutines();
        UIUtil.SetAIDeck( SelectorData.InGameData._BattleType, SelectorData.InGameData._StageIdx );

        // 게임관련 초기화
        StartCoroutine( InitBattle() );

        // ReloadUnit runs alongside InitBattle. Outside tutorials InitBattle has already finished
        // within this call, so ReloadUnit starts with the draw piles filled.
        StartCoroutine( ReloadUnit() );

        
        // This must come after InitBattle, whose InitGame has just set arts to 0. For example 250
        // saved arts are restored, while a saved 0 keeps the reset value.
        float fArts = SelectorData.InGameData._fRemainArts;

        if( fArts > 0 )
            SelectorData.InGameData._fCurrentArts = fArts;
    }

    IEnumerator ReloadUnit()
    {
        // UnitLoader must finish before the leaders are built; goLoading is shown while it works.
        UnitLoader.Instance.StartUnitLoad(); 

        NGUITools.SetActive( goLoading, true ); 

        while( !UnitLoader.Instance.CheckLoader() )
        {
            yield return null;
        }

        CreateMainUnit();

        _Background.InitCamera();
        _Background.setBackground();

        if( !SelectorData.InGameData._bGameTutorial )
            StartCoroutine( SetBattle() );
        else
            CreateTutorial();

        NGUITools.SetActive( goLoading, false );

        // The result panel is hidden only after the new setup has started.
        _ResultObj.HideResult();
        _ResultObj.gameObject.SetActive( false );
    }
    
    public void RetryPopup()
    {
        _GamePopupObj.gameObject.SetActive(true);
        _GamePopupObj.ShowPopup( (int)eGamePopup._RETRY );
    }

    public void GiveUpPopup()
    {
        // The pause popup is hidden first so the give-up popup replaces it.
        _GamePopupObj.HidePopup( (int)eGamePopup._PAUSE );
        _GamePopupObj.gameObject.SetActive(true);
        _GamePopupObj.ShowPopup( (int)eGamePopup._GIVEUP );
    }

    /// <summary>
    /// 랜덤 카드 선택
    /// </summary>
    CardBase RandCard()
    {
        // Draws a random card and removes it from the pile, so each pile entry is dealt at most
        // once; an empty pile gives null.
        if(SelectorData.InGameData._CardList.Count > 0)
        {
            int nIndex = Rand(SelectorData.InGameData._CardList.Count);
            CardBase _Card = SelectorData.InGameData._CardList[nIndex];
            SelectorData.InGameData._CardList.RemoveAt(nIndex);
            return _Card;
        }
        return null;
    }
    /// <summary>
    /// 아츠 카드 랜덤 선택
    /// </summary>
    CardBase RandArtsCard()
    {
        if(SelectorData.InGameData._ArtsCardList.Count > 0)
        {
            int nIndex = Rand(SelectorData.InGameData._ArtsCardList.Count);
            CardBase _ArtsCard = SelectorData.InGameData._ArtsCardList[nIndex];
            SelectorData.InGameData._ArtsCardList.RemoveAt(nIndex);
            return _ArtsCard;
        }
        return null;
    }

    /// <summary>
    /// True with fNumber percent chance. Random.Range(0, 100) yields 0 to 99, so 30 is true for 0
    /// to 29, 30 of 100 values. Values of 100 or more are always true, values of 0 or less never.
    /// </summary>
    bool GetProbability(float fNumber)
    {
        if( fNumber > 100 ) fNumber = 100;
        int nRand = UnityEngine.Random.Range(0, 100);

        if(nRand < fNumber)
            return true;

        return false;
    }

    CardBase getAICard()
    {
        CardBase _Card = null;

        // AI_Type sets the order of the pickers: 3 tries spell, signi, arts; 2 tries arts, signi,
        // spell; any other value tries signi, arts, spell. The first card found wins.
        if( SelectorData.InGameData._AIData.AI_Type == 3 )
        {
            _Card = AIPickSpellCard();
            if( _Card != null ) return _Card;
            _Card = AIPickSigniCard();
            if( _Card != null ) return _Card;
            _Card = AIPickArtsCard();
            if( _Card != null ) return _Card;
        }
        else if( SelectorData.InGameData._AIData.AI_Type == 2 )
        {
            _Card = AIPickArtsCard();
            if( _Card != null ) return _Card;
            _Card = AIPickSigniCard();
            if( _Card != null ) return _Card;
            _Card = AIPickSpellCard();
            if( _Card != null ) return _Card;
        }
        else
        {
            _Card = AIPickSigniCard();
            if( _Card != null ) return _Card;
            _Card = AIPickArtsCard();
            if( _Card != null ) return _Card;
            _Card = AIPickSpellCard();
            if( _Card != null ) return _Card;
        }

        return null;
    }

    CardBase AIPickArtsCard()
    {
        // Arts are played only while the player has units on the field and the Arts_Rate roll
        // succeeds; the roll is repeated each frame this is reached.
        if(SelectorData.InGameData._AIDeckList.Count > 0 && SelectorData.InGameData._Summon.Count > 0)
        {
            AI_Data_Param _AIData = SelectorData.InGameData._AIData;

            if( !GetProbability( _AIData.Arts_Rate ) )
                return null;

            List<CardBase> _list = new List<CardBase>();
            foreach( CardBase _card in SelectorData.InGameData._AIDeckList )
            {
                if( _card._cardType == CARD_TYPE.ARTS )
                    _list.Add( _card );
            }

            if( _list.Count == 0 )
                return null;

            // One arts card is chosen at random, and if it costs more than the AI has, nothing is
            // played this frame even when a cheaper one exists. nCost counts whole arts units,
            // with both values cast to int before dividing, so 2.5 units' worth gives 2.
            int _index = UnityEngine.Random.Range(0, _list.Count);

            int nCost = (int)SelectorData.InGameData._fEnemyArts / (int)CardObj.ARTS_UNIT;

            if(nCost >= _list[_index].Cost)
            {
                _fEnemySpawnTime = 0f;
                SelectorData.InGameData._AIDeckList.Remove( _list[_index] );
                return _list[_index];
            }
        }

        return null;
    }

    CardBase AIPickSpellCard()
    {		
        if(SelectorData.InGameData._AIDeckList.Count > 0 && SelectorData.InGameData._Summon.Count > 0)
        {
            AI_Data_Param _AIData = SelectorData.InGameData._AIData;

            // Spells also need the player to have units, and more than WaitTime seconds since the
            // AI's last card.
            if( _fEnemySpawnTime <= _AIData.WaitTime )
                    return null;

            List<CardBase> _list = new List<CardBase>();
            foreach( CardBase _card in SelectorData.InGameData._AIDeckList )
            {
                if( _card._cardType == CARD_TYPE.SPELL )
                    _list.Add( _card );
            }

            if( _list.Count == 0 )
                return null;

            int _index = UnityEngine.Random.Range(0, _list.Count);

            // Mana is truncated, so 9.9 mana cannot pay a cost of 10. As with arts, only the one
            // randomly chosen spell is tried.
            int nCost = (int)SelectorData.InGameData._fEnemyMana;
            
            if(nCost >= _list[_index].Cost)
            {
                _fEnemySpawnTime = 0f;
                SelectorData.InGameData._AIDeckList.Remove( _list[_index] );
                return _list[_index];

            }
        }

        return null;
    }

    CardBase AIPickSigniCard()
    {		
        // Signi need fewer than 5 AI units, more than WaitTime since the last card, and no more
        // than Summon_max units already on the field.
        if(SelectorData.InGameData._AIDeckList.Count > 0 && SelectorData.InGameData._Enemy.Count < 5)
        {
            AI_Data_Param _AIData = SelectorData.InGameData._AIData;

            if( _fEnemySpawnTime > _AIData.WaitTime && SelectorData.InGameData._Enemy.Count < _AIData.Summon_max + 1 )
            {
                int nTank = 0;
                int nDealer = 0;
                int nHealer = 0;

                CardBase _tempCard = null;

                // TANK and HEAL units are counted by class, and every other class counts as a
                // dealer.
                foreach( SummonObj _Summon in SelectorData.InGameData._Enemy )
                {
                    if( _Summon.getAttackType() == UNIT_CLASS.TANK ) nTank++;
                    else if( _Summon.getAttackType() == UNIT_CLASS.HEAL ) nHealer++;
                    else nDealer++;
                }

                // Roles are filled in the order tank, dealer, healer; the first role under its
                // quota with a matching card in the deck supplies it. Example: quotas 1, 2 and 1
                // with one tank and no dealer on the field give a dealer.
                if( nTank < _AIData.Tank_SIGN )
                {
                    _tempCard = getAITank();
                    if( _tempCard != null )
                    {
                        _fEnemySpawnTime = 0f;
                        return _tempCard;
                    }
                }

                if( nDealer < _AIData.Dealer_SIGN )
                {
                    _tempCard = getAIDeal();
                    if( _tempCard != null )
                    {
                        _fEnemySpawnTime = 0f;
                        return _tempCard;
                    }
                }

                if( nHealer < _AIData.Heal_SIGN )
                {
                    _tempCard = getAIHeal();
                    if( _tempCard != null )
                    {
                        _fEnemySpawnTime = 0f;
                        return _tempCard;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Collects tank signi from the AI deck, sorts them by cost ascending and picks by
    /// Cost_Priority: 2 the dearest, 0 the cheapest, any other value the middle one at Count/2. The
    /// card leaves the deck before it is returned. Example: costs 1, 3, 4, 6 with priority 1 give
    /// index 2, cost 4.
    /// </summary>
    CardBase getAITank()
    {
        AI_Data_Param _AIData = SelectorData.InGameData._AIData;

        List<CardBase> _list = new List<CardBase>();
        foreach( CardBase _card in SelectorData.InGameData._AIDeckList )
        {
            if( _card.AtkType == UNIT_CLASS.TANK && _card._cardType == CARD_TYPE.SHIGUNI )
                _list.Add( _card );
        }

        if( _list.Count == 0 )
            return null;

        _list.Sort( (l, r) => { return l.Cost.CompareTo(r.Cost); } );

        if( _AIData.Cost_Priority == 2 )
        {
            SelectorData.InGameData._AIDeckList.Remove( _list[_list.Count - 1] );
            return _list[_list.Count - 1];
        }
        else if( _AIData.Cost_Priority == 0 )
        {
            SelectorData.InGameData._AIDeckList.Remove( _list[0] );
            return _list[0];
        }

        SelectorData.InGameData._AIDeckList.Remove( _list[_list.Count/2] );
        return _list[_list.Count/2];
    }

    /// <summary>
    /// Same cost-based pick as getAITank, over HEAL cards.
    /// </summary>
    CardBase getAIHeal()
    {
        AI_Data_Param _AIData = SelectorData.InGameData._AIData;

        List<CardBase> _list = new List<CardBase>();
        foreach( CardBase _card in SelectorData.InGameData._AIDeckList )
        {
            if( _card.AtkType == UNIT_CLASS.HEAL )
                _list.Add( _card );
        }

        if( _list.Count == 0 )
            return null;

        _list.Sort( (l, r) => { return l.Cost.CompareTo(r.Cost); } );

        if( _AIData.Cost_Priority == 2 )
        {
            SelectorData.InGameData._AIDeckList.Remove( _list[_list.Count - 1] );
            return _list[_list.Count - 1];
        }
        else if( _AIData.Cost_Priority == 0 )
        {
            SelectorData.InGameData._AIDeckList.Remove( _list[0] );
            return _list[0];
        }

        SelectorData.InGameData._AIDeckList.Remove( _list[_list.Count/2] );
        return _list[_list.Count/2];
    }

    /// <summary>
    /// Same cost-based pick, over RANGE, MAGIC and MELEE cards.
    /// </summary>
    CardBase getAIDeal()
    {
        AI_Data_Param _AIData = SelectorData.InGameData._AIData;

        List<CardBase> _list = new List<CardBase>();
        foreach( CardBase _card in SelectorData.InGameData._AIDeckList )
        {
            if( _card.AtkType == UNIT_CLASS.RANGE || _card.AtkType == UNIT_CLASS.MAGIC || _card.AtkType == UNIT_CLASS.MELEE )
                _list.Add( _card );
        }

        if( _list.Count == 0 )
            return null;

        _list.Sort( (l, r) => { return l.Cost.CompareTo(r.Cost); } );

        if( _AIData.Cost_Priority == 2 )
        {
            SelectorData.InGameData._AIDeckList.Remove( _list[_list.Count - 1] );
            return _list[_list.Count - 1];
        }
        else if( _AIData.Cost_Priority == 0 )
        {
            SelectorData.InGameData._AIDeckList.Remove( _list[0] );
            return _list[0];
        }

        SelectorData.InGameData._AIDeckList.Remove( _list[_list.Count/2] );
        return _list[_list.Count/2];
    }

    void OnDestroy()
    {
        // Drops the scene references and stops the battle music if it is still playing.
        _sprCharCircle = null;
        _lbMana = null;
        _lbCards = null;
        _BaseCardObj = null;
        _ArtsCardObj = null;
        _CardPanel = null;
        _CardArtsPanel = null;
        _BaseCardAni = null;
        _ArtsCardAni = null;
        _StartEffObj = null;
        _WinEffObj = null;
        _LoseEffObj = null;
        _GamePopupObj = null;
        _ResultObj = null;
        _Tutorial = null;

        if( UIUtil.IsPlayBattleSound() )
            UIUtil.StopBattleSound();
    }

    public void SendDunjeonDrop()
    {
        _GameCardObj.gameObject.SetActive( false );
        setDashFlag( 1.0f );

        // Story, daily and event battles go straight to the lobby. Preliminary, final and time
        // attack send a BattleDrop request with 0, 1 or 2 and leave only from _FnDunjeonDrop. Any
        // other type does nothing beyond the steps above.
        switch( SelectorData.InGameData._BattleType )
        {
        case BATTLE_TYPE.STORY:    // 일반스토리 스테이지
        case BATTLE_TYPE.DAILY:    // 일일 스테이지
        case BATTLE_TYPE.EVENT:    // 이벤 스테이지
            UIUtil.GoLobbyScene( false );
            break;

        case BATTLE_TYPE.PRELIMINARY:    // 예선전 스테이지
            NetManager.Instance.Send( eReq.BattleDrop, _FnDunjeonDrop, 0 );
            break;

        case BATTLE_TYPE.FINAL:    // 결승전 스테이지
            NetManager.Instance.Send( eReq.BattleDrop, _FnDunjeonDrop, 1 );
            break;

        case BATTLE_TYPE.TIMEATTACK:    // 타임어택 스테이지
            NetManager.Instance.Send( eReq.BattleDrop, _FnDunjeonDrop, 2 );
            break;
        }   
    }

    void _FnDunjeonDrop( int result )
    {
        // A non-zero result leaves the player in the battle scene. Success clears the winning
        // streak and the final-entry flag before leaving.
        if( result != 0 )
            return;

        SelectorData.MyData.InfiniteBattleNowWinningStreak = 0;
        SelectorData.MyData.IsFinalBattleEntered = false;// 결승 진출 여부 초기화

        UIUtil.GoLobbyScene( false );
    }

    void OnApplicationFocus( bool bFocus )
    {
        if( bFocus == false )
        {
            // Losing focus pauses the game 0.1 s later through Invoke.
            Invoke( "_OnPause", 0.1f );
        }
    }

    void _OnPause()
    {
        // Only pauses, and only during _BATTLE when not already paused; resuming still goes
        // through setPause.
        if( SelectorData.InGameData._GameState == eGameState._BATTLE )
        {
            if( SelectorData.InGameData._bGamePause == false )
            {
                SelectorData.InGameData._bGamePause = true;
                _GamePopupObj.gameObject.SetActive(true);
                _GamePopupObj.ShowPopup( (int)eGamePopup._PAUSE );    
            }
        }
    }
}
