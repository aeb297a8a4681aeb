using UnityEngine;

public class StudsCount : MyMonoBehaviour {
 	public UILabel studCount;
	

	
	public override void StartMe() 
	{
		// In any development state other than OFF, the slot's studs are set to 1000 before being
		// shown.
		if(Singleton<GameController>.Instance.developmentState!=GameController.States.OFF)
		{
            
			Singleton<SaverLoader>.Instance.SelectedSlot.Studs=1000; 
		}
        studCount.text = Singleton<SaverLoader>.Instance.SelectedSlot.Studs.ToString();
	}
	
	public override void UpdateMe() {

	
	}
	
	public override void RenderMe(float sizefactor) {
	
	}

    /// <summary>
    /// Only changes the label. The slot's stud value is left as it is.
    /// </summary>
    public void updateStuds(int count)
    {
        studCount.text = count.ToString();
    }


}
