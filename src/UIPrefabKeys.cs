/// <summary>
/// Resource path keys of the login, move controller and loading screen containers.
/// </summary>
public enum UIPrefabKeys
{
	UICTN_LOGIN = 351096,
	UICTN_MOVECONTROLLER = 351911,
	UICTN_LOADING_SCENE3 = 351095,
}
