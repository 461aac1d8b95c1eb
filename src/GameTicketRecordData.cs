/*
 * Holds one persisted currency balance in Unity PlayerPrefs behind a lazily created shared
 * instance. Its add and subtract helpers save the new total and then raise OnChangeTicket, with
 * true for gains and false for spending.
 */
using UnityEngine;

public class GameTicketRecordData  {

    //-------------------------------------------- 声明变量 ----------------------------------------------
    private static GameTicketRecordData _GameTicketRecordData;

    private const string GemTicketKey = "GemTicketKey";//记录当前的钻石存档
    private int m_Ticket = 0;
    


	//------------------- 属性 -----------------
    public static GameTicketRecordData  Instance
    {
        get
        {
            if (null == _GameTicketRecordData)
            {
                _GameTicketRecordData = new GameTicketRecordData ();
            }
            return _GameTicketRecordData;
        }
    }

    /// <summary>
    /// 代表铲子和磨刀石
    /// </summary>
    public int Ticket
    {
        get
        {
            // With no saved key, this returns the last in-memory value, which starts at 0.
            m_Ticket = PlayerPrefs.GetInt(GemTicketKey, m_Ticket);
            return m_Ticket;
        }
        set
        {
            m_Ticket = value;
            PlayerPrefs.SetInt(GemTicketKey, m_Ticket);
        }
    }

    /// <summary>
    /// 增加钻石
    /// </summary>
    /// <param name="count"></param>
    public void AddTicket(int count)
    {
        Ticket += count;
        GameActionLibrary.OnChangeTicket(true);
    }

    /// <summary>
    /// 减少钻石
    /// </summary>
    /// <param name="count"></param>
    public void RecordTicket(int count)
    {
        // No floor is applied, so subtracting more than the balance saves a negative total.
        Ticket -= count;
        GameActionLibrary.OnChangeTicket(false);
    }




    //------------- 方法 ----------------
}
