/*
 * Fills a paged ranking list, 20 entries per page, from a response's "total" array, parsing each
 * dictionary entry into a RankingInfo keyed by its user sequence.
 */
using System.Collections.Generic;
using StatueUtil;

public class RankingPageController : PageControllBase<RankingInfo>
{
	public RankingPageController()
	{
		_PageShowCount = 20;
	}

	public void SetRankingInfo( Dictionary<string, object> receivedData )
	{
		if( null == receivedData )
		{
			return;
		}

		// Clearing comes before the "total" check, so a response without a usable list leaves the
		// container empty.
		Clear();

		if( receivedData.ContainsKey( "total" ) )
		{
			var rankingList = receivedData[ ("total")] as System.Collections.ArrayList;

			if( null != rankingList )
			{
				for( int i = 0; i < rankingList.Count; ++i )
				{
					Dictionary<string, object> info = rankingList[ i ] as Dictionary<string, object>;
					if( null == info )
					{
						continue;
					}

					RankingInfo rankInfo = new RankingInfo();
					rankInfo.ParseData( info );

					_DictionaryContainer.Add( rankInfo._userSeq, rankInfo );
				}

				syncContainer();
				calcPage();
			}
		}
	}
}
