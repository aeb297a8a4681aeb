/*
 * Bonus-route coins that score when the rider leans toward them, not on collision. The value
 * setter picks the score, material and marker quad. UpdateMe shows the coins only during
 * RACE_BONUS, spins them and calls PickUp when the hovercraft is within 20 units with the matching
 * lean. After pick-up the coin is parented to the camera and flies off. It hides its rotator after
 * 2 s and returns to the pool after 3 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class BonusStud : RaceTrackItem
{
    public enum CoinValues{
        Silver = 0,
        Gold = 1,
        Blue = 2
    }

    public enum StudPositions
    {
        UPPERLEFT = 0,
        UPPERRIGHT = 1,
    }

    /// <summary>
    /// This selects which lean collects the coin: UPPERRIGHT needs BendRight, UPPERLEFT needs
    /// BendLeft.
    /// </summary>
    public StudPositions StudPosition { get; set; }

    public GameObject[] quads;

    public bool isCollected = false;

    public Material[] materials;

    /// <summary>
    /// This is the score passed to GotCoin. Only the Myvalue setter sets it, so assigning the
    /// public myvalue field directly leaves it unchanged.
    /// </summary>
    private int myintvalue;

    public BonusStud.CoinValues myvalue;
    public Renderer studRenderer;
    public GameObject StudRotator;
    private Hovercraft hovercraft;
    private RaceState racestate;
    private RaceTrackItemPool pool;
    public AudioSource[] sounds;

    public BonusStud.CoinValues Myvalue{
        get{return myvalue;}
        set{
            // Every quad is deactivated first, so only the quad for the new value stays active. An
            // unknown value leaves all quads off and keeps the old score.
            foreach(GameObject go in quads){
                go.SetActive(false);
            }
            switch(value){
                case BonusStud.CoinValues.Silver:
                    myvalue = BonusStud.CoinValues.Silver;
                    myintvalue = 10;
                    studRenderer.material = materials[0];
                    quads[0].SetActive(true);
                    break;
                case BonusStud.CoinValues.Gold:
                    myvalue = BonusStud.CoinValues.Gold;
                    myintvalue = 100;
                    studRenderer.material = materials[1];
                    quads[1].SetActive(true);
                    break;
                case BonusStud.CoinValues.Blue:
                    myvalue = BonusStud.CoinValues.Blue;
                    myintvalue = 1000;
                    studRenderer.material = materials[2];
                    quads[2].SetActive(true);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Collision does nothing here; the lean check in UpdateMe handles collection.
    /// </summary>
    protected override void OnTriggerEnter(Collider other)
    {
    }

    public override void StartMe()
    {
        Type = ItemType.BONUS_STUD;
        hovercraft = Singleton<Hovercraft>.Instance;
        racestate = Singleton<GameController>.Instance.states[(int)GameController.States.RACE] as RaceState;
        pool = Singleton<RaceTrackItemPool>.Instance;
    }

    public override void ActivateMe()
    {
        // This undoes HideMe, which turns the rotator off after a pick-up, so a reused coin shows
        // again.
        StudRotator.SetActive(true);
    }

    public override void DeactivateMe()
    {
        isCollected = false;
    }

    private void Show(){


        // This only enables renderers; the Myvalue setter has already chosen which quad object is
        // active. Any value other than Silver or Gold uses quads[2].
        if(myvalue == BonusStud.CoinValues.Silver)
            quads[0].renderer.enabled = true;
       else
        if(myvalue == BonusStud.CoinValues.Gold)
            quads[1].renderer.enabled = true;
        else 
            quads[2].renderer.enabled = true;

        studRenderer.enabled = true;
    }

    private void Hide(){
        foreach(GameObject go in quads){
            go.renderer.enabled = false;
        }
        studRenderer.enabled = false;
    }

    public override void UpdateMe()
    {
        if (racestate.currentRaceType == RaceState.RaceTypes.RACE_BONUS)
        {
            Show();
        }
        else
        {
            Hide();
        }
        // The coin turns to face the camera, with -Vector3.up as the up hint.
        transform.LookAt(Camera.main.transform.position, -Vector3.up);
        if(isCollected){
            animationFlyOff();
        }
        // The coin spins 360 degrees per second of game time.
        StudRotator.transform.Rotate(new Vector3(0,GameTime.DeltaTime*360,0));
        if(racestate.currentRaceType == RaceState.RaceTypes.RACE_BONUS){
            // Within 20 units the upper-right coin needs a right lean and the upper-left one a
            // left lean. A collected coin, still in range while it flies off, scores no more.
            if(!isCollected && Vector3.Distance(this.transform.position, hovercraft.transform.position) < 20f){
                if(this.StudPosition == StudPositions.UPPERRIGHT){
                    if(Singleton<Character>.Instance.currentBendPosition == Character.BendPositions.BendRight){
                        PickUp();
                    }
                }
                else if(this.StudPosition == StudPositions.UPPERLEFT && Singleton<Character>.Instance.currentBendPosition == Character.BendPositions.BendLeft)
                {
                    PickUp();
                }
            }
        }
    }

    public void PickUp(){
        ((RaceState) Singleton<GameController>.Instance.states[(int)GameController.States.RACE]).GotCoin(myintvalue);
        if(this.myvalue == BonusStud.CoinValues.Blue)
            sounds[1].Play();
        else
            sounds[0].Play();
        StartCoroutine(this.HideMe());
        StartCoroutine(this.DestroyMe());
        // Parenting to the camera's first child makes the coin travel with the view.
        // animationFlyOff then works in that child's local space.
        transform.parent = Camera.main.transform.GetChild(0).transform;
        isCollected = true;
    }

    public override void RenderMe(float sizefactor){
        return;
    }

    public IEnumerator HideMe(){
        yield return new WaitForSeconds(2f);
        StudRotator.SetActive(false);
    }

    public IEnumerator DestroyMe()
    {
        yield return new WaitForSeconds(3f);
        pool.ReturnBonusStud(this);
    }

    public override void DestroyMeNow()
    {
        StartCoroutine(this.DestroyMefast());
    }

    public IEnumerator DestroyMefast(){
        // A zero-second wait still defers the pool return to a later frame.
        yield return new WaitForSeconds(0f);
        pool.ReturnBonusStud(this);
    }

    public void animationFlyOff(){
        // Each frame covers 2.5 × deltaTime of the remaining distance to 10 units up. At 60 fps
        // that is about 4 % per frame, so the motion eases out.
        Vector3 temp = Vector3.Lerp(this.transform.localPosition,Vector3.up * 10f,2.5f*Time.deltaTime);
        this.gameObject.transform.localPosition = temp;
    }




    
}
