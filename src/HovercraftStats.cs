/*
 * Builds a hovercraft's shield, wing and booster figures from its base values plus its attached
 * modules, then runs those figures as gauges during a race. StartMe fetches the race state and
 * loads the values; UpdateMe then acts on the current race type. In normal laps it holds the wing
 * and booster gauges full and recharges a spent shield. In a bonus or booster phase it drains the
 * matching gauge and asks the race state to end the phase when the gauge runs out. The Min/Max
 * helpers read the balancing table to set the ranges that map module totals onto seconds.
 */
using UnityEngine;
using System.Collections;


public class HovercraftStats : MyMonoBehaviour 
{

	public Hovercraft hovercraft;
	public float maxShield = 100f;
	/// <summary>
	/// Base wing value plus all wing module values, filled by UpdateValues;
	/// CurrentConfigMaxWingValue turns it into gauge seconds.
	/// </summary>
	private float wingValue;
	private float boosterValue;

	/// <summary>
	/// Base shield plus shield module values; a higher power shortens the recharge time computed in
	/// UpdateMe.
	/// </summary>
	public float shieldPower;
	public bool shieldActive = true;
	/// <summary>
	/// Runs from 0 (just spent) up to 100 (full); the shield switches back on once it reaches 100.
	/// </summary>
	public float currentShieldValue = 100f;
	private float currentWingValue;
	private float currentBoosterValue;

	private RaceState raceState;

	/// <summary>
	/// True while BlinkBooster runs, so UpdateMe starts the blink only once per booster phase.
	/// </summary>
	public bool BlinkingBooster;


	public float MaxShield { get { return maxShield;  } }
	public float CurrentShield { get { return currentShieldValue; } }
	
	public float MaxBooster { get { return boosterValue; } }
	public float CurrentBooster { get { return currentBoosterValue; } }

	public float MaxWing { get { return wingValue; } }
	public float CurrentWing { get { return currentWingValue; } }




	/// <summary>
	/// Returns false when an active shield absorbs the hit, emptying it and starting its recharge,
	/// and true when no shield was up. Callers therefore treat true as real damage.
	/// </summary>
	public bool SufferedDamage()
	{
		if(shieldActive==true)
		{
			currentShieldValue = 0f;
			shieldActive = false;
			return false;
		}
		else
		{
			return true;
		}
	}

	public void HitBoosterField()
	{
		raceState.StartBoosterTime();
	}

	#region //SHIELD
	
	/// <summary>
	/// Weakest base shield among the four hovercraft types; it is the low end of the range that
	/// sets the recharge time.
	/// </summary>
	public float MinPossibleShieldValue()
	{
		return Mathf.Min(
			//Hovercraft value
			Singleton<BalancingController>.Instance.hovercraftValues.earthHovercraftShieldValue,
			Singleton<BalancingController>.Instance.hovercraftValues.alienHovercraftShieldValue,
			Singleton<BalancingController>.Instance.hovercraftValues.robotHovercraftShieldValue,
			Singleton<BalancingController>.Instance.hovercraftValues.pirateHovercraftShieldValue);
	}
	
	public float MaxHovercraftShieldValue()
	{
		return Mathf.Max(
			//Hovercraft value
			Singleton<BalancingController>.Instance.hovercraftValues.earthHovercraftShieldValue,
			Singleton<BalancingController>.Instance.hovercraftValues.alienHovercraftShieldValue,
			Singleton<BalancingController>.Instance.hovercraftValues.robotHovercraftShieldValue,
			Singleton<BalancingController>.Instance.hovercraftValues.pirateHovercraftShieldValue);
	}
	
	/// <summary>
	/// Upper bound of six level-3 shield modules on the strongest base. For example, a level-3
	/// value of 20 and a best base of 50 give 170.
	/// </summary>
	public float MaxPossibleShieldValue()
	{
		return Singleton<BalancingController>.Instance.moduleValues.level3ShieldValue * 6 + MaxHovercraftShieldValue();
	}
	#endregion
	
	#region //WING
	//====================================================================================================================
	//								W	I	N	G	
	//====================================================================================================================
	public float MinPossibleWingValue()
	{
		return Mathf.Min(
			Singleton<BalancingController>.Instance.hovercraftValues.earthHovercraftWingValue,
			Singleton<BalancingController>.Instance.hovercraftValues.alienHovercraftWingValue,
			Singleton<BalancingController>.Instance.hovercraftValues.robotHovercraftWingValue,
			Singleton<BalancingController>.Instance.hovercraftValues.pirateHovercraftWingValue);
	}

	public float MaxHovercraftWingValue()
	{
		return Mathf.Max(
			Singleton<BalancingController>.Instance.hovercraftValues.earthHovercraftWingValue,
			Singleton<BalancingController>.Instance.hovercraftValues.alienHovercraftWingValue,
			Singleton<BalancingController>.Instance.hovercraftValues.robotHovercraftWingValue,
			Singleton<BalancingController>.Instance.hovercraftValues.pirateHovercraftWingValue);
	}

