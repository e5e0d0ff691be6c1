/*
 * Nested helpers for UIGuildManagement. UITab bundles one tab's widgets with page numbers. A
 * private interface adds list fetching and paging to IUIGuildAction. Two strategy classes
 * implement it, one for members and one for offers. Each strategy gets its back reference from
 * SetInstance, requests its list from GuildManager, and on success calls the screen's matching
 * refresh method.
 */
using UnityEngine;
using Holoville.HOTween;


// ClassBuildCode:920275300
public partial class UIGuildManagement : UIContainerBase
{
	public struct UITab 
	{
		public UIButton				_btnTab;
		public PackedSprite			_imgTab;
		public SpriteText			_txtTab;
		public int					_curPage;
		public int					_maxPage;

		/// <summary>
		/// SetPage only stores the two values; the screen's page display reads GuildManager
		/// instead.
		/// </summary>
		public void SetPage( int curPage, int maxPage )
		{
			_curPage = curPage;
			_maxPage = maxPage;
		}
	}

	private interface IUIGuildOfficialsAction<T> : IUIGuildAction<T>
	{
		void GetList();
		void MovePage( bool isNext );
	}

	public class UIGuildMemberManagement : IUIGuildOfficialsAction<UIGuildManagement>
	{
		private UIGuildManagement _uiGuildManagement;
		public UIGuildMemberManagement()
		{
		}
		public void SetInstance(UIGuildManagement uiGuildManagement)
		{
			_uiGuildManagement = uiGuildManagement;
		}
		public UIGuildManagement GetInstance()
		{
			return _uiGuildManagement;
		}
		public void Initialize()
		{
		}
		public void GetList()
		{
			// The screen refreshes only on success; on failure the current rows stay as they are.
			SingletonBase<GuildManager>.Instance.RequestGuildMembers( isSuccess =>
		    {
				if( true == isSuccess )
				{
					_uiGuildManagement.RefreshGuildMemberList();
				}
			});
		}
		/// <summary>
		/// NextPage is called once as the test and, when it returns true, a second time. PrevPage
		/// is handled the same way. Neither path refreshes the screen.
		/// </summary>
		public void MovePage( bool isNext )
		{
			if( true == isNext )
			{
				if( true == SingletonBase<GuildManager>.Instance._guildMember.NextPage() )
					SingletonBase<GuildManager>.Instance._guildMember.NextPage();

				return;
			}
			else
			{
				if( true == SingletonBase<GuildManager>.Instance._guildMember.PrevPage() )
					SingletonBase<GuildManager>.Instance._guildMember.PrevPage();
			}
		}
	}

	public class UIGuildOfferManagement : IUIGuildOfficialsAction<UIGuildManagement>
	{
		private UIGuildManagement _uiGuildManagement;
		public UIGuildOfferManagement()
		{
		}
		public void SetInstance(UIGuildManagement uiGuildManagement)
		{
			_uiGuildManagement = uiGuildManagement;
		}
		public UIGuildManagement GetInstance()
		{
			return _uiGuildManagement;
		}
		public void Initialize()
		{
		}
		public void GetList()
		{
			// This mirrors the member strategy, but uses the offer request and
			// RefreshGuildOfferList.
			SingletonBase<GuildManager>.Instance.RequestGuildOffers( isSuccess =>
			{
				if( true == isSuccess )
				{
					_uiGuildManagement.RefreshGuildOfferList();
				}
			});
		}
		/// <summary>
		/// The offer data gets the same double-call paging as the member strategy.
		/// </summary>
		public void MovePage( bool isNext )
		{
			if( true == isNext )
			{
				if( true == SingletonBase<GuildManager>.Instance._guildOffer.NextPage() )
					SingletonBase<GuildManager>.Instance._guildOffer.NextPage();

				return;
			}
			else
			{
				if( true == SingletonBase<GuildManager>.Instance._guildOffer.PrevPage() )
					SingletonBase<GuildManager>.Instance._guildOffer.PrevPage();
			}
        }
    }
}
