/*
 * Holds references to an explosion model, its parents, two animation clips and a smoke effect; on
 * start it gathers every Renderer under this object and hides them all, and its update and render
 * hooks do nothing.
 */
using UnityEngine;

public class EpicExplosionAssets : MyMonoBehaviour
{
    public GameObject explosionModel;
    public GameObject hovercraftParent;
    public GameObject cameraParent;
    public AnimationClip explosionClip;
    public AnimationClip explosionClipShort;
    public ParticleSystem smoke;
    public Renderer[] renderers;

    public override void StartMe()
    {
        renderers = this.gameObject.GetComponentsInChildren<Renderer>();
        foreach (var item in renderers)
        {
            item.enabled = false;
        }
    }

    public override void UpdateMe()
    {
    }

    public override void RenderMe(float sizefactor)
    {
    }
}