	public float MaxPossibleWingValue()
	{
		return Singleton<BalancingController>.Instance.moduleValues.level3WingValue * 6 + MaxHovercraftWingValue();
	}
	
	/// <summary>
	/// Maps wingValue linearly onto maxWingTime, so the best possible setup gets the full time. For
	/// example, wingValue 60 out of a possible 120 with maxWingTime 10 gives 5 seconds.
	/// </summary>
	public float CurrentConfigMaxWingValue()
	{
		return wingValue * Singleton<BalancingController>.Instance.gamePlayValues.maxWingTime / MaxPossibleWingValue();
	}
	#endregion
	
	#region //BOOSTER
	//====================================================================================================================
	//								B	O	O	S	T	E	R	
	//====================================================================================================================

	public float MinPossibleBoosterValue()
	{
		return Mathf.Min(
			Singleton<BalancingController>.Instance.hovercraftValues.earthHovercraftBoosterValue,
			Singleton<BalancingController>.Instance.hovercraftValues.alienHovercraftBoosterValue,
			Singleton<BalancingController>.Instance.hovercraftValues.robotHovercraftBoosterValue,
			Singleton<BalancingController>.Instance.hovercraftValues.pirateHovercraftBoosterValue);
	}
	
	public float MaxHovercraftBoosterValue()
	{
		return Mathf.Max(
			Singleton<BalancingController>.Instance.hovercraftValues.earthHovercraftBoosterValue,
			Singleton<BalancingController>.Instance.hovercraftValues.alienHovercraftBoosterValue,
			Singleton<BalancingController>.Instance.hovercraftValues.robotHovercraftBoosterValue,
			Singleton<BalancingController>.Instance.hovercraftValues.pirateHovercraftBoosterValue);
	}
	
	public float MaxPossibleBoosterValue()
	{
		return Singleton<BalancingController>.Instance.moduleValues.level3BoosterValue * 6 + MaxHovercraftBoosterValue();
	}
	
	/// <summary>
	/// Same mapping for the booster: boosterValue as a share of the best possible booster total,
	/// scaled to maxBoosterTime seconds.
	/// </summary>
	public float CurrentConfigMaxBoosterValue()
	{
		return boosterValue * Singleton<BalancingController>.Instance.gamePlayValues.maxBoosterTime / MaxPossibleBoosterValue();
	}
	#endregion

	//====================================================================================================================
	//									S T A R T
	//====================================================================================================================
	override public void StartMe()
	{
		// With no model object, setup stops here: raceState stays unset and no values are loaded.
		if(hovercraft.HoverCraftModelObj==null)
			return;

		// The RACE entry of the controller's states is taken to be the RaceState; the cast throws if it
		// is another type.
		raceState = (RaceState)Singleton<GameController>.Instance.states[(int)GameController.States.RACE];

		// UpdateValues must come first, because ResetCurrentValues copies the freshly summed wing
		// and booster totals into the current gauges.
		UpdateValues();
		ResetCurrentValues();
	}

	//====================================================================================================================
	//									U P D A T E
	//====================================================================================================================
	override public void UpdateMe()
	{
		if (hovercraft == null)
						return;
		if(hovercraft.HovercraftState == Hovercraft.HovercraftStates.RACE)
		{
			if(GameTime.Paused)
				return;
			if(raceState.currentRaceType == RaceState.RaceTypes.RACE_GROUND)
			{
				//  Normal Laps
				currentBoosterValue = CurrentConfigMaxBoosterValue();
				currentWingValue = CurrentConfigMaxWingValue();
				if(shieldActive == false)
				{
					// Seconds of recharge saved per point of shield power: the gap between the max
					// and min shield times spread over the range of possible shield values.
					float moduleFactor = (Singleton<BalancingController>.Instance.gamePlayValues.maxShieldTime 
					                      - Singleton<BalancingController>.Instance.gamePlayValues.minShieldTime)
											/ (MaxPossibleShieldValue() - MinPossibleShieldValue());
					// Gives maxShieldTime for the weakest possible shield and minShieldTime for
					// the strongest. For example, with times 10 and 4 and a shield range of 50 to
					// 170, the factor is 0.05, and a shieldPower of 110 gives 10 + 2.5 − 5.5 = 7
					// seconds.
					float rechargeTime = Singleton<BalancingController>.Instance.gamePlayValues.maxShieldTime 
									+ moduleFactor * MinPossibleShieldValue()
									- moduleFactor * shieldPower;
					if (GameTime.TimeFactor > 0) {
							// Adds this frame's share of 100, so the shield fills from 0 in
							// rechargeTime seconds; GameTime.TimeFactor only decides whether it
							// fills at all.
							currentShieldValue += 100f / rechargeTime * Time.deltaTime;
					}

					if(currentShieldValue >= 100f)
					{
						shieldActive = true;
					}
				}
			}
			else if(raceState.currentRaceType == RaceState.RaceTypes.RACE_BONUS)
			{
				// Wing Power Up 
				currentBoosterValue = CurrentConfigMaxBoosterValue();
				// The wing gauge counts down in game time; at zero the race state ends the bonus
				// phase.
				currentWingValue -= GameTime.DeltaTime;
				if( currentWingValue <= 0)
				{
					// enough time, power down
					raceState.EndBonusTime ();
				}
			}
			else if(raceState.currentRaceType == RaceState.RaceTypes.RACE_BOOSTER)
			{
				// Speed Power Up 
				currentWingValue = CurrentConfigMaxWingValue();
				currentBoosterValue -= GameTime.DeltaTime;
				// Blinking starts in the last 1.8 seconds. StopAllCoroutines clears any other
				// coroutine on this component before BlinkBooster starts.
				if( currentBoosterValue <= 1.8f)
				{
					// enough time, power down
					if (!BlinkingBooster)
					{
						StopAllCoroutines();
						StartCoroutine (BlinkBooster());
					}
					if( currentBoosterValue <= 0)
					{
						// Clearing the flag at zero lets the next booster phase blink again.
						BlinkingBooster = false;
						
						raceState.EndBoosterTime();
					}
				}
			}
		}
	}

