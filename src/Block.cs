/*
 * Drives one board block: its coordinates, color and type, the sprites that show them, and the
 * click that starts a turn. A click that destroys something consumes a move and removes either a
 * bomb's area or the matched blocks. CheckMoving then starts a cascade on that instance: fall
 * moves, then left slides, each batch counted in tweenCount and advanced by TweenComplete
 * callbacks. The cascade ends in AllTweenComplete, which checks the move limit, scrolls the view
 * or ends the game, and refills empty areas. isCheckMoving keeps a second cascade from starting on
 * the same block until AllTweenComplete clears it, and collaborators are looked up by scene object
 * name in Awake.
 */
using UnityEngine;

public class Block : MonoBehaviour
{
    /// <summary>
    /// Grid coordinates into GamePlayDatas.BlockTile that ClickBlock uses for its checks; they are
    /// set by SetPosAndType.
    /// </summary>
    public int PosX;
    public int PosY;
    public DefType.BlockColor BlockColor;
    public DefType.BlockType BlockType;

    public tk2dSprite ImgBlockColor;
    public tk2dSprite ImgBlockType;

    /// <summary>
    /// SetBlockTypeImgPos switches this off for the Pollution type, and back on for Ripped or when
    /// the overlay is hidden.
    /// </summary>
    public BoxCollider mCollider;

    private DropModeManager mDropModeManager;
    private BlockPercentChecker mBlockPercentChecker;
    private PP_GameMoveManager mGameMoveManager;
    private BlockChecker mBlockChecker;
    private PP_GamePuddingSetter mGameBlockSetter;
    private BlockDestroyer mBlockDestroyer;
    private BlockMover mBlockMover;
    private GameViewer mGameViewer;
    private PP_GameClearManager mGameClearManager;
    private BombManager mBombManager;

    /// <summary>
    /// Number of queued block moves still waiting for their TweenComplete call. For example, three
    /// falling blocks set it to 3, and the third completion brings it to 0 and ends the batch.
    /// </summary>
    private int tweenCount;
    private DefType.TweenType tweenType;
    /// <summary>
    /// Set when CheckMoving starts a cascade and cleared only in AllTweenComplete; while it is set,
    /// further CheckMoving calls on this instance return at once.
    /// </summary>
    private bool isCheckMoving;

