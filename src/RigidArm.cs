using UnityEngine;

/// <summary>
/// Positions the arm at the pointer and turns it by blending the four corner rotations according to
/// where the pointer is on screen.
/// </summary>
public class RigidArm : MyMonoBehaviour
{

    /// <summary>
    /// The arm camera.
    /// </summary>
    public GameObject armCamera;

    /// <summary>
    /// Arm position upper left.
    /// </summary>
    public GameObject armPositionUpperLeft;

    /// <summary>
    /// Arm position upper right.
    /// </summary>
    public GameObject armPositionUpperRight;

    /// <summary>
    /// Arm position below left.
    /// </summary>
    public GameObject armPositionLowerLeft;

    /// <summary>
    /// The arm position below right.
    /// </summary>
    public GameObject armPositionLowerRight;

    /// <summary>
    /// The arm material.
    /// </summary>
    public Material armMaterial;

    /// <summary>
    /// Distance from the screen.
    /// </summary>
    private float distanceFromScreen = 1.3f;
    /// <summary>
    /// The smoothing factor.
    /// </summary>
    private float smoothingFactor = 0.1f;
    /// <summary>
    /// The smoothed hand position.
    /// </summary>
    private Vector3 smoothedHandPosition;
    /// <summary>
    /// The hand velocity.
    /// </summary>
    private Vector3 velocity;

    /// <summary>
    /// 0 == Grabbing. 
    /// 1 == Not Grabbing.
    /// </summary>
    private float currentGrabbingValue;
    /// <summary>
    /// Velocity value for lerping
    /// </summary>
    private float grabbingVelocity;
    
    /// <summary>
    /// The animator component.
    /// </summary>
    public Animator handAnimator;

    /// <summary>
    /// Arm side.
    /// </summary>
    public ArmSide armSide = ArmSide.right;

    /// <summary>
    /// Arm Sides.
    /// </summary>
    public enum ArmSide
    {
        left = 0, right
    }

    public override void StartMe()
    {
        // Uses the character's arm colour when a character exists, and cyan otherwise. This
        // changes the shared material asset, which affects every object that uses it.
        if (Character.hasInstance)
        {
            armMaterial.color = Character.Instance.armColor;
        }
        else
        {
            armMaterial.color = Color.cyan;
        }
    }

    /// <summary>
    /// Updates the RigidArm position reference to the Hands position
    /// </summary>
    public override void UpdateMe()
    {    
        if ( InputController.Instance == null)        
            return;

        Vector3 rightHand = Vector3.zero;
        float viewportX = 0;
        float viewportY = 0;
        
        rightHand = new Vector3(
            InputController.Instance.MousePosition.x,
            InputController.Instance.MousePosition.y,
            distanceFromScreen);   
        
        // Calculate normalized values across screen 

        viewportX = rightHand.x / Screen.width;
        // y is flipped so that 0 is the top row, matching the upper corner rotations.
        viewportY = 1f - rightHand.y / Screen.height;
       
        //Blend the rotation of the four arm extremities
        Quaternion upperLeftQuat = this.armPositionUpperLeft.transform.rotation;
        Quaternion lowerLeftQuat = this.armPositionLowerLeft.transform.rotation;
        Quaternion upperRightQuat = this.armPositionUpperRight.transform.rotation;
        Quaternion lowerRightQuat = this.armPositionLowerRight.transform.rotation;

        // Bilinear blend. For example, a pointer at the screen centre (0.5, 0.5) gives an even mix
        // of all four corners.
        Quaternion result = Quaternion.Slerp(
            Quaternion.Slerp(upperLeftQuat, upperRightQuat, viewportX),
            Quaternion.Slerp(lowerLeftQuat, lowerRightQuat, viewportX), viewportY);
        
        smoothedHandPosition = Vector3.SmoothDamp(smoothedHandPosition, rightHand, ref velocity, smoothingFactor);

        // Set the position and rotation for the whole arm
        this.transform.position = armCamera.camera.ScreenToWorldPoint(smoothedHandPosition); 
  		this.transform.rotation = result;


        if (handAnimator != null)
        {
            bool isGrabbing = false;
            // Both sides read the same pointer button.
            switch (armSide)
            {
                case ArmSide.right:
                    isGrabbing = InputController.Instance.isMouseDown;
                    break;
                case ArmSide.left:
                    isGrabbing = InputController.Instance.isMouseDown;
                    break;
            }

            if (!isGrabbing)
            {
                // Animator parameter "grabbing": 1 is open and 0 is grabbing. SmoothDamp eases
                // toward the target in about 0.1 s.
                currentGrabbingValue = Mathf.SmoothDamp(currentGrabbingValue, 1, ref grabbingVelocity, smoothingFactor);
                handAnimator.SetFloat("grabbing", currentGrabbingValue);
            }
            else
            {
                currentGrabbingValue = Mathf.SmoothDamp(currentGrabbingValue, 0, ref grabbingVelocity, smoothingFactor);
                handAnimator.SetFloat("grabbing", currentGrabbingValue);
            }
        }
    }
   

    public override void RenderMe(float sizefactor)
    {
    }

}
