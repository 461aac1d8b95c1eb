/*
 * When the player touches this item, it runs the base trigger handling and then a timed effect:
 * after 0.45 s it turns on the button's Animator and plays its button state from the start, and
 * 0.02 s later it plays the particles.
 */
using UnityEngine;

public class GameFinishedItem : GameItemBase
{
    [SerializeField]
    private ParticleSystem m_ParticleSystem;

    [SerializeField]
    private Transform m_BtnTrans;

    protected override void TriggerEnter(Collider collider)
    {
        base.TriggerEnter(collider);
        StartCoroutine(ShowFinishedEffect());
    }

    private System.Collections.IEnumerator ShowFinishedEffect()
    {
        yield return new WaitForSeconds(0.45f);

        Animator anim = m_BtnTrans.GetComponent<Animator>();
        anim.enabled = true;
        anim.Play("button", 0, 0);

        yield return new WaitForSeconds(0.02f);

        m_ParticleSystem.Play();

        yield return new WaitForSeconds(2);
    }
}
