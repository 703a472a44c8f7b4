// Stands in for the Oculus Avatar SDK's OvrAvatar, OvrAvatarAsset and its material state structs.
using UnityEngine;

public class OvrAvatar : MonoBehaviour
{
    public Transform LeftHandCustomPose, RightHandCustomPose;
}

public class OvrAvatarAsset
{
}

public struct ovrAvatarMaterialState
{
}

public struct ovrAvatarPBSMaterialState
{
}
