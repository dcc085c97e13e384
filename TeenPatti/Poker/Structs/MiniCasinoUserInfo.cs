/*
 * Declares the record for a mini casino user, whose id and name start empty. It also declares the
 * container that keeps such users, the user's group entries and placeholder entries under one
 * group id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Poker.Structs
{
    public class MiniCasinoUserInfo : MonoBehaviour
    {
        public String m_userId;
        public String m_username;

        public MiniCasinoUserInfo()
        {
            m_userId = String.Empty;
            m_username = String.Empty;
        }
    }
}

namespace Poker.Structs
{
	public class MiniCasinoUserInfoVectorStruct
	{
		public String m_groupId;
		public List<MiniCasinoUserInfo> m_miniCasinoUserInfoVector;
		public List<Teenaptti.Structs.MiniCasinoUserGroupInfoStruct> m_miniCasinoUserGroupInfoVector;
		public List<Teenaptti.Structs.PlaceHolderStruct> m_placeHolderVector;

		/// <summary>
		/// The lists start empty rather than null, so callers can add to them or iterate them
		/// without null checks.
		/// </summary>
		public MiniCasinoUserInfoVectorStruct()
		{
            m_groupId = String.Empty;
			m_miniCasinoUserInfoVector = new List<MiniCasinoUserInfo>();
			m_miniCasinoUserGroupInfoVector = new List<Teenaptti.Structs.MiniCasinoUserGroupInfoStruct>();
			m_placeHolderVector = new List<Teenaptti.Structs.PlaceHolderStruct>();
		}
	}
}
