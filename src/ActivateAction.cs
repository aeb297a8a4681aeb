/*
 * Shows the given game objects when a trigger fires, by default a Grab gesture. Each frame it
 * processes the triggers, and the first one that succeeds calls SetActive(true) on every object in
 * GameObjects.
 */
using UnityEngine;
using RSUnityToolkit;
using static RSUnityToolkit.MCTTypes;

[EventTrigger.EventTriggerAtt]
public class ActivateAction: BaseAction
{	
    public GameObject[] GameObjects;
	
    protected override void SetDefaultTriggers()
    {
		// Only one trigger is supported by default, so SetDefaultTriggerValues only needs a case
		// for index 0.
		SupportedTriggers = new Trigger[]{AddHiddenComponent<EventTrigger>()};
	}
	
	public override void SetDefaultTriggerValues (int index, Trigger trigger)
	{
		switch(index)
		{
			case 0:
				{
					((EventTrigger)trigger).Rules = new BaseRule[]{AddHiddenComponent<GestureDetectedRule>()};
					((GestureDetectedRule)trigger.Rules[0]).Gesture = RSUnityToolkitGestures.Grab;
					break;
				}
			default:
				break;
		}
	}
	
	public override string GetActionDescription()
    {
        return "This Action activates the game objects whenever the associated triggers are fired.";
    }
	
	void Update () 
	{
        // While GameObjects is unassigned, this logs every frame and skips trigger processing.
        if (GameObjects == null)
        {
            Debug.Log("No GameObjects set in Activate Action");
            return;
        }

        ProcessAllTriggers();
        foreach (var item in SupportedTriggers)
        {
            if (item.Success)
            {
                foreach (var obj in GameObjects)
                {
                    obj.SetActive(true);
                }
                // The break stops after the first successful trigger, so the objects are activated
                // at most once per frame.
                break;
            }
        }
    }
}
