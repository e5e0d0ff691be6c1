/*
 * Because the class also runs in edit mode, ticking _Change or _Check in the inspector makes the
 * next Update find every MapControllerBase in the scene and call a path method on each one.
 * _TransitionByKey chooses between the key-list rebuild and the plain path rebuild. Each flag is
 * cleared after one pass, so it acts like a one-shot button.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class ChangeStageControllerPath : MonoBehaviour
{
    public bool _TransitionByKey = false;
	public bool _Change = false;
	public bool _Check = false;

	void Update()
    {
        if (_Change == true)
        {
            if (_TransitionByKey)
            {
                MapControllerBase[] controller = FindObjectsOfType(typeof(MapControllerBase)) as MapControllerBase[];
                for (int i = 0; i < controller.Length; i++)
                {
                    controller[i].ChangeMapObjectPathKeyList();
                }
            } else
            {
                MapControllerBase[] controller = FindObjectsOfType(typeof(MapControllerBase)) as MapControllerBase[];
                for (int i = 0; i < controller.Length; i++)
                {
                    controller[i].ChangeMapObjcectPathList();
                }
            }
            _Change = false;
        }

		if (_Check == true)
		{
			MapControllerBase[] controller = FindObjectsOfType(typeof(MapControllerBase)) as MapControllerBase[];
			for (int i = 0; i < controller.Length; i++)
			{
				controller[i].CheckMapObjectPathList();
			}
			_Check = false;
		}
	}

}
