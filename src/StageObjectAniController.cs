using UnityEngine;

//------------------------------------------------------------------------------------------------------------------------
public class StageObjectAniController : AnimationControllerBase
{
}
