/*
 * Builds the run's lane of breakable items from the current level's item sequence and scrolls it.
 * Init resets everything and fills the lane with ReservedCount items; Update then moves this
 * transform along +z at the current gear speed and adds one item per frame whenever the live count
 * is below that reserve. Each new item is placed behind the previous one by their mean length, and
 * once the level's complete rate reaches 1 a single finish item ends creation. Trigger events from
 * items come back through OnItemTriggerEnter, which forwards them to GameControl with sound and
 * fly-to-gem effects, and destroy events lower the live count.
 */
using System.Collections.Generic;
using Zalvivia;
using UnityEngine;

public class GameItemsControl : MonoBehaviour
{
    private Camera m_MainCam;
    private Camera m_UiCam;
    /// <summary>
    /// Number of live items kept in the lane; creation tops it back up to this count.
    /// </summary>
    const int ReservedCount = 15;
    [SerializeField]
    float m_ItemDistance = 0.45f;
    /// <summary>
    /// Position in the level's item sequence; it wraps to 0 at the end, so the sequence repeats
    /// until the finish item appears.
    /// </summary>
    int m_GLDItemIndex;

    /// <summary>
    /// Local z of the last placed item's centre; it only decreases as items are added.
    /// </summary>
    float m_CurItemPosZ;
    /// <summary>
    /// Length of the last placed item, 0 before the first, used to space the next one.
    /// </summary>
    float m_FrontItemLength;

    int m_CurLevelTreasureCount;

    public int m_MaxCount;
    /// <summary>
    /// Items created and not yet destroyed; OnItemDestoryed lowers it and Update refills up to
    /// ReservedCount.
    /// </summary>
    int m_curReservedCount;
    [SerializeField]
    Transform m_StartTrans;
    /// <summary>
    /// Set when the finish item is created; afterwards CreateItemWithGLD returns at once, so the
    /// lane only drains.
    /// </summary>
    bool m_FinishCreateItem;
    [SerializeField]
    private GameControl m_GameControl;
    int m_BreakCount;
    public GameRewardTextEffect RewardText;
    public Transform FlyParent;

    void Start()
    {
        m_MainCam = Camera.main;
        m_UiCam = GamePopupParent.Instance.transform.GetComponentInParent<Camera>();
    }
    public void Init()
    {
        GameLevelData.Instantiate.CleanLevelItemBaseDatas();
        // Handlers are removed before deleting, so the old items' destroy events cannot lower the
        // counter that is reset just below.
        foreach (var item in m_Items)
        {
            item.DestoryedAction -= OnItemDestoryed;
            item.DeleteObj();
        }
        m_Items.Clear();
        m_BreakCount = 0;
        m_MaxCount = 0;
        m_curReservedCount = 0;
        GameLevelData.Instantiate.CompleteRate = 0;
        m_FinishCreateItem = false;
        // The lane restarts at the local origin, and item z values count down from the start
        // marker's z.
        transform.localPosition = Vector3.zero;
        // Must run before the fill loop, which reads the CurLevelGameGld set here.
        InitGLD();
        m_CurItemPosZ = m_StartTrans.position.z;
        m_FrontItemLength = 0f;
        // Fills the lane with ReservedCount items; each call adds one and raises
        // m_curReservedCount.
        while (m_curReservedCount < ReservedCount)
        {
            CreateItemWithGLD();
        }

        RewardText.ShowFailed(gameObject);

        IsPlaying = true;
        m_MainCam = Camera.main;
        m_UiCam = FlyParent.GetComponentInParent<Camera>();


    }
    /// <summary>
    /// 初始化gld
    /// </summary>
    private void InitGLD()
    {
        GameLevelData.Instantiate.SetCurLevelGameGld();


        m_GLDItemIndex = 0;
        m_CurLevelTreasureCount = 0;
    }

