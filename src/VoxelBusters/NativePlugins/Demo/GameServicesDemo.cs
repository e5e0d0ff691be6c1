/*
 * Leaderboard and achievement demo component deriving from NPDisabledFeatureDemo, holding
 * inspector-set query options plus runtime selection state.
 */
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins.Demo
{
	public class GameServicesDemo : NPDisabledFeatureDemo
	{
		#region Fields

		[Header("Leaderboard Properties")]
		[SerializeField]
		private eLeaderboardTimeScope	m_timeScope;
		[SerializeField]
		private int 					m_maxScoreResults 	= 20;
		
		private Leaderboard				m_curLeaderboard;
		/// <summary>
		/// Index -1 together with an empty array means nothing is selected yet.
		/// </summary>
		private int						m_curLeaderboardGIDIndex	= -1;
		private string					m_curLeaderboardGID;
		private string[]				m_leaderboardGIDList		= new string[0];
		private int						m_curAchievementGIDIndex	= -1;
		private string					m_curAchievementGID;
		private string[]				m_achievementGIDList		= new string[0];

		#endregion
	}
}
