/*
 * A breakable lane item whose model comes from BreakItemBaseData: Create loads the shell prefab
 * and Init spawns the model from ItemPath. On contact, the first hit advances the level's complete
 * rate and the intact model is swapped for its "_broken" version. A few frames later a blast
 * knocks loose nearby items and the upper broken pieces, and the "_effect" particles play.
 */
using System.Collections;
using Zalvivia;
using UnityEngine;

public class GameNoramlItem : GameItemBase
{
    BreakItemBaseData m_ItemData;

    GameObject m_NormalItemObj, m_BrokenItemObj;
    bool m_IsBreak;
    public static GameNoramlItem Create(BreakItemBaseData itemData, Transform transform)
    {
        GameNoramlItem tItem = GameLoadTool.Instantiate<GameNoramlItem>("item/GameNormaItem", transform, GameLoadTool.TransStayOption.Non);
        tItem.Init(itemData);
        return tItem;
    }
    void Init(BreakItemBaseData itemData)
    {
        m_ItemData = itemData;

        m_NormalItemObj = GameLoadTool.Instantiate(m_ItemData.ItemPath, transform, GameLoadTool.TransStayOption.Non);

        BoxCollider tCollider = this.GetComponent<BoxCollider>();
        BoxCollider tModelCollider = m_NormalItemObj.GetComponent<BoxCollider>();

        // The shell's BoxCollider takes the model's centre and size so the trigger matches the
        // model; if either is missing, the shell keeps its own.
        if (tCollider != null && tModelCollider != null)
        {
            tCollider.center = tModelCollider.center;
            tCollider.size = tModelCollider.size;
        }
    }

    protected override void TriggerEnter(Collider collider)
    {
        base.TriggerEnter(collider);

        ProcessHaptic();
        Vector3 pos = m_GameControl.ExplosionPoint.position;
        // A new child marker is made on every contact, at the explosion point's x and z but at a
        // fixed height of -2.4.
        GameObject effectPoint = new GameObject();
        effectPoint.transform.SetParent(transform);
        effectPoint.transform.position = new Vector3(pos.x, -2.4f, pos.z);


        // Complete rate advances once per item, however often it is hit.
        if (!m_IsBreak)
        {
            GameLevelData.Instantiate.BreakForCompleteRate();
            m_IsBreak = true;
        }

        if (m_NormalItemObj != null)
        {
            Destroy(m_NormalItemObj);
            m_NormalItemObj = null;
            m_BrokenItemObj = GameLoadTool.Instantiate(m_ItemData.ItemPath + "_broken", transform, GameLoadTool.TransStayOption.Non);
            // The first blast waits three end-of-frame points after the broken model spawns; later
            // hits blast at once.
            StartCoroutine(WaitForShowEffect(effectPoint));
        }
        else
        {
            ShowEffect(effectPoint);
        }




    }
    IEnumerator WaitForShowEffect(GameObject obj)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        ShowEffect(obj);

    }

    void ShowEffect(GameObject obj)
    {
        var pos = obj.transform.position;
        // Only kinematic bodies on the "item" layer within ItemBlastRadius are released and
        // pushed, with an upward modifier of 0.6.
        Collider[] colliders = Physics.OverlapSphere(pos, GameConfigData.ItemBlastRadius, 1 << LayerMask.NameToLayer("item"));
        foreach (var item in colliders)
        {
            var rigid = item.GetComponent<Rigidbody>();

            if (rigid != null && rigid.isKinematic)
            {
                rigid.isKinematic = false;

                rigid.AddExplosionForce(GameConfigData.ItemBlastPower, pos, GameConfigData.ItemBlastRadius, 0.6f);
            }
        }

        var cols = m_BrokenItemObj.GetComponentsInChildren<Collider>();
        foreach (var item in cols)
        {
            var rigid = item.GetComponent<Rigidbody>();
            if (rigid.isKinematic)
            {
                // Broken pieces above the marker fall free while those at or below stay kinematic;
                // each collider under the broken model is expected to carry a Rigidbody.
                if (item.transform.position.y > pos.y)
                {
                    rigid.isKinematic = false;
                }
            }
        }
        GameLoadTool.Instantiate<ParticleSystem>(m_ItemData.ItemPath + "_effect", transform, GameLoadTool.TransStayOption.Non).Play();
    }
}
