/*
 * A scenery obstacle that reports hovercraft contact; unlike the pooled items, DestroyMeNow
 * destroys it outright.
 */
using UnityEngine;

public class EnvObstacle : RaceTrackItem
{

    public override void StartMe()
    {
        Type = ItemType.OBSTACLE;
    }

    public override void ActivateMe()
    {
        // The collider follows activation so an inactive obstacle cannot trigger hits. Both
        // methods tolerate a missing collider.
        if(collider != null)
        collider.enabled = true;
    }

    public override void DeactivateMe()
    {
        if(collider != null)
            collider.enabled = false;
    }

    public override void UpdateMe()
    {
    }

    protected override void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Hovercraft")
        {
            return;

        }
        Singleton<Hovercraft>.Instance.HitItem(this);
    }

    public override void DestroyMeNow()
    {
        StartCoroutine(this.DestroyMefast());
    }

    public System.Collections.IEnumerator DestroyMefast()
    {
        yield return new WaitForSeconds(0f);
        Destroy(gameObject);
    }
}
