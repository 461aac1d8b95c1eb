/*
 * A treasure item built from the fixed treasure_01 model and placed by the lane when a treasure
 * roll succeeds. The base trigger handling runs on the first contact only, while haptics, a new
 * marker and the blast repeat on each hit. The first hit advances the level's complete rate and
 * swaps in the broken model.
 */
using System.Collections;
using UnityEngine;

public class GameTreasureItem : GameItemBase
{
    GameObject m_NormalItemObj, m_BrokenItemObj;
    bool m_IsBreak;
    /// <summary>
    /// Cleared after the first contact so base.TriggerEnter runs once per item.
    /// </summary>
    bool m_CanTrigger = true;
    public static GameTreasureItem Create( Transform transform)
    {
        GameTreasureItem tItem = GameLoadTool.Instantiate<GameTreasureItem>("Obstacle/GametreasureItem", transform, GameLoadTool.TransStayOption.Non);
        tItem.Init();
        return tItem;
    }
    void Init()
    {

        m_NormalItemObj = GameLoadTool.Instantiate("Obstacle/treasure_01", transform, GameLoadTool.TransStayOption.Non);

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
        if (m_CanTrigger)
        {
            base.TriggerEnter(collider);
            m_CanTrigger = false;
        }

        ProcessHaptic();
        Vector3 pos = m_GameControl.ExplosionPoint.position;
        // The marker sits at the explosion point's x and z at a fixed height of -2.4, and a new
        // one is made on each contact.
        GameObject effectPoint = new GameObject();
        effectPoint.transform.SetParent(transform);
        effectPoint.transform.position = new Vector3(pos.x, -2.4f, pos.z);


        // Complete rate advances once per item.
        if (!m_IsBreak)
        {
            GameLevelData.Instantiate.BreakForCompleteRate();
            m_IsBreak = true;
        }

        if (m_NormalItemObj != null)
        {
            Destroy(m_NormalItemObj);
            m_NormalItemObj = null;
            m_BrokenItemObj = GameLoadTool.Instantiate("Obstacle/treasure_01_broken", transform, GameLoadTool.TransStayOption.Non);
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
        // Kinematic bodies on the "item" layer within ItemBlastRadius are released and pushed,
        // with upward modifier 0.6.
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
                // Only broken pieces above the marker are freed; each collider under the broken
                // model is expected to have a Rigidbody.
                if (item.transform.position.y > pos.y)
                {
                    rigid.isKinematic = false;
                }
            }
        }
        GameLoadTool.Instantiate<ParticleSystem>("Obstacle/treasure_01_effect", transform, GameLoadTool.TransStayOption.Non).Play();
    }
}