    /// <summary>
    /// Each collaborator is found by GameObject name only while its field is still null.
    /// GameObject.Find returns null for a missing or inactive object, and GetComponent on that
    /// throws, so these scene objects must exist and be active when a Block wakes.
    /// </summary>
    private void Awake()
    {
        if (mBlockPercentChecker == null)
        {
            mBlockPercentChecker = GameObject.Find("BlockPercentChecker").GetComponent<BlockPercentChecker>();
        }
        if (mGameMoveManager == null)
        {
            mGameMoveManager = GameObject.Find("GameMoveManager").GetComponent<PP_GameMoveManager>();
        }
        if (mBlockChecker == null)
        {
            mBlockChecker = GameObject.Find("BlockChecker").GetComponent<BlockChecker>();
        }
        if (mBlockDestroyer == null)
        {
            mBlockDestroyer = GameObject.Find("BlockDestroyer").GetComponent<BlockDestroyer>();
        }
        if (mBlockMover == null)
        {
            mBlockMover = GameObject.Find("BlockMover").GetComponent<BlockMover>();
        }
        if (mGameViewer == null)
        {
            mGameViewer = GameObject.Find("GameViewer").GetComponent<GameViewer>();
        }
        if (mGameClearManager == null)
        {
            mGameClearManager = GameObject.Find("GameClearManager").GetComponent<PP_GameClearManager>();
        }
        if (mDropModeManager == null)
        {
            mDropModeManager = GameObject.Find("DropModeManager").GetComponent<DropModeManager>();
        }
        if (mBombManager == null)
        {
            mBombManager = GameObject.Find("BombManager").GetComponent<BombManager>();
        }
        if (mGameBlockSetter == null)
        {
            mGameBlockSetter = GameObject.Find("GameBlockSetter").GetComponent<PP_GamePuddingSetter>();
        }
    }


    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start()
    {
        
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update()
    {
        
    }


    /// <summary>
    /// 블럭의 좌표와 종류, 색깔을 세팅함.
    /// </summary>
    public void SetPosAndType(int _posX, int _posY, DefType.BlockColor _blockColor, DefType.BlockType _blockType)
    {
        // Only this component's copy is updated; the matching Data_Block in GamePlayDatas keeps
        // its own BlockColor and BlockType, which callers set separately, as
        // CheckBlankForPollutionJail does.
        PosX = _posX;
        PosY = _posY;
        BlockColor = _blockColor;
        BlockType = _blockType;

        SetBlockImgPos();
        SetBlockTypeImgPos();
    }


    /// <summary>
    /// 블럭의 색상을 셋팅
    /// </summary>
    private void SetBlockImgPos()
    {
        if (BlockColor == DefType.BlockColor.NoBlock)
        {
            if (ImgBlockColor.gameObject.activeSelf)
                ImgBlockColor.gameObject.SetActive(false);
        }
        else
        {
            // A color missing from the chain below keeps whatever sprite the image already had.
            if (!ImgBlockColor.gameObject.activeSelf)
                ImgBlockColor.gameObject.SetActive(true);

            // 구조물 재질별로 처리
            if (BlockColor == DefType.BlockColor.BlueBlock)             ImgBlockColor.SetSprite("Blue_1");
            else if (BlockColor == DefType.BlockColor.GreenBlock)       ImgBlockColor.SetSprite("Green_1");
            else if (BlockColor == DefType.BlockColor.RedBlock)         ImgBlockColor.SetSprite("Red_1");
            else if (BlockColor == DefType.BlockColor.YellowBlock)      ImgBlockColor.SetSprite("Yellow_1");
            else if (BlockColor == DefType.BlockColor.Obstacle)         ImgBlockColor.SetSprite("Obstacle");
            else if (BlockColor == DefType.BlockColor.IceBlock)         ImgBlockColor.SetSprite("Ice");
            else if (BlockColor == DefType.BlockColor.ButterImageCube)  ImgBlockColor.SetSprite("Butter");
            else if (BlockColor == DefType.BlockColor.Stone)            ImgBlockColor.SetSprite("Stone");
            else if (BlockColor == DefType.BlockColor.Bomb)             ImgBlockColor.SetSprite("Bomb");
            else if (BlockColor == DefType.BlockColor.RipCover)         ImgBlockColor.SetSprite("RipCover");
            else if (BlockColor == DefType.BlockColor.TP_Material)      ImgBlockColor.SetSprite("Material");
            else if (BlockColor == DefType.BlockColor.Pollution)        ImgBlockColor.SetSprite("Pollution");
            else if (BlockColor == DefType.BlockColor.PinkBlock)        ImgBlockColor.SetSprite("Pink_1");
            else if (BlockColor == DefType.BlockColor.SkyBlock)         ImgBlockColor.SetSprite("Sky_1");
            else if (BlockColor == DefType.BlockColor.TP_Random)        ImgBlockColor.SetSprite("Random");
        }
    }

    /// <summary>
    /// 블럭의 종류에 따라 처리
    /// </summary>
    private void SetBlockTypeImgPos()
    {
        // Only Ripped and Pollution have an overlay sprite; any other type hides it.
        if (BlockType == DefType.BlockType.Ripped || BlockType == DefType.BlockType.Pollution)
        {
            if (!ImgBlockType.gameObject.activeSelf)
                ImgBlockType.gameObject.SetActive(true);

            if (BlockType == DefType.BlockType.Ripped)
            {
                ImgBlockType.SetSprite("RipCover");
                mCollider.enabled = true;
            }
            else if (BlockType == DefType.BlockType.Pollution)
            {
                ImgBlockType.SetSprite("Pollution_1");
                mCollider.enabled = false;
            }
        }
        else
        {
            // The collider is turned back on only when an overlay was showing, which undoes the
            // Pollution case.
            if (ImgBlockType.gameObject.activeSelf)
            {
                ImgBlockType.gameObject.SetActive(false);
                mCollider.enabled = true;
            }
        }
    }

    /// <summary>
    /// 블럭의 클릭 이벤트
    /// </summary>
    public void ClickBlock()
    {
        // Block 클릭 조건체크
        if (BlockTouchManager.IsTouch())
            return;

        // 터치가 불가능한 블럭 처리
        if (GamePlayDatas.BlockTile[PosX, PosY].isTouch == false)
            return;

        // UI 뷰어 체크
        if (mGameViewer.StartPosY > PosY || mGameViewer.EndPosY < PosY)
            return;

        // Any touch mode other than None blocks normal clicks.
        if (GamePlayDatas.TouchType != DefType.TouchType.None)
            return;

        // 이동가능한 사력이 없으면..
        if (mGameClearManager.ClearMoveSwitch && mGameMoveManager.CheckMoves() == false)
            return;

        // The key is registered only after every guard has passed and is removed at the end, so an
        // early return never leaves it behind.
        BlockTouchManager.AddTouch("ClickBlock");

        // 폭탄블럭의 경우
        if (mBlockChecker.IsBombBlock(PosX, PosY))
        {
            //터치를 카운트에 추가
            mGameMoveManager.UseMoves();

            // 폭탄블럭 처리
            mBombManager.ExcuteBomb(PosX, PosY);
        }

        // 일반블럭의 경우
        else
        {
            // 클릭한 지점의 블럭 체크
            System.Collections.Generic.List<Data_Block> destroyBlockDatas = mBlockChecker.CheckPoint(PosX, PosY);

            // 체크된 블럭이 있으면 블럭 파괴 & 이동블럭 체크
            if (destroyBlockDatas != null)
            {
                //터치를 카운트에 추가
                mGameMoveManager.UseMoves();

                // 클릭한 지점의 상하좌우 블럭 파괴
                mBlockDestroyer.DestroyBlocks(destroyBlockDatas);
                // No move is used when CheckPoint returns null; otherwise the cascade runs on this
                // clicked block's instance.
                CheckMoving();
            }
        }

        BlockTouchManager.RemoveTouch("ClickBlock");
    }

    /// <summary>
    /// 이동블럭 체크
    /// </summary>
    public void CheckMoving()
    {
        // A repeat call during an active cascade on this instance does nothing, and the running
        // batch continues through TweenComplete.
        if (isCheckMoving == false)
        {
            isCheckMoving = true;
            BlockTouchManager.AddTouch("CheckMoving");

            // 이동 가능한 블럭 체크
            System.Collections.Generic.List<Data_DownMove> downMoveBlockDatas = mBlockChecker.CheckAllHowDoMoveDown();

            if (downMoveBlockDatas.Count > 0)
            {
                // tweenCount grows by one per queued move, because TweenComplete decrements it on
                // each call and only acts when it returns to zero.
                tweenCount += downMoveBlockDatas.Count;
                tweenType = DefType.TweenType.DownMove;

                // 이동 탭 처리
                mBlockMover.MoveBlocks(downMoveBlockDatas, TweenComplete);
            }
            else
            {
                // Slides are tried only when nothing can fall.
                System.Collections.Generic.List<Data_LeftMove> leftMoveBlockDatas = mBlockChecker.CheckAllHowDoMoveLeft();
                if (leftMoveBlockDatas.Count > 0)
                {
                    tweenCount += leftMoveBlockDatas.Count;
                    tweenType = DefType.TweenType.LeftMove;

                    // 이동 탭 처리
                    mBlockMover.MoveBlocks(leftMoveBlockDatas, TweenComplete);
                }
                else
                {
                    // With nothing to move, the turn ends straight away.
                    AllTweenComplete();
                }
            }

            // The CheckMoving key is held only while the moves are queued, not for the length of
            // the tweens.
            BlockTouchManager.RemoveTouch("CheckMoving");
        }
    }


    /// <summary>
    /// 게임 클리어 체크
    /// </summary>
    private void CheckGameClear()
    {
        // Decides the game: a met clear condition wins and anything else is game over. Callers
        // reach this only when moves are used up or the view is at row 0.
        if (mGameClearManager.CheckGameClear())
            mGameClearManager.GameClear();
        else
            mGameClearManager.GameOver();
    }


    /// <summary>
    /// 블럭 제거를 체크 
    /// </summary>
    private void CheckIsDestroyBlock()
    {
        // When Check2UpMatchBlock fails and StartPosY is not 0, the view shifts by one, blocks
        // that left the page are destroyed, and the check repeats. Recursion stops once
        // Check2UpMatchBlock succeeds or StartPosY is 0.
        if (!mBlockChecker.Check2UpMatchBlock())
        {
            if (mGameViewer.StartPosY == 0)
            {
                // When the last move is used, CheckMoveCount has already decided the game.
                if (!mGameClearManager.ClearMoveSwitch || mGameMoveManager.GetCurrentMoves() > 0)
                    CheckGameClear();
            }
            else
            {
                // UI 이동 상하
                mGameViewer.MoveDown_XPoint(1);

                // 사라진 페이지 체크
                System.Collections.Generic.List<Data_Block> overBlockDatas = mBlockChecker.CheckOverBlock(1);
                // Under the destroy rule, a pass with no blocks off the page still records a miss
                // count of 0.
                if (mGameClearManager.ClearDestroySwitch)
                {
                    if (overBlockDatas == null)
                        mBlockPercentChecker.AddMissBlockCount(0);
                    else
                        mBlockPercentChecker.AddMissBlockCount(overBlockDatas.Count);
                }

                // 사라진 페이지 파괴
                mBlockDestroyer.DestroyOverBlocks(overBlockDatas);

                // 재귀
                CheckIsDestroyBlock();
                // The recursive call has already run the miss check below, so returning here keeps
                // that check from running once per level of recursion.
                return;
            }
        }
        else
        {
            // 리스트 페이지가 맨 위까지 도달한 경우
            mGameViewer.CheckTopBlock();
        }


        // 미스 횟수 체크
        if (mGameClearManager.ClearDestroySwitch && !mGameClearManager.CheckPercentForMiss())
        {
            // This miss check runs after both the top-reached branch and the row-0 branch.
            mGameClearManager.GameOver();
        }
    }


    /// <summary>
    /// 블럭의 이동이 완료될때마다 호출됨.
    /// </summary>
    public void TweenComplete(int posX, int posY)
    {
        if (tweenType == DefType.TweenType.DownMove)
        {
            // Only a fall can hammer ice: the landing position is checked for ice blocks it hits,
            // and each block found loses a hit.
            System.Collections.Generic.List<Data_BlockPos> aroundBlockDatas = mBlockChecker.CheckHammeringIceBlock(posX, posY);

            // 망치부수기
            if (aroundBlockDatas != null)
            {
                mBlockDestroyer.SubtractHitForIceBlock(aroundBlockDatas);

                // 블럭망치부셨으면 그 자리에 이동할 수 있는 블럭이 있는지 체크
                CheckMoving();
            }
        }

        //3. 이동한 블럭 카운트 감소
        tweenCount--;

        //4. 카운트 체크
        if (tweenCount == 0)
        {
            // Example: three blocks fell, so the third completion reaches this point. Materials
            // are collected first, and then another fall is preferred over a slide.
            if (tweenType == DefType.TweenType.DownMove)
            {
                // Collected materials and ice broken by a landing block open space, so a fall
                // comes before a slide left.
                CheckMaterial();
                // A new scan is needed because collected materials and broken ice may have freed
                // cells since the batch was queued.
                if (mBlockChecker.CheckAllHowDoMoveDown().Count > 0)
                    DownMovePlay();
                else
                    LeftMovePlay();
            }
            else if (tweenType == DefType.TweenType.LeftMove)
            {
                // After a slide only falls are checked; when nothing falls, DownMovePlay ends the
                // turn without another slide scan.
                DownMovePlay();
            }
        }

        BlockTouchManager.RemoveTouch("MoveBlock");
    }

    /// <summary>
    /// Queues a slide batch, or ends the turn when no block can slide.
    /// </summary>
    private void LeftMovePlay()
    {
        System.Collections.Generic.List<Data_LeftMove> leftMoveBlockDatas = mBlockChecker.CheckAllHowDoMoveLeft();
        if (leftMoveBlockDatas.Count > 0)
        {
            tweenCount += leftMoveBlockDatas.Count;
            tweenType = DefType.TweenType.LeftMove;
            mBlockMover.MoveBlocks(leftMoveBlockDatas, TweenComplete);
        }
        else
        {
            AllTweenComplete();
        }
    }

    /// <summary>
    /// Returns whether a fall batch was queued; when none is, the turn is ended through
    /// AllTweenComplete before false is returned.
    /// </summary>
    private bool DownMovePlay()
    {
        bool doDownMove = false;
        System.Collections.Generic.List<Data_DownMove> downMoveBlockDatas = mBlockChecker.CheckAllHowDoMoveDown();
        if (downMoveBlockDatas.Count > 0)
        {
            doDownMove = true;
            tweenCount += downMoveBlockDatas.Count;
            tweenType = DefType.TweenType.DownMove;
            mBlockMover.MoveBlocks(downMoveBlockDatas, TweenComplete);
        }
        else
        {
            AllTweenComplete();
        }
        return doDownMove;
    }



    /// <summary>
    /// Returns true when materials were collected; their count is added to the clear goal before
    /// the blocks are destroyed.
    /// </summary>
    private bool CheckMaterial()
    {
        bool isDestroy;

        //아래로 떨어질 블럭이 있으면 떨어진뒤에 재료 파괴
        System.Collections.Generic.List<Data_Block> materialBlockDatas = mBlockChecker.CheckGetMaterial();
        if (materialBlockDatas != null)
        {
            isDestroy = true;
            mGameClearManager.AddCollectMaterial(materialBlockDatas.Count);
            mBlockDestroyer.DestroyBlocks(materialBlockDatas);

            // CheckMoving starts a new pass only when isCheckMoving is clear. During a running
            // cascade, the fall scan that follows in TweenComplete covers the freed cells.
            CheckMoving();
        }
        else
        {
            isDestroy = false;
        }
        return isDestroy;
    }

    /// <summary>
    /// 클리어 조건의 이동수 체크
    /// </summary>
    private void CheckMoveCount()
    {
        // 이동수가 0이 되면 오버.
        if (mGameClearManager.ClearMoveSwitch && mGameMoveManager.GetCurrentMoves() <= 0)
        {
            // Works together with the check in CheckIsDestroyBlock: once moves reach 0 the game is
            // decided here, and the row-0 branch there skips its own decision.
            CheckGameClear();
        }
    }


    /// <summary>
    /// For each visible, valid tile whose pollution layer holds Pollution and whose main layer is
    /// empty, a domino is created, the main tile becomes a Pollution-colored Basic block, and the
    /// pollution layer is cleared.
    /// </summary>
    private void CheckBlankForPollutionJail()
    {
        BlockTouchManager.AddTouch("CheckBlankForPollutionJail");
        bool pollution = false;

        for (int x = mGameViewer.StartPosX; x <= mGameViewer.EndPosX; ++x)
        {
            for (int y = mGameViewer.StartPosY; y <= mGameViewer.EndPosY; ++y)
            {
                if (PP_GamePlayDatas.IsValidPuddingTilePos(x, y) && GamePlayDatas.BlockTile_Pollution[x, y].BlockType == DefType.BlockType.Pollution && GamePlayDatas.BlockTile[x, y].BlockColor == DefType.BlockColor.NoBlock)
                {
                    pollution = true;

                    mGameBlockSetter.CreateDomino(x, y);
                    // Both the Block visuals and the Data_Block fields are written, since
                    // SetPosAndType updates only the Block component.
                    GamePlayDatas.BlockTile[x, y].BlockClass.SetPosAndType(x, y, DefType.BlockColor.Pollution, DefType.BlockType.Basic);
                    GamePlayDatas.BlockTile[x, y].BlockColor = DefType.BlockColor.Pollution;
                    GamePlayDatas.BlockTile[x, y].BlockType = DefType.BlockType.Basic;

                    GamePlayDatas.BlockTile_Pollution[x, y].BlockClass.SetPosAndType(x, y, DefType.BlockColor.NoBlock, DefType.BlockType.NoBlock);
                    GamePlayDatas.BlockTile_Pollution[x, y].BlockColor = DefType.BlockColor.NoBlock;
                    GamePlayDatas.BlockTile_Pollution[x, y].BlockType = DefType.BlockType.NoBlock;
                }
            }
        }

        // The new blocks may be able to fall, so a cascade is started only when at least one tile
        // changed.
        if (pollution)
            CheckMoving();

        BlockTouchManager.RemoveTouch("CheckBlankForPollutionJail");
    }



    /// <summary>
    /// 소환할 필요가 있는 빈공간이 있는지 체크
    /// </summary>
    public void AllTweenComplete()
    {
        // Cleared first, so that any CheckMoving triggered by the steps below can start a new
        // cascade.
        isCheckMoving = false;

        // 클리어 조건의 이동수 체크
        CheckMoveCount();

        // 파괴될 블록이 있는지 체크
        CheckIsDestroyBlock();

        // Refilling runs last, after the move-limit and scroll checks; a null result means there
        // is no empty area.
        System.Collections.Generic.List<Data_Blank> blankAreaDatas = mDropModeManager.CheckNoBlockArea();
        if (blankAreaDatas != null)
        {
            mDropModeManager.InsertRandomBlockFromDatas(blankAreaDatas);
        }
    }
}
