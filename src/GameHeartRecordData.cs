/*
 * Keeps the mini-game's revival hearts in PlayerPrefs through one lazily created instance. The
 * Heart getter rereads the saved count on every read, falling back to the in-memory value (3
 * before anything is saved). AddHeart and RecordHeart write through the setter, then raise
 * OnChangeHeart with true or false.
 */
using UnityEngine;

/// <summary>
/// Revival hearts of the mini-game, saved in PlayerPrefs.
/// </summary>
public class GameHeartRecordData
{
    private static GameHeartRecordData _GameHeartRecordData;

    private const string HeartSaveKey = "GameHeartRecordKey";     //复活次数存档
    private int m_Heart = 3;

    public static GameHeartRecordData Instantiate
    {
        get
        {
            if (_GameHeartRecordData == null)
            {
                _GameHeartRecordData = new GameHeartRecordData();
            }
            return _GameHeartRecordData;
        }
    }

    public int Heart
    {
        get
        {
            m_Heart = PlayerPrefs.GetInt(HeartSaveKey, m_Heart);
            return m_Heart;
        }
        set
        {
            // Clamps at zero, so spending 2 hearts with 1 left stores 0, not -1.
            m_Heart = Mathf.Max(value, 0);
            PlayerPrefs.SetInt(HeartSaveKey, m_Heart);
        }
    }

    public void AddHeart(int count)
    {
        Heart += count;
        // The event is raised after the save, so listeners reading Heart see the new count.
        GameActionLibrary.OnChangeHeart(true);
    }

    public void RecordHeart(int count)
    {
        Heart -= count;
        GameActionLibrary.OnChangeHeart(false);
    }
}