    /// <summary>
    /// 通过GLD生成item
    /// </summary>
    private void CreateItemWithGLD()
    {
        if (m_FinishCreateItem)
        {
            return;
        }
        if (m_GLDItemIndex == GameLevelData.Instantiate.CurLevelGameGld.items.Count)
        {
            m_GLDItemIndex = 0;
        }
        float length = 0.45f;
        GameItemBase newItem = null;


        // Once the complete rate reaches 1, the finish item is placed, 0.85 long instead of the
        // usual 0.45.
        if (GameLevelData.Instantiate.CompleteRate >= 1f)//大于完成比率生成终点
        {
            length = 0.85f;
            m_FinishCreateItem = true;
            //生成终点
            GameObject go = GameObject.Instantiate(Resources.Load<GameObject>("Obstacle/finish"));
            newItem = go.GetComponent<GameItemBase>();
            newItem.transform.parent = transform;
            // Centre-to-centre spacing is the mean of the two lengths: after a 0.45 item, the
            // finish sits (0.85 + 0.45) / 2 = 0.65 further along -z.
            float spacing = m_FrontItemLength == 0 ? length : (length + m_FrontItemLength) / 2;
            m_FrontItemLength = length;
            m_CurItemPosZ = m_CurItemPosZ - spacing;
            newItem.transform.localPosition = new Vector3(0, 0.05f, m_CurItemPosZ);

        }
        else
        {
            //生成itemtd
            BreakItemType type = GameLevelData.Instantiate.CurLevelGameGld.items[m_GLDItemIndex];
            switch (type)
            {
                case BreakItemType.Type_Item:

                    // In reward and normal levels an item slot becomes a reward item; other level
                    // types pick a random entry from the level's base data and use its own length.
                    if (GameLevelData.Instantiate.CurLevelGameGld.type == LevelType.Type_Reward || GameLevelData.Instantiate.CurLevelGameGld.type == LevelType.Type_Normal)
                    {
                        newItem = GameRewardItem.Create(transform);
                        length = 0.45f;

                    }
                    else
                    {
                        BreakItemBaseData data = GameLevelData.Instantiate.CurLevelItemBaseDatas[UnityEngine.Random.Range(0, GameLevelData.Instantiate.CurLevelItemBaseDatas.Count)];
                        newItem = GameNoramlItem.Create(data, transform);
                        length = data.ItemLength;
                    }

                    break;
                case BreakItemType.Type_Treasure:

                    if (GameLevelData.Instantiate.CurLevelGameGld.type == LevelType.Type_Reward)
                    {
                        newItem = GameRewardItem.Create(transform);
                        length = 0.45f;
                    }
                    else
                    {
                        // With treasureRate 0.3, Random.Range(0,100) yields 0..99 and only 0..29
                        // pass, a 30 percent chance, and only while fewer than treasureCount
                        // treasures exist this level; a failed roll falls back to a random normal
                        // item.
                        if (UnityEngine.Random.Range(0,100)< GameLevelData.Instantiate.CurLevelGameGld.treasureRate*100 && m_CurLevelTreasureCount < GameLevelData.Instantiate.CurLevelGameGld.treasureCount)
                        {

                            newItem = GameTreasureItem.Create(transform);
                            m_CurLevelTreasureCount++;
                            length = 0.45f;
                        }
                        else
                        {
                            BreakItemBaseData data = GameLevelData.Instantiate.CurLevelItemBaseDatas[UnityEngine.Random.Range(0, GameLevelData.Instantiate.CurLevelItemBaseDatas.Count)];
                            newItem = GameNoramlItem.Create(data, transform);
                            length = data.ItemLength;
                        }
                    }

                    break;
                case BreakItemType.Type_NormalObstacle:
                    {
                        GameObject go = GameObject.Instantiate(Resources.Load<GameObject>("Obstacle/Obstacle_001"));
                        newItem = go.GetComponent<GameItemBase>();
                        newItem.transform.parent = transform;
                        length = 0.45f;
                    }

                    break;
                case BreakItemType.Type_DeathObstacle:
                    {
                        GameObject go = GameObject.Instantiate(Resources.Load<GameObject>("Obstacle/death_baffle"));
                        newItem = go.GetComponent<GameItemBase>();
                        newItem.transform.parent = transform;
                        length = 0.45f;
                    }

                    break;
                default:
                    {
                        BreakItemBaseData data = GameLevelData.Instantiate.CurLevelItemBaseDatas[UnityEngine.Random.Range(0, GameLevelData.Instantiate.CurLevelItemBaseDatas.Count)];
                        newItem = GameNoramlItem.Create(data, transform);
                        length = data.ItemLength;
                    }
                    break;

            }


            // The first item has no predecessor and sits one full length from the start: a 0.45
            // item lands at start - 0.45, and the next 0.45 item lands (0.45 + 0.45) / 2 = 0.45
            // further on.
            float spacing = m_FrontItemLength == 0 ? length : (length + m_FrontItemLength) / 2;
            m_CurItemPosZ = m_CurItemPosZ - spacing;
            m_FrontItemLength = length;
            newItem.transform.localPosition = new Vector3(0, 0.05f, m_CurItemPosZ);
        }

        newItem.transform.localEulerAngles = Vector3.zero;
        newItem.DestoryedAction += OnItemDestoryed;
        newItem.ItemTriggerEnter += OnItemTriggerEnter;
        newItem.Init(m_GameControl, m_StartTrans.position.z);
        m_Items.Add(newItem);
        m_GLDItemIndex++;
        m_MaxCount++;
        m_curReservedCount++;

    }

    bool m_TreasureFlyGem = true;
    bool m_RewardFlyGem = true;

