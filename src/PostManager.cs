using System;
using System.Collections.Generic;

/// <summary>
/// The mailbox: the mails of the tab shown (game rewards or stamina), asked of the server when
/// the tab opens, and taking one mail or all of them. The mailbox screen is refilled from here.
/// </summary>
public class PostManager : SingletonGameObjectBase<PostManager>
{
	private List<PostInfo> _posts = new List<PostInfo>();

	public PostProtocol.ListType _CurPostType { get; private set; }

	protected override void _Awake()
	{
		_CurPostType = PostProtocol.ListType.None;
	}

	public override void Release()
	{
		_posts.Clear();
	}

	/// <summary>
	/// Opens the mailbox on the game reward tab.
	/// </summary>
	public void EnterPostBox()
	{
		if (!SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIPostBox.GetDefaultName()))
			UIPostBox.Create();

		InformsPost(PostProtocol.ListType.Game);
	}

	public void InformsPost(PostProtocol.ListType listType)
	{
		_CurPostType = listType;
		_posts.Clear();
		ProtocolManager.Instance.postProtocol.RequestInforms(listType, (bool isSuccess) =>
		{
			if (isSuccess)
				UIRefresh();
		});
	}

	public void AddPost(PostInfo postInfo)
	{
		_posts.RemoveAll(x => x._PostSeq == postInfo._PostSeq);
		_posts.Add(postInfo);
	}

	public void AcceptPost(int postSeq, Action<bool> afterEvent)
	{
		ProtocolManager.Instance.postProtocol.RequestAccept(_CurPostType, postSeq, (bool isSuccess) =>
		{
			if (isSuccess)
			{
				PostInfo accepted = _posts.Find(x => x._PostSeq == postSeq);
				if (accepted != null)
				{
					_posts.Remove(accepted);
					UIPostBox postBox = GetPostBox();
					if (postBox != null)
						postBox.RemovePost(accepted);
				}
			}

			if (afterEvent != null)
				afterEvent(isSuccess);
		});
	}

	public void AcceptAllPosts(Action<bool> afterEvent)
	{
		ProtocolManager.Instance.postProtocol.RequestAcceptAllPosts(_CurPostType, (bool isSuccess) =>
		{
			if (isSuccess)
				_posts.Clear();

			if (afterEvent != null)
				afterEvent(isSuccess);
		});
	}

	/// <summary>
	/// Refills the mailbox screen, when open, with the mails of the current tab.
	/// </summary>
	public void UIRefresh()
	{
		UIPostBox postBox = GetPostBox();
		if (postBox == null)
			return;

		postBox.SwitchTap(_CurPostType, false);
		postBox.ClearPosts();
		for (int i = 0; i < _posts.Count; i++)
			postBox.InsertPost(_posts[i]);
		postBox.CompleteInsert();
	}

	private UIPostBox GetPostBox()
	{
		UIControlManager uiControlManager = SingletonGameObjectBase<UIControlManager>.Instance;
		if (!uiControlManager.IsExistUIContainer(UIPostBox.GetDefaultName()))
			return null;

		return uiControlManager.GetUIContainerBase(UIPostBox.GetDefaultName()) as UIPostBox;
	}
}
