/*
 * Holds fields for a contacts demo: layout sizes, a cap of 50 contacts to render, their info,
 * pictures and a scroll view.
 */
using UnityEngine;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins.Demo
{
	public class AddressBookDemo : NPDisabledFeatureDemo 
	{
		#region Fields

		private	float					m_eachColumnWidth;
		private	float					m_eachRowHeight		= 150f;
		private	int						m_maxContactsToRender= 50;
		private	AddressBookContact[]	m_contactsInfo;
		private	Texture[]				m_contactPictures;
		private	GUIScrollView 			m_contactsScrollView;
		#endregion
	}
}