    private void OnItemTriggerEnter(ItemType type, GameObject pGo)
    {
        switch (type)
        {
            case ItemType.Fragile:
                RewardText.TryShowEffect(pGo);
                m_GameControl.BreakFragileItem();
                GameAudioManager.Instantiate.PlaySfx(GameSoundData.Instantiate.MiniGame_Break_01);

                break;
            case ItemType.Treasure:
                if (m_TreasureFlyGem)
                {
                    ComFlyIconTool copy = ComFlyIconTool.Create(FlyParent);
                    // The icon lives on the UI: the item's world position is projected to the
                    // screen by the main camera, z is zeroed, and the UI camera maps it back into
                    // its own world space.
                    Vector3 pos = m_MainCam.WorldToScreenPoint(pGo.transform.position);
                    pos.z = 0;
                    pos = m_UiCam.ScreenToWorldPoint(pos);
                    copy.transform.position = pos;
                    // StartPos is read as a local position after placing in world space, while
                    // EndPos is the gem target's world position.
                    copy.StartPos = copy.transform.localPosition;
                    copy.EndPos = m_GameControl.m_UIControl.m_PlayView.GemToTrans.position;
                    copy.StartFly();
                    Debug.LogError("AAAA1 " + m_TreasureFlyGem.ToString());
                }

                RewardText.TryShowEffect(pGo);
                m_GameControl.BreakTreasureItem();
                GameAudioManager.Instantiate.PlaySfx(GameSoundData.Instantiate.MiniGame_Break_01);

                break;
            case ItemType.Sturdy:
                // Sturdy and firm obstacles react only when GameData allows breaking obstacles;
                // otherwise the hit does nothing here.
                if (GameData.Instance.CanBreakObstacle)
                {
                    RewardText.ShowFailed(pGo);
                    m_GameControl.BreakSturdyItem();
                    GameAudioManager.Instantiate.PlaySfx(GameSoundData.Instantiate.MiniGame_BreakObstacle);

                }
                break;
            case ItemType.Firm:
                if (GameData.Instance.CanBreakObstacle)
                {
                    RewardText.ShowFailed(pGo);
                    m_GameControl.BreakFirmItem();
                    GameAudioManager.Instantiate.PlaySfx(GameSoundData.Instantiate.MiniGame_Failue);

                }
                break;
            case ItemType.Finished:
                m_GameControl.BreakFinishItem();
                GameAudioManager.Instantiate.PlaySfx(GameSoundData.Instantiate.MiniGame_Success);

                break;
            case ItemType.Reward:
                if (m_RewardFlyGem)
                {
                    var copy = ComFlyIconTool.Create(FlyParent);
                    Vector3 pos = m_MainCam.WorldToScreenPoint(pGo.transform.position);
                    pos.z = 0;
                    pos = m_UiCam.ScreenToWorldPoint(pos);
                    copy.transform.position = pos;
                    copy.StartPos = copy.transform.localPosition;
                    copy.EndPos = m_GameControl.m_UIControl.m_PlayView.GemToTrans.position;
                    copy.StartFly();
                    Debug.LogError("AAAA0 " + m_RewardFlyGem.ToString());

                }

                
                RewardText.TryShowEffect(pGo);
                m_GameControl.BreakRewardItem();
                GameAudioManager.Instantiate.PlaySfx(GameSoundData.Instantiate.MiniGame_Break_01);
                break;
            default:
                break;
        }


    }
    private void OnItemDestoryed(GameItemBase item)
    {
        // The counter drops even for an item not in the list, and Update then creates a
        // replacement on the next frame.
        if (m_Items.Contains(item))
        {
            m_Items.Remove(item);
        }
        m_curReservedCount--;
    }

    List<GameItemBase> m_Items = new List<GameItemBase>();
    bool m_IsPlaying;
    public bool IsPlaying
    {
        get { return m_IsPlaying; }
        set { m_IsPlaying = value; }
    }
    void Update()
    {
        if (!IsPlaying)
        {
            return;
        }
        float speed;
        // Speed is a 1-based gear, so gear 1 reads index 0.
        float baseSpeed = GameConfigData.ItemGlobalGearsSpeed[GameData.Instance.Speed - 1];
        speed = baseSpeed;
        // Below the top gear the speed moves toward the next gear by IntervalSpeed: gears at 4 and
        // 6 with IntervalSpeed 0.5 give 4 + (6 - 4) * 0.5 = 5. At the top gear the base speed is
        // used.
        if (GameData.Instance.Speed < GameConfigData.ItemGlobalGearsSpeed.Length)
        {
            float endSpeed = GameConfigData.ItemGlobalGearsSpeed[GameData.Instance.Speed];
            speed += (endSpeed - baseSpeed) * (GameData.Instance.IntervalSpeed);
        }
        // Moving the parent carries every child item along together.
        transform.localPosition += new Vector3(0, 0, speed * Time.deltaTime);
        if (m_curReservedCount < ReservedCount)
        {
            CreateItemWithGLD();
        }
    }
}
