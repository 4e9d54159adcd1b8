using UnityEngine;

[RequireComponent (typeof (Animator))]
public class IKCtrl : MonoBehaviour
{	

	protected Animator animator;

	public bool ikActive = false;
	public Transform rightHandObj = null;
	
	public Transform neck;
	// Use this for initialization
	void Start ()
	{
		animator = GetComponent<Animator>();
	}
	
	void Update()
	{
		// Copies the hand target's local rotation onto the neck every frame, whether or not
		// ikActive is set.
		if(neck != null && rightHandObj != null)
			neck.localRotation = rightHandObj.localRotation;
	}
	
	
	/// <summary>
	/// Unity calls this during the IK pass, only for Animator layers with IK Pass enabled.
	/// </summary>
	void OnAnimatorIK()
	{
		if(animator)
		{
			
			//if the IK is active, set the position and rotation directly to the goal. 
			if(ikActive) {
				
				// Weight 1 makes the hand fully follow the goal set below.
				animator.SetIKPositionWeight(AvatarIKGoal.RightHand,1);
				animator.SetIKRotationWeight(AvatarIKGoal.RightHand,1);  
				
				// Set the right hand target position and rotation, if one has been assigned
				if(rightHandObj != null) {
					animator.SetIKPosition(AvatarIKGoal.RightHand,rightHandObj.position);
					animator.SetIKRotation(AvatarIKGoal.RightHand,rightHandObj.rotation);
					
					
					
				}        
				
				
			}
				//if the IK is not active, set the position and rotation of the hand back to the original position
				else {
					// Zero weights hand control back to the animation.
					animator.SetIKPositionWeight(AvatarIKGoal.RightHand,0);
					animator.SetIKRotationWeight(AvatarIKGoal.RightHand,0); 
					
				}
		}
	}    
}
