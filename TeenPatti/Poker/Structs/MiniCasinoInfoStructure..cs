/*
 * Caches the admin-side mini casino data as four lists, which UpdateInfoData merges from a newer,
 * partly filled copy.
 */
namespace Poker.Structs
{
	using System.Collections.Generic;
	
	using UnityEngine;

	public class miniCasinoAdminInfoStruct {
		public List<MiniCasinoAdminAllGroupsInfoStruct> m_miniCasinoAdminAllGroupsInfoStruct;
    	public List<MiniCasinoAvailableGroupInfoStruct> m_miniCasinoAvailableGroupInfoStruct ;
    	public List<MiniCasinoAdminAllUsersInfoStruct> m_minicasinoAdminAllUsersInfoStruct;
		public List<MiniCasinoAdminAllUsersInviteInfoStruct> m_minicasinoAllUsersInviteInfoStruct;

		public miniCasinoAdminInfoStruct()
		{
			m_miniCasinoAdminAllGroupsInfoStruct = null;
			m_miniCasinoAvailableGroupInfoStruct = null;
			m_minicasinoAdminAllUsersInfoStruct = null;
			m_minicasinoAllUsersInviteInfoStruct = null;
		}
		
		/// <summary>
		/// A null list in info keeps the current one, except for the invite list. That list is
		/// taken from info or reset to an empty list, and then cleared to null whenever info
		/// carries the all-users list.
		/// </summary>
		public void UpdateInfoData(miniCasinoAdminInfoStruct info)
		{
			if(info.m_miniCasinoAdminAllGroupsInfoStruct != null)
			{
				m_miniCasinoAdminAllGroupsInfoStruct = info.m_miniCasinoAdminAllGroupsInfoStruct;
			}
			
			if(info.m_minicasinoAllUsersInviteInfoStruct != null)
			{
				m_minicasinoAllUsersInviteInfoStruct = info.m_minicasinoAllUsersInviteInfoStruct;
			}
			else
			{
				m_minicasinoAllUsersInviteInfoStruct = new List<MiniCasinoAdminAllUsersInviteInfoStruct>();
			}
			
			if(info.m_minicasinoAdminAllUsersInfoStruct != null)
			{
				m_minicasinoAdminAllUsersInfoStruct = info.m_minicasinoAdminAllUsersInfoStruct;
				m_minicasinoAllUsersInviteInfoStruct = null;
			}

			if(info.m_miniCasinoAvailableGroupInfoStruct != null)
			{
				m_miniCasinoAvailableGroupInfoStruct = info.m_miniCasinoAvailableGroupInfoStruct;
			}
		}
	}
}
