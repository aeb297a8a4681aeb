/*
 * Animates and positions one arm. Each frame the mouse button eases an animator blend value,
 * callers move the target point through the arm camera, and GetPosition reads the grabbing point
 * back into screen space. SetPosition and ResetPosition share one velocity, so easing carries over
 * when callers switch between them.
 */
using UnityEngine;

public class LegoHand : MyMonoBehaviour {
	

    public enum ArmSide
    {
        left,
        right
    }

	public GameObject handObject;
	public Transform targetPoint;
	public Transform grabbingPoint;
	
	public Animator animator;
	private float currentGrabbingValue;
	private float grabbingVelocity;
	
	public ArmSide armSide = ArmSide.right;
	 	
	
	private Vector3 velocity = Vector3.zero;
	public float smoothingFactor = 0.1f;
	
	public override void StartMe()
	{
	
	}
	
	public override void UpdateMe()
	{
		
		bool leftOpen = false;
 
		// Both cases read the same mouse flag, so armSide does not change the result.
		switch(armSide)
		{
			case ArmSide.right:
                leftOpen = InputController.Instance.isMouseDown;
			break;
		
			case ArmSide.left:
                leftOpen = InputController.Instance.isMouseDown;
			break;
		}
		
		// The grabbing parameter eases toward 1 while the button is up and toward 0 while it is
		// held, over about 0.1 s.
		if(!leftOpen)
		{
			currentGrabbingValue = Mathf.SmoothDamp(currentGrabbingValue, 1, ref grabbingVelocity, 0.1f);
			animator.SetFloat("grabbing", currentGrabbingValue);
		}
		else
		{
			currentGrabbingValue = Mathf.SmoothDamp(currentGrabbingValue, 0f, ref grabbingVelocity, 0.1f);
			animator.SetFloat("grabbing", currentGrabbingValue);	
		}
	
	}
	
	public override void RenderMe(float sizefactor)
	{
	
	}
	/// <summary>
	/// Searches depth-first, checking t itself before its children, and returns the first transform
	/// with the given name, or null if none matches.
	/// </summary>
	private Transform FindChild(string name, Transform t)
	{
		if(t.name == name)
			return t;
		
		foreach(Transform c in t)
		{
			Transform ct = FindChild(name, c);
			if(ct != null )
				return ct;
		}
		return null;
	}
	
	public void ResetPosition(string position)
	{
		Vector3 screenPoint  = Vector3.zero;
		// left and right give the same screen point, and any other string keeps (0,0,0).
		if(position == "left")
			screenPoint =  new Vector3(0, 0, 100);
		
		if(position == "right")
			screenPoint = new Vector3(0, 0, 100);
				
		Vector3 positionIn3dSpace = Singleton<GameCamera>.Instance.myArmCamera.ScreenToWorldPoint(screenPoint);		
	
		// Each call takes one SmoothDamp step, so the target reaches the point only if this is
		// called every frame.
		targetPoint.position = Vector3.SmoothDamp(targetPoint.position, positionIn3dSpace, ref velocity, smoothingFactor);
	}
	
	public void SetPosition(Vector2 position)
	{
		// Places the screen point 2 world units in front of the arm camera.
		Vector3 screenPoint = new Vector3(position.x, position.y, 2f);
		Vector3 positionIn3dSpace = Singleton<GameCamera>.Instance.myArmCamera.ScreenToWorldPoint(screenPoint);		
 
		targetPoint.position = Vector3.SmoothDamp(targetPoint.position, positionIn3dSpace, ref velocity, smoothingFactor);
	}

	
	/// <summary>
	/// Reads grabbingPoint rather than targetPoint and drops the depth component.
	/// </summary>
	public Vector2 GetPosition()
	{
		Vector3 pos = Singleton<GameCamera>.Instance.myArmCamera.WorldToScreenPoint(grabbingPoint.position);
		return new Vector2(pos.x, pos.y);
	}
}