	/// <summary>
	/// Toggles the booster shield visual: each cycle hides it for 0.15 s and then shows it for 0.3
	/// s. After three cycles (1.35 s), it swaps the tunnel sound for the end sound, hides the
	/// shield once the last 0.3 s runs out and stops. Timers only advance while the game is
	/// unpaused.
	/// </summary>
	IEnumerator BlinkBooster ()
	{
		BlinkingBooster = true;
		bool boosterVisible = false;
		float visibilityTime = 0f;
		int blinkingTimes = 0;
		// The loop relies on enum order: it keeps running while the race type is at or below
		// RACE_BOOSTER.
		while (raceState.currentRaceType <= RaceState.RaceTypes.RACE_BOOSTER) {
			if (!GameTime.Paused) {
				visibilityTime -= GameTime.DeltaTime;
				if (blinkingTimes < 3) {
					if (visibilityTime <= 0) {
						hovercraft.hoverCraftModel.ActivateBoosterShield (boosterVisible);
						boosterVisible = !boosterVisible;
						visibilityTime = boosterVisible ? 0.15f : 0.3f;
						if (!boosterVisible) {
							blinkingTimes ++;
						}
					}
				} else {
					// The tunnel sound gives way to the booster-end sound once, as the last window
					// begins.
					if (blinkingTimes == 3) {
						hovercraft.hoverCraftModel.sounds.sources [(int)HovercraftModel.Sounds.TUNNEL].Stop ();
						hovercraft.hoverCraftModel.sounds.sources [(int)HovercraftModel.Sounds.TUNNEL_END].Play ();
						blinkingTimes ++;
					}
					if (visibilityTime <= 0) {
						hovercraft.hoverCraftModel.ActivateBoosterShield (false);
						break;
					}
				}
			} 
			yield return null;
		}
	}

	override public void RenderMe(float sizefactor)
	{
	}

	/// <summary>
	/// Order matters: GetHovercraftValues overwrites the fields with base values, and
	/// GetModuleValues then adds to them. Reversing the two would discard the module totals.
	/// </summary>
	public void UpdateValues()
	{
		GetHovercraftValues();
		GetModuleValues();
	}

	/// <summary>
	/// Fills the shield and sets the gauges to the raw totals; during normal laps UpdateMe replaces
	/// those with the configured seconds.
	/// </summary>
	public void ResetCurrentValues()
	{
		currentShieldValue = 100;
		currentWingValue = wingValue;
		currentBoosterValue = boosterValue;
	}

	void GetModuleValues()
	{
		// Empty slots are skipped, and modules of any other type add nothing.
		foreach (Module theModule in hovercraft.Modules) {
						if (theModule != null) {
								switch (theModule.Type) {
								case ModuleManager.ModuleType.Booster:
										boosterValue += theModule.Value;
										break;
										
								case ModuleManager.ModuleType.Wing:
										wingValue += theModule.Value;
										break;
										
								case ModuleManager.ModuleType.Shield:
										shieldPower += theModule.Value;
										break;
								}
						}
				}
	}

	void GetHovercraftValues()
	{
		shieldPower = hovercraft.Shield;
		wingValue = hovercraft.Wing;
		boosterValue = hovercraft.Booster;
	}

}
