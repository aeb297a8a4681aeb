/*
 * An energy pickup for ground races. In RACE_GROUND, hovercraft contact plays a sound, reports the
 * hit, hides the renderers and returns the field to the pool after 3 s. The icon can pulse its
 * tint alpha. RotateArrows lays the active arrow children along a path through ArrowPlacement.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BoosterField : RaceTrackItem 
{
    public float EnergyValue = 5f;

    public AudioSource itemCollectionSound;

    public GameObject BoostIcon;
    public bool EnableIconGlow;

    public Transform arrowPlane;


    private RaceTrackItemPool pool;

    private bool _IconIsGlowing;
    /// <summary>
    /// StartMe reads this tint, and the pulse runs from its alpha down to 0 and back. It stays at
    /// the default Color if the material has no _TintColor.
    /// </summary>
    private Color _StartGlowTintColor;

    private RaceState raceState;

    public override void StartMe()
    {
        Type = ItemType.ENERGYPACK;
        pool = Singleton<RaceTrackItemPool>.Instance;
        raceState = Singleton<GameController>.Instance.states[(int)GameController.States.RACE] as RaceState;
        
        if(BoostIcon.renderer.material.HasProperty("_TintColor"))
            _StartGlowTintColor = BoostIcon.renderer.material.GetColor("_TintColor");

        if(!EnableIconGlow)
            return;

        IconGlowing(true);
    }
    public override void ActivateMe(){
        // This re-enables the renderers hidden on pick-up, because the object comes back from the
        // pool.
        foreach (Renderer r in this.GetComponentsInChildren<Renderer>())
        {
            r.enabled = true;
        }
    }

    public override void DeactivateMe()
    {
        
    }

    public override void UpdateMe()
    {
        
    }

    public override void DestroyMeNow()
    {
        StartCoroutine(this.DestroyMefast());
    }

    protected override void OnTriggerEnter(Collider other)
    {


        if (other.tag == "Hovercraft")
        {
            // In any other race type the hovercraft passes through with no effect.
            if (raceState.currentRaceType == RaceState.RaceTypes.RACE_GROUND)
            {

                Singleton<SoundManager>.Instance.PlayAudio(itemCollectionSound);

                Singleton<Hovercraft>.Instance.HitItem(this);
                foreach (Renderer r in this.GetComponentsInChildren<Renderer>())
                {
                    r.enabled = false;
                }
                StartCoroutine(this.DestroyMe());
            }
        }
    }

    private void IconGlowing(bool glow)
    {
        BoostIcon.SetActive(glow);

        if(glow)
        {
            // The flag stops a second call from starting another pulse coroutine on top of the
            // running one.
            if(_IconIsGlowing)
                return;
            
            StartCoroutine(IconGlowing());
        }
        else
        {
            // Clearing the flag ends the coroutine loop on its next frame, and the coroutine then
            // restores the starting tint.
            _IconIsGlowing = false;
        }
    }
    private IEnumerator IconGlowing()
    {
        _IconIsGlowing = true;
        
        Color currentTintColor = _StartGlowTintColor;
        bool backwards = false;
        float intervallSpeed = 0.25f;

        while(_IconIsGlowing)
        {
            if(backwards)
            {
                // Alpha moves 0.25 per second, so from 0.5 it takes 2 s to fade to 0 and 2 s to
                // return. Because the bound checks follow SetColor, one frame can step slightly
                // past either end.
                currentTintColor.a += Time.deltaTime * intervallSpeed;
            }
            else
            {
                currentTintColor.a -= Time.deltaTime * intervallSpeed;
            }
            BoostIcon.renderer.material.SetColor("_TintColor", currentTintColor);

            if (currentTintColor.a <= 0f)
                backwards = true;

            if (currentTintColor.a >= _StartGlowTintColor.a)
                backwards = false;

            yield return null;
        }
        BoostIcon.renderer.material.SetColor("_TintColor", _StartGlowTintColor);

    }
    public IEnumerator DestroyMe()
    {
        yield return new WaitForSeconds(3f);
        StartCoroutine(this.DestroyMefast());
    }

    public IEnumerator DestroyMefast()
    {
        yield return new WaitForSeconds(0f);
        pool.ReturnBoosterField(this);
    }

    public void RotateArrows(GameObject[] vecs, Vector3 currentUp, Vector3 lastUp) {
        List<Transform> localArrowPlanes = new List<Transform> ();
        // Only active children are passed, so deactivated arrows keep their pose and use up no
        // curve positions.
        foreach(Transform child in arrowPlane){
            if(child.gameObject.activeSelf){
                localArrowPlanes.Add(child);
            }
        }
        ArrowPlacement.ReplaceArrows (vecs, localArrowPlanes, this.gameObject.transform.rotation, currentUp, lastUp);
    }

}
