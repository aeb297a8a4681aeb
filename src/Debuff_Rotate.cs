/*
 * A pickup that, on hovercraft contact, reports the hit, hides its renderers and returns to the
 * pool after 3 s. While it is active its scale pulses.
 */
using UnityEngine;
using System.Collections;

public class Debuff_Rotate : RaceTrackItem
{
    private float deltasize;
    private float frequency = 1f;
    private RaceTrackItemPool pool;
    public AudioSource itemCollectionSound;

    protected override void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Hovercraft")
        {
            Singleton<Hovercraft>.Instance.HitItem(this);
            foreach(Renderer r in this.GetComponentsInChildren<Renderer>()){
                r.enabled = false;
            }
            StartCoroutine(this.DestroyMe());
        }
    }

    public override void StartMe()
    {
        Type = ItemType.DEBUFF_ROTATE;
        pool = Singleton<RaceTrackItemPool>.Instance;
    }

    public override void ActivateMe()
    {
        // This re-enables renderers hidden on contact, for reuse from the pool.
        foreach(Renderer r in this.GetComponentsInChildren<Renderer>()){
            r.enabled = true;
        }
    }

    public override void DeactivateMe()
    {
    }

    public override void UpdateMe()
    {
        // Scale swings between 1 - deltasize and 1 + deltasize once per second at frequency 1.
        // With deltasize 0.2 it runs from 0.8 to 1.2.
        float modifier = 1f + deltasize * Mathf.Sin(2.0f * Mathf.PI * frequency * Time.time);
        gameObject.transform.localScale = new Vector3 (modifier, modifier, modifier);
    }

    public IEnumerator DestroyMe()
    {
        yield return new WaitForSeconds(3f);
        StartCoroutine(this.DestroyMefast());
    }

    public override void DestroyMeNow()
    {
        StartCoroutine(this.DestroyMefast());
    }

    public IEnumerator DestroyMefast()
    {
        yield return new WaitForSeconds(0f);
        pool.ReturnRotate(this);
    }
}
