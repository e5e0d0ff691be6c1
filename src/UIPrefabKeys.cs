/// <summary>
/// Resource path keys of the login, move controller and loading screen containers. The move pad's bundle is
/// the one each hero class keeps loaded with its skill bar (KnightBase: AddDontDestroyAsset(351097)); the path
/// table has no entry for it, between UICtnLogin and UICtnPartyStateBar.
/// </summary>
public enum UIPrefabKeys
{
	UICTN_LOGIN = 351096,
	UICTN_MOVECONTROLLER = 351097,
	UICTN_LOADING_SCENE3 = 351095,
}
