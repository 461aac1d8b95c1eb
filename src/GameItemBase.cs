/*
 * Base behaviour for track items. Init stores the controller and a z limit. Player contact by
 * trigger or by collision reports the item type through ItemTriggerEnter. The item destroys itself
 * once its z passes the limit and announces its destruction through DestoryedAction.
 */
using System;
using UnityEngine;

public class GameItemBase : MonoBehaviour
{
    protected GameControl m_GameControl;

    private float m_StartPos;

    [SerializeField]
    protected ItemType m_CurItemType;
    /// <summary>
    /// Guards DeleteObj so Destroy runs once and Update stops calling it while destruction is
    /// pending.
    /// </summary>
    private bool m_Destoryed;

    public Action<GameItemBase> DestoryedAction;
    public Action<ItemType, GameObject> ItemTriggerEnter;

    public void Init(GameControl control, float startPos)
    {
        m_StartPos = startPos;
        m_GameControl = control;
    }

    private void Update()
    {
        // Compares world z against the value given to Init, so Init must run first; until then the
        // limit is 0.
        if (!m_Destoryed && transform.position.z > m_StartPos)
        {
            DeleteObj();
        }
    }


    #region State

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            TriggerEnter(collider);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            CollisionEnter(collision);
        }
    }

    protected virtual void CollisionEnter(Collision collision)
    {
        if (ItemTriggerEnter != null)
        {
            ItemTriggerEnter(m_CurItemType, gameObject);
        }
    }

    protected virtual void TriggerEnter(Collider collider)
    {
        if (ItemTriggerEnter != null)
        {
            ItemTriggerEnter(m_CurItemType, gameObject);
        }
    }

    public void DeleteObj()
    {
        if (m_Destoryed)
        {
            return;
        }
        m_Destoryed = true;
        Destroy(gameObject);
    }

    /// <summary>
    /// Fires for every destruction, including scene unloads, not only for DeleteObj.
    /// </summary>
    private void OnDestroy()
    {
        if (DestoryedAction != null)
        {
            DestoryedAction(this);
        }
    }

    protected void ProcessHaptic()
    {
        if (GameRecordData.Instance.HapticOn)
        {
            long[] tPattern = { 0, 30 };
            GameExtensions.SetVibratorAndroid(gameObject.name, tPattern);
        }
    }
    #endregion
}
