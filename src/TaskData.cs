/*
 * Holds the task table as a list of GameTaskData and answers queries that combine it with each
 * task's status from GameTaskRecordData. Id lookups use a dictionary built lazily from the list,
 * where the first row wins when IDs repeat. The type and status queries scan the list in its
 * stored order.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskData :ScriptableObject
{
    public List<GameTaskData> m_TaskDatas = new List<GameTaskData>();

	private Dictionary<int, GameTaskData> m_TaskDatasDic;
	public Dictionary<int, GameTaskData> TaskDatasDic
	{
		get
		{
			if (m_TaskDatasDic == null)
			{
				m_TaskDatasDic = new Dictionary<int, GameTaskData>();
				for (int i = 0; i < m_TaskDatas.Count; i++)
				{
					var itemBase = m_TaskDatas[i];
					if (!m_TaskDatasDic.ContainsKey(itemBase.ID))
					{
						m_TaskDatasDic.Add(itemBase.ID, itemBase);
					}
				}
			}
			return m_TaskDatasDic;
		}
	}
	/// <summary>
	/// 获取id物体的数据
	/// </summary>
	/// <returns>The task data.</returns>
	/// <param name="id">Identifier.</param>
	public GameTaskData GetTaskData(int id)
    {
		if (TaskDatasDic.ContainsKey(id))
        {
			return TaskDatasDic[id];
		}
		return null;
	}
    /// <summary>
    /// 获取该类型的成就，如果完成了，则取下一个
    /// </summary>
    /// <returns>The activity task.</returns>
    /// <param name="type">Type.</param>
    public GameTaskData GetActivityTask(TaskCategoryType type)
    {
        // Returns the first task of the given type, in list order, whose status is 0. Returns null
        // when no task of that type exists or every such task has another status.
        foreach (GameTaskData task in m_TaskDatas)
        {
            if (task.Type == type)
            {
                if(GameTaskRecordData.Instance.GetDialyTaskStatus(task.ID) == 0)
                {
                    return task;
                }
            }
        }
        return null;
    }
	public bool HaveDialyTaskReceive
    {
        get
        {
            bool haveReceive = false;
            // Checks every task for status 1 without stopping early, and returns true if at least
            // one task has it.
            foreach (GameTaskData task in m_TaskDatas)
            {
                if (GameTaskRecordData.Instance.GetDialyTaskStatus(task.ID )== 1)
                {
                   haveReceive = true;
                }
            }
            return haveReceive;
        }
    }
}
