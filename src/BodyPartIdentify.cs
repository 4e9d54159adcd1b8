using UnityEngine;

// Marks a character bone for the head-look: CCharacter finds the spine, neck and head by it.
public class BodyPartIdentify : MonoBehaviour
{
	public enum Struct_BodyPart
	{
		spine1,
		spine2,
		neck,
		head,
	}

	public Struct_BodyPart bodyPart;
}
